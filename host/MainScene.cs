/*
 * Builds in code the objects of two scenes. The title scene gets a camera and a loader. The main
 * scene gets audio, edges, backgrounds, rewind helpers, a paddle, lights, and a downward camera
 * that carries BreakoutGame. Menus and other prefabs are passed to Make.Prefab as builder methods
 * or lambdas and stored in fields of BreakoutGame, the menus or the player base. Campaign.Wire and
 * Screens.Wire are called last, after every field set here on game. GameHost relies on names and
 * tags given here, such as BackgroundLogic, the cross prefab and the Movable slider arrows.
 */
using UnityEngine;

/// <summary>
/// The first scene and the main scene, as the editor's scene files would hold them, with the prefabs that
/// BreakoutGame and the menus instantiate. Inspector values are set here; art and sound are blank placeholders.
/// </summary>
public static class MainScene
{
    /// <summary>The first scene: its loading bar and strings, and the load of the main scene.</summary>
    public static void BuildTitleScene()
    {
        // Forty units above the play plane, turned 90 degrees about x to look straight down; the
        // MainCamera tag is what Camera.main finds.
        GameObject camera = Make.Obj("Title Camera", null, 0, 40, 0, "MainCamera");
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>();
        TitleScene title = Make.Obj("TitleScene").AddComponent<TitleScene>();
        title.loadingText = Make.Text("LoadingText", null, 0, 5, -5).gameObject;
        title.loadingbar = Make.Visual("LoadingBar", null, 0, 5, -8);
        // The array is assigned by reference, so the component and LoadingStrings share one array.
        title.loadingStrings = LoadingStrings;
    }

    public static readonly string[] LoadingStrings = { "Warming up the sun...", "Stacking the bricks...", "Polishing the portals...", "Charging the electricity..." };

    /// <summary>The main scene: BreakoutGame on the camera and everything its scripts look up.</summary>
    public static void BuildMainScene(bool freeVersion)
    {
        AudioManager audio = Make.Obj("AudioManager").AddComponent<AudioManager>();
        audio.gameObject.AddComponent<AudioSource>();
        // Every public AudioClip field of AudioManager gets a blank clip named after the field,
        // with 60f passed for names ending in "Theme" and 1f for the rest. A new clip field is
        // filled without any change here.
        foreach (var field in typeof(AudioManager).GetFields())
        {
            if (field.FieldType == typeof(AudioClip)) field.SetValue(audio, Make.Clip(field.Name, field.Name.EndsWith("Theme") ? 60f : 1f));
        }
        Make.Obj("Achievements").AddComponent<Achievements>();

        // The play plane is y = 0, seen from the camera above; the edges are placed by Edgefinder.
        Edgefinder edges = Make.Obj("Edgefinder").AddComponent<Edgefinder>();
        // A child of Edgefinder at y -2, with a flat 400 by 400 box, on the background layer and
        // tagged backgroundLogic. GameHost.Point takes its height for every typed point.
        GameObject background = Make.Obj("BackgroundLogic", edges.transform, 0, -2, 0, "backgroundLogic", Make.BackgroundLayer);
        Make.Box(background, 400, 0.1f, 400);
        edges.backgroundLogic = background;
        // Each edge is an 80 x 4 x 2 box from Wall; Edgefinder receives only the transforms.
        edges.topEdge = Wall("TopEdge");
        edges.bottomEdge = Wall("BottomEdge");
        // the side walls are turned so that their thickness (local z) runs along x
        edges.leftEdge = Wall("LeftEdge");
        edges.leftEdge.rotation = Quaternion.Euler(0, 90, 0);
        edges.rightEdge = Wall("RightEdge");
        edges.rightEdge.rotation = Quaternion.Euler(0, 90, 0);
        edges.playerBase = PlayerBase();
        // The visible layers lie below the plane: BackgroundVisible at y -3 and BackgroundVisual
        // at -5, with PlanetSlice at y -1 and z -20.
        edges.backgroundVisible = Make.Visual("BackgroundVisible", null, 0, -3, 0).transform;
        edges.planetSlice = Make.Visual("PlanetSlice", null, 0, -1, -20).transform;

        Background backgroundVisual = Make.Visual("BackgroundVisual", null, 0, -5, 0).AddComponent<Background>();
        // The two arrays run in parallel: the material at index i is named for backgroundIds[i],
        // so id 101, at index 5, gets "Background 101".
        backgroundVisual.backgroundIds = new[] { 0, 1, 4, 7, 8, 101, 102, 103, 104, 1001, 1002, 1003, 1004 };
        backgroundVisual.backgroundMaterials = System.Array.ConvertAll(backgroundVisual.backgroundIds, id => new Material { name = "Background " + id });

        GameObject pause = Make.Obj("PauseController");
        pause.AddComponent<WelnoVan.PauseController>();

        GameObject rewind = Make.Obj("RewindManager");
        rewind.AddComponent<AudioSource>();
        // The RewindManager object also carries an AudioSource, and RewindSound gets that whole
        // object as rewindManagerAudio.
        rewind.AddComponent<RewindManager>().EnabledThis = true;
        RewindSound rewindSound = Make.Obj("RewindSound").AddComponent<RewindSound>();
        rewindSound.gameObject.AddComponent<AudioSource>();
        rewindSound.rewindManagerAudio = rewind;
        RewindLines rewindLines = Make.Obj("RewindLines", null, 0, 6, 0).AddComponent<RewindLines>();
        rewindLines.rewindLine01 = Make.Visual("RewindLine01", rewindLines.transform);
        rewindLines.rewindLine02 = Make.Visual("RewindLine02", rewindLines.transform);

        GameObject paddleObject = Make.Visual("Paddle");
        paddleObject.AddComponent<AudioSource>();
        // Unity raises trigger events only when one collider of the pair has a Rigidbody; making
        // it kinematic keeps physics from moving the paddle.
        paddleObject.AddComponent<SphereCollider>().isTrigger = true;
        paddleObject.AddComponent<Rigidbody>().isKinematic = true;
        Paddle paddle = paddleObject.AddComponent<Paddle>();
        paddle.indicatorArrow = Make.Visual("IndicatorArrow", paddle.transform).transform;
        paddle.indicatorLine = Make.Visual("IndicatorLine", paddle.transform).transform;
        paddle.mouseFXobj = Make.Visual("MouseFX", paddle.transform).transform;
        paddle.matYellow = new Material { name = "Yellow" };
        // Empty objects, handed to BreakoutGame as the trail and click objects.
        GameObject paddleTrail = Make.Obj("PaddleTrail");
        GameObject paddleClick = Make.Obj("PaddleClick");

        // One light above the plane at y 30 and one below at y -30.
        Light down = Make.Obj("DownLight", null, 0, 30, 0).AddComponent<Light>();
        Light up = Make.Obj("UpLight", null, 0, -30, 0).AddComponent<Light>();
        Make.Obj("FPSCounter").AddComponent<FPSCounter>();

        GameObject camera = Make.Obj("Main Camera", null, 0, 40, 0, "MainCamera");
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        // The blur, the puzzles and BreakoutGame itself share the camera's GameObject.
        BlurEffect blur = camera.AddComponent<BlurEffect>();
        Puzzles puzzles = camera.AddComponent<Puzzles>();
        BreakoutGame game = camera.AddComponent<BreakoutGame>();
        game.freeVersion = freeVersion;
        game.UsingMouseInsteadOfTouch = true;
        game.puzzles = puzzles;
        game.blurEffect = blur;
        game.audioMangerObj = audio.gameObject;
        game.pauseControllerObj = pause;
        game.paddle = paddle.gameObject;
        game.paddleTrail = paddleTrail;
        game.paddleClickObj = paddleClick;
        game.downLight = down;
        game.upLight = up;
        game.backgroundVisual = backgroundVisual.gameObject;
        game.playerBase = edges.playerBase;
        game.rewindSound = rewindSound;
        game.rewindLines = rewindLines.gameObject;
        // Five end positions, all at the origin until set.
        game.endPosition = new Vector3[5];
        game.eyeOutline = new Mesh { name = "EyeOutline" };
        game.eyeWhite = new Mesh { name = "EyeWhite" };
        game.eyePupil = new Mesh { name = "EyePupil" };
        game.titleMenuPrefab = Make.Prefab(TitleMenuPrefab);
        game.optionsMenu = Make.Prefab(OptionsMenuPrefab);
        game.infoMenu = Make.Prefab(InfoMenuPrefab);
        game.reallyQuit = Make.Prefab(ReallyQuitPrefab);
        game.pauseMenuPrefab = Make.Prefab(PauseMenuPrefab);
        game.brickNoises = Make.Prefab(BrickNoisesPrefab);
        game.endScreen = Make.Prefab(EndScreenPrefab);
        game.asteroidDebrisGold = Make.Prefab(Elements.AsteroidDebrisGold);
        // GameHost's report finds instances of this prefab by its name plus "(Clone)".
        game.cross = Make.Prefab(() => Make.Sprite("Cross"));
        // sparks of a force field switched off, cleared with the level
        game.forcefieldparticlesblue = Make.Prefab(() => Make.Obj("ForceFieldParticlesBlue", null, 0, 0, 0, "Destroy at end of level"));
        game.forcefieldparticlespurple = Make.Prefab(() => Make.Obj("ForceFieldParticlesPurple", null, 0, 0, 0, "Destroy at end of level"));
        Campaign.Wire(game);
        Screens.Wire(game, puzzles);
    }

    /// <summary>The base along the bottom edge: what reaches it sets off the nuke.</summary>
    static Transform PlayerBase()
    {
        PlayerBase playerBase = Make.Obj("PlayerBase").AddComponent<PlayerBase>();
        // Stretched to 80 wide, the same width as the edge walls from Wall.
        playerBase.transform.localScale = new Vector3(80, 1, 2);
        Make.Box(playerBase.gameObject, 1, 4, 1, true);
        playerBase.matRed = new Material { name = "Red" };
        playerBase.matYellow = new Material { name = "Yellow" };
        playerBase.matGreen = new Material { name = "Green" };
        // The nuke is built only when the prefab is made: tagged "Nuke", with its own AudioSource
        // and three sprites for the blast and glows.
        playerBase.nukePrefab = Make.Prefab(() =>
        {
            Nuke nuke = Make.Obj("Nuke", null, 0, 0, 0, "Nuke").AddComponent<Nuke>();
            nuke.gameObject.AddComponent<AudioSource>();
            nuke.nuke = Make.Sprite("NukeBlast", nuke.transform);
            nuke.glow = Make.Sprite("NukeGlow", nuke.transform);
            nuke.glowSmaller = Make.Sprite("NukeGlowSmaller", nuke.transform);
            return nuke.gameObject;
        });
        return playerBase.transform;
    }

    static Transform Wall(string name)
    {
        GameObject wall = Make.Obj(name);
        // The same 80 x 4 x 2 shape serves all four edges; the caller rotates the side ones.
        wall.transform.localScale = new Vector3(80, 4, 2);
        Make.Box(wall);
        return wall.transform;
    }

    static GameObject TitleMenuPrefab()
    {
        TitleMenu menu = Make.Obj("TitleMenu").AddComponent<TitleMenu>();
        Transform t = menu.transform;
        menu.godrays = Make.Visual("Godrays", t, 0, -1, 0);
        menu.sunface = Make.Sprite("SunFace", t);
        // Buttons lie at y 1, above the play plane. The campaign button sits at z -8, and the
        // other three share a row at z -14, with options at x -10 and info at x 10.
        Make.Button("ButtonCampaign", t, UI_Button.buttonType.puzzlecampaign, 0, 1, -8, "CAMPAIGN");
        Make.Button("ButtonOptions", t, UI_Button.buttonType.options, -10, 1, -14);
        Make.Button("ButtonInfo", t, UI_Button.buttonType.info, 10, 1, -14);
        Make.Button("ButtonLinkToPaid", t, UI_Button.buttonType.linkToPaid, 0, 1, -14, "GET THE FULL GAME");
        Elements.RatePrompt(t);
        return menu.gameObject;
    }

    static GameObject OptionsMenuPrefab()
    {
        OptionsMenu menu = Make.Obj("OptionsMenu").AddComponent<OptionsMenu>();
        Transform t = menu.transform;
        // The aim, bricks, reset and unlock buttons and both sliders go under OptionButtons, apart
        // from the exit button and the confirmation group.
        GameObject buttons = Make.Obj("OptionButtons", t);
        Make.Button("ButtonAimStyle", buttons.transform, UI_Button.buttonType.aimStyle, -10, 3, 10, "AIM");
        Make.Button("ButtonBricksMute", buttons.transform, UI_Button.buttonType.bricksMute, 10, 3, 10, "BRICKS");
        menu.buttonMusic = VolumeSlider("MusicSlider", buttons.transform, SliderMenuSound.sliderType.Music, 4, UI_Button.buttonType.musicMute, "ButtonMusicMute");
        menu.buttonSound = VolumeSlider("SoundSlider", buttons.transform, SliderMenuSound.sliderType.Sound, -2, UI_Button.buttonType.soundMute, "ButtonSoundMute");
        Make.Button("ButtonResetProgression", buttons.transform, UI_Button.buttonType.debugResetProgressionASK, -10, 3, -8, "RESET PROGRESSION");
        Make.Button("ButtonUnlockAll", buttons.transform, UI_Button.buttonType.debugUnlockLevelsASK, 10, 3, -8, "UNLOCK ALL LEVELS");
        menu.optionButtons = buttons;
        menu.buttonExit = Make.Button("ButtonExit", t, UI_Button.buttonType.exit, 0, 3, 0, "EXIT").transform;

        // AreYouSure groups the confirmation text, the explanation and the YES and NO buttons. YES
        // is built with the reset type and kept in menu.buttonConfirm.
        GameObject sure = Make.Obj("AreYouSure", t);
        menu.areYouSure = sure;
        menu.confirmationText = Make.Text("ConfirmationText", sure.transform, 0, 4, 8).gameObject;
        menu.explanation = Make.Text("Explanation", sure.transform, 0, 4, 6).gameObject;
        menu.buttonConfirm = Make.Button("ButtonConfirm", sure.transform, UI_Button.buttonType.debugResetProgression, -6, 4, 0, "YES").gameObject;
        Make.Button("ButtonBackToOptions", sure.transform, UI_Button.buttonType.backToOptions, 6, 4, 0, "NO");
        // Placed at z -1000, far outside the downward camera's view, so GameHost's on-screen tests
        // skip these texts while they stay there.
        menu.levelsUnlockedDONE = Make.Text("LevelsUnlockedDone", t, 0, 0, -1000, "ALL LEVELS UNLOCKED").gameObject;
        menu.progressResetDONE = Make.Text("ProgressResetDone", t, 0, 0, -1000, "PROGRESS RESET").gameObject;
        menu.sun = Make.Sprite("OptionsSun", t, 0, 1, 14);
        return menu.gameObject;
    }

    /// <summary>A volume slider: its arrows are dragged along the bar, and its mute button is its child.</summary>
    static GameObject VolumeSlider(string name, Transform parent, SliderMenuSound.sliderType type, float z, UI_Button.buttonType muteType, string muteName)
    {
        // The slider sits at x 4 and y 3; callers give z 4 for music and -2 for sound.
        GameObject go = Make.Obj(name, parent, 4, 3, z);
        go.AddComponent<AudioSource>();
        SliderMenuSound slider = go.AddComponent<SliderMenuSound>();
        slider.type = type;
        slider.sliderMiddle = Make.Visual(name + "Middle", go.transform).transform;
        // Stretched 16 along x; the caps are children of the middle, so they inherit that stretch.
        slider.sliderMiddle.localScale = new Vector3(16, 1, 1);
        slider.sliderCap01 = Make.Visual(name + "Cap01", slider.sliderMiddle).transform;
        slider.sliderCap02 = Make.Visual(name + "Cap02", slider.sliderMiddle).transform;
        GameObject arrows = Make.Visual(name + "Arrows", go.transform, 0, 0.1f, 0);
        // Tagged Movable and given a box collider, so GameHost lists it as touchable and "drag
        // MusicSliderArrows X Z" can move it.
        arrows.tag = "Movable";
        Make.Box(arrows, 2, 1, 2);
        slider.centerArrows = arrows.transform;
        slider.arrow1 = Make.Visual(name + "Arrow1", arrows.transform).transform;
        slider.arrow2 = Make.Visual(name + "Arrow2", arrows.transform).transform;
        // The mute button is a child, 16 units left of the slider.
        slider.buttonToggle = Make.Button(muteName, go.transform, muteType, -16, 0, 0).gameObject;
        return go;
    }

    static GameObject InfoMenuPrefab()
    {
        InfoMenu menu = Make.Obj("InfoMenu").AddComponent<InfoMenu>();
        Transform t = menu.transform;
        Make.Button("ButtonEmail", t, UI_Button.buttonType.infoEmail, -10, 3, 4, "E-MAIL");
        Make.Button("ButtonTwitter", t, UI_Button.buttonType.infoTwitter, 0, 3, 4, "TWITTER");
        Make.Button("ButtonWebsite", t, UI_Button.buttonType.infoWebsite, 10, 3, 4, "WEB");
        menu.buttonExit = Make.Button("ButtonExit", t, UI_Button.buttonType.exit, 0, 3, 0, "EXIT").transform;
        return menu.gameObject;
    }

    static GameObject ReallyQuitPrefab()
    {
        GameObject prompt = Make.Obj("ReallyQuit");
        Make.Text("ReallyQuitText", prompt.transform, 0, 6, 6, "REALLY QUIT?");
        Make.Button("ButtonQuitGame", prompt.transform, UI_Button.buttonType.quitGame, -6, 6, 0, "QUIT");
        // STAY uses the exit button type.
        Make.Button("ButtonStay", prompt.transform, UI_Button.buttonType.exit, 6, 6, 0, "STAY");
        return prompt;
    }

    /// <summary>The in-game HUD and pause menu; its buttons point at the menu itself.</summary>
    static GameObject PauseMenuPrefab()
    {
        PauseMenu menu = Make.Obj("PauseMenu").AddComponent<PauseMenu>();
        Transform t = menu.transform;
        menu.pauseButton = HudButton("ButtonPause", menu, UI_Button.buttonType.pause);
        menu.playButton = HudButton("ButtonPlay", menu, UI_Button.buttonType.play);
        menu.restartButton = HudButton("ButtonRestart", menu, UI_Button.buttonType.restart);
        // The exit and level-select buttons share the levelscreen type.
        menu.exitButton = HudButton("ButtonLevelsExit", menu, UI_Button.buttonType.levelscreen);
        menu.levelSelectButton = HudButton("ButtonLevelSelect", menu, UI_Button.buttonType.levelscreen);
        Transform rewind = HudButton("ButtonRewind", menu, UI_Button.buttonType.rewindTime);
        // The rewind button also carries RewindTimeButton, whose overlay and four pie pieces are
        // children of the button.
        RewindTimeButton pie = rewind.gameObject.AddComponent<RewindTimeButton>();
        pie.overlay = Make.Sprite("RewindOverlay", rewind).transform;
        pie.pieLight01 = Make.Visual("PieLight01", rewind).transform;
        pie.pieLight02 = Make.Visual("PieLight02", rewind).transform;
        pie.pieDark01 = Make.Visual("PieDark01", rewind).transform;
        pie.pieDark02 = Make.Visual("PieDark02", rewind).transform;
        menu.rewindTimeButton = rewind;
        menu.scoreText = Make.Text("ScoreText", t).transform;
        menu.scoreText.gameObject.AddComponent<ScoreText>();
        menu.bestScoreText = Make.Text("BestScoreText", t).transform;
        menu.bestScoreText.gameObject.AddComponent<ScoreText>();
        // shown and hidden with the best score beside it
        menu.showPathButton = HudButton("ButtonShowBestPath", menu, UI_Button.buttonType.showBestPath);
        // SetParent with false keeps the button's local position, rotation and scale, now measured
        // from the best score text.
        menu.showPathButton.SetParent(menu.bestScoreText, false);
        menu.hitsText = Make.Text("HitCountText", t).transform;
        menu.hitsText.gameObject.AddComponent<HitCountText>();
        menu.levelText = Make.Text("LevelText", t).transform;
        // The paused text lies at y 5 and the black backing at y 3, both above the play plane.
        menu.pausedText = Make.Text("PausedText", t, 0, 5, 6, "PAUSED").transform;
        menu.blackBacking = Make.Sprite("BlackBacking", t, 0, 3, 0).transform;
        menu.loadingObj = Make.Text("Loading", t, 0, 0, 0, "LOADING").transform;
        return menu.gameObject;
    }

    static Transform HudButton(string name, PauseMenu menu, UI_Button.buttonType type)
    {
        // Built at Make.Button's default position under the menu, then given the menu's object as
        // its pauseMenuPrefab.
        UI_Button button = Make.Button(name, menu.transform, type);
        button.pauseMenuPrefab = menu.gameObject;
        return button.transform;
    }

    static GameObject BrickNoisesPrefab()
    {
        BrickNoises noises = Make.Obj("BrickNoises").AddComponent<BrickNoises>();
        noises.gameObject.AddComponent<AudioSource>();
        // the first touch line is clip 47
        noises.brickTouchClip = new AudioClip[60];
        for (int i = 0; i < noises.brickTouchClip.Length; i++) noises.brickTouchClip[i] = Make.Clip("BrickTouch" + (i + 1));
        noises.brickScaredClips = new[] { Make.Clip("BrickScared1"), Make.Clip("BrickScared2") };
        noises.brickTauntClips = new[] { Make.Clip("BrickTaunt1"), Make.Clip("BrickTaunt2") };
        noises.brickMonologue01 = Make.Clip("BrickMonologue");
        // Taken from Bricks rather than built here.
        noises.mouthTalkingPrefab = Bricks.MouthTalkingPrefab;
        return noises.gameObject;
    }

    static GameObject EndScreenPrefab()
    {
        EndScreen end = Make.Obj("EndScreen").AddComponent<EndScreen>();
        Make.Text("EndText", end.transform, 0, 4, 6, "THE END");
        // The end screen holds a THE END text and an exit button at y 3.
        end.buttonExit = Make.Button("ButtonExit", end.transform, UI_Button.buttonType.exit, 0, 3, 0, "EXIT").transform;
        return end.gameObject;
    }
}
