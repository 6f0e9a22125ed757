using UnityEngine;

/// <summary>
/// Plays the rock smash sound once on spawn with pitch varied between 1 and 1.5.
/// </summary>
public class audio_asteroidDebris : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		audio.clip = AudioManager.SP.rocksmash1;
		audio.pitch = Random.Range(1f, 1.5f);
		audio.volume = AudioManager.SP.masterSoundVolume;
		audio.Play();
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
