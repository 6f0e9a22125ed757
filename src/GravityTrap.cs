/*
 * Holds the player ball inside a trigger volume. When a solid ball enters or lingers, the trap
 * parents the ball to itself, sets its ball speed to 0 and drag to 8, turns the paddle off, and
 * plays a sound and a scale punch; while the ball is held, OnTriggerStay eases it to the trap's
 * centre. FixedUpdate tracks the trap's own heading while a ball is inside, and OnTriggerExit
 * releases the ball with an impulse along that heading, restoring drag 1 and speed 15. The ball's
 * inGravityTrap and inPreviousTrap flags stop the exit from an older trap from releasing a ball
 * that a newer trap already holds. The capture and release steps are skipped while the ball
 * reports rewinding.
 */
using UnityEngine;

public class GravityTrap : MonoBehaviour {
    /// <summary>
    /// Both offsets take a random walk of up to ±0.2 per frame in Update, so the main texture
    /// drifts about unpredictably.
    /// </summary>
    float textureOffsetY;
    float textureOffsetX;
    Vector3 prevPos;
    /// <summary>
    /// Holds only a direction, since FixedUpdate normalizes it. It becomes the release impulse, so
    /// the push has length 1, or 0 when the trap has never moved.
    /// </summary>
    Vector3 velocity;
    /// <summary>
    /// True while a player collider is inside. FixedUpdate tracks motion only while this is set.
    /// </summary>
    bool hasSun;
    /// <summary>
    /// Last non-zero heading, so a trap that stands still for a step still releases the ball along
    /// its most recent direction.
    /// </summary>
    Vector3 prevVelocity;
    public GameObject trapEdge;
    public bool blockLaunch;
    GameObject crossInstance;
	// Use this for initialization
	void Start () {
        // A queue of 5000 sits above Unity's built-in Overlay queue (4000), so the trap and its
        // edge draw after ordinary scene geometry.
        renderer.material.renderQueue = 5000;
        trapEdge.renderer.material.renderQueue = 5000;
        hasSun = false;
        prevVelocity = Vector3.zero;
        prevPos = transform.position;
        
	}
	
	// Update is called once per frame
	void Update () {
        textureOffsetY += Random.Range(-0.2f, 0.2f);
        textureOffsetX += Random.Range(-0.2f, 0.2f);
        renderer.material.SetTextureOffset("_MainTex", new Vector2(textureOffsetX, textureOffsetY));
	}

    void FixedUpdate() {
        if (hasSun) {
            // Position change over the step time: moving 0.1 units in a 0.02 s step gives 5
            // units/s. The normalize on the next line then keeps only the direction.
            velocity = (transform.position - prevPos) / Time.deltaTime;
            velocity = Vector3.Normalize(velocity);

            // A stationary step gives a zero vector, because Unity normalizes zero to zero. The
            // fallback then reuses the last non-zero heading.
            if (velocity.sqrMagnitude > 0f) {
                prevVelocity = velocity;
            }
            if (velocity.sqrMagnitude == 0f) {
                velocity = prevVelocity;
            }

            prevPos = transform.position;
        }
    }

    void OnTriggerEnter(Collider hit) {
        if (hit.transform.tag == "Player") {
            Ball ballScript = hit.GetComponent<Ball>();
			// Only a ball whose collider is solid is captured; while its collider is a trigger, it
			// passes through.
			if(ballScript.collider.isTrigger == false) {
				hasSun = true;
				// Resets the tracking origin so the first measured step starts from the capture
				// point.
				prevPos = transform.position;
				Debug.Log("Hit a Grav trap, and ball rewinding = " + hit.GetComponent<Ball>().rewinding);
				if(ballScript.rewinding == false)
				{
					// The ball is already held by another trap, so flag it; exiting that older
					// trap will then leave the ball where it is.
					if(ballScript.inGravityTrap == true) {
                    	ballScript.inPreviousTrap = true;
                    }
                    PlayAudio();
					ballScript.inGravityTrap = true;
                    if (blockLaunch == false) {
                        BreakoutGame.SP.puzzles.ballHit = false;
                    }
	                BallHolderToggleOn();
			
					Debug.Log("HIT A GRAVITY TRAP!!!!!!! inprevioustrap = " + ballScript.inPreviousTrap);
					ballScript.dragSpeed = 8;
					ballScript.ballSpeed = 0;
						BreakoutGame.SP.paddleActive = false;
					// Parenting carries the ball along with the trap, and OnTriggerStay pulls it
					// to the local origin.
					hit.transform.parent = transform;
				}
			} 
        }
    }
	void BallHolderToggleOn() {
		// Only a trap whose parent is tagged Movable reports to the Slider on its grandparent;
		// other traps do nothing here.
		if(transform.parent.tag == "Movable") {
			transform.parent.parent.GetComponent<Slider>().ballHolder = true;
		}
	}
	void BallHolderToggleOff() {
		if(transform.parent.tag == "Movable") {
			transform.parent.parent.GetComponent<Slider>().ballHolder = false;
		}
	}
    void OnTriggerStay(Collider hit) {
        if (hit.transform.tag == "Player") {
            Ball ballScript = hit.GetComponent<Ball>();
			if(ballScript.collider.isTrigger == false) {
				hasSun = true;
				if(ballScript.rewinding == false)
				{
					// Captures a ball that is inside but not yet held, such as one that entered
					// while it was rewinding.
					if(ballScript.inGravityTrap == false)
					{
	                    if (blockLaunch == false) {
	                        BreakoutGame.SP.puzzles.ballHit = false;
	                    }
	                    PlayAudio();
						ballScript.inGravityTrap = true;
                        BallHolderToggleOn();
						ballScript.dragSpeed = 8;
						ballScript.ballSpeed = 0;
							BreakoutGame.SP.paddleActive = false;
						hit.transform.parent = transform;
					}
					// Each frame moves the ball deltaTime*2 of the way to the centre, about 3% at
					// 60 fps. It stops once the squared distance falls to 0.05, about 0.22 units.
					if(ballScript.transform.parent == transform && Vector3.SqrMagnitude(hit.transform.localPosition) > 0.05f) {
						hit.transform.localPosition = Vector3.Lerp(hit.transform.localPosition, Vector3.zero, Time.deltaTime * 2);
					}
				}
			}  
        }
    }

    /// <summary>
    /// Spawns a cross at the trap, which a DeathTimer removes after 1 second, and plays the denied
    /// clip. It does nothing while an earlier cross still exists.
    /// </summary>
    public void SpawnCross() {
        if (crossInstance == null) {
            crossInstance = Instantiate(BreakoutGame.SP.cross, transform.position, transform.rotation) as GameObject;
            crossInstance.transform.parent = transform;
            GameObject destroyTimer = Instantiate(BreakoutGame.SP.deathTimer, Vector3.zero, Quaternion.identity) as GameObject;
            destroyTimer.GetComponent<DeathTimer>().DestroyMe(crossInstance, 1f);
            //audio
            if (gameObject.GetComponent<AudioSource>() == null) {
                gameObject.AddComponent<AudioSource>();

            }
            audio.clip = AudioManager.SP.denied;
            audio.volume = AudioManager.SP.masterSoundVolume;
            audio.Play();
        }
    }

    void PlayAudio() {
		//Make this ange plane shake too
		iTween.PunchScale(trapEdge,new Vector3(1f,1f,1f),2.5f);
        if (gameObject.GetComponent<AudioSource>() == null) {
            gameObject.AddComponent<AudioSource>();

        }
        audio.clip = AudioManager.SP.gravityTrap;
        // A random pitch between 0.8 and 1.2 makes repeated captures sound different.
        audio.pitch = Random.Range(0.8f, 1.2f);
        audio.volume = AudioManager.SP.masterSoundVolume;
        audio.Play();
    }

    void OnTriggerExit(Collider hit) {
        if (hit.transform.tag == "Player") {
            hasSun = false;
            iTween.Stop(hit.gameObject);
            Debug.Log("ball rewinding = " + hit.GetComponent<Ball>().rewinding);
            if (hit.GetComponent<Ball>().rewinding == false) {
                Ball ballScript = hit.GetComponent<Ball>();
				// If the ball has already entered another trap, skip the release so that trap
				// keeps it.
				if(ballScript.inPreviousTrap == false) {
                	ballScript.inGravityTrap = false;
					BallHolderToggleOff();
                	ballScript.dragSpeed = 1;
                	ballScript.ballSpeed = 15;
						
                	hit.transform.parent = null;
                	// A unit-length impulse gives a fixed-size push along the trap's last heading.
                	hit.rigidbody.AddForce(velocity,ForceMode.Impulse);
                	Debug.Log("Added a velocity of " + velocity);
				}
				//otherwise dont do anything.
                ballScript.inPreviousTrap = false;
                Debug.Log("EXITED A GRAV TRAP");
            }

        }
    }
}
