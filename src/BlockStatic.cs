/*
 * Runs one breakable brick. At start it picks a random mesh and either a random colour or a fixed
 * gold, silver or static material by type, and stops the brick colliding with two level objects.
 * Hits from the object tagged Player are reported to BreakoutGame and lower hitPoints. Fire, or
 * hitPoints running out, goes through DestroyMe, which only arms a countdown. Update advances that
 * countdown, and FinallyDestroy then shows the score popup, spawns a broken copy in the brick's
 * material and removes the object.
 */
using UnityEngine;

public class BlockStatic : MonoBehaviour
{

	public Material matRed;
	public Material matYellow;
	public Material matGreen;
	public Material matBlue;
	public Material matAqua;
	public Material matDarkblue;
	public Material matPurple;
	public Material matPink;
	public Material matOrange;

	public Material gold;
	public Material silver;
	public Material static1;
	private Material currentMaterial;

	public Material matFire;
	public Material matIce;

	public GameObject brickBroken;

	public Mesh brick01;
	public Mesh brick02;
	public Mesh brick03;
	public Mesh brick04;

	private Transform brickletMesh;
	private Transform backgroundLogic;
	private GameObject levelSetup;
	private Transform wallTop;

	/// <summary>
	/// Set only by SwitchBlockType, OnFire and OnIce. A brick whose SwitchBlockType never ran
	/// starts at 0, so its first hit gives -1 and already schedules destruction.
	/// </summary>
	private int hitPoints;
	private int pointsWorth;

	private int typeNum;

	public enum BlockStatus {
		Normal,
		OnFire,
		OnIce
	};

	public BlockStatus status;

	public enum BlockType {
		Standard_1hit,
		Strong_2hits,
		SuperStrong_3hits,
		Gold,
		Silver,
		Static1
	};

	public BlockType type;
	public GameObject pointsText;

	/// <summary>
	/// customTimer counts seconds once the countdown is armed, and timeGoal is the second at which
	/// FinallyDestroy runs. The 200 set in Start has no effect until startTimer is set.
	/// </summary>
	private float customTimer;
	private float timeGoal;
	private int pointsAdded;
	private bool startTimer;

	void Awake() {
		//just assigns these variables as soon as the level loads. They have the same value no matter where level is placed.
		startTimer = false;
		// Fetched in Awake so Start, RandomColour, OnFire and OnIce all find the child that
		// carries the visible mesh and renderer.
		brickletMesh = transform.FindChild ("BrickletMesh");
	}

	// Use this for initialization
	void Start ()
	{

		customTimer = 0f;
		timeGoal = 200f;
		pointsAdded = 0;
		// A SwitchBlockType call made before Start keeps its 200 or 300; otherwise a brick is worth 100.
		if (pointsWorth == 0) { pointsWorth = 100; }

		DontCollideWithLevel ();

		//selects one of 4 brick meshes at random
		int meshChoice = Random.Range (1, 5);
		switch (meshChoice)
		{
		case(1): brickletMesh.GetComponent<MeshFilter>().mesh = brick01;
			break;
		case(2): brickletMesh.GetComponent<MeshFilter>().mesh = brick02;
			break;
		case(3): brickletMesh.GetComponent<MeshFilter>().mesh = brick03;
			break;
		case(4): brickletMesh.GetComponent<MeshFilter>().mesh = brick04;
			break;
		}

		// Only the three hit-count types get a random colour; Gold, Silver and Static1 get their
		// fixed material below.
		if (type == BlockType.Standard_1hit || type == BlockType.Strong_2hits || type == BlockType.SuperStrong_3hits) {
			RandomColour ();
		}

		if (type == BlockType.Gold) 
			{
				currentMaterial = gold;
				brickletMesh.transform.renderer.material = currentMaterial;
		}

		if (type == BlockType.Silver) 
		{
			currentMaterial = silver;
			brickletMesh.transform.renderer.material = currentMaterial;
		}

		if (type == BlockType.Static1) 
		{
			currentMaterial = static1;
			brickletMesh.transform.renderer.material = currentMaterial;
		}
		
	}


	/// <summary>
	/// Size is set here, not in Start: 1 gives a scale of 0.8, 2 gives 1.3 and 3 gives 2 on every
	/// axis. Any other number gives the 1-hit values and leaves the scale unchanged.
	/// </summary>
	public void SwitchBlockType(int typeNum) {

	switch(typeNum) {
	
		case(1): type = BlockType.Standard_1hit;
		hitPoints = 1;
		transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
		pointsWorth = 100;
		break;
		
		case(2): type = BlockType.Strong_2hits;
		hitPoints = 2;
		pointsWorth = 200;
		transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
		break;
		
		case(3): type = BlockType.SuperStrong_3hits;
		hitPoints = 3;
		pointsWorth = 300;
		transform.localScale = new Vector3 (2f, 2f, 2f);
		break;
		
		default: type = BlockType.Standard_1hit;
		hitPoints = 1;
		pointsWorth = 100;
		break;
		}
}
	private void RandomColour()
	{
		//Assigns a random colour to the brick
		int i = Random.Range(1,10);
		switch (i)
		{
		case(1): currentMaterial = matBlue;
			break;
		case(2): currentMaterial = matRed;
			break;
		case(3): currentMaterial = matOrange;
			break;
		case(4): currentMaterial = matPink;
			break;
		case(5): currentMaterial = matPurple;
			break;
		case(6): currentMaterial = matDarkblue;
			break;
		case(7): currentMaterial = matAqua;
			break;
		case(8): currentMaterial = matGreen;
			break;
		case(9): currentMaterial = matYellow;
			break;
		default: currentMaterial = matBlue;
			break;
		}
		brickletMesh.transform.renderer.material = currentMaterial;
	}

	/// <summary>
	/// Burning makes the brick fall to any single hit and schedules it to break on its own after 4
	/// seconds for double points, e.g. 400 for a 200-point brick.
	/// </summary>
	public void OnFire() {
		status = BlockStatus.OnFire;
		hitPoints = 1;
		Debug.Log ("I'm on FIRE AAHHHHH!");
		brickletMesh.transform.renderer.material = matFire;
		DestroyMe(4f, pointsWorth*2);
	}

	/// <summary>
	/// Freezing makes the brick fall to one hit and has EnemyBehaviourStandard01 on the same object
	/// halt for 7 seconds with a shake amount of 0, so there is no visible shake. The object must
	/// carry that component.
	/// </summary>
	public void OnIce() {
		status = BlockStatus.OnIce;
		hitPoints = 1;
		Debug.Log ("I'm FREEEZING");
		brickletMesh.transform.renderer.material = matIce;
		transform.GetComponent<EnemyBehaviourStandard01>().iTweenStop(7f,0);
	}

	/// <summary>
	/// With 2 hitPoints, the first hit leaves 1 and the second reaches 0 and schedules destruction
	/// with zero delay, so the brick goes on the next Update.
	/// </summary>
	public void TakeDamage(int damage) {
		hitPoints = hitPoints - damage;
			if (hitPoints <= 0)
			{
			DestroyMe(0f, pointsWorth);
			}
	}

	void OnCollisionEnter(Collision whatHitMe) {
		//if the colliding object has a rigidbody (only puck does atm) then trigger the next function
		if (whatHitMe.gameObject.tag == "Player") {
			// The game is told about every Player hit, including the one that breaks the brick.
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
	/// Only arms the countdown. A later call replaces both the deadline and the points, so a hit on
	/// a burning brick (hitPoints 1) moves its end to the next frame with single rather than double
	/// points.
	/// </summary>
	public void DestroyMe(float timeLeft, int points) {
		timeGoal = customTimer + timeLeft;
		startTimer = true;
		pointsAdded = points;
	}

	void FinallyDestroy() {
		IncreaseScore (pointsAdded);

		// The broken copy appears at the mesh child's position and rotation and takes its current
		// material, fire or ice included. Its scale is taken from the parent's scale, e.g. 1.3
		// becomes 2.6.
		Vector3 brickPosition = transform.FindChild("BrickletMesh").transform.position;
		Quaternion brickRotation = transform.FindChild("BrickletMesh").transform.rotation;
		Vector3 brickScale = transform.localScale;
		GameObject clonedBroken = Instantiate (brickBroken, brickPosition, brickRotation) as GameObject;
		clonedBroken.renderer.material = brickletMesh.transform.renderer.material;
		clonedBroken.transform.localScale = brickScale * 2f; //default amount for blockType2

		Destroy (gameObject);
	}

	void IncreaseScore(int points) {
		// Zero points means no popup and no score change.
		if (points != 0) {
			// The popup sits at the brick's x and z with y at 0 and shares the camera's rotation.
			// Commit is needed after setting the text so the tk2dTextMesh rebuilds.
			GameObject currentPoints = Instantiate (pointsText, new Vector3(transform.position.x, 0.0f, transform.position.z), Camera.main.transform.rotation) as GameObject;
			tk2dTextMesh theText = currentPoints.transform.GetComponent<tk2dTextMesh>();
			theText.text = "+" + points.ToString ();
			theText.Commit ();
			BreakoutGame.SP.ChangeScore (points);
		}
	}

	/// <summary>
	/// Needs an object tagged Level Setup whose children Background_Logic and Wall_Top each carry a
	/// collider.
	/// </summary>
	public void DontCollideWithLevel() {

				levelSetup = GameObject.FindGameObjectWithTag ("Level Setup");
				backgroundLogic = levelSetup.transform.FindChild ("Background_Logic");
				wallTop = levelSetup.transform.FindChild ("Wall_Top");
				Physics.IgnoreCollision (backgroundLogic.transform.collider, collider);
				Physics.IgnoreCollision (wallTop.transform.collider, collider);
	}
}
