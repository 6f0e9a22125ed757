using UnityEngine;

/// <summary>
/// Shows the hit count against its limit.
/// </summary>
public class HitCountText : MonoBehaviour {

	tk2dTextMesh textMesh;

	private int scoreText;

	int hitLimit;
	int totalHits;

	void Awake () {
		textMesh = gameObject.GetComponent<tk2dTextMesh>();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ChangeHits(int hits, int hitLimit){
		// For 3 hits of 10 this reads "HITS: 3 / 10".
		textMesh.text = "HITS: " + hits.ToString() + " / " + hitLimit.ToString();
		textMesh.Commit();
	}
}
