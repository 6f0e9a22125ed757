/*
 * Moves the paddle to the point under the touch or mouse each frame and, before the ball has been
 * hit, lets the player grab it and pull back to aim a launch. OnTriggerEnter grabs the ball's
 * rigidbody on the first contact after StartPaddle and sets launchingBall, which Update turns into
 * readyToLaunch. While the ball is held, Update draws and tints an aiming line and plays a stretch
 * sound and random brick taunts. LaunchBall fires the ball only if the pull is long enough,
 * snapping near matches to the level's angleCheat directions, then clears the grab state.
 */
using System;
using System.Collections;
using UnityEngine;

public class Paddle : MonoBehaviour
{
	public float moveSpeed;

	/// <summary>
	/// Compared against squared distances, so the value 30 set in Awake needs a pull of about 5.5
	/// units (a 6 unit pull gives 36).
	/// </summary>
	public float launchUnlockDistance;

	private bool fireButtonDown;

	public Material matYellow;

	private Rigidbody rigid;

	public GameObject paddleClick;

	public GameObject noSwipesRemaining;

	private bool justClicked;

	public Transform indicatorArrow;

	public Transform indicatorLine;

	public int touchNumber;

	private int mask;

	private int mask2;

	private Vector3 indicatorRayHit;

	private bool indicatorRayIsHitting;

	public Vector3 startPositionLocked;

	private Vector3 lastPosition;

	public Vector3 endPosition;

	private Vector3 pushDirection;

	public int paddleFinger;

	private Vector3 aimPosition;

	private float totalDistance;

	public Vector3 paddleDirection;

	public Vector3 paddleDirectionCalculated;

	private Vector3 collisionPosition;

	public Transform mouseFXobj;

	private Transform paddleTarget;

	private bool registerSwipe;

	private bool startSwipe;

	private bool initialSwipe;

	private bool waitTillNextWoosh;

	private bool waitTillNextWooshSlow;

	public bool launchingBall;

	public bool readyToLaunch;

	private float distanceToBall;

	private float distanceToHitPos;

	private float distance;

	private bool showIndicator;

	private bool soundOnce;

	private Color indicatorColor;

	private Vector3 ballStartPosition;

	private float translateCorrection;

	private bool startHoldTimer;

	private float holdTimer;

	private float waitToTaunt;

	private float textureOffset;

	private Vector3 initialDirection;

	private void Awake()
	{
		this.launchUnlockDistance = 30f;
		this.touchNumber = 0;
		this.pushDirection = new Vector3(0f, 0f, 0f);
		// Layer masks with one bit each: 8192 is 1<<13 and 16384 is 1<<14; the first limits the
		// pointer raycast in Update.
		this.mask = 8192;
		this.mask2 = 16384;
		this.moveSpeed = 15f;
	}

	/// <summary>
	/// Resets per-shot state. registerSwipe makes the next successful launch count through
	/// UsedASwipe, and startSwipe lets only the next qualifying ball contact grab the rigidbody;
	/// the indicator is armed only while the ball is still unhit.
	/// </summary>
	public void StartPaddle()
	{
		if (!BreakoutGame.SP.puzzles.ballHit)
		{
			this.showIndicator = true;
		}
		this.distanceToBall = 0f;
		this.soundOnce = false;
		this.totalDistance = 0f;
		this.startPositionLocked = base.transform.position;
		this.initialSwipe = true;
		this.startSwipe = true;
		this.registerSwipe = true;
		this.endPosition = (this.lastPosition = base.transform.position);
		Debug.Log("STARTPADDLE. registerswipe = " + this.registerSwipe);
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (base.gameObject.activeSelf)
		{
			if (BreakoutGame.SP.aimNormal)
			{
				this.aimPosition = base.transform.position;
			}
			else
			{
				this.aimPosition = base.transform.position;
			}
			this.textureOffset += Time.deltaTime;
			if (this.startHoldTimer)
			{
				this.holdTimer += Time.deltaTime;
			}
			Vector3 screenPosition;
			if (!BreakoutGame.SP.UsingMouseInsteadOfTouch)
			{
				screenPosition = Input.GetTouch(this.touchNumber).position;
			}
			else
			{
				screenPosition = Input.mousePosition;
			}
			Ray ray = Camera.main.ScreenPointToRay(screenPosition);
			RaycastHit hit = default(RaycastHit);
			// Only hits on the masked layer within 130 units move the paddle; if the pointer is
			// over nothing on that layer, the paddle, sound and indicator keep their last state
			// this frame.
			if (Physics.Raycast(ray, out hit, 130f, this.mask))
			{
				this.endPosition = new Vector3(hit.point.x, 0f, hit.point.z);
				BreakoutGame.SP.endPosition[this.paddleFinger] = this.endPosition;
				// The squared move since last frame, used below to set the audio pitch.
				this.distance = Vector3.SqrMagnitude(this.lastPosition - this.endPosition);
				if (this.rigid)
				{
					this.totalDistance = Vector3.SqrMagnitude(this.lastPosition - this.rigid.position);
				}
				// rigid is set only between a grab in OnTriggerEnter and LaunchBall, so this block
				// runs only while the ball is held and not yet hit.
				if (this.rigid && !BreakoutGame.SP.puzzles.ballHit)
				{
					this.indicatorRayIsHitting = false;
					this.distanceToBall = Vector3.SqrMagnitude(this.endPosition - this.rigid.position);
					this.indicatorLine.position = BreakoutGame.SP.ballObject.transform.position;
					this.indicatorLine.LookAt(this.aimPosition);
					if (!BreakoutGame.SP.aimNormal)
					{
						this.indicatorLine.localRotation = this.indicatorLine.localRotation * Quaternion.AngleAxis(180f, Vector3.up);
					}
					// Rebuilds the rotation with a fixed 90 degree pitch and the look yaw shifted
					// by 90 degrees, dropping any tilt that LookAt produced.
					this.indicatorLine.localRotation = Quaternion.Euler(90f, this.indicatorLine.localRotation.eulerAngles.y - 90f, 0f);
					if (BreakoutGame.SP.aimNormal)
					{
						// Length and tiling grow with the squared pull: a squared distance of 35
						// gives x scale 5 and 2.5 tiles; adding textureOffset scrolls the texture
						// over time.
						this.indicatorLine.localScale = new Vector3(this.distanceToBall / 7f, 1.5f, 1f);
						this.indicatorLine.renderer.material.mainTextureScale = new Vector2(this.distanceToBall / 14f, 1f);
						this.indicatorLine.renderer.material.mainTextureOffset = new Vector2(-this.distanceToBall / 14f + this.textureOffset, 1f);
					}
					else
					{
						this.indicatorLine.localScale = new Vector3(this.distanceToBall / 3.5f, 1.5f, 1f);
						this.indicatorLine.renderer.material.mainTextureScale = new Vector2(this.distanceToBall / 7f, 1f);
						this.indicatorLine.renderer.material.mainTextureOffset = new Vector2(-this.distanceToBall / 7f + this.textureOffset, 1f);
					}
					// showIndicator is cleared here, so the line is enabled and the taunt timer
					// started once per grab, with the first taunt 2 to 5 seconds away.
					if (this.showIndicator)
					{
						this.indicatorLine.renderer.enabled = true;
						this.showIndicator = false;
						this.startHoldTimer = true;
						this.waitToTaunt = UnityEngine.Random.Range(2f, 5f);
						Debug.Log("waitToTaunt = " + this.waitToTaunt);
					}
					// Red means the pull is still too short to launch, white means LaunchBall will
					// fire; alpha rises with the squared distance and is full at 100.
					if (this.distanceToBall < this.launchUnlockDistance)
					{
						this.indicatorColor = new Color(1f, 0f, 0f, this.distanceToBall / 100f);
					}
					else
					{
						this.indicatorColor = new Color(1f, 1f, 1f, this.distanceToBall / 100f);
					}
					this.indicatorLine.renderer.material.SetColor("_TintColor", this.indicatorColor);
					if (this.holdTimer > this.waitToTaunt)
					{
						this.PlayTauntAudio();
					}
				}
				base.transform.position = this.endPosition;
				if (BreakoutGame.SP.aimNormal)
				{
					this.paddleDirection = (this.aimPosition - this.startPositionLocked).normalized;
				}
				else
				{
					this.paddleDirection = -(this.aimPosition - this.startPositionLocked).normalized;
				}
				// soundOnce keeps the stretch sound from restarting each frame once the pull
				// passes the unlock distance; it clears only after the pull drops to 40 or less
				// and the clip has stopped.
				if (this.distanceToBall > this.launchUnlockDistance && this.readyToLaunch && !this.soundOnce && !BreakoutGame.SP.puzzles.ballHit)
				{
					Debug.Log("audio distance to ball is " + this.distanceToBall);
					this.soundOnce = true;
					base.audio.volume = AudioManager.SP.masterSoundVolume;
					base.audio.Play();
				}
				// Faster paddle moves raise the pitch: a squared move of 0 gives 0.5, clamped up
				// to 0.8; 5 gives 1.0; 10 or more reaches the 1.2 cap.
				base.audio.pitch = Mathf.Clamp(0.5f + this.distance / 10f, 0.8f, 1.2f);
				if (this.soundOnce && this.distanceToBall <= 40f && !base.audio.isPlaying)
				{
					this.soundOnce = false;
				}
				this.lastPosition = this.endPosition;
			}
		}
		// A grab flagged in OnTriggerEnter becomes readyToLaunch at the end of the next Update,
		// after that frame's stretch-sound check has used the old value.
		if (this.launchingBall)
		{
			this.readyToLaunch = true;
			this.launchingBall = false;
		}
	}

	/// <summary>
	/// Picks a random object tagged Pickup as the speaker and schedules the next taunt 3 to 8
	/// seconds later by resetting holdTimer.
	/// </summary>
	private void PlayTauntAudio()
	{
		Debug.Log("playing taunt audio");
		GameObject[] bricks = GameObject.FindGameObjectsWithTag("Pickup");
		BrickNoises.SP.brickTalking = bricks[UnityEngine.Random.Range(0, bricks.Length)];
		BrickNoises.SP.PlayTaunt();
		this.holdTimer = 0f;
		this.waitToTaunt = UnityEngine.Random.Range(3f, 8f);
	}

	private void OnTriggerEnter(Collider collisionInfo)
	{
		this.collisionPosition = base.transform.position;
		if (collisionInfo.gameObject.tag == "Player")
		{
			BreakoutGame.SP.puzzles.firstTouch = true;
			Debug.Log("Paddle Hits ball, allowed, active = " + BreakoutGame.SP.paddleAllowed + " , " + BreakoutGame.SP.paddleActive);
			// Contact counts only when the game both allows and activates the paddle and
			// hitMovable is clear; the punch and BackAtStartFalse run for every such contact,
			// before the startSwipe check.
			if (BreakoutGame.SP.paddleAllowed && BreakoutGame.SP.paddleActive && !BreakoutGame.SP.hitMovable)
			{
				if (BreakoutGame.SP.ballSpriteObj)
				{
					iTween.PunchScale(BreakoutGame.SP.ballSpriteObj, new Vector3(1f, 1f, 1f), 1.5f);
				}
				Debug.Log("This part only happens if both allowed and active are true");
				RewindManager.BackAtStartFalse();
				// startSwipe is set only by StartPaddle, so only the first qualifying contact
				// after it stores the ball's rigidbody and arms a launch.
				if (this.startSwipe)
				{
					this.startSwipe = false;
					if (BreakoutGame.SP.paddleActive)
					{
						this.rigid = collisionInfo.rigidbody;
						this.ballStartPosition = this.rigid.transform.position;
						Debug.Log(string.Concat(new object[]
						{
							"ballHit = ",
							BreakoutGame.SP.puzzles.ballHit,
							" and totaldistance = ",
							this.totalDistance,
							". Ballhit = ",
							BreakoutGame.SP.puzzles.ballHit
						}));
						if (!BreakoutGame.SP.puzzles.ballHit)
						{
							this.launchingBall = true;
						}
						// Once the ball has been hit, touching a ball whose parent has a
						// GravityTrap makes that trap call SpawnCross instead of arming a launch.
						if (BreakoutGame.SP.puzzles.ballHit && collisionInfo.transform.parent != null && collisionInfo.transform.parent.GetComponent<GravityTrap>() != null)
						{
							collisionInfo.transform.parent.GetComponent<GravityTrap>().SpawnCross();
						}
					}
				}
			}
		}
	}

	private IEnumerator DeParentBall(Transform ballobject)
	{
		yield return null;
		ballobject.parent = null;
		yield break;
	}

	/// <summary>
	/// The indicator is hidden and all grab state cleared whether or not the ball fires; it fires
	/// only when a ball is held and the squared pull exceeds launchUnlockDistance.
	/// </summary>
	public void LaunchBall()
	{
		this.indicatorLine.renderer.enabled = false;
		if (this.rigid && this.distanceToBall > this.launchUnlockDistance)
		{
			if (this.registerSwipe)
			{
				this.UsedASwipe();
			}
			BreakoutGame.SP.puzzles.ballHit = true;
			Debug.Log("Launching ball, because ballHit = " + BreakoutGame.SP.puzzles.ballHit);
			this.rigid.transform.parent = null;
			this.rigid.GetComponent<Ball>().ballSpeed = 15f;
			// The ball flies from its own position toward the paddle's aim point, or directly away
			// from it when aimNormal is false.
			Vector3 launchDirection = (this.aimPosition - this.rigid.position).normalized;
			if (!BreakoutGame.SP.aimNormal)
			{
				launchDirection = -launchDirection;
			}
			Debug.Log(launchDirection.ToString("F4"));
			// Snaps to a level's preset direction when the dot product is at least 0.995 (within
			// about 5.7 degrees). Entries are checked from last to first against the possibly
			// already snapped direction, so the lowest-index entry that still matches wins.
			for (int i = BreakoutGame.SP.puzzles.level.angleCheat.Length; i > 0; i--)
			{
				Debug.Log(string.Concat(new object[]
				{
					"AngleCheat is ",
					BreakoutGame.SP.puzzles.level.angleCheat[i - 1],
					". Dot check is ",
					Vector3.Dot(launchDirection, BreakoutGame.SP.puzzles.level.angleCheat[i - 1].normalized)
				}));
				if (Vector3.Dot(launchDirection, BreakoutGame.SP.puzzles.level.angleCheat[i - 1].normalized) >= 0.995f)
				{
					launchDirection = BreakoutGame.SP.puzzles.level.angleCheat[i - 1].normalized;
					Debug.Log("LAUNCH DIRECTION IS NOW " + launchDirection + " IT'S BEING CHEATED!!!!!!");
				}
			}
			this.rigid.velocity = launchDirection * Ball.SP.ballSpeed;
			Debug.Log("Launched with a direction vector of " + launchDirection);
			BreakoutGame.SP.recordingRewindData = true;
		}
		this.readyToLaunch = false;
		this.rigid = null;
		this.distanceToBall = 0f;
		this.startHoldTimer = false;
		this.holdTimer = 0f;
	}

	private void UsedASwipe()
	{
		Debug.Log("UsedaSwipe");
		// UsedASwipe clears registerSwipe, so only the first successful launch after StartPaddle
		// calls FirstHit and the ball's audio.
		this.initialDirection = this.pushDirection;
		this.registerSwipe = false;
		BreakoutGame.SP.FirstHit();
		BreakoutGame.SP.ballObject.GetComponent<Ball>().TriggerAudio();
	}
}
