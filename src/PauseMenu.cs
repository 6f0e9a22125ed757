/*
 * Runs the in-game pause overlay and places the HUD elements around the screen edges. Start reads
 * corner points, border points and padding from Edgefinder.SP. It works out an on and an off
 * position for each menu button, and it places the score, level, pause and rewind elements,
 * widening their offsets by the padding. ToggleMenu opens or closes the menu by tweening buttons
 * between those positions with GoKitLite over menuSpeed seconds. Meanwhile Update runs a cooldown
 * that blocks another toggle until that time has passed. Closing, Start and InstantOff all start a
 * coroutine that switches the button renderers off only after menuSpeed, so the slide-out tweens
 * stay visible.
 */
using UnityEngine;
using System.Collections;
using Prime31.GoKitLite;

public class PauseMenu : MonoBehaviour
{
	/// <summary>
	/// True while the menu is open; ToggleMenu flips it and InstantOff clears it.
	/// </summary>
	public bool active;
	public Transform pauseButton;	
	public Transform playButton;
	public Transform restartButton;
	public Transform exitButton;
	public Transform scoreText;
	public Transform hitsText;
	public Transform bestScoreText;
	public Transform levelSelectButton;
	public Transform blackBacking;
	public Transform pausedText;
	public Transform levelText;
	public Transform loadingObj;
	public Transform rewindTimeButton;
	public Transform showPathButton;
	
	private Vector3 bottomLeft;
	private Vector3 topLeft;
	private Vector3 topRight;
	private Vector3 bottomRight;
	
	private Vector3 leftBorder;
	private Vector3 rightBorder;
	private Vector3 bottomBorder;
	
	private tk2dSprite pauseSprite;
	private tk2dSprite playSprite;
	private tk2dSprite restartSprite;
	private tk2dSprite exitSprite;
	private tk2dSprite levelSelectSprite;
	private tk2dSprite blackBackingSprite;
	private tk2dSprite rewindTimeSprite;
	
	private tk2dTextMesh pauseTextMesh;
	private tk2dTextMesh levelTextMesh;
	
	/// <summary>
	/// Public, but Start overwrites it with 0.25, so the inspector value is not used; it serves as
	/// both the tween duration and the cooldown length.
	/// </summary>
	public float menuSpeed;
	
	private Vector3 playButtonPositionOff;
	private Vector3 playButtonPositionOn;
	
	private Vector3 restartButtonPositionOff;
	private Vector3 restartButtonPositionOn;
	
	private Vector3 exitButtonPositionOff;
	private Vector3 exitButtonPositionOn;
	
	private Vector3 levelSelectButtonPositionOff;
	private Vector3 levelSelectButtonPositionOn;
	
	public Vector3 rewindTimeButtonPositionOn;
	
	private float opacityVal;
	private float extraPadding;
	
	/// <summary>
	/// Seconds counted since the last toggle; once it passes menuSpeed, toggleReady is set again so
	/// a new toggle is accepted.
	/// </summary>
	float coolDown;
	/// <summary>
	/// False from a toggle until Update has counted past menuSpeed; ToggleMenu ignores calls while
	/// it is false.
	/// </summary>
	bool toggleReady;

	public Vector3 bestScorePositionOn;
	public Vector3 scorePositionOn;
	
	void Awake()
	{	
	}
	
	void Start () 
	{
		menuSpeed = 0.25f;
		
		toggleReady = true;
		
		// Padding widens the margins and icon sizes below. With extraPadding 0 the pause button
		// sits 2.5 left of and 2 below topRight at scale 1; with 1.2 it sits 2.9 left and 2.6
		// below at scale 1.6.
		extraPadding = Edgefinder.SP.extraPadding;
		
		bottomLeft = Edgefinder.SP.bottomLeft;
		topLeft = Edgefinder.SP.topLeft;
		topRight = Edgefinder.SP.topRight;
		bottomRight = Edgefinder.SP.bottomRight;
		
		leftBorder = Edgefinder.SP.leftBorder;
		rightBorder = Edgefinder.SP.rightBorder;
		bottomBorder = Edgefinder.SP.bottomBorder;
		
		pausedText.gameObject.SetActive(false);
		
		active = false;
		
		pauseSprite = pauseButton.GetComponent<tk2dSprite>();
		playSprite = playButton.GetComponent<tk2dSprite>();
		restartSprite = restartButton.GetComponent<tk2dSprite>();
		exitSprite = exitButton.GetComponent<tk2dSprite>();
		rewindTimeSprite = rewindTimeButton.GetComponent<tk2dSprite>();
		
		levelSelectSprite = levelSelectButton.GetComponent<tk2dSprite>();
		
		blackBackingSprite = blackBacking.GetComponent<tk2dSprite>();
		
		pauseTextMesh = pausedText.GetComponent<tk2dTextMesh>();
		levelTextMesh = levelText.GetComponent<tk2dTextMesh>();

		// Each button gets an off position beyond a border and an on position in a row along
		// bottomBorder.x. Exit and play go right of rightBorder, level select goes left of
		// leftBorder, and restart goes 5 past bottomBorder in z.
		exitButtonPositionOff = new Vector3(rightBorder.x + 5f, 5, leftBorder.z);
		exitButtonPositionOn = new Vector3(bottomBorder.x + 8, 5, leftBorder.z);
		
		levelSelectButtonPositionOff = new Vector3(leftBorder.x - 5f, 5, leftBorder.z);
		levelSelectButtonPositionOn = new Vector3(bottomBorder.x - 9.2f, 5, leftBorder.z);
		
		restartButtonPositionOff = new Vector3(bottomBorder.x, 5, bottomBorder.z - 5f);
		restartButtonPositionOn = new Vector3(bottomBorder.x, 5, leftBorder.z);

		playButtonPositionOff = new Vector3(rightBorder.x + 5f, 5, leftBorder.z);
		playButtonPositionOn = new Vector3(bottomBorder.x + 9.2f, 5, leftBorder.z);
		
		rewindTimeButtonPositionOn = new Vector3(bottomRight.x -(2.5f + (extraPadding / 3)), 4, bottomRight.z + (2f + (extraPadding / 2)));
		rewindTimeButton.localScale = new Vector3(1.2f + (extraPadding / 2),1.2f + (extraPadding / 2),1f);
		rewindTimeButton.position = rewindTimeButtonPositionOn;

		levelText.position = new Vector3(topLeft.x + (3f + (extraPadding / 2)),4,topLeft.z - (1f + extraPadding));
		
		pauseButton.position = new Vector3(topRight.x -(2.5f + (extraPadding / 3)), 4, topRight.z - (2f + (extraPadding / 2)));
		pauseButton.localScale = new Vector3(1f + (extraPadding / 2),1f + (extraPadding / 2),1f);
		
		scorePositionOn = new Vector3(topLeft.x + (3f + (extraPadding / 2)),4,topLeft.z - (3f + (extraPadding)));
		scoreText.position = scorePositionOn;
		bestScorePositionOn = new Vector3(topLeft.x + (3f + (extraPadding / 2)),4,topLeft.z - (5f + (extraPadding)));
		bestScoreText.position = bestScorePositionOn;

		showPathButton.position = new Vector3(topLeft.x +(12f + (extraPadding / 2)),4,topLeft.z -(3f + (extraPadding)));

		hitsText.position = new Vector3(bottomLeft.x + 4,4,bottomLeft.z - 7f);
		
		// Buttons start at their off positions so the first open slides them in.
		playButton.position = playButtonPositionOff;
		restartButton.position = restartButtonPositionOff;

		exitButton.position = exitButtonPositionOff;
		levelSelectButton.position = levelSelectButtonPositionOff;
		
		// The loading object is parked at x 1000 and brought to x 1.2 by LoadingShow; showing and
		// hiding move it rather than deactivating it.
		loadingObj.position = new Vector3(1000f,10.45f,10.7f);

		BreakoutGame.SP.HidePauseMenu();
		
		// Hides the black backing now and the button renderers after menuSpeed, matching the
		// closed state.
		StartCoroutine(DontRenderButtons());
	}
	
	/// <summary>
	/// The counter only runs while toggleReady is false, but the check after it runs every frame and
	/// also resets the counter.
	/// </summary>
	void Update () 
	{
		if(!toggleReady)
		{
			coolDown += Time.deltaTime;
		}
		// At 60 frames per second each frame adds about 0.0167, so the count passes 0.25 after
		// roughly 16 frames and toggles are accepted again.
		if(coolDown > menuSpeed)
		{
			toggleReady = true;
			coolDown = 0;
		}
	}
	
	public void ResetScorePositions()
	{
		// Puts both score texts back at the positions computed in Start.
		bestScoreText.position = bestScorePositionOn;
		scoreText.position = scorePositionOn;
	}
	
	public void LoadingShow()
	{
		loadingObj.position = new Vector3(1.2f,10.45f,10.7f);
	}
	public void LoadingHide()
	{
		loadingObj.position = new Vector3(1000f,10.45f,10.7f);
	}

	/// <summary>
	/// Set numbers above 100 are shown minus 100, so set 103 level 5 reads "Level 3-5", while set
	/// 100 still reads "Level 100-5"; Commit is needed for the new text to reach the mesh.
	/// </summary>
	public void UpdateLevelText(int setPlaying, int levelPlaying)
	{
		if(setPlaying <= 100)
		{
			levelTextMesh.text = "Level " + setPlaying + "-" + levelPlaying;
		}
		else
		{
			levelTextMesh.text = "Level " + (setPlaying - 100) + "-" + levelPlaying;
		}
		levelTextMesh.Commit();
		Debug.Log("Level "+ setPlaying + "-" + levelPlaying);
	}
	/// <summary>
	/// Handles both opening and closing; PauseGame is called in either direction, and a call made
	/// during the cooldown does nothing at all.
	/// </summary>
	public void ToggleMenu()
	{
		if(toggleReady)
		{
			toggleReady = false;
			BreakoutGame.SP.PauseGame();
			if(!active)
			{
				AudioManager.SP.temporaryMute();
				active = true;
				
				BreakoutGame.SP.guiOnly = true;
				Debug.Log("pause menu is getting toggled to active(sets all icons into position");
				
				// Renderers and backing must be switched on before the buttons start sliding in,
				// since closing left them disabled.
				DoRenderButtons();
				// The rewind button is disabled while the menu is open and enabled again on close.
				rewindTimeButton.GetComponent<RewindTimeButton>().DisableButton(true);
	
				GoKitLite.instance.positionTo(playButton, menuSpeed, playButtonPositionOn, 0, GoKitLiteEasing.Quartic.EaseInOut, false);
				GoKitLite.instance.positionTo(restartButton, menuSpeed, restartButtonPositionOn, 0, GoKitLiteEasing.Quartic.EaseInOut, false);
				pausedText.gameObject.SetActive(true);

				// Level select slides in and out only in puzzle games; this method never tweens
				// the exit button, which keeps its off position.
				if(BreakoutGame.SP.currentlyPlaying == BreakoutGame.gameType.puzzle)
				{
					GoKitLite.instance.positionTo(levelSelectButton, menuSpeed, levelSelectButtonPositionOn, 0, GoKitLiteEasing.Quartic.EaseInOut, false);
				}
			}
			else if(active)
			{
				AudioManager.SP.temporaryUnmute();
				active = false;
				
				BreakoutGame.SP.guiOnly = false;
				
				Debug.Log("pause menu is getting toggled to inactive(sets all icons hidden");

				rewindTimeButton.GetComponent<RewindTimeButton>().DisableButton(false);
				
				GoKitLite.instance.positionTo(playButton, menuSpeed, playButtonPositionOff, 0, GoKitLiteEasing.Quartic.EaseInOut, false);
				
				GoKitLite.instance.positionTo(restartButton, menuSpeed, restartButtonPositionOff, 0, GoKitLiteEasing.Quartic.EaseInOut, false);

				pausedText.gameObject.SetActive(false);
				if(BreakoutGame.SP.currentlyPlaying == BreakoutGame.gameType.puzzle)
				{
					Debug.Log(" Hiding the Level Select Button, because gameType is " + BreakoutGame.SP.currentlyPlaying);
					GoKitLite.instance.positionTo(levelSelectButton, menuSpeed, levelSelectButtonPositionOff, 0, GoKitLiteEasing.Quartic.EaseInOut, false);
				}
				
				// Started after the slide-out tweens so renderers go dark only once the buttons
				// have had menuSpeed seconds to leave.
				StartCoroutine(DontRenderButtons());
			}
		}
	}
	
	/// <summary>
	/// The backing disappears at once; the buttons lose their renderers only after the wait, so a
	/// closing slide remains visible.
	/// </summary>
	IEnumerator DontRenderButtons()
	{
		blackBacking.gameObject.SetActive(false);
		yield return new WaitForSeconds(menuSpeed);
		
		Debug.Log("Not rendering buttons");
		exitButton.renderer.enabled = false;
		levelSelectButton.renderer.enabled = false;
		restartButton.renderer.enabled = false;
		playButton.renderer.enabled = false;
	}
	
	void DoRenderButtons()
	{
		exitButton.renderer.enabled = true;
		levelSelectButton.renderer.enabled = true;
		restartButton.renderer.enabled = true;
		playButton.renderer.enabled = true;
		blackBacking.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hiding the sprite and disabling the collider together leaves the pause button neither
	/// visible nor hittable by collider-based input.
	/// </summary>
	public void PauseButtonOff()
	{
		pauseButton.GetComponent<UI_Button>().spriteObject.renderer.enabled = false;
		pauseButton.collider.enabled = false;
	}
	
	public void PauseButtonOn()
	{
		pauseButton.GetComponent<UI_Button>().spriteObject.renderer.enabled = true;
		pauseButton.collider.enabled = true;
	}
	
	
	/// <summary>
	/// Snaps the buttons to their off positions without tweening; unlike ToggleMenu it does not
	/// touch audio, guiOnly, the rewind button, PauseGame or the cooldown.
	/// </summary>
	public void InstantOff()
	{
		StartCoroutine(DontRenderButtons());
		Debug.Log("Instant Off - Pause Menu should disapear");
		active = false;
		playButton.position = playButtonPositionOff;
		restartButton.position = restartButtonPositionOff;
		exitButton.position = exitButtonPositionOff;
		levelSelectButton.position = levelSelectButtonPositionOff;
		pausedText.gameObject.SetActive(false);
	}
}
