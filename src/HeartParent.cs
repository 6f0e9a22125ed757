/*
 * Shows remaining lives as a row of heart objects under this transform. SpawnHearts builds the
 * row. RemoveAHeart punches and destroys the last heart, stops the paddle at zero hearts, and
 * enlarges the new last heart.
 */
using UnityEngine;

public class HeartParent : MonoBehaviour {

	public Transform heartPrefab;
	public int heartAmount;
	public Transform[] heartObjs;

	void Awake () {
		// Fixed capacity of 10, so heartsNum above 10 throws IndexOutOfRangeException in
		// SpawnHearts.
		heartObjs = new Transform[10];
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void RemoveAHeart(){
	    if (heartAmount > 0){
		    iTween.PunchScale(heartObjs[heartAmount-1].gameObject, new Vector3(1f,1f,1f), 1f);
		Destroy(heartObjs[heartAmount-1].gameObject, 0.2f);
		    heartAmount = heartAmount - 1;
	    }
	    // Also reached when heartAmount was already 0, so the paddle stays disabled.
	    if (heartAmount <= 0){
		BreakoutGame.SP.paddleAllowed = false;
	    }
	    HighlightLastHeart();
	}
	
	public void SpawnHearts(int heartsNum){
	    heartAmount = heartsNum;
	    
	    for (int i = 0; i < heartAmount; i++){
		heartObjs[i] = Instantiate(heartPrefab, Vector3.zero, Quaternion.Euler(90f, 0f, 0f)) as Transform;
		heartObjs[i].renderer.material.renderQueue = 12000;
		heartObjs[i].parent = gameObject.transform;
		// Each heart is offset 4 units further along x than the previous one.
		heartObjs[i].transform.position = heartObjs[i].transform.position + new Vector3(4*i,0,0);
		
		iTween.PunchScale(heartObjs[i].gameObject, new Vector3(0.6f,0.6f,0.6f), 1f);
	    }
	    
	    // x = (1 - n) * 3. For example, 3 hearts give x = -6.
	    transform.position = new Vector3((1-heartAmount) * 3, 10, 8.5f);
	}
	
	public void HighlightLastHeart(){
	    if (heartAmount > 0){
		heartObjs[heartAmount-1].transform.localScale = new Vector3 (1.3f,1.3f,1.3f);
	    }
	}
}
