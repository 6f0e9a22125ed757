using UnityEngine;

public class LockYandRotation : MonoBehaviour {
	
	Quaternion startRotation;
	
	Transform rTransform;
	
	void Awake () {
		rTransform = transform;
	}
	
	// Use this for initialization
	void Start () {
		startRotation = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		// Rotation is restored to the Start value every frame; position is never touched.
		rTransform.rotation = startRotation;
	}
}
