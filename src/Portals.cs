/*
 * Links two portals, A and B, that move a ball tagged Player from one bottom disc to the other,
 * and shuts both down after a set number of uses. Start fixes the draw order and opens both sides.
 * Teleport is called with a target index: it moves the ball, plays effects and decrements uses.
 * Update spins the discs and, when uses reaches zero, shrinks them, closes both sides and calls
 * DestroyTime. Each teleport clears the flag of the side the ball lands on, so calls for that side
 * do nothing until the flag is set true again.
 */
using System;
using UnityEngine;

public class Portals : MonoBehaviour
{
	private void Start()
	{
		// killOnce and offSwitch are reset here so the shutdown in Update and the KillMe calls in
		// DestroyTime can each run once.
		this.killOnce = true;
		this.offSwitch = false;
		// A uses of 0 from the Inspector would shut the portals on the first Update, so it is
		// raised to 1, giving a single teleport.
		if (this.uses == 0)
		{
			this.uses = 1;
		}
		this.canTeleportA = true;
		this.canTeleportB = true;
		// Queues above 4000 draw late, and the top discs (4200) draw after the bottom discs
		// (4100), so the tops appear over the bottoms.
		this.portalBottomA.renderer.material.renderQueue = 4100;
		this.portalBottomB.renderer.material.renderQueue = 4100;
		this.portalTopA.renderer.material.renderQueue = 4200;
		this.portalTopB.renderer.material.renderQueue = 4200;
	}

	private void Update()
	{
		// Tops turn +50 degrees per second and bottoms -50 about local z, so each pair
		// counter-rotates.
		if (this.uses != 0)
		{
			this.portalTopA.Rotate(0f, 0f, 50f * Time.deltaTime);
			this.portalBottomA.Rotate(0f, 0f, -50f * Time.deltaTime);
			this.portalBottomB.Rotate(0f, 0f, -50f * Time.deltaTime);
			this.portalTopB.Rotate(0f, 0f, 50f * Time.deltaTime);
		}
		// offSwitch makes the shutdown run once: the shrink tweens start a single time, and both
		// sides are closed so later Teleport calls are ignored.
		if (this.uses == 0 && !this.offSwitch)
		{
			iTween.ScaleTo(this.portalBottomA.gameObject, iTween.Hash(new object[]{"scale", new Vector3(0f, 0f, 0f), "time", 0.7f}));
			iTween.ScaleTo(this.portalBottomB.gameObject, iTween.Hash(new object[]{"scale", new Vector3(0f, 0f, 0f), "time", 0.7f}));
			iTween.ScaleTo(this.portalTopA.gameObject, iTween.Hash(new object[]{"scale", new Vector3(0f, 0f, 0f), "time", 0.7f, "easeType", "easeInBack"}));
			iTween.ScaleTo(this.portalTopB.gameObject, iTween.Hash(new object[]{"scale", new Vector3(0f, 0f, 0f), "time", 0.7f, "easeType", "easeInBack"}));
			this.canTeleportA = false;
			this.canTeleportB = false;
			this.offSwitch = true;
			this.DestroyTime();
		}
	}

	/// <summary>
	/// Calls KillMe on the PortalAB component of each bottom disc's parent. killOnce stops repeated
	/// calls, from Update or from outside, from doing this twice.
	/// </summary>
	public void DestroyTime()
	{
		if (this.killOnce)
		{
			this.portalBottomA.parent.GetComponent<PortalAB>().KillMe();
			this.portalBottomB.parent.GetComponent<PortalAB>().KillMe();
			this.killOnce = false;
		}
	}

	private void PortalAudio()
	{
		if (base.GetComponent<AudioSource>() == null)
		{
			base.gameObject.AddComponent<AudioSource>();
		}
		this.audio.clip = AudioManager.SP.teleporter;
		// A random pitch between 0.95 and 1.05 keeps repeated teleports from sounding identical.
		this.audio.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
		this.audio.volume = AudioManager.SP.masterSoundVolume;
		this.audio.Play();
	}

	/// <summary>
	/// teleportTo 0 needs canTeleportA and places the ball at B's bottom disc. teleportTo 1 needs
	/// canTeleportB and places it at A's. Other tags and indexes do nothing.
	/// </summary>
	public void Teleport(GameObject teleportee, int teleportTo, Vector3 relativePosition)
	{
		Quaternion twinkleRotation = Camera.main.transform.rotation;
		if (BreakoutGame.SP.allowTeleportation)
		{
			if (teleportTo == 0 && this.canTeleportA && teleportee.tag == "Player")
			{
				BreakoutGame.SP.puzzles.AddPointToBestPath(false);
				// Speeds under 5 (squared, 25) are zeroed: a velocity of (3,0,3) has sqrMagnitude
				// 18 and is cleared, while (4,0,4) at 32 is kept.
				if (teleportee.rigidbody.velocity.sqrMagnitude < 25f)
				{
					teleportee.rigidbody.velocity = Vector3.zero;
				}
				this.PortalAudio();
				// Detaching the ball and stopping its tweens keeps them from pulling it away from
				// the position set below.
				teleportee.transform.parent = null;
				Ball ball = teleportee.GetComponent<Ball>();
				Debug.Log("TELEPORTING NOW , mainting a momentum of " + relativePosition);
				iTween.Stop(teleportee);
				iTween.PunchScale(this.portalBottomA.gameObject, iTween.Hash(new object[]
				{
					"amount",
					new Vector3(1f, 1f, 1f),
					"time",
					0.5f
				}));
				iTween.PunchScale(this.portalBottomB.gameObject, iTween.Hash(new object[]
				{
					"amount",
					new Vector3(1f, 1f, 1f),
					"time",
					0.5f
				}));
				// The old sparkle's rotation is reused for the new pair before both old sparkles
				// are destroyed, so only one pair exists at a time.
				if (this.twinkle1)
				{
					twinkleRotation = this.twinkle1.transform.rotation;
					UnityEngine.Object.Destroy(this.twinkle1);
				}
				if (this.twinkle2)
				{
					UnityEngine.Object.Destroy(this.twinkle2);
				}
				// Sparkles spawn 20% of the way from each bottom disc toward the camera.
				this.twinkle1 = (UnityEngine.Object.Instantiate(this.twinkleprefab, Vector3.Lerp(this.portalBottomA.transform.position, Camera.main.transform.position, 0.2f), twinkleRotation) as GameObject);
				this.twinkle2 = (UnityEngine.Object.Instantiate(this.twinkleprefab, Vector3.Lerp(this.portalBottomB.transform.position, Camera.main.transform.position, 0.2f), twinkleRotation) as GameObject);
				// Clearing B keeps the ball, now landing on B, from being sent straight back.
				this.canTeleportB = false;
				// The trail is off across the jump, so no streak is drawn between the discs.
				ball.ToggleTrail(false);
				Debug.Log("ball trail = false");
				// The ball lands on the y = 0 plane under B's bottom disc, whatever the disc's
				// height.
				teleportee.transform.position = new Vector3(this.portalBottomB.transform.position.x, 0f, this.portalBottomB.transform.position.z);
				BreakoutGame.SP.puzzles.AddPointToBestPath(true);
				// Only on the first teleport, firstPortVector replaces the ball's velocity.
				if (this.cheatFirstPort)
				{
					this.cheatFirstPort = false;
					teleportee.rigidbody.velocity = this.firstPortVector;
					Debug.Log("ball's velocity = " + teleportee.rigidbody.velocity);
				}
				Debug.Log("teleported");
				ball.ToggleTrail(true);
				Debug.Log("ball trail = true");
				BreakoutGame.SP.paddleActive = false;
				this.uses--;
				ball.inPreviousTrap = false;
				// A ball slower than 5 with a nonzero direction is relaunched along the unit
				// vector of relativePosition: (3,0,4) gives a velocity of (0.6,0,0.8).
				if (ball.totalVelocity < 5f && relativePosition != Vector3.zero)
				{
					ball.dragSpeed = 1f;
					ball.ballSpeed = 15f;
					Debug.Log(string.Concat(new object[]
					{
						"applied a force of ",
						relativePosition.normalized,
						" to the ball. Not normalized is ",
						relativePosition
					}));
					teleportee.rigidbody.velocity = relativePosition.normalized;
				}
			}
			// Mirror of the A-to-B branch.
			if (teleportTo == 1 && this.canTeleportB && teleportee.tag == "Player")
			{
				BreakoutGame.SP.puzzles.AddPointToBestPath(false);
				if (teleportee.rigidbody.velocity.sqrMagnitude < 25f)
				{
					teleportee.rigidbody.velocity = Vector3.zero;
				}
				this.PortalAudio();
				teleportee.transform.parent = null;
				Ball ball = teleportee.GetComponent<Ball>();
				Debug.Log("TELEPORTING NOW , mainting a momentum of " + relativePosition);
				iTween.Stop(teleportee);
				iTween.PunchScale(this.portalBottomB.gameObject, iTween.Hash(new object[]
				{
					"amount",
					new Vector3(1f, 1f, 1f),
					"time",
					0.5f
				}));
				iTween.PunchScale(this.portalBottomA.gameObject, iTween.Hash(new object[]
				{
					"amount",
					new Vector3(1f, 1f, 1f),
					"time",
					0.5f
				}));
				if (this.twinkle1)
				{
					twinkleRotation = this.twinkle1.transform.rotation;
					UnityEngine.Object.Destroy(this.twinkle1);
				}
				if (this.twinkle2)
				{
					UnityEngine.Object.Destroy(this.twinkle2);
				}
				this.twinkle1 = (UnityEngine.Object.Instantiate(this.twinkleprefab, Vector3.Lerp(this.portalBottomA.transform.position, Camera.main.transform.position, 0.2f), twinkleRotation) as GameObject);
				this.twinkle2 = (UnityEngine.Object.Instantiate(this.twinkleprefab, Vector3.Lerp(this.portalBottomB.transform.position, Camera.main.transform.position, 0.2f), twinkleRotation) as GameObject);
				// A is cleared here, since the ball lands on A's bottom disc.
				this.canTeleportA = false;
				ball.ToggleTrail(false);
				Debug.Log("ball trail = false");
				teleportee.transform.position = new Vector3(this.portalBottomA.transform.position.x, 0f, this.portalBottomA.transform.position.z);
				BreakoutGame.SP.puzzles.AddPointToBestPath(true);
				if (this.cheatFirstPort)
				{
					this.cheatFirstPort = false;
					teleportee.rigidbody.velocity = this.firstPortVector;
					Debug.Log("ball's velocity = " + teleportee.rigidbody.velocity);
				}
				Debug.Log("teleported");
				ball.ToggleTrail(true);
				Debug.Log("ball trail = true");
				BreakoutGame.SP.paddleActive = false;
				this.uses--;
				if (ball.totalVelocity < 5f && relativePosition != Vector3.zero)
				{
					ball.dragSpeed = 1f;
					ball.ballSpeed = 15f;
					Debug.Log(string.Concat(new object[]
					{
						"applied a force of ",
						relativePosition.normalized,
						" to the ball. Not normalized is ",
						relativePosition
					}));
					teleportee.rigidbody.velocity = relativePosition.normalized;
				}
			}
		}
	}

	public bool cheatFirstPort;

	public Vector3 firstPortVector;

	public Transform portalTopA;

	public Transform portalBottomA;

	public Transform portalTopB;

	public Transform portalBottomB;

	public bool canTeleportA;

	public bool canTeleportB;

	public bool offSwitch;

	public GameObject twinkleprefab;

	private GameObject twinkle1;

	private GameObject twinkle2;

	/// <summary>
	/// Remaining teleports. Each teleport decrements it, and Update shuts the pair down at 0.
	/// </summary>
	public int uses;

	private bool killOnce;
}
