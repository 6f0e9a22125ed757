/*
 * Breakable asteroid block. Start can add a shadow and a grey backing sized to its box collider.
 * It makes the asteroid ignore the level background and walls when the game sets
 * notAllowedOutside. It sets the score from scale unless pointsOverride is positive. A Player or
 * Pickup hit removes the only hit point, but destruction is deferred: DestroyMe arms a timer that
 * Update advances, and FinallyDestroy then awards points, counts the rock for achievements, spawns
 * debris, shakes the camera and deactivates the object. While RewindManager reports a rewind, the
 * collider acts as a trigger.
 */
using UnityEngine;

public class asteroid : MonoBehaviour {

	public bool manualShadowCaster;
	private GameObject shadow;

	public bool manualReflectionIndicator;

	public Transform asteroidMesh;
	
	private Transform backgroundLogic;
	private GameObject levelSetup;
	
	private Transform wallTop;
	private Transform wallRight;
	private Transform wallLeft;

	private int hitPoints;
	private int pointsWorth;
	public int pointsOverride;

	public GameObject pointsText;
	private GameObject pointsPopUp;
	private tk2dTextMesh textMesh;

	public GameObject asteroidDebris;
	private GameObject debris;

	private float customTimer;
	private float timeGoal;

	/// <summary>
	/// Points stored by DestroyMe and paid out by FinallyDestroy.
	/// </summary>
	private int pointsAdded;

	private bool startTimer;

	/// <summary>
	/// Remembers whether the collider was switched to a trigger for a rewind, so Update flips it
	/// only on a change.
	/// </summary>
	private bool switchTrigger;

	private GameObject greyBacking;
	
	void Awake () {
		startTimer = false;
	}	

	// Use this for initialization
	void Start () {
		
		if (manualShadowCaster == false){
			shadow = Instantiate(BreakoutGame.SP.shadowCaster, transform.position, Quaternion.identity) as GameObject;
			shadow.transform.parent = gameObject.transform;
			shadow.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
		}
		
		float x = GetComponent<BoxCollider>().size.x;
		// The backing is turned -90 degrees about x, so its local y lies along the asteroid's z
		// axis. It therefore takes the collider's z size.
		float y = GetComponent<BoxCollider>().size.z;
		if (manualReflectionIndicator == false){
			greyBacking = Instantiate(BreakoutGame.SP.squareBacking, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity) as GameObject;
			greyBacking.transform.parent = gameObject.transform;
			greyBacking.transform.localRotation = Quaternion.Euler(-90f,0,0);
			greyBacking.transform.localScale = new Vector3(x,y,1f);
			greyBacking.renderer.material.renderQueue = 8009;
		}
		
		customTimer = 0f;
		// Placeholder goal. Update checks it only after DestroyMe sets startTimer and a real goal.
		timeGoal = 200f;
		pointsAdded = 0;
		pointsWorth = 100;
		
		DontCollideWithLevel();
		
		// Points = round(6.7 × squared scale length × 2). Scale (1,1,1) gives round(40.2) = 40,
		// and scale (2,2,2) gives round(160.8) = 161.
		pointsWorth = (int)Mathf.Round((6.7f*transform.localScale.sqrMagnitude)*2);	

		if (pointsOverride > 0){
			pointsWorth = pointsOverride;
		}
		// One hit point, so any damage of 1 or more destroys the asteroid.
		hitPoints = 1;

		asteroidMesh.rigidbody.AddTorque(new Vector3 (20,20,20));
	}
	
	public void TakeDamage(int damage){
		hitPoints -= damage;
		if (hitPoints <= 0){
			// A delay of 0 makes FinallyDestroy run on the next Update.
			DestroyMe(0, pointsWorth);
		}
	}

	private void OnCollisionEnter(Collision whatHitMe){
		if (whatHitMe.gameObject.tag == "Player"){
			
			TakeDamage(1);
		}
		if (whatHitMe.gameObject.tag == "Pickup"){
		    // A Pickup collision zeroes the reward, so no popup or score follows. The trigger path
		    // does not zero it.
		    pointsWorth = 0;
		    TakeDamage(1);
		}
	}

	private void OnTriggerEnter(Collider whatHitMe){
		if (whatHitMe.gameObject.tag == "Player"){
			TakeDamage(1);
		}
		if (whatHitMe.gameObject.tag == "Pickup"){
			TakeDamage(1);
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (startTimer == true){
			customTimer += Time.deltaTime;
			if (customTimer >= timeGoal){
				FinallyDestroy();
			}
		}

		// During a rewind, contacts arrive through OnTriggerEnter instead of OnCollisionEnter.
		if (RewindManager.RewindStarted == true && switchTrigger == false){
			collider.isTrigger = true;
			switchTrigger = true;
		}
		if (RewindManager.RewindStarted == false && switchTrigger == true){
			collider.isTrigger = false;
			switchTrigger = false;
		}
	}
	
	public void DestroyMe(float timeLeft, int points){

		// The goal is relative to the running timer. For example, a timer of 3.0 and timeLeft 0.5
		// give a goal of 3.5.
		timeGoal = customTimer + timeLeft;
		startTimer = true;
		pointsAdded = points;
	}
	
	private void FinallyDestroy(){
		IncreaseScore(pointsAdded);
		
		Achievements.SP.rocksHitPlusOne();
		
		debris = Instantiate(asteroidDebris, transform.position, Quaternion.identity) as GameObject;
		BreakoutGame.SP.ShakeCamera(0.15f);
		// The object is deactivated, not destroyed.
		this.gameObject.SetActive(false);
	}
	
	private void IncreaseScore (int points){

		// Zero points, as after a Pickup collision, skip both the popup and the score change.
		if (points != 0){
			pointsPopUp = Instantiate(pointsText, new Vector3(transform.position.x, 0f, transform.position.z), Camera.main.transform.rotation) as GameObject;
			pointsPopUp.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
			textMesh = pointsPopUp.transform.GetComponent<tk2dTextMesh>();
			textMesh.text = "+" + points.ToString();
			textMesh.Commit();
			
			pointsPopUp.GetComponent<PointsPopUp>().ScoreGradient(5);
			
			BreakoutGame.SP.ChangeScore(points);
		}
	}
	
	public void DontCollideWithLevel(){
		// Expects a "Level Setup" tagged object with Background_Logic and Wall_Top, Wall_Right and
		// Wall_Left children that have colliders.
		levelSetup = GameObject.FindGameObjectWithTag("Level Setup");
		backgroundLogic = levelSetup.transform.FindChild("Background_Logic");
		if (BreakoutGame.SP.notAllowedOutside == true){
			Physics.IgnoreCollision(backgroundLogic.transform.collider, collider);
			
			wallTop = levelSetup.transform.FindChild("Wall_Top");
			Physics.IgnoreCollision(wallTop.transform.collider, collider);
			
			wallRight = levelSetup.transform.FindChild("Wall_Right");
			Physics.IgnoreCollision(wallRight.transform.collider, collider);
			
			wallLeft = levelSetup.transform.FindChild("Wall_Left");
			Physics.IgnoreCollision(wallLeft.transform.collider, collider);
		}
	}
}
