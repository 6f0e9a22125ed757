/*
 * Runs a one-hit bonus brick worth 1000 as Gold or 500 as Silver, with the matching material set
 * in Start. A Player hit is reported to BreakoutGame and drops hitPoints from 1 to 0, which arms a
 * zero-delay countdown. Update then calls FinallyDestroy, which shows an enlarged score popup
 * tinted by type, adds the points and removes the object.
 */
using UnityEngine;

public class BlockStatic1 : MonoBehaviour {


	public Material gold;
	public Material silver;

	private Material currentMaterial;

	private Transform brickletMesh;
	private Transform backgroundLogic;
	private GameObject levelSetup;
	private Transform wallTop;

	private int hitPoints;
	private int pointsWorth;

	private int typeNum;

	public enum BlockType {
		Gold,
		Silver
	};
	
	public BlockType type;
	public GameObject pointsText;

	private float customTimer;
	private float timeGoal;
	private int pointsAdded;
	private bool startTimer;

	private GameObject pointsPopUp;
	private tk2dTextMesh textMesh;
	
	void Awake() {
		//just assigns these variables as soon as the level loads. They have the same value no matter where level is placed.
		startTimer = false;
		brickletMesh = transform.FindChild ("BrickletMesh");
	}
	
	// Use this for initialization
	void Start ()
	{
		
		customTimer = 0f;
		timeGoal = 200f;
		pointsAdded = 0;
		// This 100 is overwritten by either type below, since BlockType has only Gold and Silver.
		pointsWorth = 100;
		
		DontCollideWithLevel ();
		
		if (type == BlockType.Gold) 
		{
			currentMaterial = gold;
			pointsWorth = 1000;
			brickletMesh.transform.renderer.material = currentMaterial;
		}
		
		
		if (type == BlockType.Silver) 
		{
			currentMaterial = silver;
			pointsWorth = 500;
			brickletMesh.transform.renderer.material = currentMaterial;
		}
		
		
		// Set after the type checks, so every such brick breaks on its first Player hit.
		hitPoints = 1;
		
	}
	

	
	public void TakeDamage(int damage) {
		//this decreases the hitpoint variable by the damage amount
		hitPoints = hitPoints - damage;
		if (hitPoints <= 0)
		{
			DestroyMe(0f, pointsWorth);
		}
	}
	
	void OnCollisionEnter(Collision whatHitMe) {
		//if the colliding object has a rigidbody (only puck does atm) then trigger the next function
		if (whatHitMe.gameObject.tag == "Player") {
			BreakoutGame.SP.HitBlock();
			TakeDamage(1);

		}
		if (whatHitMe.gameObject.tag == "Pickup") {
			
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if (startTimer) {
			
			customTimer += Time.deltaTime;
			
			if (customTimer >= timeGoal)
			{
				FinallyDestroy ();
			}
		}
	}
	
	/// <summary>
	/// timeGoal is relative to the seconds already counted, so a delay of 0 ends the countdown on
	/// the next frame.
	/// </summary>
	public void DestroyMe(float timeLeft, int points) {
		timeGoal = customTimer + timeLeft;
		startTimer = true;
		pointsAdded = points;
	}
	
	void FinallyDestroy() {
		IncreaseScore (pointsAdded);
		
		Destroy (gameObject);
	}
	
	void IncreaseScore(int points) {
		if (points != 0) {
			pointsPopUp = Instantiate (pointsText, new Vector3(transform.position.x, 0.0f, transform.position.z), Camera.main.transform.rotation) as GameObject;
			pointsPopUp.transform.localScale = new Vector3(1.5f,1.5f,1.5f);

			textMesh = pointsPopUp.transform.GetComponent<tk2dTextMesh>();
			textMesh.text = "+" + points.ToString ();

			// Gold passes 1 and Silver 2 to the popup's PointsPopUp component, so the pointsText
			// prefab must carry that component.
			if (type == BlockType.Gold) {
				pointsPopUp.GetComponent<PointsPopUp>().ScoreGradient(1);
			}

			if (type == BlockType.Silver) {
				pointsPopUp.GetComponent<PointsPopUp>().ScoreGradient(2);
			}

			textMesh.Commit ();
			BreakoutGame.SP.ChangeScore (points);
		}
	}
	
	public void DontCollideWithLevel() {
		
		levelSetup = GameObject.FindGameObjectWithTag ("Level Setup");
		backgroundLogic = levelSetup.transform.FindChild ("Background_Logic");
		Physics.IgnoreCollision (backgroundLogic.transform.collider, collider);

		// Background_Logic is always ignored, but Wall_Top only while
		// BreakoutGame.SP.notAllowedOutside is true; otherwise the brick still collides with the
		// top wall.
		if (BreakoutGame.SP.notAllowedOutside) {
			wallTop = levelSetup.transform.FindChild ("Wall_Top");
			Physics.IgnoreCollision (wallTop.transform.collider, collider);
		}
	}
}
