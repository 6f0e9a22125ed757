using UnityEngine;

/// <summary>
/// Plays the treasure sound once on spawn with pitch varied between 0.8 and 1.2.
/// </summary>
public class audio_asteroidTreasure : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		audio.clip = AudioManager.SP.asteroidTreasure;
		audio.pitch = Random.Range(0.8f, 1.2f);
		audio.volume = AudioManager.SP.masterSoundVolume;
		audio.Play();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
