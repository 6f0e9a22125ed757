using UnityEngine;

/// <summary>
/// The sun. It keeps ballSpeed while moving, carries the fire power-up for its timer, and tells
/// Puzzles when it has left the play area or is held where no swipe can free it.
/// </summary>
public class Ball : MonoBehaviour
{
    public static Ball SP;

    public enum ballState
    {
        normal,
        onFire
    }

    public ballState powerUp;
    public float powerUpTimer;

    // Speed kept while moving: 15, or 0 while a gravity trap holds the ball.
    public float ballSpeed = 15f;
    // Rigidbody drag: 1, or 8 in a gravity trap so the ball settles at its centre.
    public float dragSpeed = 1f;
    // Current speed, read by Puzzles and Portals.
    public float totalVelocity;
    public float ballRadius;

    public bool rewinding;
    public bool inGravityTrap;
    public bool inPreviousTrap;

    public GameObject trail;
    public GameObject fireEffect;
    public AudioClip launchSound;

    // How far past the view's edge the ball's centre must go to count as lost.
    public float outsideMargin = 2f;
    // How long the ball must sit still, with no swipe left, to count as stuck.
    public float stuckDelay = 2f;

    private float minX, maxX, minZ, maxZ;
    private Vector3 lastPosition;
    private float stuckTimer;
    private bool lossReported;

    void Awake()
    {
        SP = this;
        powerUp = ballState.normal;
        powerUpTimer = 0f;
        if (GetComponent<SphereCollider>() != null)
        {
            ballRadius = GetComponent<SphereCollider>().radius;
        }
        if (trail == null && transform.FindChild("Trail") != null)
        {
            trail = transform.FindChild("Trail").gameObject;
        }
    }

    void Start()
    {
        // The play area is the view's rectangle on the play plane, as Edgefinder measured it.
        Vector3[] corners = { Edgefinder.SP.topLeft, Edgefinder.SP.topRight, Edgefinder.SP.bottomLeft, Edgefinder.SP.bottomRight };
        minX = maxX = corners[0].x;
        minZ = maxZ = corners[0].z;
        for (int i = 1; i < corners.Length; i++)
        {
            minX = Mathf.Min(minX, corners[i].x);
            maxX = Mathf.Max(maxX, corners[i].x);
            minZ = Mathf.Min(minZ, corners[i].z);
            maxZ = Mathf.Max(maxZ, corners[i].z);
        }
        lastPosition = transform.position;
    }

    void Update()
    {
        // The power-up burns down only while play runs, not while paused.
        if (powerUp != ballState.normal && !Paused())
        {
            powerUpTimer -= Time.deltaTime;
            if (powerUpTimer <= 0f)
            {
                powerUpTimer = 0f;
                powerUp = ballState.normal;
            }
        }
        if (fireEffect != null && fireEffect.activeSelf != (powerUp == ballState.onFire))
        {
            fireEffect.SetActive(powerUp == ballState.onFire);
        }
    }

    void FixedUpdate()
    {
        rigidbody.drag = dragSpeed;

        // Keep the speed while moving; a ball at rest, rewinding or paused is left alone. A gravity trap holds the
        // ball by ballSpeed 0 (its drag slows it); a swipe from the trap sets 15 again and must carry it out.
        if (!rewinding && !rigidbody.isKinematic && ballSpeed > 0f && !Paused())
        {
            Vector3 velocity = rigidbody.velocity;
            velocity.y = 0f;
            if (velocity.sqrMagnitude > 0.0001f)
            {
                rigidbody.velocity = velocity.normalized * ballSpeed;
            }
        }
        totalVelocity = rigidbody.velocity.magnitude;

        CheckLeftLevel();
        CheckStuck();
        lastPosition = transform.position;
    }

    /// <summary>
    /// Only a launched ball in a puzzle that is still being played can be lost, and only once.
    /// </summary>
    bool CanLose()
    {
        return !lossReported && !rewinding && !Paused()
            && BreakoutGame.SP.currentlyPlaying == BreakoutGame.gameType.puzzle
            && BreakoutGame.SP.gameState == BreakoutGameState.playing
            && !BreakoutGame.SP.justLost;
    }

    bool Paused()
    {
        return BreakoutGame.SP.gameState == BreakoutGameState.paused || BreakoutGame.SP.pauseController.activatePause;
    }

    void CheckLeftLevel()
    {
        if (!CanLose())
        {
            return;
        }
        Vector3 pos = transform.position;
        float margin = outsideMargin + ballRadius;
        if (pos.x < minX - margin || pos.x > maxX + margin || pos.z < minZ - margin || pos.z > maxZ + margin)
        {
            lossReported = true;
            BreakoutGame.SP.justLost = true;
            BreakoutGame.SP.puzzles.deathby = Puzzles.Deadby.lost;
            BreakoutGame.SP.puzzles.BallLeftLevel();
        }
    }

    /// <summary>
    /// Stuck: the swipe is spent (puzzles.ballHit, which a gravity trap clears unless it blocks
    /// launch), no rewind is left, and the ball has not moved for stuckDelay seconds. A ball carried
    /// by a moving slider is not stuck.
    /// </summary>
    void CheckStuck()
    {
        if (!CanLose() || !BreakoutGame.SP.puzzles.ballHit || RewindLeft())
        {
            stuckTimer = 0f;
            return;
        }
        if ((transform.position - lastPosition).sqrMagnitude > 0.0001f || totalVelocity > 0.5f)
        {
            stuckTimer = 0f;
            return;
        }
        stuckTimer += Time.deltaTime;
        if (stuckTimer >= stuckDelay)
        {
            lossReported = true;
            BreakoutGame.SP.justLost = true;
            BreakoutGame.SP.puzzles.deathby = Puzzles.Deadby.lost;
            BreakoutGame.SP.puzzles.BallStuck();
        }
    }

    bool RewindLeft()
    {
        // rewindPoint is (rewindAmount + 1) / (slots + 1), so above one slot's share some is left.
        return BreakoutGame.SP.rewindAllowed
            && BreakoutGame.SP.rewindPoint * (RewindManager.rewindDataArrayLength + 1) > 1.5f;
    }

    public void StartRewind()
    {
        rewinding = true;
        stuckTimer = 0f;
        iTween.Stop(gameObject);
        rigidbody.velocity = Vector3.zero;
        rigidbody.isKinematic = true;
    }

    public void StopRewind()
    {
        rewinding = false;
        stuckTimer = 0f;
        rigidbody.isKinematic = false;
        lastPosition = transform.position;
    }

    public void ToggleTrail(bool on)
    {
        if (trail != null)
        {
            trail.SetActive(on);
        }
    }

    /// <summary>
    /// The launch sound, played when a swipe sends the ball off.
    /// </summary>
    public void TriggerAudio()
    {
        if (launchSound == null)
        {
            return;
        }
        if (GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }
        audio.clip = launchSound;
        audio.pitch = Random.Range(0.9f, 1.1f);
        audio.volume = AudioManager.SP.masterSoundVolume;
        audio.Play();
    }
}
