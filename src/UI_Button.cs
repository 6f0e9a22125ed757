/*
 * Runs a menu or HUD button whose behaviour is chosen by its buttonType. Awake and Start pick
 * sprite frames and label text from saved PlayerPrefs values and the global settings on
 * BreakoutGame.SP. When TouchButton is invoked, it runs the branch for the type, but only while
 * the button is active. Most branches call the BreakoutGame.SP and AudioManager.SP singletons and
 * save settings through PlayerPrefs. The level-changing branches first show the pause menu's
 * loading screen, and the LevelScreen and Restart coroutines then do the teardown a frame later. A
 * rewindTime button also polls input every frame to start and stop rewinding, with a short
 * cooldown in between.
 */
using Prime31;
using Prime31.GoKitLite;
using PauseControllerDLL;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class UI_Button : MonoBehaviour {

    /// <summary>
    /// Each value selects one branch of TouchButton, and a few also select setup in Awake or Start.
    /// The ASK variants open a confirmation dialog, while the matching plain values carry out the
    /// reset or unlock.
    /// </summary>
    public enum buttonType {
        pause,
        play,
        restart,
        exit,
        puzzlecampaign,
        arcademode,
        options,
        levelscreen,
        nextlevel,
        back,
        playFromIntro,
        debugUnlockLevels,
        skip,
        hint,
        rewindTime,
        debugResetProgression,
        debugResetProgressionASK,
        debugUnlockLevelsASK,
        soundMute,
        musicMute,
        backToOptions,
        info,
        infoEmail,
        infoTwitter,
        infoWebsite,
        bricksMute,
        aimStyle,
        quitGame,
        tutorialClose,
        showAchievements,
        showBestPath,
		linkToPaid,
    }
    /// <summary>
    /// While false, TouchButton ignores touches. Start sets it to true, and ActivateButton and
    /// DeactivateButton switch it.
    /// </summary>
    public bool active;
    /// <summary>
    /// Cleared for 0.15 s after a rewind stops, so pressing space again at once cannot start a new
    /// rewind.
    /// </summary>
    private bool canRewind;

    public buttonType type;
    public GameObject pauseMenuPrefab;
    PauseMenu pauseMenu;
    public tk2dTextMesh buttonTextMesh;
    tk2dSprite sprite;
    Vector3 originalScale;
    /// <summary>
    /// Id of the last punch tween, kept so the next punch can stop it first.
    /// </summary>
    int tweenId;
    public Transform spriteObject;
    GoKitLite.Tween punch;
	// Use this for initialization

    void Awake(){
        // With no separate sprite object assigned, this button's own transform holds the sprite
        // that is swapped and punched.
        if (spriteObject == null) {
			spriteObject = transform;
		}
        originalScale = transform.localScale;
        // Mute buttons start on their muted frame (2 for sound, 7 for music) only when the saved
        // volume is exactly 0. Otherwise the sprite keeps the frame it already has.
        if (type == UI_Button.buttonType.soundMute) {
			if (PlayerPrefs.HasKey ("SoundVolume")) {
				if (PlayerPrefs.GetFloat ("SoundVolume") == 0f) {
					ChangeSprite (2);
				}
			}
		}
		if (type == UI_Button.buttonType.musicMute) {
			if (PlayerPrefs.HasKey ("MusicVolume")) {
				if (PlayerPrefs.GetFloat ("MusicVolume") == 0f) {
					ChangeSprite (7);
				}
			}
		}
    }
    /// <summary>
    /// Sets the tk2d frame by numeric id. The toggles switch between pairs of ids: sound uses 1 and
    /// 2, music 9 and 7, aim 13 and 15, bricks 14 and 16.
    /// </summary>
    public void ChangeSprite( int newId){
        spriteObject.GetComponent<tk2dSprite>().spriteId = newId;
    }

    void Start() {
        canRewind = true;
        Debug.Log("Starting the button, and the type is "+type, this);
		// The link button stays visible only in the free version and is deactivated otherwise.
		if (type == UI_Button.buttonType.linkToPaid) {
			if(BreakoutGame.SP.freeVersion){
				//keep
			} else {
				this.gameObject.SetActive(false);
			}
		}
        // Shows the saved aim setting. Commit makes the tk2d text mesh rebuild with its new text.
        if (type == UI_Button.buttonType.aimStyle) {
			Debug.Log("the button type is aimstyle!",this);
			if (BreakoutGame.SP.aimNormal) {
				//if normal
				ChangeSprite(13);
				if (buttonTextMesh != null) {
					Debug.Log("Changing text to aim: Normal");
					buttonTextMesh.text = "AIM: NORMAL";
					buttonTextMesh.Commit();
				}
			} else {
				//if inverted
				ChangeSprite(15);
				if (buttonTextMesh != null) {
					Debug.Log("Changing text to aim: Inverted");
					buttonTextMesh.text = "AIM: INVERTED";
					buttonTextMesh.Commit();
				}
			}
		}
		if (type == UI_Button.buttonType.bricksMute) {
			Debug.Log("the button type is bricksmute!",this);
			if (BreakoutGame.SP.brickUnmuted) {
				ChangeSprite(14);
				if (buttonTextMesh != null) {
					buttonTextMesh.text = "BRICKS: UNMUTED";
					buttonTextMesh.Commit();
				}
			} else {
				ChangeSprite(16);
				if (buttonTextMesh != null) {
					buttonTextMesh.text = "BRICKS: MUTED";
					buttonTextMesh.Commit();
				}
			}
		}
        originalScale = transform.localScale;
        if (renderer != null)
        {
            // Queue 21002 is far above Unity's built-in queues, so the button draws on top of the
            // scene.
            renderer.material.renderQueue = 21002;

        }
        sprite = transform.GetComponent<tk2dSprite>();
        active = true;
        // Without an assigned prefab, the button falls back to the pause menu held by
        // BreakoutGame, but only when the loaded scene has the checked name. Otherwise pauseMenu
        // stays unset.
        if(pauseMenuPrefab == null)
        {
				if (Application.loadedLevelName == "NaughtyBricks") {
				pauseMenuPrefab = BreakoutGame.SP.pauseMenuPrefab;
				}
        }
        if (pauseMenuPrefab)
            pauseMenu = pauseMenuPrefab.GetComponent<PauseMenu>();
    }
    void Update(){
        // Rewinding runs while space is held. Pressing space starts it unless the cooldown is
        // active, and releasing space or Fire1 stops it and starts the cooldown. A touch starts a
        // rewind through TouchButton, and releasing Fire1 then ends it.
        if (type == buttonType.rewindTime) {
            if (Input.GetButtonUp("Fire1")) {
                if (RewindManager.RewindStarted) {
                    RewindManager.StopRewind();
                    StartCoroutine(RewindButtonDelay());
                }
            }
            if (Input.GetKeyUp("space")) {
                if (RewindManager.RewindStarted) {
                    RewindManager.StopRewind();
                    StartCoroutine(RewindButtonDelay());
                }
            }
            if (Input.GetKeyDown("space")) {
                if (!RewindManager.RewindStarted) {
                    if (canRewind) {
                        RewindManager.StartRewind();
                    }
                }
            }

        }
    }
    public void DeactivateButton()
    {
        active = false;
        // Alpha 0.2 dims the sprite to show it is disabled, and ActivateButton brings it back to
        // 0.8.
        sprite.color = new Color(1, 1, 1, 0.2f);
    }
    public void ActivateButton()
    {
        active = true;
        sprite.color = new Color(1, 1, 1, 0.8f);
    }
    public void TouchButton()
    {
        // An inactive button ignores touches completely, including the punch effect.
        if (active)
        {

            switch (type)
            {
                case buttonType.quitGame:
					Application.Quit();
                    break;
				// Flips the global aim flag and saves it as 1 or 0 under aimNormal. It also sets
				// the same sprite and label that Start shows for that value.
				case buttonType.aimStyle:
					ButtonPunch();
					if (BreakoutGame.SP.aimNormal) {
						BreakoutGame.SP.aimNormal = false;
						PlayerPrefs.SetInt("aimNormal", 0);
						ChangeSprite(15);
						if (buttonTextMesh != null) {
							Debug.Log("Changing text to aim: Inverted");
							buttonTextMesh.text = "AIM: INVERTED";
							buttonTextMesh.Commit();
						}
					} else {
						BreakoutGame.SP.aimNormal = true;
						PlayerPrefs.SetInt("aimNormal", 1);
						ChangeSprite(13);
						if (buttonTextMesh != null) {
							Debug.Log("Changing text to aim: Normal");
							buttonTextMesh.text = "AIM: NORMAL";
							buttonTextMesh.Commit();
						}
					}
					break;
				// Works like the aim toggle, saving 1 or 0 under brickUnmuted.
				case buttonType.bricksMute:
					ButtonPunch();
					if (BreakoutGame.SP.brickUnmuted) {
						BreakoutGame.SP.brickUnmuted = false;
						PlayerPrefs.SetInt("brickUnmuted", 0);
						ChangeSprite(16);
						if (buttonTextMesh != null) {
							buttonTextMesh.text = "BRICKS: MUTED";
							buttonTextMesh.Commit();
						}
					} else {
						BreakoutGame.SP.brickUnmuted = true;
						PlayerPrefs.SetInt("brickUnmuted", 1);
						ChangeSprite(14);
						if (buttonTextMesh != null) {
							buttonTextMesh.text = "BRICKS: UNMUTED";
							buttonTextMesh.Commit();
						}
					}
					break;
				case buttonType.infoEmail:
					ButtonPunch();
					// The mail subject names the platform: Android, iOS, or neither.
					if (Application.platform == RuntimePlatform.Android) {
						Application.OpenURL("mailto:support@studio.example?subject=Naughty%20Bricks%20Android");
					} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
						Application.OpenURL("mailto:support@studio.example?subject=Naughty%20Bricks%20IOS");
					} else {
						Application.OpenURL("mailto:support@studio.example?subject=Naughty%20Bricks");
					}
					
					
					break;
				case buttonType.infoTwitter :
					ButtonPunch();
			        // On mobile the link opens through the OS. Elsewhere JavaScript is evaluated
			        // in the hosting web page to open a new tab.
			        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
	                    Application.OpenURL("https://twitter.com/studio_handle");
	                }
	                else {
	                    Application.ExternalEval("window.open('https://twitter.com/studio_handle','_blank')");
	                }
			        
			        
					break;
				case buttonType.infoWebsite :
					ButtonPunch();
			        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
	                    Application.OpenURL("http://studio.example/");
	                }
	                else {
	                    Application.ExternalEval("window.open('http://studio.example/','_blank')");
	                }
			        		
					break;
                // Pause punches the button and toggles the menu; play only toggles it.
                case buttonType.pause:
					ButtonPunch();
                    pauseMenu.ToggleMenu();
                    break;
                case buttonType.play:
                    pauseMenu.ToggleMenu();
                    break;
                case buttonType.restart:
					// A restart raises the attempt counter by 0.7 from the pause menu and by 0.1
					// from the win screen, otherwise not at all. For example, two restarts from
					// the pause menu add 1.4.
					if (pauseMenu.active) {
						BreakoutGame.SP.puzzles.attemptCounter = BreakoutGame.SP.puzzles.attemptCounter+0.7f;
					}
					if (!pauseMenu.active && BreakoutGame.SP.puzzles.currentlyInWinScreen) {
						BreakoutGame.SP.puzzles.attemptCounter = BreakoutGame.SP.puzzles.attemptCounter+0.1f;
					}
					// The loading screen is shown now; Restart waits a frame before tearing the
					// level down.
					pauseMenu.LoadingShow();
					StartCoroutine("Restart");
                    break;
                case buttonType.exit:
                    // Each overlay that is open is destroyed before returning to the title menu,
                    // so none of them is left behind.
                    if (BreakoutGame.SP.optionsMenuInstance != null)
                    {
                        Destroy(BreakoutGame.SP.optionsMenuInstance);
                    }
                    if (BreakoutGame.SP.reallyQuitInstance != null)
                    {
                        Destroy(BreakoutGame.SP.reallyQuitInstance);
                    }
                    if (BreakoutGame.SP.endScreenInstance != null)
                    {
                        Destroy(BreakoutGame.SP.endScreenInstance);
                    }
                    if (BreakoutGame.SP.setSet)
                    {
                        Destroy(BreakoutGame.SP.setSet);
                    }

                    BreakoutGame.SP.TitleMenu();
                    break;
                case buttonType.back:
                    BreakoutGame.SP.PuzzleSetSelect();
                    break;
                case buttonType.puzzlecampaign:
                    {
						BreakoutGame.SP.PuzzleSetSelect();
					}
                    break;
                case buttonType.info:
                    BreakoutGame.SP.InfoMenu();
                    break;
                case buttonType.options:
                    BreakoutGame.SP.OptionsMenu();
                    break;
                case buttonType.debugResetProgressionASK:
                    {
                        // Argument 1 asks to confirm a progress reset and 2 asks to confirm the
                        // level unlock. Confirming runs the plain debugResetProgression or
                        // debugUnlockLevels branch.
                        BreakoutGame.SP.optionsMenuScript.ConfirmationMenu(1);

                    }
                    break;
                    case buttonType.debugUnlockLevelsASK:
                    {
                    	BreakoutGame.SP.optionsMenuScript.ConfirmationMenu(2);
                    }
                    break;
                case buttonType.debugResetProgression:
                    {
                        // These values are read before DeleteAll wipes every key, then written
                        // back: both volumes always, and the rating choice and timestamp only if
                        // they existed. A timestamp of -1, the default passed to GetLong, means
                        // none was saved. The current set and level are then reset to 1.
                        BreakoutGame.SP.optionsMenuScript.BackToOptionsMenuDoneReset();
                        //save volume, ask for review and timestamp
                        float saveMusicVolume = AudioManager.SP.masterMusicVolume;
						float saveSoundVolume = AudioManager.SP.masterSoundVolume;
						bool saveReview = false; bool saveTime = false;  int saveBoolReview = 0;
						if(PlayerPrefs.HasKey("DontAskAgainForRating") ) {
							saveBoolReview = PlayerPrefs.GetInt("DontAskAgainForRating");
							saveReview = true;
						}
						long savedTime = PlayerPrefsX.GetLong("TimeStamp", -1);
						if(savedTime != -1) {
							saveTime = true;
						}
                        PlayerPrefs.DeleteAll();
                        PlayerPrefs.SetFloat("MusicVolume", saveMusicVolume);
						PlayerPrefs.SetFloat("SoundVolume", saveSoundVolume);
                        BreakoutGame.SP.levelPlayingCurrently = 1;
                        BreakoutGame.SP.setPlayingCurrently = 1;
                          if(saveReview) {
	                          PlayerPrefs.SetInt("DontAskAgainForRating", saveBoolReview);
	                      }
	                      if(saveTime) {
	                          PlayerPrefsX.SetLong("TimeStamp", savedTime);
	                      }
	                      Debug.Log("All saved data has been deleted");
                    }
                    break;
                case buttonType.musicMute:
                    {
						ButtonPunch();
                        Debug.Log("Toggling music");
                        // A non-zero volume is stored under oldMusicVolume, then set to 0. A zero
                        // volume is restored from oldMusicVolume, or set to 0.5 if none was
                        // stored. The chained assignment updates both the playing music source and
                        // the master value.
                        if (AudioManager.SP.masterMusicVolume != 0) {
                            PlayerPrefs.SetFloat("MusicVolume", 0f);
                            PlayerPrefs.SetFloat("oldMusicVolume", AudioManager.SP.masterMusicVolume);
                            ChangeSprite(7);
                            Debug.Log("OFF");
                            AudioManager.SP.audio.volume = AudioManager.SP.masterMusicVolume = 0f;
                        }
                        else {
                            if(PlayerPrefs.HasKey("oldMusicVolume")) {
                                AudioManager.SP.audio.volume = AudioManager.SP.masterMusicVolume = PlayerPrefs.GetFloat("oldMusicVolume");
                                PlayerPrefs.SetFloat("MusicVolume", AudioManager.SP.masterMusicVolume);
                            } else {
                                AudioManager.SP.audio.volume = AudioManager.SP.masterMusicVolume = 0.5f;
                                PlayerPrefs.SetFloat("MusicVolume", AudioManager.SP.masterMusicVolume);
                            }
                            ChangeSprite(9);
                            Debug.Log("ON");
                        }
                        // Moves the sibling slider's arrows to match the volume. x =
                        // level*(2*length) - length maps 0..1 onto -length..+length, so length 2
                        // and volume 0.5 give x = 0.
                        SliderMenuSound musicSlider = transform.parent.GetComponent<SliderMenuSound>();
                        musicSlider.volumeLevel = AudioManager.SP.masterMusicVolume;
                        musicSlider.centerArrows.localPosition = new Vector3(
                            musicSlider.volumeLevel * (musicSlider.sliderLength * 2) - musicSlider.sliderLength, 0.1f, 0);
                    }
                    break;
                case buttonType.soundMute:
                    {
						ButtonPunch();
                        Debug.Log("Toggling sound");
                        // Same toggle as music, but only the master value changes. Sounds read it
                        // each time they play, as GravityTrap does.
                        if (AudioManager.SP.masterSoundVolume != 0) {
                            PlayerPrefs.SetFloat("SoundVolume", 0f);
                            PlayerPrefs.SetFloat("oldSoundVolume", AudioManager.SP.masterSoundVolume);
                            ChangeSprite(2);
                            Debug.Log("OFF");
                            AudioManager.SP.masterSoundVolume = 0f;
                        }
                        else {
                            if(PlayerPrefs.HasKey("oldSoundVolume")) {
                                AudioManager.SP.masterSoundVolume = PlayerPrefs.GetFloat("oldSoundVolume");
                                PlayerPrefs.SetFloat("SoundVolume", AudioManager.SP.masterSoundVolume);
                            } else {
                                AudioManager.SP.masterSoundVolume = 0.5f;
                                PlayerPrefs.SetFloat("SoundVolume", AudioManager.SP.masterSoundVolume);
                            }
                            ChangeSprite(1);
                            Debug.Log("ON");
                        }
                        SliderMenuSound soundSlider = transform.parent.GetComponent<SliderMenuSound>();
                        soundSlider.volumeLevel = AudioManager.SP.masterSoundVolume;
                        soundSlider.centerArrows.localPosition = new Vector3(
                            soundSlider.volumeLevel * (soundSlider.sliderLength * 2) - soundSlider.sliderLength, 0.1f, 0);
                    }
                    break;
                // LevelScreen(false) goes to chapter select without moving on to the next level.
                case buttonType.levelscreen:
					pauseMenu.LoadingShow();
                    StartCoroutine(LevelScreen(false));
                    break;
                case buttonType.nextlevel:
					pauseMenu.LoadingShow();


                        // Levels 1 to 17 go to chapter select and then walk on to the next level.
                        // Level 18 ends the set and shows the end screen after set 4, or set
                        // select after any other set.
                        if (Camera.main.GetComponent<Puzzles>().levelPlayingCurrently < 18)
                        {
                        	//go to level screen
                            StartCoroutine(LevelScreen(true));
                        }
                        else if (Camera.main.GetComponent<Puzzles>().levelPlayingCurrently >= 18)
                        {
                            //go to set select screen
                            if (GameObject.FindGameObjectsWithTag("Player") != null)
                            {
                                BreakoutGame.SP.DestroyBall(0f);
                            }
                            Camera.main.GetComponent<Puzzles>().DestroyLevel();
                            BreakoutGame.SP.HidePauseMenu();

                            if (BreakoutGame.SP.setPlayingCurrently == 4)
                            {
                                BreakoutGame.SP.playEndScreen();
                            } 
                            else 
                            {	
                            	//instead of chapter select
                                BreakoutGame.SP.PuzzleSetSelect();
                            }



                        }
                    
                    break;

                // Unlocks the next level and destroys the current one. It then builds level+1
                // directly, or returns to set select from level 18.
                case buttonType.skip:
				pauseMenu.LoadingShow();
                        if (GameObject.FindGameObjectsWithTag("Player") != null)
                        {
                            BreakoutGame.SP.DestroyBall(0f);
                        }
                        BreakoutGame.SP.puzzles.UnlockNextLevel();
                        Camera.main.GetComponent<Puzzles>().DestroyLevel();
                                 

                        if (Camera.main.GetComponent<Puzzles>().levelPlayingCurrently < 18)
                        {
                        	//play next level
                            Camera.main.GetComponent<Puzzles>().CreateLevel(Camera.main.GetComponent<Puzzles>().levelPlayingCurrently + 1);
                        }
                        else if (Camera.main.GetComponent<Puzzles>().levelPlayingCurrently >= 18)
                        {
                          BreakoutGame.SP.PuzzleSetSelect();
                        }
                    break;

                case buttonType.hint:
                    // The hint flag is set before the restart so the rebuilt level shows the hint.
                    // A hint taken from the pause menu adds 0.5 to the attempt counter.
                    BreakoutGame.SP.puzzles.hintShow = true;
                    if (pauseMenu.active) {
						BreakoutGame.SP.puzzles.attemptCounter = BreakoutGame.SP.puzzles.attemptCounter+0.5f;
					}
					pauseMenu.LoadingShow();
                    StartCoroutine(Restart());
                    break;
                case buttonType.playFromIntro:
				pauseMenu.LoadingShow();
                    // Turns the intro off, builds level 1 and destroys the intro's parent
                    // container.
                    BreakoutGame.SP.puzzles.runIntro = false;

                    BreakoutGame.SP.puzzles.CreateLevel(1);
                    Destroy(transform.parent.gameObject);
                    break;
                case buttonType.tutorialClose:
                    {


                        // Closes the tutorial, starts StartSettle on the puzzles, and then
                        // destroys this button.
                        BreakoutGame.SP.puzzles.runTutorial = false;
                        BreakoutGame.SP.puzzles.StartSettle();
                        Destroy(gameObject);
                    }
                    break;

		        case buttonType.debugUnlockLevels:
		          {
					  // Marks sets 1 to 4 unlocked. For each of their 18 levels it writes 0 where
					  // the stored value is 4 or missing and leaves other values alone. For
					  // example, LS_2_5 = 4 becomes 0, while LS_2_5 = 1 stays 1.
					  BreakoutGame.SP.optionsMenuScript.BackToOptionsMenuDoneUnlock();
						for(int i = 1; i < 5; i ++) {
						  PlayerPrefs.SetInt("Set_"+i+"_unlocked",1);
						  for(int j = 1; j < 19; j ++) {
							if(PlayerPrefs.GetInt("LS_"+i+"_"+j) == 4 || PlayerPrefs.HasKey("LS_"+i+"_"+j) == false){
							  PlayerPrefs.SetInt("LS_"+i+"_"+j, 0);
							}
						  }
						}

		          }
		          break;
		        case buttonType.rewindTime:
					// A touch only starts the rewind; Update stops it when Fire1 or space is
					// released.
					RewindManager.StartRewind();
				break;
				case buttonType.backToOptions:
					BreakoutGame.SP.optionsMenuScript.BackToOptionsMenu();
				break;
				case buttonType.showBestPath:
					BreakoutGame.SP.puzzles.StartShowBestPath();
				break;
				case buttonType.linkToPaid:
					Application.OpenURL("itms-apps://itunes.apple.com/au/app/naughty-bricks/idAPP_STORE_ID?mt=8");
				break;
                case buttonType.showAchievements:
				break;


                
            }

        }

    }
    /// <summary>
    /// For 0.15 s, both the pause menu's rewind button collider and the space-key start are
    /// blocked.
    /// </summary>
    IEnumerator RewindButtonDelay() {
        BreakoutGame.SP.pauseMenu.rewindTimeButton.collider.enabled = false;
        canRewind = false;
        yield return new WaitForSeconds(0.15f);
        BreakoutGame.SP.pauseMenu.rewindTimeButton.collider.enabled = true;
        canRewind = true;
    }
    /// <summary>
    /// Stops this button's previous punch before starting a new one-second elastic punch on
    /// spriteObject, so rapid taps don't stack tweens.
    /// </summary>
    void ButtonPunch()
		{
            GoKitLite.instance.stopTween(tweenId, true);
			punch = GoKitLite.instance.scaleTo(spriteObject, 1f, new Vector3 (0.2f, 0.2f, 0.2f), 0f, GoKitLiteEasing.Elastic.Punch, true);

			// get the id of this tween so it can be stopped on the next punch
			tweenId = punch.getId();
        }

    /// <summary>
    /// Yielding 0 moves the work to the next frame, after the caller shows the loading screen. It
    /// then turns the intro off, closes an open pause menu instantly, removes the ball and opens
    /// chapter select. When forceLevel is set, it schedules GoToNextLevelNow(1.8f) and sets
    /// walkToNextLevel. The level is destroyed last.
    /// </summary>
    IEnumerator LevelScreen(bool forceLevel) {
        yield return 0;
        BreakoutGame.SP.puzzles.runIntro = false;
        if (pauseMenu.active) {
            BreakoutGame.SP.pauseController.activatePause = false;
            
			pauseMenu.InstantOff();
        }
        if (GameObject.FindGameObjectsWithTag("Player") != null) {
            BreakoutGame.SP.DestroyBall(0f);
        }
        BreakoutGame.SP.HidePauseMenu();
        BreakoutGame.SP.PuzzleChapterSelect();
        if (forceLevel) {
            BreakoutGame.SP.levelSet.GetComponent<Levels>().GoToNextLevelNow(1.8f);
            BreakoutGame.SP.walkToNextLevel = true;
        }
        Camera.main.GetComponent<Puzzles>().DestroyLevel();
    }

    /// <summary>
    /// Also waits one frame. It closes an open pause menu and calls AddPointToBestPath(true) while
    /// the ball still exists, then removes the ball. In puzzle mode it rebuilds the same level
    /// number.
    /// </summary>
    IEnumerator Restart() {
        yield return 0;
        BreakoutGame.SP.puzzles.showLastPath = true;
        BreakoutGame.SP.aboutToPlayPause = true;
        if (pauseMenu.active) {
            pauseMenu.ToggleMenu();
            BreakoutGame.SP.pauseController.activatePause = false;
        }
        if (GameObject.FindGameObjectsWithTag("Player") != null) {
			BreakoutGame.SP.puzzles.AddPointToBestPath(true);
            BreakoutGame.SP.DestroyBall(0f);
        }
        if (BreakoutGame.SP.currentlyPlaying == BreakoutGame.gameType.puzzle) {
            Camera.main.GetComponent<Puzzles>().DestroyLevel();
            Camera.main.GetComponent<Puzzles>().CreateLevel(Camera.main.GetComponent<Puzzles>().levelPlayingCurrently);
        }
    }
}
