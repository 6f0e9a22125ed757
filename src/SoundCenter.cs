using UnityEngine;

public class SoundCenter : MonoBehaviour {

    float xValue;
    float soundMultiplier;
	public float soundMaxVolume;

    // Use this for initialization
    void Start()
    {
        
    }
    
	
    // Update is called once per frame
    void Update()
    {
        // Volume fades linearly with distance from x=0, e.g. x=50 gives a multiplier of 0.5.
        // Mathf.Lerp clamps, so beyond |x|=100 it is silent.
        xValue = Mathf.Abs(gameObject.transform.position.x) * 0.01f;
        soundMultiplier = Mathf.Lerp(1, 0, xValue);
        audio.volume = AudioManager.SP.masterSoundVolume * soundMultiplier * soundMaxVolume;
    }
}
