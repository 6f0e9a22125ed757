using UnityEngine;

/// <summary>
/// Drives a talking mouth by looping open and close tweens with random timing.
/// </summary>
public class MouthTalking : MonoBehaviour {
	private float openAmount;
	private float xScale;

	// Use this for initialization
	void Start () {
		mouthOpen ();
	}

	void mouthOpen () {
		float duration = Random.Range (0.09f, 0.2f);
		openAmount = Random.Range (0.3f, 0.5f);
		// Each open picks a new width and height, so no two mouth movements look the same.
		xScale = Random.Range (0.7f, 1.4f);
		iTween.ValueTo (gameObject, iTween.Hash("from", 0.15f, "to", openAmount, "onupdate", "ScaleChange", "time", duration, "easetype", "easeInOutQuad", "onComplete", "mouthClose"));
	}

	void mouthClose () {
		float duration = Random.Range (0.05f, 0.1f);
		// The close tween calls mouthOpen on finishing, so the loop runs until the object or its
		// tweens are removed.
		iTween.ValueTo (gameObject, iTween.Hash("from", openAmount, "to", 0.15f, "onupdate", "ScaleChange", "time", duration, "easetype", "easeInOutQuad", "onComplete", "mouthOpen"));
	}

	void ScaleChange (float scaleFloat) {
		transform.localScale = new Vector3 (xScale, scaleFloat, 1);
	}

	//This is for when a new Brick is instantiated mid level - to match the different currentMaterial applied to block parent
	void SetMaterial () {
		// Requires a Block on the parent.
		renderer.material = transform.parent.GetComponent<Block> ().currentMaterial;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
