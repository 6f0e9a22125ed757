/*
 * Places the exit button at the bottom-right edge and shines god rays on a set button. Start picks
 * the highest set with a Set_ key, then HereComesTheSun, 0.1 s later, moves to the LastSetUnlocked
 * button, plays an unlock sound with a 0.5 s delay when that set is new, and hands off to
 * ScaleSun, whose tween completion calls PunchIt.
 */
using UnityEngine;

public class Sets : MonoBehaviour {
	public Vector3 planet1Position;
	public GameObject godrays;
	public GameObject raysLight;
	public Transform button1;
	public Transform button2;
	public Transform button3;
	public Transform button4;
	public Transform button101;
	public Transform button102;
	public Transform button103;
	public Transform button104;
	public GameObject planet01;
	Vector3 buttonPosition;

	int setUnlocked;
	int LastSetUnlocked;
	int previouslyLastUnlocked;
	public Transform exitButton;
	// Use this for initialization
	void Start () {
		exitButton.position = new Vector3(Edgefinder.SP.bottomRight.x - 7f, 3f, Edgefinder.SP.bottomRight.z + 5f);
		float extra = Edgefinder.SP.extraPadding;
		// Grows with extra padding: extraPadding 2 gives scale 2 on x and y.
		exitButton.localScale = new Vector3(1f + (extra/2),1f + (extra/2),1f);

		if (PlayerPrefs.HasKey("Set_"+4)) {
			buttonPosition = button4.position;
			setUnlocked = 4;
		} else if (PlayerPrefs.HasKey("Set_"+3)) {
			buttonPosition = button3.position;
			setUnlocked = 3;
		} else if (PlayerPrefs.HasKey("Set_"+2)) {
			buttonPosition = button2.position;
			setUnlocked = 2;
		} else if (PlayerPrefs.HasKey("Set_"+1)) {
			buttonPosition = button1.position;
			setUnlocked = 1;
		} else {
			buttonPosition = button1.position;
			setUnlocked = 0;
		}
		
	Invoke ("HereComesTheSun", 0.1f);
	}
	
	void HereComesTheSun () {
		float delay = 0;
		if (PlayerPrefs.HasKey("LastSetUnlocked")) {
			LastSetUnlocked = PlayerPrefs.GetInt("LastSetUnlocked");
			
			previouslyLastUnlocked = PlayerPrefs.GetInt("PreviouslyLastUnlocked");
			// A missing PreviouslyLastUnlocked reads as 0, so the first stored set plays the
			// sound; saving it below keeps the sound to once per new unlock.
			if (previouslyLastUnlocked != LastSetUnlocked) {
				audio.clip = AudioManager.SP.setUnlock;
				audio.volume = AudioManager.SP.masterSoundVolume;
				audio.Play();
				delay = 0.5f;
				PlayerPrefs.SetInt("PreviouslyLastUnlocked", LastSetUnlocked);
			}
			// Values not listed, such as 1, keep the position chosen in Start.
			if (LastSetUnlocked == 4) {
				buttonPosition = button4.position;
			} else if (LastSetUnlocked == 3) {
				buttonPosition = button3.position;
			} else if (LastSetUnlocked == 2) {
				buttonPosition = button2.position;
			} else if (LastSetUnlocked == 101) {
				buttonPosition = button101.position;
			} else if (LastSetUnlocked == 102) {
				buttonPosition = button102.position;
			} else if (LastSetUnlocked == 103) {
				buttonPosition = button103.position;
			} else if (LastSetUnlocked == 104) {
				buttonPosition = button104.position;
			}
		} else {
			buttonPosition = button1.position;
		}	
		godrays.transform.position = new Vector3(buttonPosition.x - 1f, buttonPosition.y + 0.7f, buttonPosition.z - 0.5f);
		raysLight.SetActive(true);
		StartSun(delay);
	}
	
	void StartSun(float delay) {
		Invoke ("ScaleSun", delay);
	}

	void ScaleSun () {
	// Rays grow to 28 over 0.2 s; iTween then calls PunchIt on this object.
	iTween.ScaleTo (godrays, iTween.Hash("scale", new Vector3(28f, 28f, 28f), "time", 0.2f, "easetype", "linear", "onCompleteTarget", gameObject, "onComplete", "PunchIt"));
	}
	
	void PunchIt () {
		iTween.PunchScale (godrays, iTween.Hash ("amount", new Vector3 (5f, 5f, 5f), "time", 1f));
	}
}
