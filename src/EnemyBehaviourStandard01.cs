/*
 * Moves a brick along world z in repeated iTween steps once the puzzle start text shows in puzzle
 * mode, and halts it when staggered. A stagger stops all tweens, shakes the object, makes its
 * rigidbody non-kinematic and arms a timer. When that timer expires, FinallyUnstagger reapplies
 * the Block collision rules, starts straightening the rotation and resumes stepping.
 */
using UnityEngine;

public class EnemyBehaviourStandard01 : MonoBehaviour {

	private float rate;
	public float distance;
	private Block block;
	public bool movementEnabled;
	private bool isStaggered;
	private float customTimer;
	private bool startedMovement;

	private float timeGoal;
	private bool startTimer;
	public float customMoveSpeed;
	public float customMoveDelay;

	public bool dontStagger;

	// Use this for initialization
	void Awake () {
		startTimer = false;

	}

	void Start () {
		dontStagger = false;
		customTimer = 0f;
		timeGoal = 200f;
		isStaggered = false;
		block = transform.GetComponent<Block> ();

	}

	// Update is called once per frame
	void Update () {

		// startedMovement makes this fire only once, starting the Move chain.
		if (BreakoutGame.SP.puzzles.startText && !startedMovement) {
			startedMovement = true;
			Move ();
		}

		if (startTimer) {
			customTimer += Time.deltaTime;
			if (customTimer >= timeGoal) {

				FinallyUnstagger();
			}
		}
	}

	private void Move() {

		if (movementEnabled && BreakoutGame.SP.currentlyPlaying == BreakoutGame.gameType.puzzle) {
			// onComplete calls Move again, so the steps repeat. With customMoveSpeed 2, each step
			// lasts 0.5 seconds after customMoveDelay. Stepping continues until movementEnabled or
			// puzzle mode no longer holds, or the tweens are stopped.
			iTween.MoveBy(gameObject, iTween.Hash("z", distance, "time", 1f/customMoveSpeed, "easeType", "easeInOutExpo", "delay", customMoveDelay, "space", "world", "onComplete", "Move"));

			}
	}

	public void iTweenStop(float staggerTime, float shakeAmount) {
		if (BreakoutGame.SP.gameState == BreakoutGameState.playing || BreakoutGame.SP.gameState == BreakoutGameState.abouttoplay) {
		Staggered (staggerTime, shakeAmount);
		}
	}

	private void FinallyUnstagger() {
		startTimer = false;
		isStaggered = false;
		block.DontCollideWithLevel();
		if (movementEnabled) {
			if (transform.localRotation.eulerAngles.y != 0) {
				CorrectAlignment();
			}
		}
		Move();
	}
	private void Staggered(float staggerTime, float shakeAmount) {
		isStaggered = true;
		transform.rigidbody.isKinematic = false;
		Debug.Log("enemy is being staggered");
		iTween.Stop(gameObject);
		iTween.ShakePosition(gameObject, iTween.Hash("time", 0.5f, "amount", new Vector3(0.05f,0.05f,0.05f) * shakeAmount));
		// Relative to the seconds already counted, so a stagger time of 7 ends 7 seconds from now;
		// a new stagger restarts the wait.
		timeGoal = customTimer + staggerTime;
		startTimer = true;
	}

	//works out alignment -------- 
	private void CorrectAlignment() {
		if (!isStaggered) {
			// eulerAngles reports 0 to 360, so a small tilt the other way, such as 358, also
			// passes the >= 3 test.
			if (transform.localRotation.eulerAngles.y >= 3 || transform.localRotation.eulerAngles.y <= -3) {
				iTween.RotateTo(gameObject, iTween.Hash("y", 0, "time", 5));
			}
		}
	}
}
