using UnityEngine;

/// <summary>
/// Spins about local Y at rotationSpeed degrees per second.
/// </summary>
public class RotateAround : MonoBehaviour {
	public float rotationSpeed;
	private	Transform rTransform;
	// Use this for initialization
	void Awake () {
		rTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		rTransform.Rotate(0, rotationSpeed * Time.deltaTime, 0, Space.Self);
	}
}
