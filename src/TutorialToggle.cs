/*
 * Spins a semi-transparent hand sprite on its Z axis, mirroring it and reversing the spin each
 * elapsed second, then fades it out and deactivates it once killFade is set, either by the
 * 9999-second timer or by FadeOutKill.
 */
using UnityEngine;

public class TutorialToggle : MonoBehaviour {
	public float stayTime;
	private float customTimer;
	private int flipCheck;
	private int rotateSpeed;
	
	private tk2dSprite handSprite;
	private bool killFade;
	
	// Use this for initialization
	void Start () {
		flipCheck = 1;
		killFade = false;
		rotateSpeed = -200;
		
		if(stayTime == 0){
			stayTime = 4;
		}
		
		stayTime = 9999;
		gameObject.tag = "Untagged"; //assigned in code so can't use the tag as a reference.

		renderer.material.renderQueue = 10000;
		handSprite = this.transform.GetComponent<tk2dSprite>();
		handSprite.color = new Color(1,1,1,0.6f);
		
		

	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(0.0f, 0.0f, rotateSpeed * Time.deltaTime,Space.Self);
		
		customTimer += Time.deltaTime;
		
		// flipCheck starts at 1 and rises after each flip, so flips happen as the timer passes 1,
		// 2, 3… seconds; the y-scale negation plus 180° turn mirrors the sprite, and rotateSpeed
		// alternates between -200 and 200 degrees per second.
		if(customTimer > flipCheck){
			transform.localScale = new Vector3(transform.localScale.x, -transform.localScale.y, transform.localScale.z);
			transform.localRotation *= Quaternion.Euler(0.0f, 0.0f, 180.0f);
			rotateSpeed = -rotateSpeed;
			flipCheck++;
		}
		
		if(customTimer >= stayTime){
			
			killFade = true;
			
			
		}
		
		if(killFade){
			// Alpha drops 0.03 per frame, so from 0.6 it reaches zero after about 20 frames.
			handSprite.color = new Color(1,1,1,handSprite.color.a - 0.03f);
			if(handSprite.color.a <= 0){
				this.gameObject.SetActive(false);
			}
		}
	}
	
	
	
	public void FadeOutKill(){
		iTween.Stop(this.gameObject);
		killFade = true;
	}
}
