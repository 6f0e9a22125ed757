/*
 * Runs one puzzle level from start to finish as a Unity MonoBehaviour, keeping most of its shared
 * state on the BreakoutGame.SP singleton. CreateLevel resets that state, instantiates the level
 * prefab chosen from the episode list, and copies the level's limits, time bonus and star
 * thresholds. Then the ball ends up in either WonLevel or LostLevel, and each builds its end
 * screens. DestroyLevel removes those screens, and after a win it first scores the level and saves
 * star and unlock data to PlayerPrefs. During play, Update counts the time bonus down and a
 * repeating timer samples the ball into bestPath. That path can be saved as the best path for the
 * level, or replayed as moving trail objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31.GoKitLite;

public class Puzzles : MonoBehaviour {
    /// <summary>
    /// Holds the instance of the level prefab made by LoadTheLevel. DestroyLevel destroys it.
    /// </summary>
    [HideInInspector]
    public GameObject loadLevel;
    /// <summary>
    /// Awake sets this to 100. CreateLevel replaces it with the level's own value and copies it to
    /// BreakoutGame.SP.hitLimit.
    /// </summary>
    [HideInInspector]
    public int hitLimit;
    [HideInInspector]
    public int hitDoable;
    /// <summary>
    /// CreateLevel clears this. Until it is true, Update does not run down the time bonus and
    /// saveBestPath records no samples.
    /// </summary>
    public bool firstTouch;
    public bool allowedToStart;
    /// <summary>
    /// Holds the dot product of the normalized last stored path point and a candidate point. Values
    /// near 1 mean the two barely differ in direction.
    /// </summary>
    private float pathAdditionCheck;
    /// <summary>
    /// These score thresholds are copied from the Level in CreateLevel. They set the star rating
    /// saved in QuickScoreCalculation and the star animation in FlickPoints.
    /// </summary>
    private int starScore2;
    private int starScore3;
    private int superNovaScore;
    /// <summary>
    /// These are set in Start from the screen edge values in Edgefinder.SP, and they grow with
    /// extraPadding.
    /// </summary>
    private Vector3 flickPosition;
    private Vector3 flickScale;
    public Deadby deathby;
    public GameObject sunFactsPrefab;
    public GameObject goldFactPrefab;
    private GameObject sunFacts;
    public bool runIntro;
    public bool runTutorial;
    public GameObject puzzleFlicksParentPrefab;
    private GameObject puzzleFlicksParent;
	public GameObject intro01Prefab;
    private GameObject intro01;
	private GameObject pointsPopUp;

    /// <summary>
    /// Holds the remaining time bonus. It starts at level.timeBonus and drops by 15 points per
    /// second of counted play, so a bonus of 300 runs out after 20 seconds.
    /// </summary>
    public float timePoints;
    public bool timePointsTrigger;
    public int highScore;
    public string levelName;
    int blocksRemaining;
    public bool startText;
    string lostmessage;
    public bool ballHit;
    tk2dTextMesh sprite;
    tk2dSprite spritebacking;
    tk2dTextMesh textMesh;
    float extraPadding;
    public GameObject pointsText;
    public bool isHighScore;
    public GameObject levelWonScreen;
    public GameObject levelLostScreen;
    
    public GameObject endLevelButtons;
    public GameObject swipesAvailable;
    private GameObject swipesAvailableInstance;
    private GameObject levelWonInstance;
    private GameObject levelLostInstance;
    private GameObject endLevelButtonsInstance;
    private GameObject skipLevelButtonInstance;
    private GameObject hintLevelButtonInstance;
    public GameObject skipLevelButton;
    public GameObject hintLevelButton;

    public bool hintShow;
    public bool playingSwipeCount;
    public int levelPlayingCurrently;
    public int setPlayingCurrently;
    /// <summary>
    /// Counts losses on the current set and level. LostLevel increments it and WonLevel zeroes it.
    /// CreateLevel keeps it when the same level is replayed. It chooses between the animated and
    /// the instant settle, and it decides when hint and skip buttons appear.
    /// </summary>
    public float attemptCounter;
    Quaternion cameraRotation;
    public bool currentlyInWinScreen;
    private GameObject currentLevel;
    public Level level;
    /// <summary>
    /// Render queue used for the points pop-ups. FlickPoints sets it to 12000 before any time bonus
    /// pop-up is shown.
    /// </summary>
    int renderQ;

    //Settling flicks timer:
    float settleFlicksTimer;
    /// <summary>
    /// When true, Update runs settleFlicksTimer up to one second and then ends the settle animation
    /// that SettleFlicks started.
    /// </summary>
    bool startSettleFlicks;

    //Paths:
    public List<Vector3> bestPath;
    /// <summary>
    /// Holds the last point built by AddPointToBestPath, AddPointToBestPathForce or saveBestPath
    /// before it is appended.
    /// </summary>
    private Vector3 bestPathComposite;
    /// <summary>
    /// Counts seconds of play in which the time bonus was running. It goes into the y slot of each
    /// path point.
    /// </summary>
    private float pathTime;
    private Vector3 lastBallVelocity;
    private Vector3 lastBallPosition;
    public int bestPathTotal;
    /// <summary>
    /// True while ShowBestPath is replaying a saved path. Clearing it makes the running replay
    /// destroy its trails and stop.
    /// </summary>
    private bool showingPath;
    public bool showLastPath;
    public GameObject pathTrail;
    public GameObject lastPathTrail;
    public List<GameObject> pathTrailInstances;
    public List<GameObject> lastPathTrailInstances;
    /// <summary>
    /// Holds the dot product of the normalized current and last ball positions, measured from the
    /// world origin. The value 0.999 used against it is an angle of about 2.6 degrees.
    /// </summary>
    private float positionComparison;
    /// <summary>
    /// UnlockNextLevel fills this with the level numbers to open in the current set. CreateLevel
    /// resets it to a single element holding 0.
    /// </summary>
    public int[] unlockUponCompletion;

    //Camera Movement
    int punchId;
    /// <summary>
    /// cameraPunch and punchId let PunchCamera stop a camera punch that is still running before it
    /// starts a new one.
    /// </summary>
    GoKitLite.Tween cameraPunch;

    public enum Deadby
    {
        blackhole,
        nuke,
        electricity,
        lost
    }

	/// <summary>
	/// These defaults apply until CreateLevel loads the real values from a Level.
	/// </summary>
	void Awake()
	{
		hitLimit = 100;
		hitDoable = 1;
        timePointsTrigger = true;
	}

    // Use this for initialization
    void Start () {
        showingPath = false;
        allowedToStart = true;
        deathby = Deadby.lost;

        settleFlicksTimer = 0;

        extraPadding = Edgefinder.SP.extraPadding;
        startText = false;
        hintShow = false;
        // The starting camera rotation is reused so that pop-ups and the intro face the camera.
        cameraRotation = Camera.main.transform.rotation;
        runIntro = true;
        runTutorial = false;
        levelPlayingCurrently = 1;

        Vector3 bottomLeft = Edgefinder.SP.bottomLeft;

        flickPosition = new Vector3(bottomLeft.x + (7 + (extraPadding/2)), 3, bottomLeft.z + (4.5f + (extraPadding)));
        flickScale = new Vector3(0.7f + (extraPadding / 3), 0.7f + (extraPadding / 3), 0.7f + (extraPadding / 3));

        highScore = 0;
		//Best path:
		timePoints = 0f;
        // Each entry stores the ball's x and z, with pathTime in y. A y of -1 marks the end of a
        // segment, and the replay coroutines start a new trail after such a point.
        bestPath = new List<Vector3>();
        pathTrailInstances = new List<GameObject>();
        // Samples the ball every half second through saveBestPath for as long as this component is
        // enabled.
        InvokeRepeating("saveBestPath", 0.5f, 0.5f);//Store Best path ever 0.5 seconds
	}

    void Update()
    {
        // The settle timer only advances while the game is not paused, and it stops at one second.
        if ((startSettleFlicks && (BreakoutGame.SP.gameState != BreakoutGameState.paused)) && settleFlicksTimer < 1)
        {
            settleFlicksTimer += Time.deltaTime;
        }
        // Once a full second has passed, the settle overlay is removed and the ball is punched.
        // Clearing startSettleFlicks makes this happen only once per SettleFlicks call.
        if ((settleFlicksTimer >= 1) && swipesAvailable != null && (startSettleFlicks == true))
        {
            SettleFlicksInstantly();
            startSettleFlicks = false;
        }
        // These are the same conditions that saveBestPath checks, so the time bonus and the path
        // clock run together. Both stop while the pause menu is active, before the first touch, or
        // after the bonus reaches zero.
        if (timePoints > 0f && timePointsTrigger == true && !BreakoutGame.SP.pauseMenu.active && firstTouch)
        {
            //Decrease time points
            timePoints -= (15f *Time.deltaTime);
            pathTime += (1f * Time.deltaTime);
        }
    }

	/// <summary>
	/// Runs every half second. It starts the fade of the previous attempt's trail once the ball has
	/// been hit, and then adds a path sample if the ball turned or drifted.
	/// </summary>
	void saveBestPath()
	{
        // FadeLastPaths clears showLastPath right away, so this fade starts only once.
        if (ballHit == true && showLastPath == true)
        {
            StartCoroutine(FadeLastPaths());
        }

        if (timePoints > 0f && timePointsTrigger == true && !BreakoutGame.SP.pauseMenu.active && firstTouch)
		{
			//Add points to best path:
			bestPathTotal = bestPath.Count;
			// The path is capped at 1000 points, which is about 500 seconds of samples, so the
			// PlayerPrefs entry stays bounded. A missing ball stops sampling.
			if(bestPathTotal < 1000 && BreakoutGame.SP.ballObject)
			{
                positionComparison = Vector3.Dot (Vector3.Normalize(BreakoutGame.SP.ballObject.transform.position), Vector3.Normalize(lastBallPosition));
				// Because && binds tighter than ||, a point is stored when the direction of the
				// velocity differs at all from the last sample, or when the ball is slower than 10
				// and its position has moved more than about 2.6 degrees around the origin.
				if(Vector3.Normalize(BreakoutGame.SP.ballObject.rigidbody.velocity) != lastBallVelocity || BreakoutGame.SP.ballScript.totalVelocity <= 10f && positionComparison <= 0.999f)
				{
                    bestPathComposite = new Vector3 (BreakoutGame.SP.ballObject.transform.position.x, pathTime, BreakoutGame.SP.ballObject.transform.position.z);
					bestPath.Add(bestPathComposite);
				}
				// This and the next line are saved for every sample, stored or not, so each check
				// compares the ball against the previous half-second sample.
				lastBallVelocity = Vector3.Normalize(BreakoutGame.SP.ballObject.rigidbody.velocity); //Taking the above variable and comparing to this one will check if its a different direction.
				lastBallPosition = BreakoutGame.SP.ballObject.transform.position;
			}
		}
	}

    /// <summary>
    /// Adds the current ball position to bestPath only when it differs enough from the last point.
    /// Passing false writes y as -1, which ends the current trail segment.
    /// </summary>
    public void AddPointToBestPath(bool pathOn)
    {
        if (BreakoutGame.SP.ballObject)
        {
            float bppathtime = pathTime;
            if(!pathOn)
            {
                bppathtime = -1f;
            }
            bestPathComposite = new Vector3(BreakoutGame.SP.ballObject.transform.position.x, bppathtime, BreakoutGame.SP.ballObject.transform.position.z);
            if (bestPath.Count >= 1)
            {
                // Both points are normalized with the time in y included. The new point is kept
                // only when the angle between the two vectors is above about 2.6 degrees. When the
                // path is empty, the point is always added.
                pathAdditionCheck = Vector3.Dot(Vector3.Normalize(bestPath[bestPath.Count - 1]), Vector3.Normalize(bestPathComposite));
                Debug.Log("Difference between this and previous point it Vector3.dot = " + pathAdditionCheck);
                if (pathAdditionCheck < 0.999f)
                {
                    bestPath.Add(bestPathComposite);
                    Debug.Log ("adding " + bestPathComposite + " to best path, at element " + (bestPath.Count - 1));
                }
            }
            else
            {
                bestPath.Add(bestPathComposite);
            }
        }
    }

    /// <summary>
    /// Adds the current ball position with no similarity check and no 1000-point cap. BallLeftLevel
    /// uses it so that the exit point is always recorded.
    /// </summary>
    public void AddPointToBestPathForce(bool pathOn)
    {
        if (BreakoutGame.SP.ballObject)
        {
            float bppathtime = pathTime;
            if(!pathOn)
            {
                bppathtime = -1f;
            }
            bestPathComposite = new Vector3(BreakoutGame.SP.ballObject.transform.position.x, bppathtime, BreakoutGame.SP.ballObject.transform.position.z);
            bestPath.Add(bestPathComposite);
        }
    }

    private IEnumerator PunchCamera()
    {
        // Waits one frame, so the punch starts after CreateLevel's CameraToDefault call in the
        // same frame.
        yield return null;
        GoKitLite.instance.stopTween(punchId, true);

        // Tweens the camera toward (0,3,0) over one second with an elastic punch ease. When the
        // tween completes, the camera is put back to its default.
        cameraPunch = GoKitLite.instance.positionTo(Camera.main.transform, 1f, new Vector3(0, 3, 0), 0, GoKitLiteEasing.Elastic.Punch, true).setCompletionHandler(trans =>{
            BreakoutGame.SP.CameraToDefault();
        });

        punchId = cameraPunch.getId();
    }

    /// <summary>
    /// Resets shared game state and builds the level at levelIndex, a 1-based index into the
    /// current episode list. Level 1 may run the intro instead, for as long as runIntro is set.
    /// </summary>
    public void CreateLevel(int levelIndex) 
	{
        BreakoutGame.SP.walkToNextLevel = false;
        unlockUponCompletion = new int[1];

        // ShowLastPath copies bestPath before its first yield. Starting it here captures the
        // previous attempt's path before bestPath is cleared below.
        StartCoroutine(ShowLastPath());

        BreakoutGame.SP.bestScoreTextObj.SetActive(true);
        BreakoutGame.SP.scoreTextObj.SetActive(true);

		//Best Path
		bestPath.Clear();
        // A best-path replay still on screen from the previous attempt is destroyed, and the
        // high-score text is put back to its normal grey.
        if(showingPath)
        {
            showingPath = false;
            DestroyBestPaths();
            BreakoutGame.SP.bestScoreTextObj.GetComponent<tk2dTextMesh>().textureGradient = 1;
            BreakoutGame.SP.bestScoreTextObj.GetComponent<tk2dTextMesh>().color = new Color(0.6f, 0.6f, 0.6f, 1f);
            BreakoutGame.SP.bestScoreTextObj.GetComponent<tk2dTextMesh>().Commit();
        }
		pathTime = 0;

        BreakoutGame.SP.currentlyIn = BreakoutGame.currentlyInScreen.playingLevel;
        AudioManager.SP.StopElectricity();
        BreakoutGame.SP.CameraToDefault();
        StartCoroutine(PunchCamera());

        isHighScore = false;
        firstTouch = false;
        Achievements.SP.rocksHitReset();
        Achievements.SP.brickChatReset();
        Achievements.SP.brickScareReset();
        BreakoutGame.SP.gameState = BreakoutGameState.abouttoplay;
        ballHit = false;
        BreakoutGame.SP.guiOnly = false;
        BreakoutGame.SP.sliderMoved = false;
        AudioManager.SP.audio.volume = AudioManager.SP.masterMusicVolume;
        lostmessage = " ";
		BreakoutGame.SP.hitCount = 0;
        RewindManager.ResetRewindAmount();
        startText = false;
        timePointsTrigger = false;
        playingSwipeCount = false;
        BreakoutGame.SP.justLost = false;
        // Only a change of set or level restarts the count. Replaying the same level keeps it, and
        // that count later chooses between the animated and the instant settle and triggers hint
        // and skip buttons.
        if(setPlayingCurrently != BreakoutGame.SP.setPlayingCurrently || levelPlayingCurrently != levelIndex)
        {
            attemptCounter = 0;
        }
        Debug.Log ("ATTEMPT COUNTER = " + attemptCounter);
        setPlayingCurrently = BreakoutGame.SP.setPlayingCurrently;
        levelPlayingCurrently = levelIndex;
        BreakoutGame.SP.levelPlayingCurrently = levelIndex;
        PlayerPrefs.SetInt ("LastLevelPlayed_" + setPlayingCurrently, levelPlayingCurrently);
        Debug.Log("<color=green>setting last level played of set </color>" + setPlayingCurrently + " to " + levelPlayingCurrently);

        
        // The intro runs only for level 1 while runIntro is true, and only set 1 has one. For any
        // other set, runIntro is cleared and CreateLevel(1) runs again, this time through the
        // normal branch.
        if(runIntro == true && levelPlayingCurrently == 1)
        {
            if(setPlayingCurrently == 1)
            {
                BreakoutGame.SP.HidePauseMenu();
                BreakoutGame.SP.backgroundVisual.GetComponent<Background>().BackgroundSwitch(0);
                AudioManager.SP.PlayTensionTheme();
        	    AudioManager.SP.audio.loop = false;
                intro01 = Instantiate(intro01Prefab, Vector3.zero, cameraRotation) as GameObject;
            }
            else
            {
                runIntro = false;
                CreateLevel (1);
            }
            
        }
        else
        {
            BreakoutGame.SP.UnhidePauseMenu();
            Camera.main.nearClipPlane = 10;
            AudioManager.SP.PlayPuzzleTheme();
        	AudioManager.SP.audio.loop = true;
            Edgefinder.SP.planetSlice.gameObject.SetActive(true);
            BreakoutGame.SP.pauseMenu.transform.position = Vector3.zero;
            // The rewind button is only shown in sets 4 and 104.
            if(setPlayingCurrently == 4 || setPlayingCurrently == 104)
            {
                BreakoutGame.SP.pauseMenu.rewindTimeButton.gameObject.SetActive(true);
            }
            else
            {
                BreakoutGame.SP.pauseMenu.rewindTimeButton.gameObject.SetActive(false);
            }
            currentlyInWinScreen = false;

            if(BreakoutGame.SP.remindSwipesRemaining == true)
            {
                BreakoutGame.SP.SwipesRemainingReminder();
            }

            Edgefinder.SP.PuzzleMode();
            BreakoutGame.SP.pauseMenu.rewindTimeButton.GetComponent<RewindTimeButton>().DisableButton(false);
            BreakoutGame.SP.pauseMenu.GetComponent<PauseMenu>().PauseButtonOn();
            BreakoutGame.SP.paddleAllowed = false;

            BreakoutGame.SP.pauseMenu.UpdateLevelText(setPlayingCurrently, levelPlayingCurrently);

            // Levels are 1-based, so level 1 is element 0. Level settings come from the prefab's
            // Level component, not from the instance that LoadTheLevel creates.
            currentLevel = BreakoutGame.SP.epList.level[levelPlayingCurrently - 1];

            level = currentLevel.GetComponent<Level>();

            BreakoutGame.SP.backgroundVisual.GetComponent<Background>().BackgroundSwitch(level.skyBackground);

            if (level.hasAurora == true)
            {
                BreakoutGame.SP.downLight.color = new Color(0.1f, 0.7f, 0.27f);
            }
            else
            {
                BreakoutGame.SP.downLight.color = BreakoutGame.SP.downLightDefault;
            }
            

            //Time Bonus
            timePoints = level.timeBonus;
            levelName = level.levelName;

            //Hit Limit
            hitLimit = level.hitLimit;
            hitDoable = level.hitDoable;

            //Scores
            starScore2 = level.starScore2;
            starScore3 = level.starScore3;
            superNovaScore = level.superNovaScore;

            allowedToStart = true;

            Debug.Log("SET PLAYING = " + setPlayingCurrently + " and LEVEL PLAYING = " + levelPlayingCurrently);

            Debug.Log("Starting settle!");
            // StartSettle runs before LoadTheLevel, and SettleFlicks reads the prefab's ball start
            // position object to place the god rays.
            StartSettle();

            LoadTheLevel();
            BreakoutGame.SP.pauseMenu.LoadingHide();

            level.GetBestScore();
            highScore = level.bestScore;

            BreakoutGame.SP.bestScoreTextObj.GetComponent<ScoreText>().ChangeScore ("HIGHSCORE: ", highScore);

            level.SetBallStartPosition();
            level.setCheatVectors();
            BreakoutGame.SP.hitLimit = hitLimit;

            Debug.Log("end of CREATING LEVEL HALLELUJAH!");
        }
        
	}
    
    /// <summary>
    /// Spawns the level prefab at the origin and keeps the instance so DestroyLevel can remove it.
    /// </summary>
    public void LoadTheLevel()
    {
        loadLevel = (GameObject) Instantiate (currentLevel, Vector3.zero, Quaternion.identity); //Makes the currentLevel
    }

    /// <summary>
    /// The first attempt at a level plays the settle overlay for a second. Retries skip it and
    /// start at once.
    /// </summary>
    public void StartSettle ()
    {
        if(attemptCounter == 0)
        {
            SettleFlicks ();
        }
        else
        {
            SettleFlicksInstantly();
        }
    }
 
    /// <summary>
    /// Ends the settle phase. It lets the player play, punches the ball sprite, removes the settle
    /// overlay if one exists, and starts the time bonus.
    /// </summary>
    public void SettleFlicksInstantly()
    {
        BreakoutGame.SP.paddleAllowed = true;
        if(BreakoutGame.SP.ballSpriteObj)
        {
    	      iTween.PunchScale(BreakoutGame.SP.ballSpriteObj, new Vector3(1f, 1f, 1f), 1.5f);
        }

        if(swipesAvailable != null)
        {
            Destroy (swipesAvailableInstance);
            Debug.Log ("destorying swipesavailableinstance");
        }
        
        StartCoroutine(WaitToStartClickables(0f));
    }
    
    /// <summary>
    /// After the delay, this sets startText and turns on timePointsTrigger. That starts the time
    /// bonus countdown and path sampling, which also need firstTouch.
    /// </summary>
    IEnumerator WaitToStartClickables (float delay)
	{
        yield return new WaitForSeconds(delay);
        startText = true;
        timePointsTrigger = true;
    }

    /// <summary>
    /// Shows the settle overlay and turns on the time bonus straight away. After one unpaused
    /// second, Update calls SettleFlicksInstantly to take the overlay down.
    /// </summary>
    void SettleFlicks()
    {
        BreakoutGame.SP.paddleAllowed = true;

        StartCoroutine(WaitToStartClickables(0f));

    	swipesAvailableInstance = (GameObject) Instantiate (swipesAvailable, new Vector3(0f, 0f, -1.5f), Quaternion.identity); //Instantiate Settling Flicks and move them
        swipesAvailableInstance.GetComponent<SwipesAvailable>().SetGodRays(level.ballStartPositionObj.transform.position);

        settleFlicksTimer = 0f;
        startSettleFlicks = true;
    }

    /// <summary>
    /// The block count is checked one frame later.
    /// </summary>
    public void BlockHit()
    {
        StartCoroutine(CheckBlocks());
    }

    IEnumerator CheckBlocks()
    {
        // Waiting a frame lets Unity finish destroying the block that was just hit, because
        // Destroy takes effect at the end of the frame. Otherwise it would still be counted.
        yield return 0;

        blocksRemaining = GameObject.FindGameObjectsWithTag ("Pickup").Length;
        Debug.Log ("Blocks Remaining = " + blocksRemaining);
        // The level is won only when no objects tagged Pickup remain, the win screen is not
        // already up, the score is not negative, and play is in progress. The final ball position
        // is added to the path first.
        if (blocksRemaining <= 0 && !currentlyInWinScreen && BreakoutGame.SP.score >= 0 && BreakoutGame.SP.gameState == BreakoutGameState.playing)
        {
            AddPointToBestPath(true);
            WonLevel ();
        }
    }

    /// <summary>
    /// Shows a "Sun lost!" pop-up, records the exit point even if it is close to the last one, and
    /// then ends the attempt through LostLevel.
    /// </summary>
    public void BallLeftLevel ()
    {
        pointsPopUp = (GameObject) Instantiate (pointsText, new Vector3(0f, 15f, 9f), cameraRotation);
        textMesh = pointsPopUp.transform.GetComponent <tk2dTextMesh> ();
        textMesh.text = "Sun lost!";
        textMesh.renderer.material.renderQueue = 10005;//10005 or 15005
        pointsPopUp.GetComponent<PointsPopUp>().ScoreGradient(4);
        textMesh.Commit();
        BreakoutGame.SP.puzzles.AddPointToBestPathForce(true);
        Debug.Log ("The ball has left the level - LOSTLEVEL");

    LostLevel ();
    }

    /// <summary>
    /// Shows a stuck-ball pop-up and then loses the level. Unlike BallLeftLevel, it adds no path
    /// point.
    /// </summary>
    public void BallStuck()
    {
        pointsPopUp = (GameObject) Instantiate (pointsText, new Vector3(0f, 15f, 9f), cameraRotation);
        textMesh = pointsPopUp.transform.GetComponent <tk2dTextMesh> ();
        textMesh.text = "Sun stuck! No swipes left.";
        pointsPopUp.renderer.material.renderQueue = 15005;
        pointsPopUp.GetComponent<PointsPopUp>().ScoreGradient(4);
        textMesh.Commit();

        
        Debug.Log ("Ball is stuck!");
        LostLevel ();
    }
    


    //////////////////////////////////////////////////////////// WIN LEVEL //////////////////////////////////

    public void WonLevel ()
    {
        showLastPath = false;
        BreakoutGame.SP.currentlyIn = BreakoutGame.currentlyInScreen.playingPaused;
        BreakoutGame.SP.guiOnly = true;

        // Finishing level 18 of sets 1 to 4 unlocks the next set.
        if(levelPlayingCurrently == 18)
        {
            if(setPlayingCurrently == 1)
            {
                PlayerPrefs.SetInt("Set_2_unlocked", 1);
            }

            if(setPlayingCurrently == 2)
            {
                PlayerPrefs.SetInt("Set_3_unlocked", 1);
            }

            if(setPlayingCurrently == 3)
            {
                PlayerPrefs.SetInt("Set_4_unlocked", 1);
            }

            if(setPlayingCurrently == 4)
            {
                PlayerPrefs.SetInt("Set_5_unlocked", 1);
            }
        }

        // Records the level after this one as the last level reached in the set.
        PlayerPrefs.SetInt ("LastLevelOfSet_" + setPlayingCurrently, levelPlayingCurrently+1);

        AudioManager.SP.audio.volume = (AudioManager.SP.masterMusicVolume / 3f);

        hintShow = false;
        // A win resets the attempt count, so the next level starts with the animated settle and no
        // hint buttons.
        attemptCounter = 0;
        timePointsTrigger = false;

        GameObject[] tutorialTexts = GameObject.FindGameObjectsWithTag ("Tutorial Text"); //Destroys any tutorial text
        foreach (GameObject tutorialText in tutorialTexts)
        {
            Destroy (tutorialText);
        }

        currentlyInWinScreen = true;

        BreakoutGame.SP.pauseMenu.rewindTimeButton.GetComponent<RewindTimeButton>().DisableButton(true);
        BreakoutGame.SP.pauseMenu.GetComponent<PauseMenu>().PauseButtonOff();

        BreakoutGame.SP.paddleAllowed = false;
        BreakoutGame.SP.DestroyBall(0f);

        levelWonInstance = (GameObject) Instantiate (levelWonScreen, new Vector3(0f, 0f, 3f), Quaternion.identity);
        endLevelButtonsInstance = (GameObject) Instantiate (endLevelButtons, new Vector3(0f, 3f, 3f), Quaternion.identity);
        endLevelButtonsInstance.GetComponent<LevelOverButtons>().LevelWon();

        // The gold fact screen replaces the sun facts only on levels 1 and 2 of set 1, and only
        // when the score is below 1000.
        if(BreakoutGame.SP.score < 1000 && setPlayingCurrently == 1 && (levelPlayingCurrently == 1 || levelPlayingCurrently == 2))
        {
            sunFacts = (GameObject) Instantiate (goldFactPrefab, Vector3.zero, Quaternion.identity);
        }
        else
        {
            sunFacts = (GameObject) Instantiate (sunFactsPrefab, Vector3.zero, Quaternion.identity);
        }


        // iTween calls PunchScore by name on this object when the move finishes, so renaming that
        // method breaks the callback.
        iTween.MoveTo(BreakoutGame.SP.scoreTextObj, iTween.Hash("position", new Vector3(-5.4f, 4f, 11.5f), "time", 1f, "easetype", "easeInOutQuart", "onCompleteTarget", gameObject, "onComplete", "PunchScore"));

        iTween.MoveTo(BreakoutGame.SP.bestScoreTextObj, iTween.Hash("position", new Vector3(-6.3f, 4f, 9.5f), "time", 1f, "easetype", "easeInOutQuart"));

        BreakoutGame.SP.scoreTextObj.GetComponent<ScoreText>().ScoreGradient(7);

        // Works out the time bonus, stores the high score and plays the star animation, with
        // delays timed to the win screen.
        StartCoroutine(FlickPoints()); //Points flickering - delayed until the win screen is completely there
    }

    /// <summary>
    /// Called by name from iTween when the score text finishes moving in WonLevel.
    /// </summary>
    void PunchScore()
    {
        iTween.PunchScale(BreakoutGame.SP.scoreTextObj, iTween.Hash("amount", new Vector3(0.05f, 0.05f, 0.05f), "time", 1f));
    }

    /// <summary>
    /// The flags and volume before the guard are applied on every call. The attempt count, the
    /// screens and the buttons are handled only the first time, while no lost screen exists. A
    /// second loss event in the same attempt therefore adds nothing.
    /// </summary>
    public void LostLevel()
    {
        showLastPath = false;
        BreakoutGame.SP.guiOnly = true;
        BreakoutGame.SP.currentlyIn = BreakoutGame.currentlyInScreen.playingPaused;
        AudioManager.SP.audio.volume = (AudioManager.SP.masterMusicVolume / 3f);
        BreakoutGame.SP.gameState = BreakoutGameState.paused;

        if (levelLostInstance == null)
        {
            hintShow = false;
            attemptCounter++;
            GameObject[] tutorialTexts = GameObject.FindGameObjectsWithTag ("Tutorial Text"); //Destroys any tutorial text
            foreach (GameObject tutorialText in tutorialTexts)
            {
                Destroy (tutorialText);
            }

            BreakoutGame.SP.pauseMenu.rewindTimeButton.GetComponent<RewindTimeButton>().DisableButton(true);
            BreakoutGame.SP.pauseMenu.GetComponent<PauseMenu>().PauseButtonOff();

            BreakoutGame.SP.paddleAllowed = false;
            BreakoutGame.SP.DestroyBall(0f);

            levelLostInstance = (GameObject) Instantiate (levelLostScreen, new Vector3(0f, 0f, 3f), Quaternion.identity);
            levelLostInstance.GetComponent<LevelLost>().ChangeLostMessage(lostmessage);
            endLevelButtonsInstance = (GameObject) Instantiate (endLevelButtons, new Vector3(0f, 3f, 3f), Quaternion.identity);
            endLevelButtonsInstance.GetComponent<LevelOverButtons>().LevelLost();
            sunFacts = (GameObject) Instantiate (sunFactsPrefab, Vector3.zero, Quaternion.identity);

            // attemptCounter has just been incremented, so these early hints already show after
            // the first loss on levels 1 to 6 of set 1 and level 1 of set 2.
            if(attemptCounter >= 1 && setPlayingCurrently == 1 && (levelPlayingCurrently == 1 || levelPlayingCurrently == 2 || levelPlayingCurrently == 3 || levelPlayingCurrently == 4 || levelPlayingCurrently == 5 || levelPlayingCurrently == 6))
            {
                if(hintLevelButtonInstance == null)
                {
                    hintLevelButtonInstance = (GameObject) Instantiate (hintLevelButton, new Vector3(-18f, 3.5f, 9.6f), Quaternion.Euler(90, 13.76f, 0));
                }
            }

            if(attemptCounter >= 1 && setPlayingCurrently == 2 && levelPlayingCurrently == 1)
            {
                if(hintLevelButtonInstance == null)
                {
                    hintLevelButtonInstance = (GameObject) Instantiate (hintLevelButton, new Vector3(-18f, 3.5f, 9.6f), Quaternion.Euler(90, 13.76f, 0));
                }
            }

            // From the fifth loss on, any set numbered below 100 gets the hint button.
            if(attemptCounter >= 5 && setPlayingCurrently < 100)
            {
                if(hintLevelButtonInstance == null)
                {
                    hintLevelButtonInstance = (GameObject) Instantiate (hintLevelButton, new Vector3(-18f, 3.5f, 9.6f), Quaternion.Euler(90, 13.76f, 0));
                }
            }

            // From the sixth loss on, a skip button is created. DestroyLevel removes it with the
            // other end screen objects.
            if(attemptCounter >= 6)
            {
                skipLevelButtonInstance = (GameObject) Instantiate (skipLevelButton, new Vector3(18f, 3.5f, 9.6f), Quaternion.Euler(90, -13.76f, 0));
            }
        }
    }

    /// <summary>
    /// Clears path trails, scores the level after a win, destroys every screen and helper that the
    /// attempt made, and resets the score display.
    /// </summary>
    public void DestroyLevel() //When Level Won or Lost
    {
        //Destroy Best Paths:
        DestroyBestPaths();
        DestroyLastPaths();

        Debug.Log("DESTROYING LEVEL HALLELUJAH!");

        BreakoutGame.SP.ballSpawned = false;

        Debug.Log("puzzles thinks ballparent is " + BreakoutGame.SP.ballParent);
        Debug.Log ("Puzzles/Destory level here - destroying the level");

        // Stars and unlocks are saved only here, when leaving the win screen. Leaving after a loss
        // saves nothing.
        if (currentlyInWinScreen == true)
        {
            QuickScoreCalculation();
        }
		
        Destroy (loadLevel);
        if (levelWonInstance) { Destroy (levelWonInstance); }
        if (levelLostInstance) { Debug.Log("Destroying levellost instance"); Destroy (levelLostInstance); }
        if (endLevelButtonsInstance) { Destroy (endLevelButtonsInstance); }
        if (sunFacts) {Destroy (sunFacts);}
        if (skipLevelButtonInstance) {Destroy (skipLevelButtonInstance);}
        if (hintLevelButtonInstance) {Destroy (hintLevelButtonInstance);}

        //Re-position scores:
        iTween.Stop(BreakoutGame.SP.scoreTextObj);
        BreakoutGame.SP.scoreTextObj.SetActive(false);
        BreakoutGame.SP.scoreTextObj.GetComponent<ScoreText>().ScoreGradient(0);
        
        iTween.Stop(BreakoutGame.SP.bestScoreTextObj);
        BreakoutGame.SP.bestScoreTextObj.SetActive(false);
        BreakoutGame.SP.pauseMenu.ResetScorePositions();

        Debug.Log("puzzles thinks ballparent is " + BreakoutGame.SP.ballParent);

        BreakoutGame.SP.score = 0;
        BreakoutGame.SP.ChangeScore(BreakoutGame.SP.score);
        //To destroy all Bombs:
        GameObject[] Nukes = GameObject.FindGameObjectsWithTag ("Nuke"); //Destroys any nukes
        foreach (GameObject Nuke in Nukes)
        {
            Destroy (Nuke);
        }

        GameObject[] DestroyAtEnds = GameObject.FindGameObjectsWithTag("Destroy at end of level");
        foreach (GameObject DestroyAtEnd in DestroyAtEnds)
        {
            Destroy (DestroyAtEnd);
        }

        Debug.Log("puzzles thinks ballparent is " + BreakoutGame.SP.ballParent);
        Debug.Log("end of DESTROYING LEVEL HALLELUJAH!");
    }

    /// <summary>
    /// Adds any leftover time bonus of at least one point, opens the next levels, and saves a star
    /// rating when the score beats the stored high score.
    /// </summary>
    void QuickScoreCalculation ()
    {
        //Time Bonus
        if(timePoints >= 1f && currentlyInWinScreen == true)
        {
            // Rounds the bonus to the nearest point, for example 147.6 becomes 148. Zeroing
            // timePoints stops it from being counted twice.
            int timePointsInt = (int)Mathf.Round(timePoints);
            timePoints = 0;
            IncreaseScore (timePointsInt, "Time Bonus", new Vector3(0f, 3f, 12f));
            BreakoutGame.SP.ChangeScore (timePointsInt);
        }

        UnlockNextLevel();

        // Each later test overwrites the one before it, so the highest threshold reached wins.
        // With thresholds of 1000, 2000 and 3000 and a score of 2500, the stored value is 2.
        // Supernova stores 5.
        if (BreakoutGame.SP.score > highScore) 
        {
            if (BreakoutGame.SP.score < starScore2)
			{
				PlayerPrefs.SetInt ("LS_" + setPlayingCurrently + "_" + levelPlayingCurrently, 1);
			}
			if (BreakoutGame.SP.score >= starScore2)
			{
				PlayerPrefs.SetInt ("LS_" + setPlayingCurrently + "_" + levelPlayingCurrently, 2);
			}
			if (BreakoutGame.SP.score >= starScore3)
			{
				PlayerPrefs.SetInt ("LS_" + setPlayingCurrently + "_" + levelPlayingCurrently, 3);
			}
			if (BreakoutGame.SP.score >= superNovaScore)
			{
				PlayerPrefs.SetInt ("LS_" + setPlayingCurrently + "_" + levelPlayingCurrently, 5);
			}
            
        }
    }

    /// <summary>
    /// Maps the level just completed to the levels it opens. The default case opens the next level,
    /// so set 2 level 1 opens level 2. Any set other than 1 to 4 leaves the array as it stands.
    /// </summary>
    public void UnlockNextLevel ()
    {
        if (setPlayingCurrently == 1)
        {
            switch (levelPlayingCurrently)
            {
                default:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = levelPlayingCurrently+1;
                break;
                case 2:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 3;
                unlockUponCompletion[1] = 4;
                break;
                case 3:
                case 4:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 5;
                break;
                case 5:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 6;
                unlockUponCompletion[1] = 7;
                break;
                case 6:
                case 7:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 8;
                unlockUponCompletion[1] = 9;
                break;
                case 8:
                case 9:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 10;
                break;
                case 10:
                unlockUponCompletion = new int[3];
                unlockUponCompletion[0] = 11;
                unlockUponCompletion[1] = 12;
                unlockUponCompletion[2] = 13;
                break;
                case 11:
                case 12:
                case 13:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 14;
                unlockUponCompletion[1] = 15;
                break;
                case 14:
                case 15:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 16;
                unlockUponCompletion[1] = 17;
                break;
                case 16:
                case 17:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 18;
                break;
            }
        }

        else if (setPlayingCurrently == 2)
        {
            switch (levelPlayingCurrently)
            {
                default:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = levelPlayingCurrently+1;
                break;
                case 2:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 3;
                break;
                case 3:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 4;
                unlockUponCompletion[1] = 5;
                break;
                case 4:
                case 5:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 6;
                break;
                case 6:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 7;
                unlockUponCompletion[1] = 8;
                break;
                case 7:
                case 8:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 9;
                break;
                case 9:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 10;
                break;
                case 10:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 11;
                unlockUponCompletion[1] = 12;
                break;
                case 11:
                case 12:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 13;
                break;
                case 13:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 14;
                break;
                case 14:
                unlockUponCompletion = new int[3];
                unlockUponCompletion[0] = 15;
                unlockUponCompletion[1] = 16;
                unlockUponCompletion[2] = 17;
                break;
                case 15:
                case 16:
                case 17:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 18;
                break;
            }
        }

        else if (setPlayingCurrently == 3)
        {
            switch (levelPlayingCurrently)
            {
                default:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = levelPlayingCurrently+1;
                break;
                case 1:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 2;
                unlockUponCompletion[1] = 3;
                break;
                case 2:
                case 3:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 4;
                break;
                case 4:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 5;
                unlockUponCompletion[1] = 6;
                break;
                case 5:
                case 6:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 7;
                break;
                case 7:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 8;
                break;
                case 8:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 9;
                unlockUponCompletion[1] = 10;
                break;
                case 9:
                case 10:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 11;
                unlockUponCompletion[1] = 12;
                break;
                case 11:
                case 12:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 13;
                break;
                case 13:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 14;
                unlockUponCompletion[1] = 15;
                break;
                case 14:
                case 15:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 16;
                break;
                case 16:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 17;
                break;
                case 17:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 18;
                break;
            }
        }

        else if (setPlayingCurrently == 4)
        {
            switch (levelPlayingCurrently)
            {
                default:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = levelPlayingCurrently+1;
                break;
                case 1:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 2;
                unlockUponCompletion[1] = 3;
                break;
                case 2:
                case 3:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 4;
                break;
                case 4:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 5;
                break;
                case 5:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 6;
                break;
                case 6:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 7;
                unlockUponCompletion[1] = 8;
                break;
                case 7:
                case 8:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 9;
                break;
                case 9:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 10;
                break;
                case 10:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 11;
                unlockUponCompletion[1] = 12;
                break;
                case 11:
                case 12:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 13;
                break;
                case 13:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 14;
                break;
                case 14:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 15;
                break;
                case 15:
                unlockUponCompletion = new int[2];
                unlockUponCompletion[0] = 16;
                unlockUponCompletion[1] = 17;
                break;
                case 16:
                case 17:
                unlockUponCompletion = new int[1];
                unlockUponCompletion[0] = 18;
                break;
            }
        }



        // Walks the list from last to first. A target is set to 0 only when its key is missing or
        // holds 4, so a level that already has stars keeps its rating.
        for(int i = unlockUponCompletion.Length; i > 0; i--)
        {
             // SetMaxLevelUnlocked is written for each newly opened target, and element 0 is
             // written last. From set 1 level 10, if 13, 12 and 11 are all new, it ends at 11.
             if (PlayerPrefs.GetInt ("LS_" + setPlayingCurrently + "_" + unlockUponCompletion[i-1]) == 4 || !PlayerPrefs.HasKey ("LS_" + setPlayingCurrently + "_" + unlockUponCompletion[i-1]))
             {
                 PlayerPrefs.SetInt ("LS_" + setPlayingCurrently + "_" + unlockUponCompletion[i-1], 0);
                 //Set the max level of this set unlocked:
                 PlayerPrefs.SetInt("SetMaxLevelUnlocked_set" + setPlayingCurrently, unlockUponCompletion[i-1]);
                 Debug.Log("<color=green>setting a max level unlocked in this set key to </color>" + unlockUponCompletion[i-1]); 
             }
        }
    }

    /// <summary>
    /// Only shows the "+points" pop-up. Callers change the score themselves. Zero points shows
    /// nothing.
    /// </summary>
    private void IncreaseScore (int points, string text, Vector3 flickLocation)
	{
		if (points != 0)
		{
        pointsPopUp = (GameObject) Instantiate (pointsText, flickLocation, cameraRotation);
		textMesh = pointsPopUp.transform.GetComponent <tk2dTextMesh> ();
		textMesh.text = "+" + points.ToString () + " " + text;
        textMesh.renderer.material.renderQueue = renderQ;//10005 or 15005
		textMesh.Commit ();
		}
	}

    /// <summary>
    /// Shows a "-points" pop-up and subtracts the points from the score. Zero points does nothing.
    /// </summary>
    public void DecreaseScore (int points, string text, Vector3 flickLocation)
    {
		if (points != 0)
        {
        pointsPopUp = (GameObject) Instantiate (pointsText, flickLocation, cameraRotation);
        textMesh = pointsPopUp.transform.GetComponent <tk2dTextMesh> ();
        textMesh.text = "^6" + "-" + points.ToString () + " " + text;
        textMesh.renderer.material.renderQueue = renderQ;//10005 or 15005
        textMesh.Commit ();
            BreakoutGame.SP.ChangeScore (-points);
        }
    }

    /// <summary>
    /// Takes the rounded time bonus straight away, passes it to ChangeScoreDelay with a 1.5 second
    /// delay, and updates the high score. After one and a half seconds it shows the bonus pop-up
    /// with a sound, and 0.8 seconds later it starts the star animation.
    /// </summary>
    IEnumerator FlickPoints()
    {
		renderQ = 12000;

        //Time Bonus
        int timePointsInt = 0;
        // timePoints is zeroed here, so QuickScoreCalculation finds no bonus left after this runs.
        if(timePoints >= 1f)
        {
            timePointsInt = (int)Mathf.Round(timePoints);
            timePoints = 0;
        }

        BreakoutGame.SP.ChangeScoreDelay(timePointsInt, 1.5f);

        UpdateHighScore();

        yield return new WaitForSeconds(1f);

        //Time Bonus:
        if (timePointsInt >= 1)
        {
            yield return new WaitForSeconds(0.5f);
            // The pop-up and sound are skipped if the player has left the win screen during the
            // wait.
            if(currentlyInWinScreen == true && BreakoutGame.SP.currentlyIn == BreakoutGame.currentlyInScreen.playingPaused)
            {
                IncreaseScore (timePointsInt, "Time Bonus", new Vector3(0f, 5f, 12f));
                audio.volume = (0.2f * AudioManager.SP.masterSoundVolume);
        		audio.clip = AudioManager.SP.extraPoints; //Play points sound
        		audio.Play (); //Play points sound
            }
        }


        yield return new WaitForSeconds (0.8f);
        // The star animation runs only if the win screen still exists after the waits.
        if (levelWonInstance != null)
		{
			levelWonInstance.transform.GetComponent <WinStars> ().StarAnim (BreakoutGame.SP.score, starScore2, starScore3, superNovaScore);
		}
    }

    private void BonusPointsDisplay (string bonusText, int bonusPoints)
    {
    }



    /// <summary>
    /// starCount is only used for the checkpoint and log text, and it ignores the supernova
    /// threshold. The best score and the stored path are only updated on a new high score or when
    /// no path has been saved yet.
    /// </summary>
    private void UpdateHighScore ()
	{
		int starCount = 1;
		if (BreakoutGame.SP.score >= starScore2)
		{
			starCount = 2;
		}
		if (BreakoutGame.SP.score >= starScore3)
		{
			starCount = 3;
		}
		TestFlightSDK.PassCheckpoint ("Completed Episode " + setPlayingCurrently + ", Level " + 
		                              levelPlayingCurrently + ". With a " + starCount + " star score of " + BreakoutGame.SP.score + ".");
        Debug.Log ("Completed Episode " + setPlayingCurrently + ", Level " + 
                   levelPlayingCurrently + ". With a " + starCount + " star score of " + BreakoutGame.SP.score + ".");

        Achievements.SP.submitLeaderboardScore(setPlayingCurrently);
		
		//Check if better than high score
		if (BreakoutGame.SP.score > highScore)
		{
			isHighScore = true;
			level.SetBestScore (BreakoutGame.SP.score);
			highScore = level.bestScore;

			BreakoutGame.SP.bestScoreTextObj.GetComponent<ScoreText>().ChangeScore ("HIGHSCORE: ", highScore);

			iTween.PunchScale(BreakoutGame.SP.bestScoreTextObj, iTween.Hash("amount", new Vector3(0.05f, 0.05f, 0.05f), "time", 1f));
			}

		//Set best path:
		if(!PlayerPrefs.HasKey("BestPath_BS_" + setPlayingCurrently + "_" + levelPlayingCurrently) || isHighScore == true)
		{
			StoreBestPath();
		}


	}

	/// <summary>
	/// Saves every bestPath point, segment markers included, under a key for this set and level,
	/// for ShowBestPath to read back.
	/// </summary>
	private void StoreBestPath()
	{
		PlayerPrefsX.SetVector3Array ("BestPath_BS_" + setPlayingCurrently + "_" + levelPlayingCurrently, bestPath.ToArray());
		Debug.Log("Best Path stored with ArrayPrefs2 to BestPath_BS_" + setPlayingCurrently + "_" + levelPlayingCurrently);
	}

    //Best Path Helpers:
    public void DestroyBestPaths()
    {
        // Destroys the trail objects of the saved best path and empties the list, so later loops
        // do not touch destroyed objects.
        for(int i = 0; i < pathTrailInstances.Count; i++)
        {
            Destroy(pathTrailInstances[i]);
        }
        pathTrailInstances.Clear();
    }

    public void DestroyLastPaths()
    {
        // Does the same as DestroyBestPaths for the previous attempt's trails.
        for(int i = 0; i < lastPathTrailInstances.Count; i++)
        {
            Destroy(lastPathTrailInstances[i]);
        }
        lastPathTrailInstances.Clear();
    }

    IEnumerator FadeLastPaths()
    {
        // Clearing showLastPath first stops saveBestPath from starting the fade again.
        showLastPath = false;
        // Fades over about 78 frames. On the first frame, green is 0.78 and alpha is 0.195. The
        // loop stops early if the trails are destroyed elsewhere.
        int opacity = 78;
        while(opacity > 0)
        {
            float opacFloat = opacity * 0.01f;
            for(int i = 0; i < lastPathTrailInstances.Count; i++)
            {
                lastPathTrailInstances[i].renderer.material.color = new Color(1f, opacFloat, 0f, opacFloat*0.25f);
            }
            yield return 0;
            if(lastPathTrailInstances.Count == 0)
            {
                break;
            }
            opacity--;
        }
        if(lastPathTrailInstances.Count >= 1)
        {
            DestroyLastPaths();
        }
    }

    /// <summary>
    /// Each call toggles the saved best path replay on or off.
    /// </summary>
    public void StartShowBestPath()
    {
        StartCoroutine (ShowBestPath ());
    }

    /// <summary>
    /// Replays the saved path by moving one trail object to a point per frame, so it draws the
    /// route. Each -1 marker in y ends the current trail, and the next point starts a new one. With
    /// y values 0.5, 1.0, -1 and 2.0, points 0 to 2 form one trail and point 3 starts a second.
    /// </summary>
    IEnumerator ShowBestPath()
    {
        if(!showingPath)
        {
            if(PlayerPrefs.HasKey("BestPath_BS_" + setPlayingCurrently + "_" + levelPlayingCurrently))
            {
                BreakoutGame.SP.bestScoreTextObj.GetComponent<tk2dTextMesh>().textureGradient = 7;
                BreakoutGame.SP.bestScoreTextObj.GetComponent<tk2dTextMesh>().color = new Color(0.644f, 0.85f, 1f, 0.67f);
                BreakoutGame.SP.bestScoreTextObj.GetComponent<tk2dTextMesh>().Commit();
                showingPath = true;
                

                Vector3[] loadedPathArray = PlayerPrefsX.GetVector3Array("BestPath_BS_" + setPlayingCurrently + "_" + levelPlayingCurrently);


                // The first trail is placed at the first saved point, with y flattened to 0 as for
                // every later point.
                pathTrailInstances.Add((GameObject) Instantiate (pathTrail, new Vector3(loadedPathArray[0].x, 0, loadedPathArray[0].z), Quaternion.identity));
                int pathNumber = 0;
                bool startNewPath = false;

                for (int i = 0; i < loadedPathArray.Length; i++)
                {
                    
                    Vector3 pathTrailPosition = new Vector3(loadedPathArray[i].x, 0, loadedPathArray[i].z);

                    //Check if it's time to add a new path:
                    if(startNewPath)
                    {
                        pathTrailInstances.Add((GameObject) Instantiate (pathTrail, new Vector3(loadedPathArray[i].x, 0, loadedPathArray[i].z), Quaternion.identity));
                        startNewPath = false;
                    }
                    

                    //if not...
                    if(!startNewPath && pathTrailInstances.Count > pathNumber)
                    {
                        pathTrailInstances[pathNumber].transform.position = pathTrailPosition;
                    }
                    

                    //Check if it's time for a new path aftewards:
                    if(loadedPathArray[i].y < 0f)
                    {
                        pathNumber++;
                        startNewPath = true;
                    }

                    // If a second call or CreateLevel clears showingPath during the replay, the
                    // trails are destroyed, the high-score text is restored and the loop ends.
                    if(!showingPath)
                    {
                        DestroyBestPaths();
                        BreakoutGame.SP.bestScoreTextObj.GetComponent<tk2dTextMesh>().textureGradient = 1;
                        BreakoutGame.SP.bestScoreTextObj.GetComponent<tk2dTextMesh>().color = new Color(0.6f, 0.6f, 0.6f, 1f);
                        BreakoutGame.SP.bestScoreTextObj.GetComponent<tk2dTextMesh>().Commit();
                        break;
                    }
                    yield return 0;
                }
            }
        }
        else
        {
            // When a replay is already showing, the text is restored and the trails are removed.
            // The running replay also stops on its next frame.
            BreakoutGame.SP.bestScoreTextObj.GetComponent<tk2dTextMesh>().textureGradient = 1;
            BreakoutGame.SP.bestScoreTextObj.GetComponent<tk2dTextMesh>().color = new Color(0.6f, 0.6f, 0.6f, 1f);
            BreakoutGame.SP.bestScoreTextObj.GetComponent<tk2dTextMesh>().Commit();
            showingPath = false;
            DestroyBestPaths();
        }
    }

    /// <summary>
    /// Replays the previous attempt's path in the same way as ShowBestPath, but from the bestPath
    /// copy in memory. It runs only when showLastPath is set and at least one point exists.
    /// </summary>
    IEnumerator ShowLastPath()
    {
        if(showLastPath == true && bestPath.Count >= 1)
        {
            Vector3[] lastPathArray = bestPath.ToArray();

            lastPathTrailInstances.Add((GameObject) Instantiate (lastPathTrail, new Vector3(lastPathArray[0].x, 0, lastPathArray[0].z), Quaternion.identity));
            int pathNumber = 0;
            bool startNewPath = false;

            for (int i = 0; i < lastPathArray.Length; i++)
            {
                
                Vector3 lastPathTrailPosition = new Vector3(lastPathArray[i].x, 0, lastPathArray[i].z);

                //Check if it's time to add a new path:
                if(startNewPath)
                {
                    lastPathTrailInstances.Add((GameObject) Instantiate (lastPathTrail, new Vector3(lastPathArray[i].x, 0, lastPathArray[i].z), Quaternion.identity));
                    startNewPath = false;
                }
                

                //if not...
                if(!startNewPath && lastPathTrailInstances.Count > pathNumber)
                {
                    lastPathTrailInstances[pathNumber].transform.position = lastPathTrailPosition;
                }
                

                //Check if it's time for a new path aftewards:
                if(lastPathArray[i].y < 0f)
                {
                    pathNumber++;
                    startNewPath = true;
                }

                // Moves by one point per frame, so a path of 120 points takes 120 frames to draw.
                yield return 0;
            }
        }
    }
}
