/*
 * Decides when to show a rate prompt and animates it. RateAttempt reads DontAskAgainForRating (1
 * never ask, 0 ask once hoursBeforeAskAgain hours pass since TimeStamp, missing ask now) and calls
 * AskForRating, which saves the time and runs ShowSun; its tween completion grows the bubble and
 * buttons. RateButton then calls YesRateIt, DontAskAgain or MaybeLayer, which save the answer and
 * call HideSpeechBubble, whose tween completion starts HideSun.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using Prime31.GoKitLite;

public class RateMe : MonoBehaviour {

	public bool debugToggle;
	public float hoursBeforeAskAgain;
	public Vector3 onPosition;
	public Transform bigSpeechBubble;
	public Transform littleSpeechBubble;
	public Transform yesButton;
	public Transform noButton;
	public Transform laterButton;
	public Transform sunFace;
	public GameObject rateText;
	public GameObject yesButtonCollider;
	public GameObject noButtonCollider;
	public GameObject laterButtonCollider;
	
	private tk2dSprite sunFaceSprite;
	
	private Vector3 sunOff;
	private Vector3 sunOn;
	

	private long currentTimeStamp;
	public int askAgain;
	
	private float currentOSVersion;
	
		void Awake () {
		if (PlayerPrefs.HasKey("DontAskAgainForRating")) {
		askAgain = PlayerPrefs.GetInt("DontAskAgainForRating");
		} else {
		askAgain = -1;
		}

		// The prompt's own collider stays off until AskForRating, and HideSpeechBubble turns it
		// off again.
		collider.enabled = false;
		
		sunOn = new Vector3(-19, 0,  -15);
		sunOff = new Vector3(-19, 0, -26);
		sunFace.localPosition = sunOff;
		
		sunFaceSprite = sunFace.GetComponent<tk2dSprite>();
		
	}

	// The prompt is tried when the menu that holds it (the title menu) shows.
	void Start () {
		RateAttempt();
	}

	public void RateAttempt() {
		
		currentTimeStamp = System.DateTime.Now.Ticks;
		Debug.Log("current ticks = " + currentTimeStamp);
		Debug.Log("Which in Date format = " + new System.DateTime(currentTimeStamp).ToString("MMMM dd, yyyy"));
		
		// Check time stamp first off and see if playerpref exists
		long elapsedTicks = 0;
		float elapsedTime = 0;
		// A missing stamp reads as -1 and leaves elapsedTime at 0. Example: a stamp stored 36
		// hours ago gives elapsedTime 36, which with hoursBeforeAskAgain 24 passes the check
		// below.
		long storedStamp = PlayerPrefsX.GetLong("TimeStamp", -1);
		if (storedStamp != -1) {
		Debug.Log("The key was found");
		elapsedTicks = currentTimeStamp - storedStamp;
		elapsedTime = (float) System.TimeSpan.FromTicks(elapsedTicks).TotalHours;
		}
		Debug.Log("elapsedTime in ticks is " + elapsedTicks + " which is " 
		          + elapsedTime + " hours.");

		// debugToggle shows the prompt on every attempt, ignoring the stored answer and the wait.
		if (debugToggle) {
			AskForRating();
		} else {

		if (PlayerPrefs.HasKey("DontAskAgainForRating")) { 
			if (PlayerPrefs.GetInt("DontAskAgainForRating") == 1) {
			} else if (PlayerPrefs.GetInt("DontAskAgainForRating") == 0) {
				// 0 comes from later. If the stamp is missing, elapsedTime is 0 and this passes
				// only when hoursBeforeAskAgain is 0 or less.
				if (elapsedTime >= hoursBeforeAskAgain) {
					AskForRating();
					Debug.Log("Asking for rating because ask again = " 
					          + PlayerPrefs.GetInt("DontAskAgainForRating") 
					          + " and elapsed time = " + elapsedTime);
				}
			}
		} else if (!PlayerPrefs.HasKey("DontAskAgainForRating")) {
				Debug.Log("Asking for rating because dontaskagain doesn't have a key");
				AskForRating();
			}
		}
	}
	
	void AskForRating() {
		collider.enabled = true;
		// Saving the stamp here, not when an answer is chosen, makes the later wait count from
		// when the prompt appeared.
		PlayerPrefsX.SetLong("TimeStamp", currentTimeStamp);
		ShowSun();
	}
	
	void SunFaceTo(int id) {
		sunFaceSprite.spriteId = id;
	}
		
	void ShowSun() {
		sunFace.gameObject.SetActive(true);
		// The bubble only appears after the 0.4 second move ends; the punch below is delayed 0.4
		// seconds so it starts when the move stops.
		GoKitLite.instance.positionTo(sunFace, .4f, new Vector3(0, 0, 10), 0f, GoKitLiteEasing.Linear.EaseNone, true).setCompletionHandler((trans) => {
			BringInSpeechBubble();
		});
		GoKitLite.instance.scaleTo(sunFace, 1f, new Vector3(.1f, .1f, .1f), .4f, GoKitLiteEasing.Elastic.Punch, true);
	}	
	
	void OnDestroy()
	{
	    // stop any remaining tweens if we were destroyed before they finished
		if(GoKitLite.instance)
			GoKitLite.instance.stopAllTweens(false);
	}

	private void BringInSpeechBubble () {
		if (bigSpeechBubble) {
		// Everything starts at zero scale before it is enabled so it grows in. The bubble grows
		// over 0.4 s; the buttons follow at 0.4, 0.6 and 0.8 s, each taking 0.2 s, so the last
		// reaches full size at 1.0 s, when TurnOnButtons fires.
		bigSpeechBubble.localScale = yesButton.localScale = noButton.localScale = laterButton.localScale = Vector3.zero;
		bigSpeechBubble.gameObject.SetActive(true);
		yesButton.gameObject.SetActive(true);
		noButton.gameObject.SetActive(true);
		laterButton.gameObject.SetActive(true);
		GoKitLite.instance.scaleTo(bigSpeechBubble, .4f, Vector3.one, 0f, GoKitLiteEasing.Linear.EaseNone, false)
			.next(1.0f, new Vector3(.2f, .2f, .2f), 0f, GoKitLiteEasing.Elastic.Punch, true);
		GoKitLite.instance.scaleTo(yesButton, .2f, Vector3.one, .4f, GoKitLiteEasing.Linear.EaseNone, false)
			.next(.6f, new Vector3(.2f, .2f, .2f), 0f, GoKitLiteEasing.Elastic.Punch, true);
		GoKitLite.instance.scaleTo(noButton, .2f, Vector3.one, .6f, GoKitLiteEasing.Linear.EaseNone, false)
			.next(.6f, new Vector3(.2f, .2f, .2f), 0f, GoKitLiteEasing.Elastic.Punch, true);
		GoKitLite.instance.scaleTo(laterButton, .2f, Vector3.one, .8f, GoKitLiteEasing.Linear.EaseNone, false)
			.next(.6f, new Vector3(.2f, .2f, .2f), 0f, GoKitLiteEasing.Elastic.Punch, true);

		Invoke("TurnOnButtons", 1f);
		}
	}
	
	void TurnOnButtons() {
		if (bigSpeechBubble) {
		yesButtonCollider.SetActive(true);
		noButtonCollider.SetActive(true);
		laterButtonCollider.SetActive(true);
		}
	}
	
	/// <summary>
	/// happyOrSad is the sun sprite id shown at the end: 2 after yes, 1 after later, 0 after no.
	/// </summary>
	void HideSpeechBubble(int happyOrSad) {

		yesButtonCollider.SetActive(false);
		noButtonCollider.SetActive(false);
		laterButtonCollider.SetActive(false);

		yesButton.gameObject.SetActive(false);
		noButton.gameObject.SetActive(false);
		laterButton.gameObject.SetActive(false);

		rateText.gameObject.SetActive(false);
		
		// Punch for 0.3 s, shrink to zero over 0.2 s, then hide the sun; the collider below is
		// turned off at once, not when the tween ends.
		GoKitLite.instance.scaleTo(bigSpeechBubble, .3f, new Vector3(.2f, .2f, .2f), 0f, GoKitLiteEasing.Elastic.Punch, true)
			.next(.2f, Vector3.zero, 0f, GoKitLiteEasing.Linear.EaseNone, false).setCompletionHandler((trans) => {
				StartCoroutine(HideSun(happyOrSad));
		});
		
			collider.enabled = false;
	}
	
	IEnumerator HideSun(int happyOrSad) {
		bigSpeechBubble.gameObject.SetActive(false);
		yield return new WaitForSeconds(.3f);
		GoKitLite.instance.scaleTo(sunFace, 1f, new Vector3(.1f, .1f, .1f), 0f, GoKitLiteEasing.Elastic.Punch, true);
		SunFaceTo(happyOrSad);
		yield return new WaitForSeconds(1f);
		// The sun moves off over 2 s with ease-in and is deactivated when the tween completes.
		GoKitLite.instance.positionTo(sunFace, 2f, new Vector3(0, 0,  -10), 0f, GoKitLiteEasing.Quartic.EaseIn, true).setCompletionHandler((trans) => {
			sunFace.gameObject.SetActive(false);
		});
		}

	
	/// <summary>
	/// Removes only the answer, not TimeStamp, so the next RateAttempt asks at once.
	/// </summary>
	[ContextMenu("Execute")]
	public void ResetAskAgain () {
	PlayerPrefs.DeleteKey("DontAskAgainForRating");
	}
	
		public void YesRateIt () {
		Debug.Log("Yes! setting playerprefs dontaskagain to 1");
			yesButtonCollider.SetActive(false);
			noButtonCollider.SetActive(false);
			laterButtonCollider.SetActive(false);
		PlayerPrefs.SetInt("DontAskAgainForRating", 1);
		Application.OpenURL("itms-apps://ax.itunes.apple.com/app/idYOUR_APP_IDat=YOUR_AFFILIATE_TOKEN");
		HideSpeechBubble(2);
	}
	
	public float iOSVersion {
		get {
			float vers = -1;
			string value = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
			// The part before the first dot is parsed, so "10.3" reads as 10; on a parse failure
			// TryParse leaves 0.
			float.TryParse(value.Split('.')[0], out vers);
			Debug.Log("Os version is " + vers);
			return vers;
		}
	}
	
	
	public void DontAskAgain () {
		Debug.Log("No, setting playerprefs dontaskagain to 1");
		yesButtonCollider.SetActive(false);
		noButtonCollider.SetActive(false);
		laterButtonCollider.SetActive(false);
		PlayerPrefs.SetInt("DontAskAgainForRating", 1);
		HideSpeechBubble(0);
	}
	
		public void MaybeLayer () {
		Debug.Log("Mayble later, setting playerprefs dontaskagain to 0");
		yesButtonCollider.SetActive(false);
		noButtonCollider.SetActive(false);
		laterButtonCollider.SetActive(false);
		// 0 means RateAttempt asks again once hoursBeforeAskAgain hours pass from the stamp
		// AskForRating saved.
		PlayerPrefs.SetInt("DontAskAgainForRating", 0);
		HideSpeechBubble(1);
	}
}
