using UnityEngine;

/// <summary>
/// A black hole that is switched on and off by a tap (its "BlackHole" child) or by
/// BlackholesLinked. While on, its trigger swallows the ball and the level is lost.
/// </summary>
public class BlackHole : MonoBehaviour
{
    public bool isOn = true;
    // The swirl; full size while on, shrunk to offScale while off.
    public GameObject holeVisual;
    public float offScale = 0.3f;
    public float spinSpeed = 90f;

    private Vector3 onScale = Vector3.one;

    void Start()
    {
        if (holeVisual != null)
        {
            onScale = holeVisual.transform.localScale;
            if (!isOn)
            {
                holeVisual.transform.localScale = onScale * offScale;
            }
        }
    }

    void Update()
    {
        if (isOn && holeVisual != null)
        {
            holeVisual.transform.Rotate(0f, 0f, spinSpeed * Time.deltaTime);
        }
    }

    public void SwitchBlackHole()
    {
        isOn = !isOn;
        if (holeVisual != null)
        {
            iTween.Stop(holeVisual);
            iTween.ScaleTo(holeVisual, iTween.Hash("scale", isOn ? onScale : onScale * offScale, "time", 0.4f, "easetype", "easeOutBack"));
        }
        if (GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }
        audio.clip = AudioManager.SP.blackholeToggle;
        audio.pitch = isOn ? 1f : 0.8f;
        audio.volume = AudioManager.SP.masterSoundVolume;
        audio.Play();
    }

    void OnTriggerEnter(Collider hit)
    {
        Swallow(hit);
    }

    // A ball already inside when the hole is switched on is swallowed too.
    void OnTriggerStay(Collider hit)
    {
        Swallow(hit);
    }

    /// <summary>
    /// Loses the level once, as the other deaths do: justLost guards repeat calls.
    /// </summary>
    void Swallow(Collider hit)
    {
        if (!isOn || hit.tag != "Player")
        {
            return;
        }
        Ball ball = hit.GetComponent<Ball>();
        if (ball == null || ball.rewinding)
        {
            return;
        }
        if (BreakoutGame.SP.currentlyPlaying == BreakoutGame.gameType.puzzle && !BreakoutGame.SP.justLost)
        {
            BreakoutGame.SP.justLost = true;
            hit.rigidbody.velocity = Vector3.zero;
            hit.transform.position = new Vector3(transform.position.x, hit.transform.position.y, transform.position.z);
            Debug.Log("The sun fell into a black hole");
            BreakoutGame.SP.puzzles.deathby = Puzzles.Deadby.blackhole;
            BreakoutGame.SP.puzzles.LostLevel();
        }
    }
}
