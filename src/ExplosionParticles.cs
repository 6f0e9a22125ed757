using UnityEngine;

/// <summary>
/// Hands its own object to a death timer after timeBeforeDeath seconds.
/// </summary>
public class ExplosionParticles : MonoBehaviour {

	public float timeBeforeDeath;

	// Use this for initialization
	void Start () {

		GameObject deathTimer = Instantiate (BreakoutGame.SP.deathTimer, Vector3.zero, Quaternion.identity) as GameObject;
		deathTimer.GetComponent<DeathTimer>().DestroyMe(gameObject, timeBeforeDeath);
		
	}

	// Update is called once per frame
	void Update () {
	
	}
}
