using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screens a level shows, as the editor's prefabs would hold them: the swipes overlay, the intro, the points
/// pop-up, the win and lost screens with their buttons, the sun facts, the path trails, and the small prefabs
/// and scene objects the level elements ask BreakoutGame for. Art and sound are blank placeholders.
/// </summary>
public static class Screens
{
    /// <summary>Sets Puzzles' and BreakoutGame's screen fields (called at the end of MainScene.BuildMainScene).</summary>
    public static void Wire(BreakoutGame game, Puzzles puzzles)
    {
        puzzles.swipesAvailable = Make.Prefab(SwipesAvailablePrefab);
        puzzles.intro01Prefab = Make.Prefab(IntroPrefab);
        puzzles.pointsText = Make.Prefab(PointsPopUpPrefab);
        puzzles.levelWonScreen = Make.Prefab(LevelWonPrefab);
        puzzles.levelLostScreen = Make.Prefab(LevelLostPrefab);
        puzzles.endLevelButtons = Make.Prefab(EndLevelButtonsPrefab);
        puzzles.sunFactsPrefab = Make.Prefab(() => SunFactsPrefab("SunFacts", SunFactStrings));
        puzzles.goldFactPrefab = Make.Prefab(() => SunFactsPrefab("GoldFact", new[] { "All the gold on Earth was forged in exploding stars. Score more to go supernova!" }));
        puzzles.hintLevelButton = Make.Prefab(() => Make.Button("ButtonHint", null, UI_Button.buttonType.hint, 0, 0, 0, "HINT").gameObject);
        puzzles.skipLevelButton = Make.Prefab(() => Make.Button("ButtonSkip", null, UI_Button.buttonType.skip, 0, 0, 0, "SKIP").gameObject);
        puzzles.pathTrail = Make.Prefab(() => PathTrailPrefab("PathTrail", new Color(0.64f, 0.85f, 1f, 0.7f)));
        puzzles.lastPathTrail = Make.Prefab(() => PathTrailPrefab("LastPathTrail", new Color(1f, 0.78f, 0f, 0.2f)));

        game.deathTimer = Make.Prefab(() => Make.Obj("DeathTimer").AddComponent<DeathTimer>().gameObject);
        game.explosionSprites = ExplosionObject();
        game.touchIndicator = Make.Prefab(() => Make.Sprite("TouchIndicator"));
        game.squareBacking = Make.Prefab(() => Make.Visual("SquareBacking"));
        game.shadowCaster = Make.Prefab(() => Make.Visual("ShadowCaster"));
    }

    static readonly string[] SunFactStrings =
    {
        "The Sun holds 99.8% of the mass of the solar system.",
        "Sunlight takes about 8 minutes to reach the Earth.",
        "About 1.3 million Earths would fit inside the Sun.",
        "The Sun's surface is about 5,500 degrees Celsius.",
        "The Sun is about 4.6 billion years old.",
        "The Sun turns 4 million tonnes of matter into energy every second.",
    };

    /// <summary>"Destroy all Bricks in N Sun Swipes" over a black backing, with the level's name and number.</summary>
    static GameObject SwipesAvailablePrefab()
    {
        SwipesAvailable overlay = Make.Obj("SwipesAvailable").AddComponent<SwipesAvailable>();
        Transform t = overlay.transform;
        overlay.blackBacking = Make.Sprite("SwipesBlackBacking", t, 0, 4, 0);
        overlay.swipesAvailable = Make.Text("SwipesAvailableText", t, 0, 5, 4).gameObject;
        overlay.doableSwipes = Make.Text("DoableSwipesText", t, 0, 5, 1).gameObject;
        overlay.levelInfo = Make.Text("LevelInfoText", t, 0, 5, -3).gameObject;
        overlay.levelNumber = Make.Text("LevelNumberText", t, 0, 5, 8).gameObject;
        overlay.glow = Make.Sprite("SwipesGlow", t, 0, 4.5f, 0);
        overlay.godRays = Make.Visual("SwipesGodRays", t, 0, 4.4f, 0);
        return overlay.gameObject;
    }

    /// <summary>
    /// The intro: it flies from above the camera down to the play plane over 15 s; its play button (a child,
    /// which destroys the intro with it) passes the camera's view in the first seconds, its texts at the end.
    /// </summary>
    static GameObject IntroPrefab()
    {
        Intros intro = Make.Obj("Intro01").AddComponent<Intros>();
        Transform t = intro.transform;
        // instantiated with the camera's rotation: world offsets are turned into the intro's own frame
        Quaternion toLocal = Quaternion.Inverse(Quaternion.Euler(90, 0, 0));
        intro.ballSprite = Make.Sprite("IntroSun", t);
        intro.ballSprite.transform.localPosition = toLocal * new Vector3(0, 1, 2);
        intro.createdLight = Make.Obj("CreatedLight", intro.ballSprite.transform);
        intro.createdLight.AddComponent<Light>();
        string[] lines = { "In the beginning there was darkness...", "Then there was the Sun.", "And then came the bricks." };
        GameObject[] texts = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            texts[i] = Make.Text("IntroText" + (i + 1), t, 0, 0, 0, lines[i]).gameObject;
            texts[i].transform.localPosition = toLocal * new Vector3(0, 3, 10 - 3 * i);
        }
        intro.introText1 = texts[0];
        intro.introText2 = texts[1];
        intro.introText3 = texts[2];
        // starts at (0, 20, -6), below the camera; passes the play plane after about 6 s
        GameObject play = Make.Button("ButtonPlayIntro", t, UI_Button.buttonType.playFromIntro, 0, 0, 0, "PLAY").gameObject;
        play.transform.localPosition = toLocal * new Vector3(-16.265f, -54f, -5.3f);
        play.AddComponent<PlayFromIntroButton>();
        intro.playButtonPrefab = play;
        return intro.gameObject;
    }

    /// <summary>"+N text": drifts and fades, removed by a death timer.</summary>
    static GameObject PointsPopUpPrefab()
    {
        tk2dTextMesh text = Make.Text("PointsPopUp");
        text.gameObject.AddComponent<PointsPopUp>();
        return text.gameObject;
    }

    /// <summary>
    /// The win screen: stars dropped in from above by score (each with its chime), the supernova and its
    /// explosion shown for the top score, the new-highscore badge, texts over a black backing.
    /// </summary>
    static GameObject LevelWonPrefab()
    {
        WinStars win = Make.Obj("LevelWon").AddComponent<WinStars>();
        win.gameObject.AddComponent<AudioSource>();
        Transform t = win.transform;
        win.blackBacking = Make.Sprite("WinBlackBacking", t, 0, 2, 0);
        win.textMessage = Make.Text("WinText", t, 0, 5, 7, "LEVEL COMPLETE!").gameObject;
        win.textMessage2 = Make.Text("WinText2", t, 0, 5, 5, "Well swiped!").gameObject;
        AudioClip[] chimes = { Make.Clip("StarChime1"), Make.Clip("StarChime2"), Make.Clip("StarChime3"), Make.Clip("SuperNovaChime", 2f) };
        GameObject[] outlines = new GameObject[3];
        Transform[] stars = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            outlines[i] = Make.Sprite("StarOutline" + (i + 1), t, -10 + 10 * i, 4, i == 1 ? 14.3f : 12.5f);
            stars[i] = Make.Sprite("Star" + (i + 1), t, -10 + 10 * i, 97, 13).transform;
            stars[i].gameObject.AddComponent<AudioSource>();
            stars[i].gameObject.AddComponent<starchime>().chimes = chimes;
        }
        win.starOutline1 = outlines[0];
        win.starOutline2 = outlines[1];
        win.starOutline3 = outlines[2];
        win.star1 = stars[0];
        win.star2 = stars[1];
        win.star3 = stars[2];
        win.explosionBig = Make.Prefab(ExplosionBigPrefab);

        // the supernova grows from small to full size, then punches itself and its explosion
        GameObject nova = Make.Sprite("SuperNova", t, 0, 6, 14);
        nova.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        nova.AddComponent<AudioSource>();
        nova.AddComponent<starchime>().chimes = chimes;
        win.superNovaExplosion = Make.Sprite("SuperNovaExplosion", t, 0, 5.5f, 14);
        PunchScale punch = nova.AddComponent<PunchScale>();
        punch.scaleStart = true;
        punch.scaleTime = 0.3f;
        punch.primaryPunch = nova;
        punch.punchValue = 0.5f;
        punch.punchTime = 1f;
        punch.secondaryPunch = win.superNovaExplosion;
        punch.secondayPunchValue = 0.3f;
        punch.secondaryPunchTime = 1f;
        punch.secondaryPunchDelay = 0.3f;
        win.superNova = nova;
        nova.SetActive(false);
        win.superNovaExplosion.SetActive(false);
        win.newHighScoreObject = Make.Text("NewHighScore", t, 6, 5.5f, 9.5f, "NEW HIGHSCORE!").gameObject;
        win.newHighScoreObject.SetActive(false);
        return win.gameObject;
    }

    /// <summary>The burst where a star lands: it hands itself to a death timer.</summary>
    static GameObject ExplosionBigPrefab()
    {
        GameObject burst = Make.Sprite("ExplosionBig");
        burst.AddComponent<ExplosionParticles>().timeBeforeDeath = 1f;
        return burst;
    }

    /// <summary>The lost screen: the death's art (its material set by the cause), texts over a black backing.</summary>
    static GameObject LevelLostPrefab()
    {
        LevelLost lost = Make.Obj("LevelLost").AddComponent<LevelLost>();
        lost.gameObject.AddComponent<AudioSource>();
        Transform t = lost.transform;
        lost.blackBacking = Make.Sprite("LostBlackBacking", t, 0, 2, 0);
        lost.deathArt = Make.Visual("DeathArt", t, 0, 4, 12);
        lost.lost = new Material { name = "DeathLost" };
        lost.nuke = new Material { name = "DeathNuke" };
        lost.blackhole = new Material { name = "DeathBlackhole" };
        lost.electricity = new Material { name = "DeathElectricity" };
        lost.textMessage = Make.Text("LostText", t, 0, 5, 7, "LEVEL FAILED").gameObject;
        lost.textMessage2 = Make.Text("LostText2", t, 0, 5, 5, "Try again!").gameObject;
        lost.lostMessage = Make.Text("LostMessage", t, 0, 5, 3).gameObject;
        return lost.gameObject;
    }

    /// <summary>Levels, next and restart: placed by LevelWon / LevelLost (next pushed away on a loss).</summary>
    static GameObject EndLevelButtonsPrefab()
    {
        LevelOverButtons buttons = Make.Obj("LevelOverButtons").AddComponent<LevelOverButtons>();
        Transform t = buttons.transform;
        buttons.buttonLevels = Make.Button("ButtonLevels", t, UI_Button.buttonType.levelscreen, 0, 0, 0, "LEVELS").transform;
        buttons.buttonNext = Make.Button("ButtonNext", t, UI_Button.buttonType.nextlevel, 0, 0, 0, "NEXT").transform;
        buttons.buttonRestart = Make.Button("ButtonRestart", t, UI_Button.buttonType.restart, 0, 0, 0, "RESTART").transform;
        return buttons.gameObject;
    }

    /// <summary>A fact picked at random (not the last one shown), at the bottom of the screen.</summary>
    static GameObject SunFactsPrefab(string name, string[] facts)
    {
        SunFacts sunFacts = Make.Obj(name).AddComponent<SunFacts>();
        sunFacts.sunFactStrings = facts;
        sunFacts.suntext = Make.Text(name + "Text", sunFacts.transform, 0, 5, -6).gameObject;
        return sunFacts.gameObject;
    }

    /// <summary>A trail left along a replayed path: moved point to point, faded through its renderer's material.</summary>
    static GameObject PathTrailPrefab(string name, Color color)
    {
        TrailRenderer trail = Make.Obj(name).AddComponent<TrailRenderer>();
        trail.time = 1000f;
        trail.startWidth = trail.endWidth = 0.3f;
        trail.sharedMaterial = new Material { name = name, color = color };
        return trail.gameObject;
    }

    /// <summary>The reusable explosion, a scene object parked off screen: bricks and the level map bang it in place.</summary>
    static GameObject ExplosionObject()
    {
        Explosion explosion = Make.Obj("ExplosionSprites", null, 0, 0, -100).AddComponent<Explosion>();
        explosion.eTransform = Make.Sprite("ExplosionSprite", explosion.transform).transform;
        GameObject fire = Make.Obj("FireParticles", explosion.transform);
        explosion.fireParticles = fire.AddComponent<ParticleSystem>();
        fire.SetActive(false);
        return explosion.gameObject;
    }
}
