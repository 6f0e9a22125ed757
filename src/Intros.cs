/*
 * Runs the opening sequence, in which this object glides from a fixed start point to the origin
 * over 15 seconds. Start sets the three texts and the play button to zero alpha, then launches the
 * move, a 10-second coroutine that turns on the per-frame fade, and a light scale-down after 5
 * seconds. When the move completes, FinishIntro waits another 2.8 seconds. ReallyFinishIntro then
 * clears the puzzle intro flag, builds level 1 and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class Intros : MonoBehaviour {
	
	public GameObject playButtonPrefab;
	public GameObject introText1;
	public GameObject introText2;
	public GameObject introText3;
	public GameObject ballSprite;
	public GameObject createdLight;
	
	bool startFadeIn;
	bool startFadeIn2;
	bool startFadeIn3;
	
	float opacityChange;
	
	private tk2dTextMesh introText1Font;
	private tk2dTextMesh introText2Font;
	private tk2dTextMesh introText3Font;
	private tk2dSprite playButtonPrefabSprite;
	
	
	// Use this for initialization
	void Start () {
		Invoke("ScaleCreatedLight", 5f);
		
		Camera.main.nearClipPlane = 0.1f;
		
		// Render queue 10000 draws these after ordinary geometry, so the intro renders on top.
		ballSprite.renderer.material.renderQueue = 10000;
		playButtonPrefab.renderer.material.renderQueue = 10000;
		introText3.renderer.material.renderQueue = 10000;
		introText2.renderer.material.renderQueue = 10000;
		introText1.renderer.material.renderQueue = 10000;
		playButtonPrefab.renderer.material.renderQueue = 10000;
		
		introText1Font = introText1.GetComponent<tk2dTextMesh>();
		introText2Font = introText2.GetComponent<tk2dTextMesh>();
		introText3Font = introText3.GetComponent<tk2dTextMesh>();
		playButtonPrefabSprite = playButtonPrefab.GetComponent<tk2dSprite>();
		
		introText3Font.color = new Color(1f,1f,1f,0);
		introText2Font.color = new Color(1f,1f,1f,0);
		introText1Font.color = new Color(1f,1f,1f,0);
		playButtonPrefabSprite.color = new Color(1f,1f,1f,0);
		// Text meshes only rebuild on Commit, so the zero alpha takes effect here.
		introText1Font.Commit();
		introText2Font.Commit();
		introText3Font.Commit();
		
		startFadeIn = false;
		opacityChange = 0f;
		
		transform.position = new Vector3(16.265f,73.97f,-0.7f);
		iTween.MoveTo(gameObject, iTween.Hash("position", Vector3.zero, "time", 15, "easetype", "easeInOutQuad", "onComplete", "FinishIntro"));
		
		StartCoroutine("TextFadeIn");
		
	}
	
	void Update () {
		
		if (startFadeIn == true) {
			opacityChange += 0.30f*Time.deltaTime;
			introText1Font.color = new Color(1f,1f,1f,opacityChange);
			introText2Font.color = new Color(1f,1f,0.33f,opacityChange-0.60f);
			introText3Font.color = new Color(0.95f,0.84f,0.3f,opacityChange-1.00f);
			introText1Font.Commit();
			introText2Font.Commit();
			introText3Font.Commit();
			
		}
		
	}
	
	void ScaleCreatedLight () {
		iTween.ScaleTo(createdLight, iTween.Hash("scale",  new Vector3(0.25f, 0.25f, 0.25f), "time", 2f, "easetype", "linear", "onCompleteTarget", gameObject, "onComplete", "PunchIt"));
	}
	
	IEnumerator TextFadeIn () {
		yield return new WaitForSeconds(10f);
		startFadeIn = true;
	}
	
	void FinishIntro () {
		Invoke("ReallyFinishIntro", 2.8f);
	}
	
	void ReallyFinishIntro () {
		BreakoutGame.SP.puzzles.runIntro = false;
		BreakoutGame.SP.puzzles.CreateLevel(1);
		Destroy(gameObject);
	}

}
