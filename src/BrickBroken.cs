/*
 * Plays a break effect on a spawned broken brick: a smash sound at random pitch and master volume,
 * growth of 1% per frame, hiding after 0.21 seconds and removal by a DeathTimer after 1.5 seconds.
 */
using UnityEngine;

public class BrickBroken : MonoBehaviour {

	// Use this for initialization
	void Start () {

		GameObject deathTimer = Instantiate (BreakoutGame.SP.deathTimer, Vector3.zero, Quaternion.identity) as GameObject;
		deathTimer.GetComponent<DeathTimer>().DestroyMe(gameObject, 1.5f);

		Invoke("HideMe", 0.21f);

		audio.clip = AudioManager.SP.blockSmash;
		audio.pitch = Random.Range(0.8f,1.2f);
		audio.volume = AudioManager.SP.masterSoundVolume;
		audio.Play();
	}
	
	// Update is called once per frame
	void Update () {
		// The growth compounds, so after 20 frames the scale is about 1.22 times its start.
		transform.localScale *= 1.01f;
	}

	void HideMe () {
		renderer.enabled = false;
	}
}
