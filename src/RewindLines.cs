using UnityEngine;

/// <summary>
/// Scrolls two line textures in opposite directions every frame.
/// </summary>
public class RewindLines : MonoBehaviour {
	
	public GameObject rewindLine01;
	public GameObject rewindLine02;
	
	float offset;
	// Use this for initialization
	void Start () {
		offset = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// The step is per frame, not per second, so speed follows frame rate.
		offset += 0.1f;
		rewindLine01.renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
		rewindLine02.renderer.material.SetTextureOffset("_MainTex", new Vector2(-offset, 0));
	}
}
