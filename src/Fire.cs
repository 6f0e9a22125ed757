using UnityEngine;


public class Fire : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
			
	}

	/// <summary>
	/// A fire trigger sets any Pickup-tagged object alight, but only while the ball's power-up is
	/// onFire; the object needs a BlockEffects component.
	/// </summary>
	void OnTriggerEnter (Collider collisionInfo) {
		GameObject whatHitMe = collisionInfo.gameObject;
		if (whatHitMe.tag == "Pickup" && Ball.SP.powerUp == Ball.ballState.onFire) {
			whatHitMe.GetComponent<BlockEffects>().SetOnFire();
			}
		}
	}
