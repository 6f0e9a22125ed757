/*
 * Draws rewind availability as a pie clock made of two light and two dark halves, rotating and
 * reordering them each frame from BreakoutGame.SP.rewindPoint while allowed; DisableButton
 * switches the collider, sprite alpha, pie renderers and that flag together.
 */
using UnityEngine;

public class RewindTimeButton : MonoBehaviour {

	public Transform overlay;
	public Transform pieLight01;
	public Transform pieLight02;
	public Transform pieDark01;
	public Transform pieDark02;
	Vector3 pieOpen;
	Vector3 pieHalf;
	private bool allowed;
	private tk2dSprite rewindTimeSprite;
	private tk2dSprite overlaySprite;
	// Use this for initialization
	void Awake () {
		pieOpen = new Vector3 (0f, 0f, 180f);
		pieHalf = new Vector3 (0f, 0f, 90f);
		
		// Higher render queues draw later, so the overlay at 21010 sits above the pie pieces,
		// which use 21004 to 21006.
		overlay.renderer.material.renderQueue = 21010;
		
		pieLight01.renderer.material.renderQueue = 21004;
		pieLight02.renderer.material.renderQueue = 21004;
		
		pieDark01.renderer.material.renderQueue = 21005;
		pieDark02.renderer.material.renderQueue = 21005;
		
		rewindTimeSprite = GetComponent<tk2dSprite>();
		overlaySprite = overlay.GetComponent<tk2dSprite>();
	}
	
	public void DisableButton(bool disable) {
		if (gameObject.activeSelf) { // Specifically in case a level is beaten before it has a chance to Invoke. This would be a problem in test mode at least if not elsewhere.
			if (disable) {
				collider.enabled = false;
				overlaySprite.color = rewindTimeSprite.color = new Color(1f, 1f, 1f, 0.2f);
				pieLight01.renderer.enabled = pieLight02.renderer.enabled  = pieDark01.renderer.enabled  = pieDark02.renderer.enabled = false;
				allowed = false;
			} else {
				collider.enabled = true;
				overlaySprite.color = rewindTimeSprite.color = new Color(1f, 1f, 1f, 1f);
				pieLight01.renderer.enabled = pieLight02.renderer.enabled  = pieDark01.renderer.enabled  = pieDark02.renderer.enabled = true;
				allowed = true;
			}
		}
	}
	
	public void PieClock(float pieAmount) {
		// Below half the dark halves draw on top of the light ones; from half on the light halves
		// go on top.
		if (pieAmount < 0.5f) {
			pieDark01.renderer.material.renderQueue = 21006;
			pieDark02.renderer.material.renderQueue = 21006;
			pieLight02.renderer.material.renderQueue = 21005;
			pieLight01.renderer.material.renderQueue = 21005;
		} else {
			pieDark01.renderer.material.renderQueue = 21004;
			pieDark02.renderer.material.renderQueue = 21004;
			pieLight02.renderer.material.renderQueue = 21006;
			pieLight01.renderer.material.renderQueue = 21006;
		}
		// Vector3.Lerp clamps t to 0..1. Example: 0.25 turns pieDark02 to 90 degrees and
		// pieLight01 stays at 0; 0.75 turns pieDark02 to 180 and pieLight01 to 90.
		pieDark02.localRotation = Quaternion.Euler(Vector3.Lerp(Vector3.zero, pieOpen, pieAmount*2));
		pieLight01.localRotation = Quaternion.Euler(Vector3.Lerp(Vector3.zero, pieOpen, (pieAmount*2)-1)); // minus 1
	}
	
	// Update is called once per frame
	void Update () {
		if (allowed)
		PieClock(BreakoutGame.SP.rewindPoint);
	}
}
