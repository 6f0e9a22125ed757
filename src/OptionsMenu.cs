/*
 * Drives an options screen that asks for confirmation before resetting progress or unlocking every
 * level. ConfirmationMenu swaps the option buttons for a prompt and sets what the confirm button
 * does, BackToOptionsMenu cancels, and the two BackToOptionsMenuDone methods show a three-second
 * done screen before restoring the buttons. All of them share the sun sprite, which moves to
 * sunMiddle and changes sprite for each screen and is put back at sunHome afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OptionsMenu : MonoBehaviour
{
	public GameObject buttonMusic;

	public GameObject buttonSound;

	public GameObject areYouSure;

	public GameObject confirmationText;

	public GameObject optionButtons;

	public Transform buttonExit;

	private tk2dTextMesh textMesh;

	public GameObject buttonConfirm;

	private UI_Button uiButton;

	public GameObject explanation;

	private tk2dTextMesh explanationText;

	public GameObject levelsUnlockedDONE;

	public GameObject progressResetDONE;

	public GameObject gamecenterButton;

	public GameObject gamecenterText;

	/// <summary>
	/// The sun jumps here while a prompt or done screen is up; sunHome holds its scene position,
	/// captured in Start, so it can be put back.
	/// </summary>
	private Vector3 sunMiddle;

	private Vector3 sunHome;

	public GameObject sun;

	private tk2dSprite sunSprite;

	private void Start()
	{
		this.areYouSure.SetActive(false);
		this.sun.renderer.material.renderQueue = 10000;
		this.sunMiddle = new Vector3(0f, 1f, 5.5f);
		this.sunHome = this.sun.transform.position;
		this.sunSprite = this.sun.GetComponent<tk2dSprite>();
		BreakoutGame.SP.gameState = BreakoutGameState.abouttoplay;
		BreakoutGame.SP.puzzles.timePointsTrigger = true;
		Edgefinder.SP.planetSlice.gameObject.SetActive(true);
		// Places the exit button relative to Edgefinder's bottomRight corner (x minus 7, z plus 5)
		// and grows it by half the extra padding, so a padding of 0.4 gives a scale of 1.2 on x
		// and y.
		this.buttonExit.position = new Vector3(Edgefinder.SP.bottomRight.x - 7f, 3f, Edgefinder.SP.bottomRight.z + 5f);
		float extraPadding = Edgefinder.SP.extraPadding;
		this.buttonExit.localScale = new Vector3(1f + extraPadding / 2f, 1f + extraPadding / 2f, 1f);
		BreakoutGame.SP.backgroundVisual.GetComponent<Background>().BackgroundSwitch(4);
		// Components are cached here, so ConfirmationMenu and the done screens must not run before
		// Start.
		this.textMesh = this.confirmationText.GetComponent<tk2dTextMesh>();
		this.explanationText = this.explanation.GetComponent<tk2dTextMesh>();
		this.uiButton = this.buttonConfirm.GetComponent<UI_Button>();
	}

	/// <summary>
	/// Selection 1 sets up the reset prompt and 2 the unlock prompt; any other value shows the
	/// prompt with whatever text and confirm action were set last. Commit makes tk2d rebuild the
	/// text mesh so the new strings appear.
	/// </summary>
	public void ConfirmationMenu(int selection)
	{
		this.sun.transform.position = this.sunMiddle;
		this.sunSprite.spriteId = 1;
		this.sun.renderer.material.renderQueue = 10000;
		this.optionButtons.SetActive(false);
		this.areYouSure.SetActive(true);
		iTween.PunchScale(this.sun, iTween.Hash(new object[]
		{
			"amount",
			new Vector3(0.2f, 0.2f, 0.2f),
			"time",
			3f
		}));
		switch (selection)
		{
		case 1:
			this.textMesh.text = "RESET GAME PROGRESSION?";
			this.explanationText.text = "This will wipe your current game progress.";
			this.textMesh.Commit();
			this.explanationText.Commit();
			// The confirm button's type decides which action it performs when pressed, keeping the
			// prompt text and the action paired.
			this.uiButton.type = UI_Button.buttonType.debugResetProgression;
			break;
		case 2:
			this.textMesh.text = "UNLOCK ALL LEVELS?";
			this.explanationText.text = "This will wipe out your sense of accomplishment.";
			this.textMesh.Commit();
			this.explanationText.Commit();
			this.uiButton.type = UI_Button.buttonType.debugUnlockLevels;
			break;
		}
	}

	public void BackToOptionsMenu()
	{
		this.optionButtons.SetActive(true);
		this.sun.transform.position = this.sunHome;
		this.areYouSure.SetActive(false);
	}

	public void BackToOptionsMenuDoneReset()
	{
		base.StartCoroutine(this.DoneScreenReset());
	}

	public void BackToOptionsMenuDoneUnlock()
	{
		base.StartCoroutine(this.DoneScreenUnlock());
	}

	private IEnumerator DoneScreenReset()
	{
		// The done panel is shown by moving it to the origin and hidden by pushing it to z -1000,
		// not by toggling it active.
		this.progressResetDONE.transform.position = Vector3.zero;
		this.areYouSure.SetActive(false);
		iTween.PunchScale(this.sun, iTween.Hash(new object[]
		{
			"amount",
			new Vector3(0.2f, 0.2f, 0.2f),
			"time",
			3f
		}));
		this.sunSprite.spriteId = 2;
		this.sun.renderer.material.renderQueue = 10000;
		// The option buttons stay hidden for the full three seconds, the same time as the sun's
		// punch.
		yield return new WaitForSeconds(3f);
		this.sun.transform.position = this.sunHome;
		this.progressResetDONE.transform.position = new Vector3(0f, 0f, -1000f);
		this.optionButtons.SetActive(true);
		yield break;
	}

	private IEnumerator DoneScreenUnlock()
	{
		this.levelsUnlockedDONE.transform.position = Vector3.zero;
		this.areYouSure.SetActive(false);
		iTween.PunchScale(this.sun, iTween.Hash(new object[]
		{
			"amount",
			new Vector3(0.2f, 0.2f, 0.2f),
			"time",
			3f
		}));
		this.sunSprite.spriteId = 0;
		this.sun.renderer.material.renderQueue = 10000;
		yield return new WaitForSeconds(3f);
		this.sun.transform.position = this.sunHome;
		this.levelsUnlockedDONE.transform.position = new Vector3(0f, 0f, -1000f);
		this.optionButtons.SetActive(true);
		yield break;
	}

	private void Update()
	{
	}
}
