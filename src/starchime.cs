using UnityEngine;

/// <summary>
/// Plays a chime as each win star lands: 1-3 for the stars, 4 for the supernova. Each star chimes
/// a little higher.
/// </summary>
public class starchime : MonoBehaviour
{
    // chimes[star - 1] when set; otherwise AudioManager's extraPoints.
    public AudioClip[] chimes;

    public void StarChime(int star)
    {
        AudioClip clip = null;
        if (chimes != null && chimes.Length > 0)
        {
            clip = chimes[Mathf.Clamp(star - 1, 0, chimes.Length - 1)];
        }
        if (clip == null)
        {
            clip = AudioManager.SP.extraPoints;
        }
        if (GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }
        // One shot, so chimes played close together on the same star ring out together.
        audio.pitch = 1f + 0.12f * (star - 1);
        audio.PlayOneShot(clip, AudioManager.SP.masterSoundVolume);
    }
}
