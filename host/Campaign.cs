using System;
using UnityEngine;

/// <summary>
/// The campaign as the editor would hold it: the set-select prefab, the additive level-set scenes
/// "LevelSet_NN" with their 18 icons and 18 level prefabs, and the ball. The levels are the host's own input: a
/// few bricks each, with star thresholds that play can reach.
/// </summary>
public static class Campaign
{
    public static readonly int[] SetNumbers = { 1, 2, 3, 4, 101, 102, 103, 104 };

    /// <summary>Sets the main scene's campaign fields and registers the level-set scenes.</summary>
    public static void Wire(BreakoutGame game)
    {
        game.setSet01Prefab = Make.Prefab(SetSelectPrefab);
        game.ballPrefab = Make.Prefab(BallPrefab);
        game.ballSprite = Make.Prefab(() => Make.Sprite("BallSprite"));
        foreach (int set in SetNumbers)
        {
            int number = set;
            Engine.RegisterScene("LevelSet_" + number.ToString("00"), () => BuildLevelSet(number));
        }
    }

    static GameObject SetSelectPrefab()
    {
        Sets sets = Make.Obj("SetSelect").AddComponent<Sets>();
        sets.gameObject.AddComponent<AudioSource>();
        Transform t = sets.transform;
        sets.godrays = Make.Visual("SetGodrays", t, 0, -1, 0);
        sets.raysLight = Make.Obj("RaysLight", t);
        sets.raysLight.AddComponent<Light>();
        sets.raysLight.SetActive(false);
        sets.planet01 = Make.Visual("Planet01", t, 0, -2, 0);
        GameObject starExplosion = Make.Prefab(() => Make.Visual("StarExplosion"));
        Transform[] buttons = new Transform[SetNumbers.Length];
        for (int i = 0; i < SetNumbers.Length; i++)
        {
            int set = SetNumbers[i];
            SetButton button = Make.Sprite("SetButton" + set, t, -9 + 6 * (i % 4), 0, i < 4 ? 3 : -4).AddComponent<SetButton>();
            button.tag = "Set_Button";
            button.gameObject.layer = Make.GuiLayer;
            Make.Box(button.gameObject, 4, 1, 4).enabled = false;
            button.setNumber = set;
            button.state = SetButton.lockState.locked;
            // the free build opens the first set only
            button.lockedIfFreeVersion = set != 1 && set != 101;
            button.starCount = Make.Text("StarCount" + set, button.transform, 0, 0.2f, -1.5f).gameObject;
            button.lockObject = Make.Sprite("Lock" + set, button.transform, 0, 0.3f, 0);
            button.starExplosion = starExplosion;
            buttons[i] = button.transform;
        }
        sets.button1 = buttons[0];
        sets.button2 = buttons[1];
        sets.button3 = buttons[2];
        sets.button4 = buttons[3];
        sets.button101 = buttons[4];
        sets.button102 = buttons[5];
        sets.button103 = buttons[6];
        sets.button104 = buttons[7];
        sets.exitButton = Make.Button("ButtonExit", t, UI_Button.buttonType.exit, 0, 0, 0, "EXIT").transform;
        return sets.gameObject;
    }

    /// <summary>
    /// The ball: tagged "Player", a sphere that the physics moves, recorded for rewind, its visual a child. It moves
    /// on the play plane, so gravity is off.
    /// </summary>
    static GameObject BallPrefab()
    {
        GameObject ball = Make.Obj("Ball", null, 0, 0, 0, "Player");
        Rigidbody body = ball.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.freezeRotation = true;
        ball.AddComponent<SphereCollider>().radius = 0.5f;
        ball.AddComponent<AudioSource>();
        ball.AddComponent<RewindUnit>().twinkleprefab = Make.Prefab(() => Make.Sprite("Twinkle"));
        Ball script = ball.AddComponent<Ball>();
        script.launchSound = Make.Clip("launch");
        Make.Visual("Ball_Visual", ball.transform);
        script.trail = Make.Visual("Trail", ball.transform);
        // while the ball burns, its fire sets the bricks it touches alight
        script.fireEffect = Make.Visual("FireEffect", ball.transform);
        Make.With(script.fireEffect.AddComponent<SphereCollider>(), c => { c.isTrigger = true; c.radius = 1f; });
        script.fireEffect.AddComponent<Fire>();
        script.fireEffect.SetActive(false);
        return ball;
    }

    /// <summary>The additive scene of a level set: the "Level Set" with its map of 18 icons and its 18 levels.</summary>
    static void BuildLevelSet(int set)
    {
        GameObject root = Make.Obj("Level Set", null, 0, 5, 0, "Level Set");
        LevelList list = root.AddComponent<LevelList>();
        list.level = new GameObject[18];
        for (int n = 1; n <= 18; n++)
        {
            int level = n;
            list.level[n - 1] = Make.Prefab(() => LevelPrefab(set, level));
        }
        Levels levels = root.AddComponent<Levels>();
        Transform t = root.transform;
        levels.godrays = Make.Visual("LevelGodrays", t, 0, -1, 0);
        levels.whiteGlow = Make.Visual("WhiteGlow", t, 0, 2, 0).transform;
        levels.exitButton = Make.Button("ButtonBack", t, UI_Button.buttonType.back, 0, 0, 0, "BACK").transform;

        // the strip of icons: dragged sideways, it holds the icons
        GameObject strip = Make.Obj("LevelStrip", t, 0, 0, 0, "Dragable", Make.PlayLayer);
        Make.Box(strip, 60, 0.1f, 30);
        TouchAndDrag drag = strip.AddComponent<TouchAndDrag>();
        drag.leftBounds = 8;
        drag.rightBounds = -8;
        drag.originalPosition = strip.transform.localPosition + t.position;
        levels.dragScript = drag;
        // the sun rides the strip with the icons
        levels.sunFaceMover = Make.Obj("SunFaceMover", strip.transform).transform;
        levels.sunFace = Make.Sprite("SunFace", levels.sunFaceMover).transform;
        Transform[] icons = new Transform[18];
        for (int n = 1; n <= 18; n++)
        {
            LevelIcon icon = Make.Obj("LevelIcon" + n, strip.transform, -20 + 8 * ((n - 1) % 6), 1, 9 - 8 * ((n - 1) / 6), "Level Button", Make.GuiLayer).AddComponent<LevelIcon>();
            Make.Box(icon.gameObject, 3, 1, 3);
            icon.levelNumber = n;
            icon.currentState = LevelIcon.levelState.locked;
            icon.spriteObject = Make.Sprite("LevelIconSprite" + n, icon.transform).transform;
            icon.levelText = Make.Text("LevelIconText" + n, icon.transform, 0, 0.2f, 0).gameObject;
            icons[n - 1] = icon.transform;
        }
        foreach (var field in typeof(Levels).GetFields())
        {
            if (field.Name.StartsWith("level") && field.FieldType == typeof(Transform)) field.SetValue(levels, icons[int.Parse(field.Name.Substring(5)) - 1]);
        }
    }

    static void Tutorial(Transform level, string name, string text, float z, bool hint)
    {
        TutorialText tutorial = Make.Text(name, level, 12, 1, z, text).gameObject.AddComponent<TutorialText>();
        tutorial.tag = "Tutorial Text";
        tutorial.type = TutorialText.tutType.text;
        tutorial.hintText = hint;
    }

    /// <summary>
    /// A level: the ball's start, the "Level Setup" (its own background and walls, off while the level is
    /// open as puzzle mode leaves it), and its bricks.
    /// </summary>
    static GameObject LevelPrefab(int set, int number)
    {
        Level level = Make.Obj("Level " + set + "-" + number).AddComponent<Level>();
        Transform t = level.transform;
        level.levelName = "Level " + set + "-" + number;
        level.skyBackground = set > 100 ? 1000 + set - 100 : 100 + set;
        level.hitLimit = 1;
        level.hitDoable = 1;
        level.timeBonus = 300;
        level.angleCheat = new Vector3[2];
        GameObject start = Make.Visual("BallStart", t, 0, 0, -12);
        start.tag = "BallStartPosition";
        level.ballStartPositionObj = start;
        level.aimCheatTarget01 = Make.Obj("AimTarget01", t, 0, 0, 10);

        GameObject setup = Make.Obj("Level Setup", t, 0, 0, 0, "Level Setup");
        Make.Box(Make.Obj("Background_Logic", setup.transform, 0, -2, 0), 80, 0.1f, 60).enabled = false;
        Make.Box(Make.Obj("Wall_Top", setup.transform, 0, 0, 24), 80, 4, 2).enabled = false;
        Make.Box(Make.Obj("Wall_Left", setup.transform, -32, 0, 0), 2, 4, 60).enabled = false;
        Make.Box(Make.Obj("Wall_Right", setup.transform, 32, 0, 0), 2, 4, 60).enabled = false;

        // the level's hint, shown after the hint button restarts it; the first levels also say how to play
        Tutorial(t, "HintText", "Aim straight up", -6, true);
        if (set == 1 && number <= 2) Tutorial(t, "TutorialText", "Drag from the sun and let go", -8, false);
        if (!Elements.Build(level, set, number))
        {
            // a column: a shot straight up breaks the first, falls back onto the one under the start,
            // and rises to the last
            Bricks.Brick(t, "Brick1", 0, 8);
            Bricks.Brick(t, "Brick2", 0, -18);
            Bricks.Brick(t, "Brick3", 0, 14);
        }
        if (level.starScore2 == 0)
        {
            int bricks = level.GetComponentsInChildren<Block>(true).Length;
            level.starScore2 = 100 * bricks;
            level.starScore3 = 100 * bricks + 150;
            level.superNovaScore = 100 * bricks + 250;
        }
        return level.gameObject;
    }
}
