/*
 * Plays rewind audio: Start caches the pitch of this object's AudioSource, StartRewindSound
 * negates it so the clip runs backwards and plays the manager's clip at master volume, and
 * RestoreSound puts the cached pitch back and stops that clip.
 */
using UnityEngine;

[AddComponentMenu("Rewind Manager/Rewind Unit")]
public class RewindSound : MonoBehaviour {
	
	float _thisAudioPitch;

    public GameObject rewindManagerAudio;

	void Awake () {
	
	}
	
	void Start () {
	if (gameObject.GetComponent<AudioSource>() != null) {_thisAudioPitch = audio.pitch;}
	}
	
	public void StartRewindSound () {
		
		if (gameObject.GetComponent<AudioSource>() != null) 
		{
			audio.pitch  = -audio.pitch; 
            rewindManagerAudio.audio.volume = AudioManager.SP.masterSoundVolume;
            rewindManagerAudio.audio.Play();
		}
	}
	
	public void RestoreSound () {
		
		if (gameObject.GetComponent<AudioSource>() != null) 
		{
		audio.pitch = _thisAudioPitch;
        rewindManagerAudio.audio.Stop();	
		}
	}
	
	public void StopAllSound () {
		
		if (gameObject.GetComponent<AudioSource>() != null) 
		{
		audio.pitch = 0;
		}
        rewindManagerAudio.audio.Stop();
	}
}
