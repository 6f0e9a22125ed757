/*
 * Animates a brick's eyes: the pupils follow the ball, the eyes widen as it nears, they look down
 * near the player base, and they blink at random. Start takes the eye and pupil transforms from
 * the parent's Block and, unless deactivated, runs EyeUpdate every 0.1 seconds. Deactivated eyes
 * only blink and save their pose for later restoring. RandomEyes sets a random pose and isHit,
 * which pauses tracking until RecoveryTime clears it, and lookingAtSomethingElse pauses tracking
 * during a blink.
 */
using UnityEngine;
using System.Collections;

public class EyeMovement : MonoBehaviour {
	//singleton class for other scripts

	public static EyeMovement SP;
	private Vector3 distanceToTarget;
	private Vector3 distanceToBase;
	private Vector3 eyeOffSetL;
	private Vector3 eyeOffSetR;
	private Vector3 finalPupilPositionL;
	private Vector3 finalPupilPositionR;
	
	private float eyeRadiusL;
	private float eyeRadiusR;
	
	private GameObject target;
	private GameObject playerBase;

	private Transform eTransform;
	
	private Transform eyeL; 
	private Transform eyeR;
	private Transform pupilL;
	private Transform pupilR;

	private bool allowScared;
	private Vector3 eyeScaleR;
	private Vector3 eyeScaleL;
	private Transform brickParent;
	private bool randomEyeToggle;
	public bool isHit;
	private bool lookingAtSomethingElse;
	private Block block;
	public bool deactivated;

	private Vector3 pupilLposition;
	private Vector3 pupilRposition;
	private Vector3 eyeLScale;
	private Vector3 eyeRScale;

	void Awake() {
		eTransform = transform;
		}

	// Use this for initialization
	void Start () {
		// The parent must carry a Block with eye and pupil transforms assigned, since every later
		// step reads them.
		block = eTransform.parent.GetComponent<Block> ();

		allowScared = true;
		randomEyeToggle = false;
		isHit = false;
		lookingAtSomethingElse = false;
		// Each instance overwrites SP, so it points at the last one to run Start.
		SP = this;
		eyeL = block.eyeL;
		eyeR = block.eyeR;
		pupilL = block.pupilL;
		pupilR = block.pupilR;
		brickParent = eTransform.parent;
		eyeScaleL = eyeL.localScale;
		eyeScaleR = eyeR.localScale;
		target = GameObject.FindGameObjectWithTag ("Player");
		playerBase = BreakoutGame.SP.playerBase.gameObject;
		// For example, an extents magnitude of 0.5 gives a pupil travel radius of 0.15.
		eyeRadiusL = eyeL.renderer.bounds.extents.magnitude * .3f; // the .3 is the amount of of the Scale the eyes move in, lower is smaller range of movement
		eyeRadiusR = eyeR.renderer.bounds.extents.magnitude * .3f; 
		//if not static, then do eyeUpdate
		if (!deactivated) {
		// A random first delay of 0.2 to 2 seconds keeps many bricks from updating their eyes in
		// step.
		InvokeRepeating ("EyeUpdate", Random.Range(0.2f,2f), 0.1f);
		}
		if (deactivated) {
			// RecoveryTime restores this pose after a hit, since deactivated eyes have no
			// EyeUpdate to re-aim them.
			pupilLposition = pupilL.localPosition;
			pupilRposition = pupilR.localPosition;
			eyeLScale = eyeL.localScale;
			eyeRScale = eyeR.localScale;
		}
		//if static or not static, then call blink starter
		StartCoroutine (BlinkStarter ());
	}

	IEnumerator BlinkStarter() {
		while (true) {
			// The range is 1 to 99 because the upper bound is excluded, so 19 of 99 values start a
			// blink, checked every 0.5 to 1.5 seconds.
			int chance = Random.Range (1, 100);
			if (chance < 20) {
				StartCoroutine (Blink ());
			}
			yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
		}
	}

	IEnumerator Blink() {
		lookingAtSomethingElse = true;
		Vector3 originalEyes = eTransform.localScale;
		// Flattens the whole eye object's z scale to 20% for 0.1 seconds while tracking pauses.
		eTransform.localScale = new Vector3 (originalEyes.x, originalEyes.y, originalEyes.z*.2f);
		yield return new WaitForSeconds (.1f);
		eTransform.localScale = originalEyes;
		lookingAtSomethingElse = false;
	}
	// Update is called once per frame
	void EyeUpdate () {
		if (!lookingAtSomethingElse) {
			if(target == null) {
				ReTargetBall ();
			}
			//:::::added if statement for when ball is missing:::::
			if (target != null) {
				distanceToTarget = target.transform.position - eTransform.position;
			} else {
				distanceToTarget = eTransform.position;
			}
			// The base point takes the eye's own x, so only the height and z distance to the base
			// count.
			distanceToBase = new Vector3 (eTransform.position.x, 0, playerBase.transform.position.z) - eTransform.position;
			if (!isHit) {
				// sqrMagnitude avoids a square root: 300 is about 17.3 units and 100 is 10 units.
				// allowScared plays the scare sound once per approach and rearms only when the
				// ball is beyond 17.3 units again.
				if (distanceToTarget.sqrMagnitude <= 300 && BreakoutGame.SP.ballObject != null && allowScared && BreakoutGame.SP.gameState == BreakoutGameState.playing) {
						BrickNoises.SP.brickTalking = brickParent.gameObject;
						BrickNoises.SP.PlayScare ();
						allowScared = false;
				}
				if (distanceToTarget.sqrMagnitude > 300) {
						allowScared = true;
				}
				if (distanceToTarget.sqrMagnitude <= 100 && BreakoutGame.SP.ballObject != null) {
					randomEyeToggle = false;
					// The eyes grow as the ball nears: at 10 units (100) they are 1.1 times base
					// size, at 5 units (25) 1.4 times, and at 2 units (4) 3.5 times.
					eyeL.localScale = eyeScaleL * (1 + 10f / distanceToTarget.sqrMagnitude);
					eyeR.localScale = eyeScaleR * (1 + 10f / distanceToTarget.sqrMagnitude);
					EyeLook ();
				} else if (distanceToTarget.sqrMagnitude > 100 && distanceToBase.sqrMagnitude > 100) {
				randomEyeToggle = false;
				eyeL.localScale = eyeScaleL;
				eyeR.localScale = eyeScaleR;
				EyeLook ();
			} else if (distanceToBase.sqrMagnitude <= 100) {
					randomEyeToggle = false;
					eyeL.localScale = eyeScaleL * (1 + 10f / distanceToBase.sqrMagnitude);
					eyeR.localScale = eyeScaleR * (1 + 10f / distanceToBase.sqrMagnitude);
					LookingDown ();
				}
			}
		}
	}

	public void ReTargetBall() {
		target = GameObject.FindGameObjectWithTag ("Player");
	}

	void EyeLook() {
		// ClampMagnitude keeps the direction but caps the length, so a far ball puts the pupil at
		// the rim and a ball nearer than the radius offsets it by the full distance. The pupil's y
		// is kept.
		eyeOffSetL = Vector3.ClampMagnitude (distanceToTarget, eyeRadiusL);
		eyeOffSetR = Vector3.ClampMagnitude (distanceToTarget, eyeRadiusR);

		finalPupilPositionL = eyeL.position + eyeOffSetL;
		finalPupilPositionR = eyeR.position + eyeOffSetR;
		pupilL.position = new Vector3 (finalPupilPositionL.x, pupilL.position.y, finalPupilPositionL.z);
		pupilR.position = new Vector3 (finalPupilPositionR.x, pupilR.position.y, finalPupilPositionR.z);
	}

	public void LookingDown() {
		// A fixed -z direction capped at the radius: a radius of 0.15 moves the pupils 0.15 toward
		// -z, and with a radius of 1 or more the offset is 1.
		eyeOffSetL = Vector3.ClampMagnitude (new Vector3(0,0,-1), eyeRadiusL);
		eyeOffSetR = Vector3.ClampMagnitude (new Vector3(0,0,-1), eyeRadiusR);

		finalPupilPositionL = eyeL.position + eyeOffSetL;
		finalPupilPositionR = eyeR.position + eyeOffSetR;
		pupilL.position = new Vector3 (finalPupilPositionL.x, pupilL.position.y, finalPupilPositionL.z);
		pupilR.position = new Vector3 (finalPupilPositionR.x, pupilR.position.y, finalPupilPositionR.z);
	}

	public void RandomEyes(float timeToWait) {
		if (!isHit) {
			// The isHit guard ignores further calls until RecoveryTime clears it, and EyeUpdate
			// leaves this random pose alone meanwhile.
			isHit = true;

			float eyeLscaleRand = Random.Range(1.0f, 1.5f);
			float eyeRscaleRand = Random.Range(1.0f, 1.5f);

			eyeL.localScale = eyeScaleL * eyeLscaleRand;
			eyeR.localScale = eyeScaleR * eyeRscaleRand;
			// Offsets stay within a quarter of the scaled radius on x and z, so radius 0.2 and
			// scale 1.2 give at most ±0.06. These offsets use local positions, unlike EyeLook's
			// world positions.
			eyeOffSetL = new Vector3(Random.Range(-eyeRadiusL*eyeLscaleRand*.25f,eyeRadiusL*eyeLscaleRand*.25f), 0, Random.Range(-eyeRadiusL*eyeLscaleRand*.25f,eyeRadiusL*eyeLscaleRand*.25f));
			eyeOffSetR = new Vector3(Random.Range(-eyeRadiusR*eyeRscaleRand*.25f,eyeRadiusR*eyeRscaleRand*.25f), 0, Random.Range(-eyeRadiusR*eyeRscaleRand*.25f,eyeRadiusR*eyeRscaleRand*.25f));

			finalPupilPositionL = eyeL.localPosition + eyeOffSetL;
			finalPupilPositionR = eyeR.localPosition + eyeOffSetR;
	
			Debug.Log ("eyeoffsetR = " + eyeOffSetR);

			pupilL.localPosition = new Vector3 (finalPupilPositionL.x, pupilL.localPosition.y, finalPupilPositionL.z);
			pupilR.localPosition = new Vector3 (finalPupilPositionR.x, pupilR.localPosition.y, finalPupilPositionR.z);
	
			StartCoroutine(RecoveryTime(timeToWait));
			}
	}

	IEnumerator RecoveryTime (float timeToWait) {
		yield return new WaitForSeconds(timeToWait);
		// Active eyes are re-aimed by the next EyeUpdate; deactivated ones return to the pose
		// saved in Start.
		isHit = false;
		if (deactivated) {
			pupilL.localPosition = pupilLposition;
			pupilR.localPosition = pupilRposition;
			eyeL.localScale = eyeLScale;
			eyeR.localScale = eyeRScale;
		}
	}
}
