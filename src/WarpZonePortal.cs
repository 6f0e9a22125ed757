/*
 * Two counter-rotating portal halves wait for the player's ball. Touching the trigger destroys the
 * ball, saves an unlock flag, spawns the unlock screen with the episode number and, a frame later,
 * tears down the running puzzle. If BreakoutGame.SP.hitCount goes above 1 first, the portal
 * shrinks away and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class WarpZonePortal : MonoBehaviour {

	public int UnlocksDarkWorld;

	public GameObject darkWorldScreen;
	private GameObject darkWorldScreenObj;

	public GameObject portalTop;
	public GameObject portalBottom;

	private bool killOnce;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		portalBottom.transform.Rotate (0,0,-50 * Time.deltaTime);
		portalTop.transform.Rotate (0,0, 50 * Time.deltaTime);

		// killOnce keeps the shrink from restarting every frame while hitCount stays above 1.
		if(BreakoutGame.SP.hitCount > 1 && !killOnce){
			KillPortal();
		}
	}

	void OnTriggerEnter(Collider teleportee){
		if(teleportee.tag == "Player"){

			if(GameObject.FindGameObjectsWithTag("Player") != null){
				BreakoutGame.SP.DestroyBall (0);
			}

			Debug.Log("WAAARP ZONE!");
			// Example: UnlocksDarkWorld 3 stores 1 under the key "Set_103_unlocked".
			PlayerPrefs.SetInt("Set_" + (UnlocksDarkWorld + 100) + "_unlocked", 1);

			darkWorldScreenObj = Instantiate(darkWorldScreen, Vector3.zero, Quaternion.identity)as GameObject;
			darkWorldScreenObj.GetComponent<WarpZoneScreen>().SetText(UnlocksDarkWorld);

			StartCoroutine(LevelScreen());
			


		}

		

	}

	void KillPortal(){

		killOnce = true;
		// Disabling the collider stops a late trigger entry while the portal shrinks.
		collider.enabled = false;
		
		iTween.ScaleTo(portalBottom.gameObject, iTween.Hash("scale", new Vector3(0,0,0), "time", 0.7f));
		iTween.ScaleTo(portalTop.gameObject, iTween.Hash("scale", new Vector3(0,0,0), "time", 0.7f,"easeType", "easeInBack"));
		
		// The 0.8 s delay outlasts the 0.7 s scale tweens, so the halves reach zero size before
		// the object is destroyed.
		Invoke ("KillForReal",0.8f);
	}

	void KillForReal(){
		Destroy(gameObject);
	}

	IEnumerator LevelScreen(){
		// Defers the pause-menu and level teardown by one frame after the trigger that started it.
		yield return 0;

		BreakoutGame.SP.puzzles.runIntro = false;
		
				if(BreakoutGame.SP.pauseMenu.active == true){
					BreakoutGame.SP.pauseController.activatePause = false;
					BreakoutGame.SP.pauseMenu.InstantOff();
				}
				
				if(GameObject.FindGameObjectsWithTag("Player") != null){
					BreakoutGame.SP.DestroyBall (0);
				}
				
				//this is so when going to the next set you don't see the text continue showing
				if(BreakoutGame.SP.currentlyPlaying == BreakoutGame.gameType.puzzle){
					Camera.main.GetComponent<Puzzles>().DestroyLevel();
					BreakoutGame.SP.HidePauseMenu();
				}



	}




}
