/*
 * Gold-or-silver mineral asteroid with a pulsing glow. Awake spins the mesh and finds the "glow"
 * child. Start adds a shadow and a grey backing if needed, pulls the glow toward the camera,
 * starts its pulse loop, sets material, glow colour and points by type, and makes the asteroid
 * ignore the level walls when notAllowedOutside is set. As in the plain asteroid, a Player or
 * Pickup hit arms a deferred destroy that Update completes. The payout adds a typed score popup
 * and an extra gold debris object. Rewinds switch the collider to a trigger.
 */
using UnityEngine;

public class asteroid_minerals : MonoBehaviour {

	public Material gold;
	public Material silver;

	public GameObject glowSpriteObj;
	private tk2dSprite glowSprite;
	/// <summary>
	/// Glow scale captured before pulsing. ScaleChange multiplies this base, so the pulse never
	/// compounds.
	/// </summary>
	private Vector3 currentGlowSize;
	private Material currentMaterial;

	public bool manualShadowCaster;
	private GameObject shadow;

	public Transform asteroidMesh;
	
	private Transform backgroundLogic;
	private GameObject levelSetup;
	
	private Transform wallTop;
	private Transform wallRight;
	private Transform wallLeft;

	private int hitPoints;
	private int pointsWorth;
	private int typeNum;
    
	public enum BlockType { Gold, Silver };
	
	public BlockType type;
	
	public GameObject pointsText;
	private GameObject pointsPopUp;
	private tk2dTextMesh textMesh;

	public GameObject asteroidDebris;
	private GameObject debris;
	private GameObject debrisTreasure;

	private float customTimer;
	private float timeGoal;

	/// <summary>
	/// Points stored by DestroyMe and paid out by FinallyDestroy.
	/// </summary>
	private int pointsAdded;

	private bool startTimer;

	/// <summary>
	/// Tracks whether the collider is currently a rewind trigger, so Update flips it only on a
	/// change.
	/// </summary>
	private bool switchTrigger;

	public GameObject greyBacking;

	// Use this for initialization
	void Awake () {
		startTimer = false;
		
		asteroidMesh.rigidbody.AddTorque(new Vector3 (20,20,20));
		// The child named "glow" replaces any Inspector value, so that child must exist.
		glowSpriteObj = base.transform.FindChild ("glow").gameObject;
	}	
	
	// Use this for initialization
	void Start () {
		
		if (manualShadowCaster == false){
			shadow = Instantiate(BreakoutGame.SP.shadowCaster, transform.position, Quaternion.identity) as GameObject;
			shadow.transform.parent = gameObject.transform;
			shadow.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
		}
		
		// A backing assigned in the Inspector is kept. One is built only when the field is empty.
		if (greyBacking == null){
			float x = GetComponent<BoxCollider>().size.x;
			// The collider's z size feeds the backing's y scale because the -90 degree x rotation
			// lays its local y along the asteroid's z.
			float y = GetComponent<BoxCollider>().size.z;
			greyBacking = Instantiate(BreakoutGame.SP.squareBacking, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity) as GameObject;
			greyBacking.transform.parent = gameObject.transform;
			greyBacking.transform.localRotation = Quaternion.Euler(-90f,0,0);
			greyBacking.transform.localScale = new Vector3(x,y,1f);
			greyBacking.renderer.material.renderQueue = 8009;
		}

		glowSprite = glowSpriteObj.GetComponent<tk2dSprite>();
		// The glow is placed 10% of the way from the asteroid toward the camera.
		glowSpriteObj.transform.position = Vector3.Lerp (transform.position, Camera.main.transform.position, 0.1f);
		currentGlowSize = glowSpriteObj.transform.localScale;
		GlowScale1();
		
		customTimer = 0f;
		timeGoal = 200f;
		pointsAdded = 0;
		pointsWorth = 100;
		
		DontCollideWithLevel();
		
		// The type is set to Gold here, overriding the Inspector value before the checks below.
		type = BlockType.Gold;
		
		if (type == asteroid_minerals.BlockType.Gold){
			glowSprite.color = new Color(0.63f, 0.56f, 0.04f, 1f);
			currentMaterial = gold;
			// These values replace the 100 set just above. Gold pays 1000 and silver 500.
			pointsWorth = 1000;
			asteroidMesh.transform.renderer.material = currentMaterial;
		}
		if (type == asteroid_minerals.BlockType.Silver){
			glowSprite.color = new Color(0.38f, 0.61f, 0.66f, 1f);
			currentMaterial = silver;
			pointsWorth = 500;
			asteroidMesh.transform.renderer.material = currentMaterial;
		}
		hitPoints = 1;
	}
    
	public void ScaleChange(float newScale){
		// For example, a base scale of 2 and newScale 1.1 give 2.2.
		glowSpriteObj.transform.localScale = currentGlowSize * newScale;
	}
	
	void GlowScale1(){
		// GlowScale1 and GlowScale2 name each other as onComplete. The glow swings between 0.9 and
		// 1.1 of its base size, one second each way, and keeps repeating.
		iTween.ValueTo(this.gameObject, iTween.Hash("from",0.9f, "to",1.1f, "onupdate","ScaleChange", "time",1f, "easetype","easeInOutQuad", "onComplete", "GlowScale2"));
	}
	
	void GlowScale2(){
		iTween.ValueTo(this.gameObject, iTween.Hash("from",1.1f, "to",0.9f, "onupdate","ScaleChange", "time",1f, "easetype", "easeInOutQuad", "onComplete", "GlowScale1"));
	}
	
	public void TakeDamage(int damage){
		hitPoints -= damage;
		if (hitPoints <= 0){
			// A delay of 0 lets FinallyDestroy run on the next Update.
			DestroyMe(0, pointsWorth);
		}
	}

	private void OnCollisionEnter(Collision whatHitMe){
		if (whatHitMe.gameObject.tag == "Player"){
		    // Only solid Player collisions report HitBlock. Hits through the trigger path during a
		    // rewind do not.
		    BreakoutGame.SP.HitBlock();
		    TakeDamage(1);
		}

		if (whatHitMe.gameObject.tag == "Pickup"){
		    // A Pickup collision zeroes the reward. The trigger path below does not.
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
		// The gold debris spawns for every mineral asteroid, next to the normal debris.
		debrisTreasure = Instantiate(BreakoutGame.SP.asteroidDebrisGold, transform.position, Quaternion.identity) as GameObject;
		BreakoutGame.SP.ShakeCamera(0.15f);
		// The object is deactivated, not destroyed.
		this.gameObject.SetActive(false);
	}
	
	private void IncreaseScore (int points){
		// Zero points skip both the popup and the score change.
		if (points != 0){
			pointsPopUp = Instantiate(pointsText, new Vector3(transform.position.x, 0f, transform.position.z), Camera.main.transform.rotation) as GameObject;
			pointsPopUp.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
			textMesh = pointsPopUp.transform.GetComponent<tk2dTextMesh>();
			textMesh.text = "+" + points.ToString();
			
			// The popup gradient follows the type: 1 for gold, 2 for silver.
			if (type == BlockType.Gold){
				pointsPopUp.GetComponent<PointsPopUp>().ScoreGradient(1);
			}
			if (type == BlockType.Silver){
				pointsPopUp.GetComponent<PointsPopUp>().ScoreGradient(2);
			}
			
			textMesh.Commit();
			
			BreakoutGame.SP.ChangeScore(points);
		}
	}
	
	public void DontCollideWithLevel(){
		// Expects a "Level Setup" tagged object with Background_Logic and the three named wall
		// children, each with a collider.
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
