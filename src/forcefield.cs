using UnityEngine;

/// <summary>
/// A barrier the ball bounces off until a tap on its "forcefield" child switches it off for good.
/// </summary>
public class forcefield : MonoBehaviour
{
    // Purple fields burst into the purple particles, others into the blue.
    public bool purple;

    private bool disabled;

    public void DisableForceField()
    {
        if (disabled)
        {
            return;
        }
        disabled = true;

        // The ball passes through and nothing more is drawn or tapped.
        foreach (Collider c in GetComponentsInChildren<Collider>())
        {
            c.enabled = false;
        }
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.enabled = false;
        }

        GameObject particles = purple ? BreakoutGame.SP.forcefieldparticlespurple : BreakoutGame.SP.forcefieldparticlesblue;
        if (particles != null)
        {
            Instantiate(particles, transform.position, Quaternion.identity);
        }

        if (GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }
        audio.clip = AudioManager.SP.zapSwitch;
        audio.pitch = Random.Range(0.8f, 1.2f);
        audio.volume = AudioManager.SP.masterSoundVolume;
        audio.Play();
    }
}
