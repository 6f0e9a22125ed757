using UnityEngine;
using System.Linq;

/// <summary>
/// A numbered brick that only breaks when it holds the lowest number still in the scene.
/// </summary>
public class KillInOrder : MonoBehaviour {

	public int killInThisOrder;
	public GameObject killNumber;
	tk2dTextMesh textMesh;


	Block blockScript;

	void Start () {
		//gets the text component
		textMesh = killNumber.GetComponent<tk2dTextMesh>();
		//gets the block component
		blockScript = GetComponent<Block>();

		// Shielded so normal hits do not break it; only the order check below lets it break.
		blockScript.shielded = true;
	}

	void OnTriggerEnter(Collider whatHitMe) {
		// if the block is hit by the puck while its still useable, trigger these functions
		if (whatHitMe.gameObject.tag == "Player") {
			//check if block destructable
			if (GetComponent<RotateTimer>() == null) {
			CheckIfDestroyable();
				}
		}
	}

	void OnCollisionEnter(Collision whatHitMe) {
		//if the colliding object has a rigidbody (only puck does atm) then trigger the next function
		if (whatHitMe.gameObject.tag == "Player") {
			CheckIfDestroyable ();
		}

	}

	void CheckIfDestroyable() {

		//gets the bricks in the scene
		GameObject[] theBricks = GameObject.FindGameObjectsWithTag("Pickup");

		//makes a corresponding array up to how many bricks there are in the scene
		int[] orderNumbers = new int[theBricks.Length];

		//for each brick in our Brick Array
		for (int i = 0; i < theBricks.Length; i++) {
			//if the brick has the KillInOrder script
			if (theBricks[i].GetComponent<KillInOrder>()) {

				//get the number assigned to the KillInOrder script on that brick
				orderNumbers[i] = theBricks[i].GetComponent<KillInOrder>().killInThisOrder; 

				Debug.Log (theBricks[i] + " has a number of " + orderNumbers[i]);
				}
			} 

		//the lowest number in the array is...
		int lowestNumber = orderNumbers.Where(x => x > 0).DefaultIfEmpty(killInThisOrder).Min();

		Debug.Log ("lowest number in the array is currently " + lowestNumber);

		if (lowestNumber == killInThisOrder) {
						
			// The number label is removed before the hit so it cannot flash again.
			Destroy (killNumber);

			blockScript.JustGotHit();
		} else {
			WrongOrderAlert();
		}
	}

	void WrongOrderAlert() {
		Debug.Log ("WRONG ORDER!");
		PlayAudio();
		// Gradient 6 shows the wrong-order warning, and WrongOrderReset puts back 7 after the
		// one-second punch.
		textMesh.textureGradient = 6;
		textMesh.Commit();
		iTween.PunchScale(killNumber, iTween.Hash("amount", new Vector3(2f,2f,2f), "time", 1f, "onCompleteTarget", gameObject, "OnComplete", "WrongOrderReset"));

	}

	void WrongOrderReset() {
		textMesh.textureGradient = 7;
		textMesh.Commit();
	}

	private void PlayAudio() {
		//if no audio source is attached then add one
		if (GetComponent<AudioSource>() == null) {
			// An AudioSource is added only if missing, so the audio property below is never null.
			gameObject.AddComponent<AudioSource>();
		}
		
		audio.clip = AudioManager.SP.BlockInvincibleHit;
		audio.pitch = Random.Range (0.8f, 1.2f);
		audio.volume = AudioManager.SP.masterSoundVolume;
		audio.Play ();
		
	}

}
