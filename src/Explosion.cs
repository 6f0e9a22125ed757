/*
 * Plays a reusable explosion effect. BangHere moves the object to a point, resets the sprite's
 * alpha and scale, restarts the fire particles and a punch scale tween, and schedules
 * HideExplosion 0.4 s later. While exploding, Update spins the sprite and fades it. HideExplosion
 * parks the object at z = -100 and turns the particles off, so the same instance can serve the
 * next BangHere call.
 */
using UnityEngine;
using Prime31.GoKitLite;

public class Explosion : MonoBehaviour {
	
	private int randomRotation;
	
	private float opacityVal;
	
	private tk2dSprite sprite;
	public Transform eTransform;

	private bool exploding;

	private int id;
	private Prime31.GoKitLite.GoKitLite.Tween punch;
	
	public ParticleSystem fireParticles;
	
	void Awake () {
		sprite = eTransform.GetComponent<tk2dSprite>();
	}
	
	public void BangHere(Vector3 bangPosition, bool showSprite) {

		// Cancelling the pending hide and the old tween lets a new bang restart cleanly over a
		// running one.
		this.CancelInvoke("HideExplosion");
		Prime31.GoKitLite.GoKitLite.instance.stopTween(id, false);
		
		if (showSprite == true){
			sprite.color = new Color (1f, 1f, 1f, 1f);
			opacityVal = 1f;
		}
		else {
			sprite.color = new Color (1f, 1f, 1f, 0f);
			opacityVal = 0f;
		}
		
		exploding = true;
		eTransform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		transform.position = bangPosition;
		
		fireParticles.gameObject.SetActive(true);
		fireParticles.Clear();
		fireParticles.Play();
		
		punch = Prime31.GoKitLite.GoKitLite.instance.scaleTo(eTransform, 1.5f, new Vector3(1.5f, 1.5f, 1.5f), 0f, GoKitLiteEasing.Elastic.Punch);
		id = punch.getId();
		
		// Random.Range on ints excludes the upper bound and gives 0 or 1. Mapping 0 to -1 makes
		// the spin axis +z or -z.
		randomRotation = Random.Range(0, 2);
		if(randomRotation == 0){randomRotation = -1;}
		
		Invoke("HideExplosion", 0.4f);
	}
	
	void HideExplosion(){
		transform.position = new Vector3 (0f, 0f, -100f);
		exploding = false;
		
		fireParticles.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
		if (exploding == true){
			eTransform.localRotation *= Quaternion.AngleAxis(2f, new Vector3 (0f, 0f, randomRotation));
			sprite.color = new Color (1f, 1f, 1f, opacityVal);
			// Alpha drops by 2 per second. From 1 it is about 0.2 when the hide runs at 0.4 s.
			opacityVal -= 2f * Time.deltaTime;
		}
	}
}
