/*
 * Turns the object by rotationAngle about local y, either every pauseTime seconds of unpaused play
 * or, when Toggleable, only on ToggleRotation, with a randomly pitched sound each turn.
 */
using UnityEngine;

public class RotateTimer : MonoBehaviour {
public float rotationAngle;
	public float pauseTime;
	private	Transform rTransform;
	public bool Toggleable;
	private float timer;
	
	// Use this for initialization
	void Awake () {
		rTransform = transform;
		timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (!Toggleable) {
			// Paused time is not counted, so the wait resumes where it stopped.
			if (BreakoutGame.SP.gameState != BreakoutGameState.paused) {
				timer += Time.deltaTime;
			}
			if (timer >= pauseTime) {
				timer = 0;
				RotateOnce();
			}
		}
	}
	
	void RotateOnce () {
		rTransform.localRotation *= Quaternion.Euler(0, rotationAngle, 0);
		// Added on the first turn if absent.
		if (GetComponent<AudioSource>() == null) {
			gameObject.AddComponent<AudioSource>();
		}
		audio.clip = AudioManager.SP.blackholeToggle;
		audio.pitch = Random.Range(1.6f, 2f);
		audio.volume = AudioManager.SP.masterSoundVolume * 0.8f;
		audio.Play();
	}
	
	public void ToggleRotation () {
		Debug.Log("rotation toggled");
	if (Toggleable) {
		RotateOnce();
	}
	}
}
