/*
 * Runs a breakout-style puzzle game from one scene-wide controller. It owns the current screen
 * state, spawns the menus, loads level sets additively, spawns the ball and the paddle, and routes
 * each tap to the object under it. Awake publishes the instance through the static SP and builds
 * the pause-menu UI, and Start then reads the score and hit-count text objects that this build
 * filled in. Each frame, Update finishes pending level-set loads, keeps a ball that has not been
 * hit glued to its start marker, turns a press into CreatePaddle and a release into DestroyPaddle,
 * and maps the Escape key to one step back based on currentlyIn. The game state moves from
 * abouttoplay to playing on FirstHit, and TogglePause switches between paused and whichever of
 * those two was active.
 */
using UnityEngine;
using System.Collections;
using Prime31.GoKitLite; 

/// <summary>
/// The component's own transform is what ShakeCamera moves and what CameraToDefault restores. Most
/// methods reach their siblings through SP, which Awake sets to this same instance, so SP.x and x
/// refer to the same member here.
/// </summary>
public class BreakoutGame : MonoBehaviour {


    public bool freeVersion = false;
    /// <summary>
    /// While this is true, CreatePaddle skips its whole raycast branch, so taps neither place a
    /// paddle nor press anything. DestroyPuzzleChapterSelect resets it to false.
    /// </summary>
    public bool walkToNextLevel;  // this is set to true by the next level button, available before a level is cleared to speed up the walkthrough process
    /// <summary>
    /// Each menu method sets this as it opens its screen, and the Escape handling in Update
    /// switches on it to decide what going back means.
    /// </summary>
    public currentlyInScreen currentlyIn;
    public GameObject rewindLines;
    /// <summary>
    /// Start forces this to false on Android and iPhone whatever the Inspector says. When it is
    /// true, Update reads Fire1 presses and releases instead of touch 0.
    /// </summary>
    public bool UsingMouseInsteadOfTouch = false;
    public Ball ballScript;
    public GameObject touchIndicator;
    public GameObject reallyQuit;
    [HideInInspector]
    public GameObject reallyQuitInstance;
    /// <summary>
    /// The object grabbed by the latest Dragable tap (the hit object itself) or Movable tap (the
    /// hit object's parent). CreatePaddleCheck reads it one frame later to start the drag.
    /// </summary>
    private GameObject justHitObj;
    /// <summary>
    /// CreatePaddle clears this at the start of every tap and sets it only for Dragable and Movable
    /// hits. CreatePaddleCheck starts a slider drag only while it is still true.
    /// </summary>
    public bool hitMovable;
    /// <summary>
    /// Update uses this to pick the raycast layer mask. PuzzleSetSelect and PuzzleChapterSelect
    /// turn it off.
    /// </summary>
    public bool guiOnly;
    public GameObject superNova;
    /// <summary>
    /// Awake loads this from PlayerPrefs. Only a stored 1 counts as true, and a missing key
    /// defaults to true.
    /// </summary>
    public bool aimNormal = true;
    public bool brickUnmuted = true; // can turn off brick voices with a script
    private int touchingPaddle;
    /// <summary>
    /// A one-shot flag raised by PuzzleChapterSelect. Update clears it on the first frame it sees
    /// it, and starts ContinueLevelLoad only if the stream progress for levelLoading equals 1 on
    /// that frame.
    /// </summary>
    private bool checkLoadingFinished = false;
    public GameObject forcefieldparticlesblue;
    public GameObject forcefieldparticlespurple;
    public GameObject shadowCaster;
    public GameObject squareBacking;
    public GameObject cross;
    /// <summary>
    /// Assigned in Awake. The methods here call through SP and through this interchangeably, so
    /// Awake must run before any of them.
    /// </summary>
    public static BreakoutGame SP;
    public GameObject endScreen;
    [HideInInspector]
    public GameObject endScreenInstance;
    /// <summary>
    /// The async operation returned by LoadLevelAdditiveAsync in PuzzleChapterSelect.
    /// ContinueLevelLoad yields on it until the scene has been added.
    /// </summary>
    AsyncOperation levelSetLoading;
    /// <summary>
    /// The scene name that matches levelSetLoading. Update queries its stream progress by this
    /// name.
    /// </summary>
    string levelLoading;
    /// <summary>
    /// PuzzleChapterSelect sets this per set. It is true only for sets 4 and 104.
    /// </summary>
    public bool rewindAllowed = false;
    public BlurEffect blurEffect;
    public GameObject brickNoises;
    [HideInInspector]
    public GameObject brickNoisesObject;
    /// <summary>
    /// Turns true when play begins, through FirstHit or through resuming a pause that started in
    /// playing. It turns false when a pause that started in abouttoplay is resumed.
    /// </summary>
    public bool recordingRewindData = false;
    public GameObject asteroidDebrisGold;
    public Light downLight;
    public Light upLight;
    public Color downLightDefault;
    public Color upLightDefault;
    /// <summary>
    /// Captured in Start from this object's position. CameraToDefault snaps back to it so a new
    /// shake starts from rest rather than from an offset left by an earlier shake.
    /// </summary>
    private Vector3 cameraDefaultPosition;
    public GameObject audioMangerObj;
    AudioManager audioManager;
    public GameObject explosionSprites;
    public bool lowResSettings = false;
    /// <summary>
    /// Static, so every holder of the type sees one value. Awake resets it to 1.
    /// </summary>
    public static float SpeedMultiplier;
    public bool justLost = false;
    public GameObject ballPrefab;
    [HideInInspector]
    public GameObject ballObject;
    public GameObject ballParent;
    public GameObject pauseControllerObj;
    /// <summary>
    /// True from SpawnBall until FirstHit. While it is true, Update snaps the ball and its sprite
    /// onto ballParent every frame.
    /// </summary>
    private bool linkBalltoParent;
    private bool lookForParent;
    public bool ballSpawned = false;
    public GameObject optionsMenu;
    public GameObject infoMenu;
    [HideInInspector]
    public GameObject optionsMenuInstance;
    public OptionsMenu optionsMenuScript;
    public float rewindPoint = 0f;
    public LevelList epList;
    /// <summary>
    /// Indexed by touchNumber. CreatePaddle stores the ray hit point there with y forced to 0.
    /// Update always passes index 0, so the array needs at least one element or CreatePaddle throws
    /// on the first tap that hits.
    /// </summary>
    public Vector3[] endPosition;
    /// <summary>
    /// Defaults to 20, and ChangeHitLimit replaces it.
    /// </summary>
    public int hitLimit = 20;
    [HideInInspector]
    public Paddle paddleScript;
    public GameObject deathTimer;
    GameObject puzzleFlicksObj;
    PuzzleFlicks puzzleFlicks;
    public GameObject paddle;
    public Vector3 adjustedMousePosition;
    public GameObject paddleTrail;
    public GameObject paddleClickObj;
    public bool notAllowedOutside = false;
    public GameObject scorePrefab;
    public GameObject bestScorePrefab;
    public GameObject hitcountPrefab;
    public GameObject pauseMenuPrefab;
    public bool sliderMoved;
    public float perpendicularCheck = 1.5f;
    public GameObject backgroundVisual;
    Vector3 backgroundVisualLocation;
    public bool aboutToPlayPause;
    public bool foundBallParent;
    public GameObject setSet01Prefab;
    [HideInInspector]
    public GameObject scoreTextObj;
    [HideInInspector]
    public GameObject bestScoreTextObj;
    /// <summary>
    /// SetUI finds this by the child name "HitCountText" under the pause menu.
    /// </summary>
    GameObject hitCountTextObj;
    [HideInInspector]
    public GameObject pauseMenuObj;
    [HideInInspector]
    public GameObject levelSet;
    [HideInInspector]
    public GameObject setSet;
    [HideInInspector]
    public PauseMenu pauseMenu;
    public GameObject titleMenuPrefab;
    GameObject titleMenu;
    public bool allowTeleportation;
    ScoreText scoreText;
    HitCountText hitCountText;
    public bool paddleActive;
    public bool paddleAllowed;
    public RewindSound rewindSound;
    public GameObject ballSprite;
    public GameObject ballSpriteObj;
    public BreakoutGameState gameState;
    public GameObject twinkleprefab;
    public int setPlayingCurrently;
    public int levelPlayingCurrently;
    /// <summary>
    /// Written by CreatePaddle from the latest ray hit. CreatePaddleActual moves the paddle there
    /// and locks it as the paddle's start position.
    /// </summary>
    Vector3 paddleSpawnPosition;
    /// <summary>
    /// The layer mask passed to the paddle raycast in CreatePaddle. Awake sets it to 25344, and
    /// Update swaps it between 25344 and 512 as guiOnly changes.
    /// </summary>
    int mask;
    public int score;
    public int hitCount;
    public Transform playerBase;
    public gameType currentlyPlaying;
    public GameObject swipesRemainingText;
    public bool remindSwipesRemaining = false;
    [HideInInspector]
    public WelnoVan.PauseController pauseController;
    public Puzzles puzzles;
    public Mesh eyeOutline;
    public Mesh eyeWhite;
    public Mesh eyePupil;
    /// <summary>
    /// The id of the shake tween that is running, so the next ShakeCamera call can stop it before
    /// starting another.
    /// </summary>
    int tweenId;
    GoKitLite.Tween shake;


    /// <summary>
    /// Restarts rather than stacks shakes. It stops the previous tween by id, snaps the transform
    /// back to its default position, and then starts a new one-second linear shake of this
    /// transform with the given strength and no delay.
    /// </summary>
    public void ShakeCamera( float shakeAmount )
    {
        GoKitLite.instance.stopTween( tweenId, true );
        CameraToDefault();
        shake = GoKitLite.instance.customAction( cTransform,  //Target to tween
                                                1f,  //Duration of animation
                                                GoKitLiteActions.shakePosition( cTransform, shakeAmount ),  //The info to shake the position of the Target 
                                                0f,  //delay before tweening
                                                GoKitLiteEasing.Linear.EaseNone );
        tweenId = shake.getId();
    }


    /// <summary>
    /// Cached in Awake, so ShakeCamera relies on Awake having run.
    /// </summary>
    Transform cTransform;


    /// <summary>
    /// The order of steps matters here. SP is set before anything that may call through it,
    /// paddleScript is fetched before DestroyPaddle reads paddleScript.readyToLaunch, and SetUI
    /// builds the pause menu that Start later reads scoreTextObj and hitCountTextObj from.
    /// </summary>
    void Awake ()
    {
        cTransform = transform;
        GoKitLite.init();
        GoKitLite.instance.gameObject.layer = 9;

        SP = this;
        paddleScript = paddle.GetComponent<Paddle>();
        // Hides the paddle at startup. If the paddle already reports readyToLaunch, this call also
        // launches the ball.
        DestroyPaddle();
        downLightDefault = downLight.color;
        upLightDefault = upLight.color;
        remindSwipesRemaining = false;
        audioManager = audioMangerObj.GetComponent<AudioManager>();
        notAllowedOutside = false;
        paddleActive = true;
        paddleAllowed = false;
        pauseController = pauseControllerObj.GetComponent<WelnoVan.PauseController>();
        hitCount = 0;
        mask = 25344;
        SpeedMultiplier = 1.0f;
        // Every level begins in abouttoplay. FirstHit or TogglePause moves it on from there.
        gameState = BreakoutGameState.abouttoplay;
        Time.timeScale = 1;
        pauseController.activatePause = false;
        score = 0;
        SetUI();
        // Only a stored value of 1 means true, and any other stored integer means false. A missing
        // key is treated as true and written back as 1, so later reads find it.
        if ( PlayerPrefs.HasKey("aimNormal") )
        {
            if ( PlayerPrefs.GetInt("aimNormal") == 1 )
            {
                aimNormal = true;
            }
            else
            {
                aimNormal = false;
            }
        }
        else
        {
            aimNormal = true;
            PlayerPrefs.SetInt("aimNormal", 1);
        }

        // Uses the same rule as aimNormal: a stored 1 means voices on, any other value means off,
        // and a missing key writes 1 and keeps voices on.
        if ( PlayerPrefs.HasKey("brickUnmuted") )
        {
            if ( PlayerPrefs.GetInt("brickUnmuted") == 1 )
            {
                brickUnmuted = true;
            }
            else
            {
                brickUnmuted = false;
            }
        }
        else
        {
            brickUnmuted = true;
            PlayerPrefs.SetInt("brickUnmuted", 1);
        }
    }



	// Use this for initialization
	void Start ()
    {
			// Read in Start, after Awake, so the position set in the scene becomes the rest point
			// for shakes.
			cameraDefaultPosition = this.transform.position;
	
        // Both mobile platforms force touch input, whatever value is set in the Inspector.
        if (Application.platform == RuntimePlatform.Android)
        {
            UsingMouseInsteadOfTouch = false;
        }
        if ( Application.platform == RuntimePlatform.IPhonePlayer )
        {
            UsingMouseInsteadOfTouch = false;
        }
        allowTeleportation = true;

        // Opens on the title screen. TitleMenu sets currentlyIn to titleScreen when it creates the
        // menu.
        TitleMenu();

        aboutToPlayPause = false;
        // These lookups depend on SetUI having already run in Awake. Otherwise the text objects
        // are still unset.
        scoreText = scoreTextObj.GetComponent<ScoreText>();
        hitCountText = hitCountTextObj.GetComponent<HitCountText>();
        backgroundVisual.GetComponent<Background>().BackgroundSwitch(0);
        Edgefinder.SP.planetSlice.gameObject.SetActive(false);
        // With Edgefinder's low-resolution setting, the blur effect is turned off for the whole
        // session.
        if ( Edgefinder.SP.lowResSettings )
        {
            blurEffect.enabled = false;
        }
    }



    /// <summary>
    /// Stops any iTween motion on the main camera object, then puts this transform back at the
    /// position Start recorded.
    /// </summary>
    public void CameraToDefault()
    {
        iTween.Stop( Camera.main.gameObject );
        transform.position = cameraDefaultPosition;
    }
	
	// Update is called once per frame
	void Update ()
	{
        // The flag is cleared whether or not the load is done. For example, a progress of 0.6 on
        // that frame means ContinueLevelLoad is not started from here.
        if ( checkLoadingFinished )
        {
            checkLoadingFinished = false;
            if ( Application.GetStreamProgressForLevel( levelLoading ) == 1 )
            {
                StartCoroutine( ContinueLevelLoad() );
            }
        }

        // Each swap checks the current value, so it happens once per change of guiOnly. For
        // example, guiOnly true with mask 25344 gives 512, and guiOnly false with mask 512 gives
        // 25344 again. Any other mask value is left alone.
        if ( guiOnly && mask == 25344 )
        {
            mask = 512;
        }
        if ( !guiOnly && mask == 512 )
        {
            mask = 25344;
        }

        // Until the first hit, the ball follows its start marker every frame. This lets a marker
        // that sits on a moving object carry the ball along with it.
        if ( linkBalltoParent && ballSpawned )
        {
            // if the slider was destroyed, try to find another ball parent
            if ( ballParent == null )
            {
                FindBallParent();
            }
            // These checks let a destroyed ball or marker pass quietly. FindBallParent keeps
            // looking for a replacement marker on later frames.
            if ( ballObject != null && ballParent != null )
            {
                Transform ballObjectTransform = ballObject.transform;
                Vector3 ballStartPosition = ballParent.transform.position;
                ballSpriteObj.transform.position = ballStartPosition;
                ballObjectTransform.position = ballStartPosition;
            }
        }

        // Only touch 0 is tracked. A Began phase places the paddle at that point and an Ended
        // phase hides it, which launches a ready ball. With no touches, neither branch runs.
        if ( !UsingMouseInsteadOfTouch )
        {
            if ( Input.touchCount > 0 )
            {
                if ( Input.GetTouch( 0 ).phase == TouchPhase.Began )  // if a finger hits the screen
                {
                    CreatePaddle(Input.GetTouch( 0 ).position, 0);
                    touchingPaddle = 0;
                }
            }
            if ( Input.touchCount > 0 )
            {
                if ( Input.GetTouch( 0 ).phase == TouchPhase.Ended )  // if a finger leaves the screen
                {
                    DestroyPaddle();
                }
            }
        }
        else
        {
            // Fire1 press and release stand in for touch begin and end when mouse input is
            // selected.
            if ( Input.GetButtonDown( "Fire1" ) )
            {
                CreatePaddle(Input.mousePosition, 0);
            }
            if ( Input.GetButtonUp( "Fire1" ) )
            {
                DestroyPaddle();
            }
        }
        // the menu key opens the options menu from the title screen
        if ( Input.GetKeyDown( KeyCode.Menu ) && Application.platform == RuntimePlatform.Android && currentlyIn == currentlyInScreen.titleScreen )
        {
            OptionsMenu();
        }

        // The back key acts only on Android or in the Windows editor. It plays the button click at
        // a random pitch between 0.8 and 1.2 and at the master sound volume before acting.
        if ( Input.GetKeyDown( KeyCode.Escape ) )
        {
            if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor )
            {
                SP.audio.clip = AudioManager.SP.buttonclick;
                SP.audio.pitch = Random.Range( 0.8f, 1.2f );
                SP.audio.volume = AudioManager.SP.masterSoundVolume;
                SP.audio.Play();

                // Each screen maps to one step back. The quit prompt quits the application, the
                // title screen opens the quit prompt, a menu closes its overlays and returns to
                // the title, level select returns to set select, playing toggles the pause menu,
                // and paused returns to the level screen.
                switch ( currentlyIn )
                {
                    case ( currentlyInScreen.reallyQuitScreen ):
                        Application.Quit();
                        break;
                    case ( currentlyInScreen.titleScreen ):
                        if ( titleMenu )
                        {
                            Destroy( titleMenu );
                        }
                        doYouWantToQuit();
                        break;
                    case ( currentlyInScreen.menuScreen ):
                        // if options menu is open, close it
                        if ( SP.optionsMenuInstance != null )
                        {
                            Destroy( SP.optionsMenuInstance );
                        }
                        if ( SP.endScreenInstance != null )
                        {
                            Destroy( SP.endScreenInstance );
                        }

                        if ( SP.setSet )
                        {
                            Destroy( SP.setSet );
                        }
                        SP.TitleMenu();
                        break;
                    case ( currentlyInScreen.levelSelectionScreen ):
                        // currently in level select screen, so go back to set select
                        SP.PuzzleSetSelect();
                        break;
                    case ( currentlyInScreen.playingLevel ):
                        pauseMenu.ToggleMenu();
                        break;
                    case ( currentlyInScreen.playingPaused ):
                        // currently playing level, so go back to level select screen
                        pauseMenu.LoadingShow();
                        // Started by name, so the teardown runs as a coroutine across frames
                        // rather than inside Update.
                        StartCoroutine( "LevelScreen" );
                        break;
                }
            }

        }
	}
	

    /// <summary>
    /// Yields one frame first, so the loading display shown by the caller gets a frame on screen
    /// before the level is torn down.
    /// </summary>
    IEnumerator LevelScreen()
    {
        yield return 0;
        SP.puzzles.runIntro = false;
        // The pause is lifted and the menu removed at once, with no closing animation, before the
        // level is destroyed.
        if ( pauseMenu.active )
        {
            SP.pauseController.activatePause = false;
            pauseMenu.InstantOff();
        }
        if ( GameObject.FindGameObjectsWithTag( "Player" ) != null )
        {
            SP.DestroyBall( 0f );
        }
        // Only puzzle mode destroys the level and returns to chapter select. For any other game
        // type, nothing more happens after the ball is removed.
        if ( SP.currentlyPlaying == gameType.puzzle )
        {
            Camera.main.GetComponent<Puzzles>().DestroyLevel();
            SP.HidePauseMenu();
            SP.PuzzleChapterSelect();
        }
    }


    /// <summary>
    /// Creates the quit prompt only once, so repeated calls reuse the existing one. Setting
    /// reallyQuitScreen makes the next Escape quit the application.
    /// </summary>
    void doYouWantToQuit()
    {
        if ( reallyQuitInstance == null )
        {
            reallyQuitInstance = Instantiate( reallyQuit, Vector3.zero, Quaternion.identity ) as GameObject;
        }
        currentlyIn = currentlyInScreen.reallyQuitScreen;
    }

    public void SwipesRemainingReminder()
    {
        remindSwipesRemaining = false;
    }


    /// <summary>
    /// Builds the pause menu and takes the score, best-score and hit-count objects from it. If
    /// there is no child named "HitCountText", the .gameObject access throws.
    /// </summary>
    void SetUI()
    {
        pauseMenuObj = Instantiate( pauseMenuPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
        pauseMenu = pauseMenuObj.GetComponent<PauseMenu>();
        bestScoreTextObj = pauseMenu.bestScoreText.gameObject;
        scoreTextObj = pauseMenu.scoreText.gameObject;
        hitCountTextObj = pauseMenu.transform.FindChild( "HitCountText" ).gameObject;
    }


    /// <summary>
    /// Shows the set-selection screen. It plays the looping title music, resets the unlock list to
    /// a single zeroed entry, creates the brick-noise object if there is none, and unloads any
    /// level set that is loaded. It then spawns the set-select prefab only if none exists and
    /// removes the title menu.
    /// </summary>
    public void PuzzleSetSelect()
    {
        Achievements.SP.GetTotalStarCount();

        audioManager.PlayTitleThemeLooped();
        AudioManager.SP.audio.loop = true;

        // A fresh one-element array, so the unlocks from a previous set do not carry over.
        puzzles.unlockUponCompletion = new int[1];
        guiOnly = false;
        if ( brickNoisesObject == null )
        {
            brickNoisesObject = Instantiate( brickNoises ) as GameObject;
        }

        Edgefinder.SP.planetSlice.gameObject.SetActive(false);
        AudioManager.SP.audio.volume = AudioManager.SP.masterMusicVolume;



        // Destroying the level set here means the next PuzzleChapterSelect loads the set's scene
        // again instead of reusing it.
        DestroyPuzzleChapterSelect();
        // load chapter select background
        backgroundVisual.GetComponent<Background>().BackgroundSwitch(0);
        if ( setSet == null )
        {
            currentlyIn = currentlyInScreen.menuScreen;

            // The position offset and the scale both come from Edgefinder, so the set-select
            // screen uses the same adjustments as the rest of the layout.
            setSet = Instantiate( setSet01Prefab, new Vector3( 0, Edgefinder.SP.extraYdepth, 0 ), Quaternion.identity ) as GameObject;// setSet01Prefab
            setSet.transform.localScale = setSet.transform.localScale * Edgefinder.SP.scaleFactor;
        }
        if ( titleMenu )
        {
            Destroy( titleMenu );
        }
    }




    /// <summary>
    /// Does nothing if a title menu already exists, and in that case currentlyIn is left unchanged
    /// too. A new menu is placed at y = 3.75.
    /// </summary>
    public void TitleMenu()
    {
        if ( titleMenu == null )
        {
            currentlyIn = currentlyInScreen.titleScreen;

            titleMenu = Instantiate( titleMenuPrefab, new Vector3( 0, 3.75f, 0 ), Quaternion.identity ) as GameObject;
            Edgefinder.SP.planetSlice.gameObject.SetActive(false);
        }

    }


    /// <summary>
    /// Switches to menuScreen, so Escape later destroys this screen through endScreenInstance and
    /// returns to the title.
    /// </summary>
    public void playEndScreen()
    {
        endScreenInstance = Instantiate( endScreen, Vector3.zero, Quaternion.identity ) as GameObject;
        currentlyIn = currentlyInScreen.menuScreen;
    }

    /// <summary>
    /// Switches to menuScreen, so Escape destroys the instance through optionsMenuInstance and
    /// reopens the title.
    /// </summary>
    public void OptionsMenu()
    {
        currentlyIn = currentlyInScreen.menuScreen;
        optionsMenuInstance = Instantiate( optionsMenu, Vector3.zero, Quaternion.identity ) as GameObject;
        optionsMenuScript = optionsMenuInstance.GetComponent<OptionsMenu>();
        if ( titleMenu )
        {
            Destroy( titleMenu );
        }
    }

    /// <summary>
    /// Stores the info screen in optionsMenuInstance, so the menuScreen case of Escape closes it
    /// the same way as the options menu.
    /// </summary>
    public void InfoMenu()
    {
        currentlyIn = currentlyInScreen.menuScreen;
        optionsMenuInstance = Instantiate( infoMenu, Vector3.zero, Quaternion.identity ) as GameObject;
        if ( titleMenu )
        {
            Destroy( titleMenu );
        }
    }


    /// <summary>
    /// Maps the set number to a background id. Sets 2 to 4 give 102 to 104, sets 101 to 104 give
    /// 1001 to 1004, and set 1 or any unlisted number falls to the default, 101. For example, set 3
    /// gives 103 and set 103 gives 1003.
    /// </summary>
    public void PuzzleBackgroundSwitch()
    {
        switch ( setPlayingCurrently )
        {

            default:
                backgroundVisual.GetComponent<Background>().BackgroundSwitch(101);
                // earth background
                break;
            case 2:
                backgroundVisual.GetComponent<Background>().BackgroundSwitch(102);
                // classroom background
                break;
            case 3:
                backgroundVisual.GetComponent<Background>().BackgroundSwitch(103);
                // city background
                break;
            case 4:
                backgroundVisual.GetComponent<Background>().BackgroundSwitch(104);
                // spaceship background
                break;
            case 101:
                backgroundVisual.GetComponent<Background>().BackgroundSwitch(1001);
                // earth background
                break;
            case 102:
                backgroundVisual.GetComponent<Background>().BackgroundSwitch(1002);
                // classroom background
                break;
            case 103:
                backgroundVisual.GetComponent<Background>().BackgroundSwitch(1003);
                // city background
                break;
            case 104:
                backgroundVisual.GetComponent<Background>().BackgroundSwitch(1004);
                // spaceship background
                break;
        }
    }



    /// <summary>
    /// Opens the chapter (level) select screen for setPlayingCurrently. If no level set is loaded,
    /// it starts loading that set's scene additively and lets Update and ContinueLevelLoad finish
    /// the job. Otherwise it shows the level set again. In both cases the loading display is shown
    /// and checkLoadingFinished is raised.
    /// </summary>
    public void PuzzleChapterSelect()
    {
        AudioManager.SP.StopElectricity();
        guiOnly = false;

            AudioManager.SP.audio.volume = AudioManager.SP.masterMusicVolume;

        Edgefinder.SP.planetSlice.gameObject.SetActive(false);
        // Clears the puzzle's attempt counter, hint and tutorial flags, and sets runIntro, so the
        // next level starts from a clean slate.
        puzzles.attemptCounter = 0;
        puzzles.hintShow = false;
        pauseMenu.LoadingHide();

        puzzles.runIntro = true;
        puzzles.runTutorial = false;

        // load chapter select background
        backgroundVisual.GetComponent<Background>().BackgroundSwitch(0);

        // change background to puzzle mode background
        if ( levelSet == null )
        {
                // Each set number picks its own scene. Set 1 and any unlisted number fall to the
                // default, LevelSet_01. Only sets 4 and 104 allow rewind.
                switch ( setPlayingCurrently )
                {
                    default:

                        levelSetLoading = Application.LoadLevelAdditiveAsync( "LevelSet_01" );
                        levelLoading = "LevelSet_01";
                        rewindAllowed = false;
                        break;
                    case 2:
                        levelSetLoading = Application.LoadLevelAdditiveAsync( "LevelSet_02" );
                        levelLoading = "LevelSet_02";
                        rewindAllowed = false;
                        break;
                    case 3:
                        levelSetLoading = Application.LoadLevelAdditiveAsync( "LevelSet_03" );
                        levelLoading = "LevelSet_03";
                        rewindAllowed = false;
                        break;
                    case 4:
                        levelSetLoading = Application.LoadLevelAdditiveAsync( "LevelSet_04" );
                        levelLoading = "LevelSet_04";
                        rewindAllowed = true;
                        break;
                    case 101:
                        levelSetLoading = Application.LoadLevelAdditiveAsync( "LevelSet_101" );
                        levelLoading = "LevelSet_101";
                        rewindAllowed = false;
                        break;
                    case 102:
                        levelSetLoading = Application.LoadLevelAdditiveAsync( "LevelSet_102" );
                        levelLoading = "LevelSet_102";
                        rewindAllowed = false;
                        break;
                    case 103:
                        levelSetLoading = Application.LoadLevelAdditiveAsync( "LevelSet_103" );
                        levelLoading = "LevelSet_103";
                        rewindAllowed = false;
                        break;
                    case 104:
                        levelSetLoading = Application.LoadLevelAdditiveAsync( "LevelSet_104" );
                        levelLoading = "LevelSet_104";
                        rewindAllowed = true;
                        break;
                }

            // This replaces the chapter-select background chosen just above with the background of
            // the set being loaded.
            PuzzleBackgroundSwitch();
        }
        else
        {
            // ShowPuzzleChapterSelect also switches to the set's background, so the chapter-select
            // background set above is replaced in this branch too.
            ShowPuzzleChapterSelect();
        }
        SP.pauseMenu.LoadingShow();
        checkLoadingFinished = true;

        // Removes the set-select screen now that a set has been chosen.
        if ( setSet )
        {
            Destroy( setSet );
        }

        currentlyIn = currentlyInScreen.levelSelectionScreen;
        Achievements.SP.GetTotalStarCount();
    }

    /// <summary>
    /// Waits for the additive load to finish, then takes the loaded root by its "Level Set" tag and
    /// reads its LevelList into epList before hiding the loading display. If nothing carries that
    /// tag, the GetComponent call throws.
    /// </summary>
    IEnumerator ContinueLevelLoad()
    {

        yield return levelSetLoading;
        levelSet = GameObject.FindGameObjectWithTag( "Level Set" );
        epList = levelSet.GetComponent<LevelList>();
        SP.pauseMenu.LoadingHide();
    }

    /// <summary>
    /// Destroys the loaded level set, so the next PuzzleChapterSelect loads its scene again. It
    /// also resets the state to abouttoplay and clears walkToNextLevel.
    /// </summary>
    public void DestroyPuzzleChapterSelect()
    {
        if ( levelSet != null )
        {
            Destroy( levelSet );
        }

        gameState = BreakoutGameState.abouttoplay;
        walkToNextLevel = false;
    }

    /// <summary>
    /// Deactivates the level set instead of destroying it, so ShowPuzzleChapterSelect can bring it
    /// back without loading the scene again. It also turns off the level set's white glow.
    /// </summary>
    public void HidePuzzleChapterSelect()
    {
        if ( levelSet != null )
        {
            levelSet.SetActive( false );
            levelSet.GetComponent<Levels>().WhiteGlowToggle( false );
        }
    }

    /// <summary>
    /// Restores the set's background before reactivating the level set. The state returns to
    /// abouttoplay even when no level set exists.
    /// </summary>
    public void ShowPuzzleChapterSelect()
    {
        if ( levelSet != null )
        {
            PuzzleBackgroundSwitch();
            levelSet.SetActive( true );
        }

        gameState = BreakoutGameState.abouttoplay;
    }

    public void DestroyPuzzleSetSelect()
    {
        Destroy( setSet );
    }

    /// <summary>
    /// Takes the first object tagged BallStartPosition, or null if there is none. While the ball is
    /// linked, Update calls this again on every frame that ballParent is missing.
    /// </summary>
    void FindBallParent()
    {
        Debug.Log( "<color=green>Looking for ball parent</color>" );
        ballParent = GameObject.FindGameObjectWithTag( "BallStartPosition" );
    }

    /// <summary>
    /// The ball is created at the position of the marker passed in, but ballParent, which Update
    /// follows afterwards, comes from the tag lookup. The ball's own visual is hidden, and a
    /// separate sprite stands in for it until FirstHit swaps them back.
    /// </summary>
    public void SpawnBall( GameObject ballStartPosition )
    {
        ballParent = ballStartPosition;
        ballParent = GameObject.FindGameObjectWithTag( "BallStartPosition" );
        Debug.Log( "ballstartposition is " + ballStartPosition );

        ballSpawned = true;

        ballObject = Instantiate( ballPrefab,
                                  ballStartPosition.transform.position,
                                  Quaternion.identity ) as GameObject;
        Debug.Log( "Just spawned, ballstartposition is " + ballStartPosition.transform.position + "and ballObject is at " + ballObject.transform.position);

        foundBallParent = false;
        ballScript = ballObject.GetComponent<Ball>();
        linkBalltoParent = true;


        ballObject.transform.FindChild( "Ball_Visual" ).renderer.enabled = false;

        // The sprite sits 4% of the way from the marker toward the main camera, turned 90 degrees
        // about x. For example, a marker at (0, 0, 0) and a camera at (0, 50, 0) put it at (0, 2,
        // 0).
        ballSpriteObj = Instantiate( ballSprite,
                                     Vector3.Lerp( ballStartPosition.transform.position,
                                                   Camera.main.transform.position,
                                                   0.04f ),
                                     Quaternion.Euler( 90, 0, 0 ) ) as GameObject;
        // A render queue of 5000 makes the sprite draw after materials with lower queue values.
        ballSpriteObj.renderer.material.renderQueue = 5000;
    }


    /// <summary>
    /// The ball is destroyed after the given delay, but the sprite goes at once.
    /// </summary>
    public void DestroyBall( float time )
    {
        Destroy( ballObject, time );
        if ( ballSpriteObj != null )
        {
            Destroy( ballSpriteObj );
        }
    }

    /// <summary>
    /// Records the level, switches to the puzzle background and shows the in-level HUD before
    /// Puzzles builds the level, then marks the screen as playing a puzzle.
    /// </summary>
    public void StartPuzzleMode( int levelNumber )
    {
        levelPlayingCurrently = levelNumber;

        // change background to puzzle mode background
        backgroundVisual.GetComponent<Background>().BackgroundSwitch(1);

        UnhidePauseMenu();

        puzzles.CreateLevel( levelNumber );
        currentlyIn = currentlyInScreen.playingLevel;
        currentlyPlaying = gameType.puzzle;
    }


    /// <summary>
    /// Hides the in-level HUD elements on the pause menu object. UnhidePauseMenu reverses exactly
    /// this set.
    /// </summary>
    public void HidePauseMenu()
    {
        pauseMenu.pauseButton.gameObject.SetActive( false );
        pauseMenu.levelText.gameObject.SetActive( false );
        pauseMenu.rewindTimeButton.gameObject.SetActive( false );
        pauseMenu.scoreText.gameObject.SetActive( false );
        pauseMenu.bestScoreText.gameObject.SetActive( false );
    }

    public void UnhidePauseMenu()
    {
        pauseMenu.pauseButton.gameObject.SetActive( true );
        pauseMenu.levelText.gameObject.SetActive( true );
        pauseMenu.rewindTimeButton.gameObject.SetActive( true );
        pauseMenu.scoreText.gameObject.SetActive( true );
        pauseMenu.bestScoreText.gameObject.SetActive( true );
    }


    /// <summary>
    /// Starts TogglePause by name, so the resume branch can wait without blocking the caller.
    /// </summary>
    public void PauseGame()
    {
        StartCoroutine( "TogglePause" );
    }


    /// <summary>
    /// From playing or abouttoplay, it pauses at once and records in aboutToPlayPause which of the
    /// two to return to. From paused, it waits pauseMenu.menuSpeed seconds and then restores that
    /// state. For example, pausing in abouttoplay sets aboutToPlayPause to true, and resuming goes
    /// back to abouttoplay with rewind recording off. The won and lost states are ignored.
    /// </summary>
    IEnumerator TogglePause()
    {
        if ( SP.gameState == BreakoutGameState.playing )
        {
            aboutToPlayPause = false;
            pauseController.activatePause = true;
            gameState = BreakoutGameState.paused;
            currentlyIn = currentlyInScreen.playingPaused;

        }
        else if ( SP.gameState == BreakoutGameState.abouttoplay )
        {
            pauseController.activatePause = true;
            aboutToPlayPause = true;
            gameState = BreakoutGameState.paused;
            currentlyIn = currentlyInScreen.playingPaused;
        }
        else if ( SP.gameState == BreakoutGameState.paused )
        {
            yield return new WaitForSeconds( pauseMenu.menuSpeed );
            pauseController.activatePause = false;
            if ( !aboutToPlayPause )
            {
                gameState = BreakoutGameState.playing;
                recordingRewindData = true;
            }
            else if ( aboutToPlayPause )
            {
                gameState = BreakoutGameState.abouttoplay;
                aboutToPlayPause = false;
                recordingRewindData = false;
            }
            currentlyIn = currentlyInScreen.playingLevel;
        }
    }


    /// <summary>
    /// Ends the pre-launch phase. The ball stops following its marker, and a marker whose parent is
    /// tagged Movable frees the Slider on the parent's parent from holding the ball. The marker
    /// must have a parent, or the tag check throws.
    /// </summary>
    public void FirstHit()
    {
        linkBalltoParent = false;
        if ( ballParent.transform.parent.tag == "Movable" )
        {
            ballParent.transform.parent.parent.GetComponent<Slider>().ballHolder = false;
        }
        // Only the first hit out of abouttoplay starts play and rewind recording. Later calls just
        // unlink the ball again.
        if ( gameState == BreakoutGameState.abouttoplay )
        {
            gameState = BreakoutGameState.playing;
            recordingRewindData = true;
            if ( ballSpriteObj != null )
            {
                ballObject.transform.FindChild( "Ball_Visual" ).renderer.enabled = true;
                Destroy( ballSpriteObj );
            }
            pauseController.activatePause = false;

            // Destroy any tutorial objects that are hanging around after this level is reset
            if ( currentlyPlaying == gameType.puzzle )
            {
                GameObject[] reflectionIndicators = GameObject.FindGameObjectsWithTag( "Reflection Indicators" );
                for ( int i = 0; i < reflectionIndicators.Length; i++ )
                {
                    if ( reflectionIndicators[ i ].GetComponent<TutorialText>() )
                    {
                        reflectionIndicators[ i ].GetComponent<TutorialText>().FadeOutKill();
                    }
                }

                GameObject[] tutorialTexts = GameObject.FindGameObjectsWithTag( "Tutorial Text" );
                for ( int i = 0; i < tutorialTexts.Length; i++ )
                {
                    if ( tutorialTexts[ i ].GetComponent<TutorialText>() )
                    {
                        tutorialTexts[ i ].GetComponent<TutorialText>().FadeOutKill();
                    }
                    if ( tutorialTexts[ i ].GetComponent<TutorialToggle>() )
                    {
                        tutorialTexts[ i ].GetComponent<TutorialToggle>().FadeOutKill();
                    }
                }
            }
        }
    }

    public void HitBlock()
    {
    }

    public void WonGame()
    {
        gameState = BreakoutGameState.won;
    }

    public void SetGameOver()
    {
        gameState = BreakoutGameState.lost;
    }


    /// <summary>
    /// Shows the paddle at the spawn point from the latest CreatePaddle raycast. The chained
    /// assignment also sets it as the paddle's locked start position, and then binds the touch
    /// index before StartPaddle runs.
    /// </summary>
    public void CreatePaddleActual( int touchNumber )
    {
        paddle.transform.position = paddleScript.startPositionLocked = paddleSpawnPosition;
        paddle.SetActive( true );
        paddleScript.paddleFinger = touchNumber;
        paddleScript.StartPaddle();
    }


    /// <summary>
    /// The total changes at once. ITweenPunch restarts the punch from scale one after 0.02 seconds,
    /// alongside the punch started here, and the label then shows the new total.
    /// </summary>
    public void ChangeScore( int scoreChange )
    {
        score = score + scoreChange;
        StartCoroutine(ITweenPunch());
        iTween.PunchScale( scoreTextObj, iTween.Hash( "amount", new Vector3( 0.05f, 0.05f, 0.05f ), "time", 1f ) );
        scoreText.ChangeScore( "SCORE: ", score );
    }


    /// <summary>
    /// Only the display is delayed. For example, a score of 100 with ChangeScoreDelay(50, 1) holds
    /// 150 immediately, while the label shows 150 one second later.
    /// </summary>
    public void ChangeScoreDelay( int scoreChange, float delay )
    {
        StartCoroutine( DelayedScoreChange( scoreChange, delay ) );
    }


    IEnumerator DelayedScoreChange( int scoreChange, float delay )
    {
        score = score + scoreChange;
        yield return new WaitForSeconds( delay );
        StartCoroutine(ITweenPunch());
        iTween.PunchScale( scoreTextObj, iTween.Hash( "amount", new Vector3( 0.05f, 0.05f, 0.05f ), "time", 1f ) );
        scoreText.ChangeScore( "SCORE: ", score );
    }


    /// <summary>
    /// Stops any running iTween on the score text and resets its scale to one, so an interrupted
    /// punch does not leave the text at an odd size. It then punches again after 0.02 seconds.
    /// </summary>
    IEnumerator ITweenPunch()
    {
        iTween.Stop( scoreTextObj );
        scoreTextObj.transform.localScale = Vector3.one;
        yield return new WaitForSeconds( 0.02f );
        iTween.PunchScale( scoreTextObj, iTween.Hash( "amount", new Vector3( 0.05f, 0.05f, 0.05f ), "time", 1f ) );
    }


    public void ChangeHitLimit( int puzzleHitLimit )
    {
        hitLimit = puzzleHitLimit;
    }

    /// <summary>
    /// Called on every release and after every button-like tap. A paddle that is ready to launch
    /// fires the ball before it is hidden.
    /// </summary>
    public void DestroyPaddle()
    {
        if ( paddleScript.readyToLaunch )
        {
            paddleScript.LaunchBall();
        }
        paddle.SetActive( false );
    }

    /// <summary>
    /// Casts a ray up to 130 units from the touch against the current mask. If nothing is hit, or
    /// walkToNextLevel is set, nothing else happens. A hit places the paddle, its trail and the
    /// spawn point at the hit point with y set to 0, for example (2.5, 0.8, -4) becomes (2.5, 0,
    /// -4). The hit object's tag then chooses the action, and since a transform carries one tag, at
    /// most one tag branch runs per tap.
    /// </summary>
    public void CreatePaddle( Vector3 touchPosition, int touchNumber )
    {
        Debug.Log("Creating a paddle for the first time, touchnumber = " + touchNumber);
        Ray touchRay = Camera.main.ScreenPointToRay( touchPosition );
        RaycastHit rayCastHit;
        rayCastHit = new RaycastHit();

        // Every tap starts with the paddle active and nothing grabbed. The branches below turn
        // paddleActive off when the tap is used for something other than the paddle.
        paddleActive = true;
        hitMovable = false;

        if ( Physics.Raycast( touchRay, out rayCastHit, 130, mask ) && !walkToNextLevel )
        {
            Debug.DrawLine( touchRay.origin, rayCastHit.point );
            endPosition[ touchNumber ] =
                new Vector3( rayCastHit.point.x, 0, rayCastHit.point.z );


            paddleSpawnPosition = paddle.transform.position = paddleTrail.transform.position = endPosition[ touchNumber ];
            Debug.Log( "endposition is " + endPosition[ 0 ] );
            Debug.Log( "clicked, and justhit = " + rayCastHit.transform.tag );
            // For the button-like tags, the tap plays the click, calls the component's
            // TouchButton, and then drops the paddle, so pressing a button never leaves a paddle
            // behind.
            if ( rayCastHit.transform.tag == "UI_Button" )
            {
                SP.audio.clip = AudioManager.SP.buttonclick;
                SP.audio.pitch = Random.Range( 0.8f, 1.2f );
                SP.audio.volume = AudioManager.SP.masterSoundVolume;
                SP.audio.Play();
                rayCastHit.transform.GetComponent<UI_Button>().TouchButton();
                SP.paddleActive = false;
                SP.DestroyPaddle();
            }
            if ( rayCastHit.transform.tag == "Set_Button" )
            {
                SP.audio.clip = AudioManager.SP.buttonclick;
                SP.audio.pitch = Random.Range( 0.8f, 1.2f );
                SP.audio.volume = AudioManager.SP.masterSoundVolume;
                SP.audio.Play();
                rayCastHit.transform.GetComponent<SetButton>().TouchButton();
                SP.paddleActive = false;
                SP.DestroyPaddle();
            }
            if ( rayCastHit.transform.tag == "Level Button" )
            {
                SP.audio.clip = AudioManager.SP.buttonclick;
                SP.audio.pitch = Random.Range( 0.8f, 1.2f );
                SP.audio.volume = AudioManager.SP.masterSoundVolume;
                SP.audio.Play();
                rayCastHit.transform.GetComponent<LevelIcon>().TouchButton();
                SP.paddleActive = false;
                SP.DestroyPaddle();
            }
            if ( rayCastHit.transform.tag == "Rate Button" )
            {
                SP.audio.clip = AudioManager.SP.buttonclick;
                SP.audio.pitch = Random.Range( 0.8f, 1.2f );
                SP.audio.volume = AudioManager.SP.masterSoundVolume;
                SP.audio.Play();
                rayCastHit.transform.GetComponent<RateButton>().TouchButton();
                SP.paddleActive = false;
                SP.DestroyPaddle();
            }
            // The paddle is dropped only when paddles are not allowed, the paddle is currently
            // active and swipe counting is on.
            if ( rayCastHit.transform.tag == "SwipesAvailable" )
            {
                if ( !SP.paddleAllowed && SP.paddleActive && SP.puzzles.playingSwipeCount )
                {
                    SP.paddleActive = false;
                    SP.DestroyPaddle();
                }
            }
            // Every in-level interaction below depends on timePointsTrigger. When it is false,
            // only the button tags above respond.
            if ( SP.puzzles.timePointsTrigger )
            {
                // Dragable and Movable taps create the paddle through CreatePaddleCheck, which
                // starts the drag on justHitObj on the next frame while hitMovable is still set.
                if ( rayCastHit.transform.tag == "Dragable" )
                {
                    puzzles.firstTouch = true;
                    justHitObj = rayCastHit.transform.gameObject;
                    Debug.Log( "JustHitObj is " + justHitObj );
                    paddleActive = false;
                    hitMovable = true;
                    Debug.Log( "touching dragable" );
                    StartCoroutine( CreatePaddleCheck(touchNumber) );
                }
                if ( rayCastHit.transform.tag == "Movable" )
                {
                    puzzles.firstTouch = true;
                    justHitObj = rayCastHit.transform.parent.gameObject;
                    Debug.Log( "JustHitObj is " + justHitObj );
                    SP.audio.clip = AudioManager.SP.buttonclick;
                    SP.audio.pitch = Random.Range( 0.8f, 1.2f );
                    SP.audio.volume = AudioManager.SP.masterSoundVolume;
                    SP.audio.Play();
                    paddleActive = false;
                    hitMovable = true;

                    Debug.Log( "touching movable" );
                    StartCoroutine( CreatePaddleCheck(touchNumber) );
                    KillHands();
                }
                // Moves the slider that owns the hit handle, found on its parent's parent, using
                // the parent's local rotation. The paddle is then created as a touch point.
                if ( rayCastHit.transform.tag == "MoveRotatable" )
                {
                    puzzles.firstTouch = true;
                    SP.audio.clip = AudioManager.SP.buttonclick;
                    SP.audio.pitch = Random.Range( 0.8f, 1.2f );
                    SP.audio.volume = AudioManager.SP.masterSoundVolume;
                    SP.audio.Play();

                    Debug.Log( "touching moveRotatable" );
                    SP.paddleActive = false;
                    rayCastHit.transform.parent.parent.GetComponent<RotateAroundSlidable>().MoveSlider( rayCastHit.transform.parent.localRotation, rayCastHit.transform );
                    StartCoroutine( CreatePaddleCheck(touchNumber) );
                    KillHands();
                }
                // Switches off the force field on the hit object's parent and drops the paddle.
                if ( rayCastHit.transform.tag == "forcefield" )
                {
                    puzzles.firstTouch = true;
                    rayCastHit.transform.parent.GetComponent<forcefield>().DisableForceField();
                    SP.paddleActive = false;
                    SP.DestroyPaddle();
                    KillHands();
                }

                // Acts only during play. A holder that is not empty drops the paddle, and
                // TouchedHolder is called either way.
                if ( rayCastHit.transform.tag == "PowerupHolder" )
                {

                    if ( SP.gameState == BreakoutGameState.playing )
                    {
                        PowerupHolder hitObject = rayCastHit.transform.GetComponent<PowerupHolder>();
                        if ( hitObject.currentlyHolding != PowerupHolder.holderState.empty )
                        {
                            SP.paddleActive = false;
                            SP.DestroyPaddle();
                        }
                        hitObject.TouchedHolder();
                    }
                }
                if ( rayCastHit.transform.tag == "BlackHole" )
                {
                        Debug.Log("And now to destroy the black hole the player touched");
                    // The && binds tighter than ||, so this reads playing || (abouttoplay &&
                    // paddleActive). paddleActive was set true at the top of CreatePaddle and no
                    // earlier branch matches this tag, so the test passes in either of those two
                    // states.
                    if ( SP.gameState == BreakoutGameState.playing || SP.gameState == BreakoutGameState.abouttoplay && SP.paddleActive )
                    {
                        Debug.Log("And we've destroyed it");
                        puzzles.firstTouch = true;
                        rayCastHit.transform.parent.GetComponent<BlackHole>().SwitchBlackHole();
                        SP.paddleActive = false;
                        SP.DestroyPaddle();

                        // These loops call TutorialText.KillHands, which only removes the hint
                        // hands. The KillHands method below fades the whole tutorial text out with
                        // FadeOutKill instead.
                        GameObject[] tutTexts = GameObject.FindGameObjectsWithTag( "Tutorial Text" );
                        Debug.Log( "found " + tutTexts.Length + " tutorial text objects" );
                        for ( int i = 0; i < tutTexts.Length; i++ )
                        {
                            if ( tutTexts[ i ].GetComponent<TutorialText>() != null )
                            {
                                tutTexts[ i ].GetComponent<TutorialText>().KillHands();
                            }
                        }
                    }
                }

                // Plays the zap clip instead of the button click, then toggles the linked
                // electricity states on the parent.
                if ( rayCastHit.transform.tag == "ElectricityToggler" )
                {
                    if ( SP.gameState == BreakoutGameState.playing || SP.gameState == BreakoutGameState.abouttoplay && SP.paddleActive )
                    {
                        puzzles.firstTouch = true;
                        SP.audio.clip = AudioManager.SP.zapSwitch;
                        SP.audio.pitch = Random.Range( 0.8f, 1.2f );
                        SP.audio.volume = AudioManager.SP.masterSoundVolume;
                        SP.audio.Play();
                        rayCastHit.transform.parent.GetComponent<ElectricityLinked>().ToggleStates();
                        SP.paddleActive = false;
                        SP.DestroyPaddle();

                        // Destroy any tutorial objects that are hanging around after this level is reset
                        GameObject[] tutTexts = GameObject.FindGameObjectsWithTag( "Tutorial Text" );
                        Debug.Log( "found " + tutTexts.Length + " tutorial text objects" );
                        for ( int i = 0; i < tutTexts.Length; i++ )
                        {
                            if ( tutTexts[ i ].GetComponent<TutorialText>() != null )
                            {
                                tutTexts[ i ].GetComponent<TutorialText>().KillHands();
                            }
                        }
                    }
                }

                if ( rayCastHit.transform.tag == "Rotate Toggle" )
                {
                    if ( SP.gameState == BreakoutGameState.playing || SP.gameState == BreakoutGameState.abouttoplay && SP.paddleActive )
                    {
                        puzzles.firstTouch = true;
                        SP.audio.clip = AudioManager.SP.buttonclick;
                        SP.audio.pitch = Random.Range( 0.8f, 1.2f );
                        SP.audio.volume = AudioManager.SP.masterSoundVolume;
                        SP.audio.Play();

                        rayCastHit.transform.GetComponent<RotateAroundToggle>().ToggleRotation();
                        SP.paddleActive = false;
                        SP.DestroyPaddle();

                        // Destroy any tutorial objects that are hanging around after this level is reset
                        GameObject[] tutTexts = GameObject.FindGameObjectsWithTag( "Tutorial Text" );
                        Debug.Log( "found " + tutTexts.Length + " tutorial text objects" );
                        for ( int i = 0; i < tutTexts.Length; i++ )
                        {
                            if ( tutTexts[ i ].GetComponent<TutorialText>() != null )
                            {
                                tutTexts[ i ].GetComponent<TutorialText>().KillHands();
                            }
                        }
                    }
                }

                // The linked black holes are found two levels up from the hit object. Unlike the
                // other toggles, this branch leaves tutorial hints alone.
                if ( rayCastHit.transform.tag == "BlackHoleToggler" )
                {
                    if ( SP.gameState == BreakoutGameState.playing || SP.gameState == BreakoutGameState.abouttoplay && SP.paddleActive )
                    {
                        puzzles.firstTouch = true;
                        SP.audio.clip = AudioManager.SP.buttonclick;
                        SP.audio.pitch = Random.Range( 0.8f, 1.2f );
                        SP.audio.volume = AudioManager.SP.masterSoundVolume;
                        SP.audio.Play();
                        rayCastHit.transform.parent.transform.parent.GetComponent<BlackholesLinked>().ToggleStates();
                        SP.paddleActive = false;
                        SP.DestroyPaddle();
                    }
                }
                // Plays the click at 36% of the master sound volume and punch-scales the hit
                // object before toggling the slipstream on its parent.
                if ( rayCastHit.transform.tag == "SlipStreamToggle" )
                {
                    if ( SP.gameState == BreakoutGameState.playing || SP.gameState == BreakoutGameState.abouttoplay && SP.paddleActive )
                    {
                        puzzles.firstTouch = true;
                        SP.audio.volume = 0.36f * AudioManager.SP.masterSoundVolume;

                        SP.audio.clip = AudioManager.SP.buttonclick;
                        SP.audio.pitch = Random.Range( 0.8f, 1.2f );
                        SP.audio.Play();
                        SP.audio.pitch = 1;
                        iTween.PunchScale( rayCastHit.transform.gameObject, new Vector3( 0.3f, 0.3f, 0.3f ), 1f );
                        rayCastHit.transform.parent.GetComponent<SlipStreamToggle>().ToggleSlimStream();
                        SP.paddleActive = false;
                        SP.DestroyPaddle();

                        // Destroy any tutorial objects that are hanging around after this level is reset
                        GameObject[] tutTexts = GameObject.FindGameObjectsWithTag( "Tutorial Text" );
                        Debug.Log( "found " + tutTexts.Length + " tutorial text objects" );
                        for ( int i = 0; i < tutTexts.Length; i++ )
                        {
                            if ( tutTexts[ i ].GetComponent<TutorialText>() != null )
                            {
                                tutTexts[ i ].GetComponent<TutorialText>().KillHands();
                            }
                        }
                    }
                }
                // A tapped brick speaks, moves its eyes and staggers unless dontStagger is set.
                // StartCoroutine runs CreatePaddleActual immediately, so when a RotateTimer is
                // present the paddle is shown and then hidden again within the same call.
                if ( rayCastHit.transform.tag == "Pickup" )
                {
                    if ( SP.gameState == BreakoutGameState.playing || SP.gameState == BreakoutGameState.abouttoplay && SP.paddleActive )
                    {
                        BrickNoises.SP.brickTalking = rayCastHit.transform.gameObject;
                        BrickNoises.SP.PlayTouch();
                        Debug.Log( "Calling play brick noises from paddleclick" );
                        rayCastHit.transform.FindChild( "Eyes" ).GetComponentInChildren<EyeMovement>().RandomEyes( 2f );
                        EnemyBehaviourStandard01 enemyScript =
                            rayCastHit.transform.GetComponent<EnemyBehaviourStandard01>();
                        if ( !enemyScript.dontStagger )
                        {
                            enemyScript.iTweenStop( 2f, 1f );
                        }
                        StartCoroutine( CreatePaddleCheck(touchNumber) );

                        if ( rayCastHit.transform.GetComponent<RotateTimer>() != null )
                        {
                            rayCastHit.transform.GetComponent<RotateTimer>().ToggleRotation();
                            puzzles.firstTouch = true;
                            SP.paddleActive = false;
                            SP.DestroyPaddle();

                            // Destroy any tutorial objects that are hanging around after this level is reset
                            GameObject[] tutTexts = GameObject.FindGameObjectsWithTag( "Tutorial Text" );
                            Debug.Log( "found " + tutTexts.Length + " tutorial text objects" );
                            for ( int i = 0; i < tutTexts.Length; i++ )
                            {
                                if ( tutTexts[ i ].GetComponent<TutorialText>() != null )
                                {
                                    tutTexts[ i ].GetComponent<TutorialText>().KillHands();
                                }
                            }
                        }
                    }
                }
                // A tap on plain background creates a paddle at the touch point.
                if ( rayCastHit.transform.tag == "backgroundLogic" || rayCastHit.transform.tag == "Untagged" )
                {
                    StartCoroutine( CreatePaddleCheck(touchNumber) );
                }
            }
        }
    }


    /// <summary>
    /// Fades out and removes every object tagged "Tutorial Text" that has a TutorialText component.
    /// Objects tagged that way without the component are skipped.
    /// </summary>
    void KillHands()
    {
        GameObject[] tutTexts = GameObject.FindGameObjectsWithTag( "Tutorial Text" );
        Debug.Log( "found " + tutTexts.Length + " tutorial text objects" );
        for ( int i = 0; i < tutTexts.Length; i++ )
        {
            if ( tutTexts[ i ].GetComponent<TutorialText>() != null )
            {
                tutTexts[ i ].GetComponent<TutorialText>().FadeOutKill();
            }
        }
    }


    /// <summary>
    /// Shows the paddle at once, then waits one frame before starting a drag. The drag goes only to
    /// the first component found on justHitObj, checked in the order Slider, SliderMenuSound,
    /// TouchAndDrag. A new tap within that frame resets hitMovable first.
    /// </summary>
    IEnumerator CreatePaddleCheck( int touchNumber )
    {
        SP.CreatePaddleActual( touchNumber );
        yield return null;
        if ( hitMovable )
        {
            SP.paddleActive = false;
            if ( justHitObj.GetComponent<Slider>() )
            {
                justHitObj.GetComponent<Slider>().MoveSlider();
            }
            else if ( justHitObj.GetComponent<SliderMenuSound>() )
            {
                justHitObj.GetComponent<SliderMenuSound>().MoveSlider();
            }
            else if ( justHitObj.GetComponent<TouchAndDrag>() )
            {
                justHitObj.GetComponent<TouchAndDrag>().MoveSlider();
            }
        }
    }


    /// <summary>
    /// The screen the player is on. Update's Escape handling switches on it, and each menu method
    /// sets it when it opens its screen.
    /// </summary>
    public enum currentlyInScreen
    {
        titleScreen,
        menuScreen,
        levelSelectionScreen,
        playingLevel,
        playingPaused,
        reallyQuitScreen
        
    }
    /// <summary>
    /// Only puzzle is tested by the code here: LevelScreen and FirstHit act on it, and
    /// StartPuzzleMode sets it.
    /// </summary>
    public enum gameType
    {
        menus,
        arcade,
        puzzle
    }
}
