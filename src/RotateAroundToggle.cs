/*
 * Spins this object about its local Y axis at rotationSpeed degrees per second. ToggleRotation
 * reverses that spin and the linked rotator's spin, flips and turns the icon, and then punches the
 * circle's scale.
 */
using UnityEngine;
using System.Collections;

public class RotateAroundToggle : MonoBehaviour {

	public float rotationSpeed;
	public Transform toggleIcon;
	public Transform iconCircle;
	public bool following;
	public Transform otherRotator;
	public bool opposite;
	Transform thisTransform;

	void Awake() {
		thisTransform = transform;
	}

	void Start() {
		toggleIcon.renderer.material.renderQueue = 10000;
		gameObject.layer = 8;
	}

	void Update () {
		thisTransform.Rotate(0,rotationSpeed *  Time.deltaTime,0, Space.Self);
	}
	
	public void ToggleRotation() {
		// Negating the speed reverses the direction, and a second call restores it.
		rotationSpeed = -rotationSpeed;
		if(otherRotator) {
			otherRotator.GetComponent<RotateAroundToggle>().rotationSpeed = -otherRotator.GetComponent<RotateAroundToggle>().rotationSpeed;
		}
		toggleIcon.localScale = new Vector3(toggleIcon.localScale.x, -toggleIcon.localScale.y, toggleIcon.localScale.z);
		toggleIcon.localRotation = toggleIcon.localRotation * Quaternion.Euler(0,0,90);
		StartCoroutine("PunchScale");
	}
	
	IEnumerator PunchScale() {
		
		// Waits one frame before starting the punch.
		yield return null;
		iTween.PunchScale(iconCircle.gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0.1f), "time", 1.0f));
	}
}
