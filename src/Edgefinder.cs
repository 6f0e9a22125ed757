/*
 * Measures the camera's visible area at this object's depth and places the four walls and the
 * player base just outside it. Awake fills the border points, corner points and layout values that
 * other scripts read through SP; for example, EndScreen places its exit button at bottomRight, so
 * those readers need Awake to have run first. Start then sets lowResSettings from the measured
 * width. PuzzleMode and ArcadeMode switch the wall colliders and BreakoutGame's notAllowedOutside
 * flag together.
 */
using UnityEngine;

public class Edgefinder : MonoBehaviour {
	
	public static Edgefinder SP;
	
	public GameObject backgroundLogic;
	
	float dist;
	
	public Vector3 topBorder, bottomBorder, rightBorder, leftBorder, topLeft, topRight, bottomLeft, bottomRight;
	
	public Transform topEdge, bottomEdge, leftEdge, rightEdge, playerBase, backgroundVisible, planetSlice;

	public Vector3 planetSliceHome;
	
	public float extraPadding, extraYdepth, extraXdepth, screenWidth, screenHeight;
	
	public bool  lowResSettings; //Means low resolution
	
	public float scaleFactor;
	
	public bool iphoneDimensions;
	
	// Use this for initialization
	void Awake () {
		SP = this;
	
		scaleFactor = 1;
		extraYdepth = 0f;
		extraXdepth = 0f;
		
	
		// The viewport z is a distance from the camera, so the vertical gap between camera and
		// object serves as the depth for every sampled point.
		dist = -(transform.position - Camera.main.transform.position).y;

			topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.5f,1,dist*1));
			bottomBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.5f,0,dist*1));
			leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0f,0.5f,dist*1));
			rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1,0.5f,dist*1));
		topLeft = Camera.main.ViewportToWorldPoint(new Vector3(0,1,dist*1));
		topRight = Camera.main.ViewportToWorldPoint(new Vector3(1,1,dist*1));
		bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0,0,dist*1));
		bottomRight = Camera.main.ViewportToWorldPoint(new Vector3(1,0,dist*1));

		
		// Each wall is pushed out by half its local z scale so its inner face sits on the screen
		// edge. The left and right walls also use their z scale, applied along x.
		topEdge.transform.position = new Vector3(topBorder.x,0,topBorder.z+topEdge.localScale.z/2);
		
		bottomEdge.transform.position = new Vector3(bottomBorder.x,0,bottomBorder.z-bottomEdge.localScale.z/2);
		leftEdge.transform.position = new Vector3(leftBorder.x-leftEdge.localScale.z/2,0,leftBorder.z);
		rightEdge.transform.position = new Vector3(rightBorder.x+rightEdge.localScale.z/2,0,rightBorder.z);
								
		playerBase.transform.position = new Vector3(bottomBorder.x,0,bottomBorder.z-playerBase.localScale.z/2);

	//determine screenWidth
		screenWidth = -(topLeft.x - topRight.x);
		screenHeight = -(bottomLeft.z - topLeft.z);
		Debug.Log ("ScreenWidth = "+screenWidth +". ScreenHeight = "+screenHeight);

		// Ratio example in world units: a height of 30 over a width of 40 gives 0.75, which is
		// above 0.7, so padding is 0.5. A height of 22.5 over 40 gives 0.5625, so padding is 1.3
		// and iphoneDimensions is true.
		float heightToWidth = screenHeight/screenWidth;


		planetSliceHome = planetSlice.transform.position;

		if (heightToWidth > 0.7f) {
			extraPadding = 0.5f;
			extraYdepth = 24f;
			Debug.Log ("Screen ration is > 0.7");
			iphoneDimensions = false;
		} else {
			extraPadding = 1.3f;
			extraYdepth = 24f;
			Debug.Log ("Screen ration is <= 0.7");
			iphoneDimensions = true;
		}
	}

	void Start() {
		// screenWidth is the world-unit width measured in Awake, not a pixel count.
		if (screenWidth < 900) { //Based on approximate width of iphone 5
			lowResSettings = true;

		} else {
			lowResSettings = false;
		}

		Debug.Log ("Screen width = "+screenWidth + ". Setting lowResSettings to "+lowResSettings);
	}

	public void PuzzleMode() { //Disable walls, things can escape the level
		topEdge.GetComponent<BoxCollider>().enabled = false;
		bottomEdge.GetComponent<BoxCollider>().enabled = false;
		leftEdge.GetComponent<BoxCollider>().enabled = false;
		rightEdge.GetComponent<BoxCollider>().enabled = false;
		BreakoutGame.SP.notAllowedOutside = false;
	}

	public void ArcadeMode() { //Enable walls, nothing can escape the level
		topEdge.GetComponent<BoxCollider>().enabled = true;
		bottomEdge.GetComponent<BoxCollider>().enabled = true;
		leftEdge.GetComponent<BoxCollider>().enabled = true;
		rightEdge.GetComponent<BoxCollider>().enabled = true;
		BreakoutGame.SP.notAllowedOutside = true;
	}

}
