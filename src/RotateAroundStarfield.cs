/*
 * Turns the object rotationSpeed degrees about local z every 0.1 seconds, so speed does not depend
 * on frame rate.
 */
using UnityEngine;

public class RotateAroundStarfield : MonoBehaviour {
	public float rotationSpeed;
	private Transform sTransform;
	
	// Use this for initialization
	void Awake () {
		sTransform = transform;
	}
	
	void Start() {
	InvokeRepeating("RotateStars", 0f, 0.1f);
	}

	void RotateStars () {
		sTransform.Rotate(0,0, rotationSpeed);
	}
}
