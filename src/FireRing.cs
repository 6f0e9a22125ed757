/*
 * Spins a ring while iTween shrinks it to 0.1 scale over timeBeforeDeath seconds, then spawns
 * fireExplosion where the ring stands. The ring passes itself to a DeathTimer with one second more
 * than the shrink time.
 */
using UnityEngine;

public class FireRing : MonoBehaviour {

	public float timeBeforeDeath;
	public float rotationSpeed;

	public GameObject fireExplosion;	

	// Use this for initialization
	void Start () {

		GameObject deathTimer = Instantiate (BreakoutGame.SP.deathTimer, Vector3.zero, Quaternion.identity) as GameObject;
		// The extra second keeps the ring present past the FireExplosion call made at
		// timeBeforeDeath.
		deathTimer.GetComponent<DeathTimer>().DestroyMe(gameObject, timeBeforeDeath + 1f);
		
		
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.1f,0.1f,0.1f), "time",timeBeforeDeath, "easeType","easeOutQuad"));
		
		Invoke("FireExplosion", timeBeforeDeath);
		
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate(0, 0, rotationSpeed*Time.deltaTime, Space.Self);
	}
	
	void FireExplosion(){
		Instantiate (fireExplosion, gameObject.transform.position, Quaternion.identity );
	}
}
