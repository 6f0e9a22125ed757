/*
 * Plays a brick's voice lines on this object's AudioSource one at a time and shows a talking mouth
 * on the speaking brick while the line is audible. PlayScare picks a random scared clip. PlayTouch
 * and PlayTaunt step through their arrays in order and save the next position in PlayerPrefs, so
 * the sequence carries over between sessions. Each play clears playAnother, and requests are
 * ignored until VolumeChange finishes or StopAudio runs. Update stops the audio once brickTalking
 * is gone and removes mouths after playback ends.
 */
using UnityEngine;
using System.Collections;

public class BrickNoises : MonoBehaviour {
	public static BrickNoises SP;
	public int maxTouchClips, maxScaredClips, maxTauntClips;
	public GameObject brickTalking;
	public AudioClip[] brickTouchClip,brickScaredClips,brickTauntClips;
	public AudioClip brickMonologue01;
	public GameObject mouthTalkingPrefab;
	GameObject mouthTalking;
	bool mouthExists;
	int touchNumber,tauntNumber;
	AudioClip currentClip;
	bool playAnother;
	GameObject lastBrickTalking;
	float savedVolume;

	void Start () {
		SP = this;
		playAnother = true;

		// touchNumber is 1-based, since PlayTouch reads index touchNumber-1, while tauntNumber is
		// a plain 0-based index. Both keys hold the value written after the last play.
		if (PlayerPrefs.HasKey ("touchNumer")) {
			touchNumber = PlayerPrefs.GetInt ("touchNumer");
		} else {
			touchNumber = 47;
		}

		if (PlayerPrefs.HasKey ("tauntNumer")) {
			tauntNumber = PlayerPrefs.GetInt ("tauntNumer");
		} else {
			tauntNumber = 0;
		}

		// The counts are overwritten from the array lengths, so any inspector value is replaced
		// here.
		maxTouchClips = brickTouchClip.Length;
		maxTauntClips = brickTauntClips.Length;
		maxScaredClips = brickScaredClips.Length;
	}
	
	// Update is called once per frame
	void Update () {
		if (brickTalking == null) {
			//brickTalking below doesn't exist
			if (audio.isPlaying) {
				StopAudio();
			}
		}

		//Delete mouth when the brick is no longer audible
		if (!audio.isPlaying) { //There is a mouth but the audio isn't playing
			if (mouthExists) {
				DeleteMouth();
			}
		}
	}

	void SpawnMouth() {
		if (BreakoutGame.SP.brickUnmuted) {
			if (brickTalking) {
				mouthExists = true;
				brickTalking.GetComponent<Block>().MouthTalking();
				lastBrickTalking = brickTalking;
			}
		}
	}

	public void DeleteMouth() {
		mouthExists = false;

		// Clears the mouth on every object tagged "Pickup", not only lastBrickTalking, so no brick
		// is left with a mouth showing.
		GameObject[] blocks = GameObject.FindGameObjectsWithTag("Pickup");
		Debug.Log("blocks.Length = "+blocks.Length);

		for (int i = 0; i < blocks.Length; i++) {

			if (blocks[i] == null)
				break;

			blocks[i].GetComponent<Block>().MouthTalkingDelete();
		}
	}


	public void PlayScare() {
		if (BreakoutGame.SP.brickUnmuted) {
			if (playAnother) {
				playAnother = false;

				Achievements.SP.brickScarePlusOne();

				currentClip = brickScaredClips[Random.Range (0,brickScaredClips.Length)];
				Debug.Log("Playing scared clip "+currentClip);
				audio.clip = currentClip;
				// Scared lines pass false, so the music keeps its volume, but playAnother still
				// stays false for the clip's full length.
				StartCoroutine(VolumeChange(false));
				audio.volume = AudioManager.SP.masterSoundVolume;
				SpawnMouth();
				audio.Play();
			}
		}
	}

	public void PlayRelieved() {
	}
	
	public void PlayTouch() {
		Debug.Log ("BRICK NOISES PLAYING");
		if (BreakoutGame.SP.brickUnmuted) {
			if (playAnother) {
				playAnother = false;
				Achievements.SP.brickChatPlusOne();

				// Wrap example with 5 touch clips: touchNumber 5 plays index 4, becomes 6, which
				// equals maxTouchClips+1, and resets to 1.
				currentClip = brickTouchClip[touchNumber-1];
				audio.clip = currentClip;
				StartCoroutine(VolumeChange(true));
				audio.volume = AudioManager.SP.masterSoundVolume;
				SpawnMouth();
				audio.Play();
				touchNumber++;

				if (touchNumber == maxTouchClips+1) {
					touchNumber = 1;
				}

				PlayerPrefs.SetInt ("touchNumer",touchNumber);
			}
		}
	}

	public void PlayTaunt() {
		Debug.Log ("BRICK TAUNTS PLAYING");
		if (BreakoutGame.SP.brickUnmuted) {
			if (playAnother) {
				playAnother = false;

				currentClip = brickTauntClips[tauntNumber];
				audio.clip = currentClip;
				StartCoroutine(VolumeChange(true));
				audio.volume = AudioManager.SP.masterSoundVolume;
				SpawnMouth();
				audio.Play();
				tauntNumber++;

				// Wrap example with 3 taunt clips: tauntNumber 2 plays index 2, becomes 3, and
				// resets to 0.
				if (tauntNumber == maxTauntClips) {
					tauntNumber = 0;
				}
				
				PlayerPrefs.SetInt ("tauntNumer",tauntNumber);
			}
		}
	}

	public void StopAudio() {
		Debug.Log("Stopping brick noises audio");
		audio.Stop();
		// The cut line's VolumeChange would end after the next line began, so it is stopped and
		// the music volume it saved is put back here.
		StopAllCoroutines();
		AudioManager.SP.audio.volume = savedVolume;
		playAnother = true;
		DeleteMouth();
	}


	IEnumerator VolumeChange(bool changeVolume) {
		// The volume is saved before it is halved. For example, music at 0.8 drops to 0.4 during
		// the line and returns to 0.8 afterwards.
		savedVolume = AudioManager.SP.audio.volume;

		if (changeVolume) {
			AudioManager.SP.audio.volume = savedVolume/2;
		}

		if (currentClip) {
			yield return new WaitForSeconds(currentClip.length);
		} else {
			yield return null;
		}

		if (changeVolume) {
			AudioManager.SP.audio.volume = savedVolume;
		}

		audio.clip = null;
		// Runs only after the clip's full length has passed, unless StopAudio cut the line.
		playAnother = true;
	}
}
