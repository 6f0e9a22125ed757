using UnityEngine;

public class Edface : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		//Left side check
		if (transform.position.x > Edgefinder.SP.leftEdge.position.x + 1.5f) {
			// Only x is clamped, to at most 1.5 units right of the left wall; y and z stay.
			transform.position = new Vector3(Edgefinder.SP.leftEdge.position.x + 1.5f, transform.position.y, transform.position.z);
		}
	}
}
