/*
 * A bomb of fire or ice type that goes off when the player touches it. On going off it shakes the
 * camera, spawns effects for its type, and pushes nearby Pickup bodies outward. It then damages,
 * burns or freezes those bodies depending on how close they are, and destroys itself. ChooseType
 * must run before Start, because Start picks the material from the type only once.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
	public enum explosionType{fire, ice};
	
	private 	float		power;
	private 	float		radius;
	public 	GameObject	explosionSprites;
	private	GameObject	explosion;
	public 	Material	fireBombMat;
	public	Material	iceBombMat;
	public 	explosionType	type;
	
	public 	GameObject iceExplosion;
	public 	GameObject fireExplosion;
	private 	GameObject iceBang;
	private 	GameObject fireBang;
	
	// Use this for initialization
	void Start () {
		// These are fixed here, so inspector values cannot override them; the radius of 40 sets
		// every distance band in Explode.
		power = 8000.0f;
		radius = 40.0f;
		switch(type) {
		case explosionType.fire:
			transform.renderer.material = fireBombMat;
			break;
		case explosionType.ice:
			transform.renderer.material = iceBombMat;
			break;
		}
	}
	
	/// <summary>
	/// Maps 1 to fire and 2 to ice, and any other value falls back to fire. Calling it after Start
	/// changes the explosion but not the material already shown.
	/// </summary>
	public void ChooseType(int bombType) {
		switch(bombType) {
		case 1:
			type = explosionType.fire;
			break;
		case 2:
			type = explosionType.ice;
			break;
		default:
			type = explosionType.fire;
			break;
		}
	}
	
	void Explode(GameObject player) {		
		iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.2f, 0, 0.2f), 1); 
		Vector3 explosionPosition = transform.position;
		explosion = Instantiate(explosionSprites, explosionPosition, Quaternion.Euler(new Vector3(-90, 0, 0))) as GameObject;
		if(type == explosionType.fire) {
			explosion.GetComponent<tk2dSprite>().spriteId = 3;
			explosion.transform.FindChild("ExplosionGlow").GetComponent<tk2dSprite>().spriteId = 1;
			fireBang = Instantiate(fireExplosion, this.transform.position, Quaternion.identity) as GameObject;
		}
		if(type == explosionType.ice) {
			explosion.GetComponent<tk2dSprite>().spriteId = 4;
			explosion.transform.FindChild("ExplosionGlow").GetComponent<tk2dSprite>().spriteId = 2;
			iceBang = Instantiate(iceExplosion, this.transform.position, Quaternion.identity) as GameObject;
		}
		// Every collider within 40 units is checked, and only those tagged Pickup are affected;
		// each of those is expected to carry a Rigidbody, Block and BlockEffects.
		Collider[] enemies = Physics.OverlapSphere(explosionPosition, radius);
		foreach(Collider collider in enemies)
		{
			if(collider && collider.tag == "Pickup") {
				collider.rigidbody.AddExplosionForce(power, explosionPosition, radius, 0);
				// Fire damages only very close blocks, within 6 units (0.15 of 40), but ignites
				// those out to 24 units (0.6 of 40).
				if(type == explosionType.fire) {
					
					if(Vector3.Distance(this.transform.position, collider.transform.position) <= (radius * 0.15f))
						collider.GetComponent<Block>().TakeDamage(2);
					if(Vector3.Distance(this.transform.position, collider.transform.position) <= (radius * 0.6f))
						collider.GetComponent<BlockEffects>().SetOnFire();
				}
				// Ice damages over twice fire's range, within 12 units (0.3 of 40), and freezes
				// those out to 24 units.
				if((type == explosionType.ice ) ) {
					
					if(Vector3.Distance(this.transform.position, collider.transform.position) <= (radius * 0.3f))
						collider.GetComponent<Block>().TakeDamage(2);
				
					if(Vector3.Distance(this.transform.position, collider.transform.position) <= (radius * 0.6f))
						collider.GetComponent<BlockEffects>().SetOnIce();
				}
			}
		}
		// The bomb removes its own object once the blast has been applied.
		Destroy(this.gameObject);
			
	}
	
	
	void OnTriggerEnter (Collider whatHitMe) {
		
		// Only an object tagged Player sets the bomb off, and any other trigger contact is
		// ignored.
		if (whatHitMe.gameObject.tag == "Player") {
			Explode(whatHitMe.gameObject);				
		}	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
