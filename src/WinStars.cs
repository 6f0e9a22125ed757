/*
 * Drives the end-of-level star reveal. Start parks the three stars at y 100, plays win music and
 * sets render queues so backing, outlines and text draw in that order. StarAnim runs a coroutine
 * that drops each earned star into place with a chime, explosion and camera shake, can add a
 * supernova with a stronger shake, plays cheers for three stars and shows the high-score badge.
 */
using UnityEngine;
using System.Collections;

public class WinStars : MonoBehaviour {
	
	public Transform star1;
	public Transform star2;
	public Transform star3;
	
	public GameObject explosionBig;

	public GameObject newHighScoreObject;
	
	private float shakeAmount;
	private float shakeTime;
	
	private Vector3 star1on;
	private Vector3 star2on;
	private Vector3 star3on;
	
	private Vector3 star1off;
	private Vector3 star2off;
	private Vector3 star3off;

	public GameObject blackBacking;

	public GameObject starOutline1;
	public GameObject starOutline2;
	public GameObject starOutline3;
	public GameObject textMessage;
	public GameObject textMessage2;
	
	public GameObject superNova;
	public GameObject superNovaExplosion;
	
	// Use this for initialization
	void Start () {
	
		// Shake strength for the star drops; only the supernova branch raises it.
		shakeTime = shakeAmount = 0.2f;
		
			audio.clip = AudioManager.SP.winMusic;
			audio.volume = AudioManager.SP.masterMusicVolume;
			audio.Play();
		
		blackBacking.renderer.material.renderQueue = 11000;
		
		starOutline1.renderer.material.renderQueue = starOutline3.renderer.material.renderQueue = starOutline2.renderer.material.renderQueue = 11001;
		
		textMessage2.renderer.material.renderQueue = textMessage.renderer.material.renderQueue = 11002;
		
		star1on = new Vector3(-10, 5, 15.5f);
		star2on = new Vector3(0, 5, 17.3f);
		star3on = new Vector3(10, 5, 15.5f);
		
		star1off = new Vector3(-10, 100, 16);
		star2off = new Vector3(0, 100, 17.8f);
		star3off = new Vector3(10, 100, 16);
		
		star1.transform.position = star1off;
		star2.transform.position = star2off;
		star3.transform.position = star3off;


	}
	
	public void StarAnim(int score, int star2score, int star3score, int superNovaScore){
		StartCoroutine(StarAnimation(score, star2score, star3score, superNovaScore));
	}
	
	IEnumerator StarAnimation(int score, int star2score, int star3score, int superNovaScore){
		// The first star drops whatever the score; iTween calls CameraShake when the 0.3 s move
		// ends, while the chime and explosion start at 0.2 s.
		iTween.MoveTo(star1.gameObject, iTween.Hash("position", star1on, "time", 0.3f, "easetype", "easeInQuad",  "onCompleteTarget", this.gameObject, "onComplete", "CameraShake"));
		yield return new WaitForSeconds(0.2f);
		star1.GetComponent<starchime>().StarChime(1);
		Instantiate(explosionBig, star1on, Quaternion.identity);
		yield return new WaitForSeconds(0.3f);
		
		// Thresholds are inclusive: with star2score 500 and star3score 800, a score of 500 earns
		// two stars and 799 still earns two.
		if(score >= star2score){
			iTween.MoveTo(star2.gameObject, iTween.Hash("position", star2on, "time", 0.3f, "easetype", "easeInQuad", "onCompleteTarget", this.gameObject, "onComplete", "CameraShake"));
			yield return new WaitForSeconds(0.2f);
			star1.GetComponent<starchime>().StarChime(2);
			Instantiate(explosionBig, star2on, Quaternion.identity);
			yield return new WaitForSeconds(0.3f);
		}
		if(score >= star3score){
			iTween.MoveTo(star3.gameObject, iTween.Hash("position", star3on, "time", 0.3f, "easetype", "easeInQuad",  "onCompleteTarget", this.gameObject, "onComplete", "CameraShake"));
			yield return new WaitForSeconds(0.2f);
			star1.GetComponent<starchime>().StarChime(3);
			Instantiate(explosionBig, star3on, Quaternion.identity);
		}

		// Tested on its own, not nested inside the third-star check.
		if(score >= superNovaScore){
			superNova.SetActive(true);
			superNovaExplosion.SetActive(true);
			superNova.GetComponent<starchime>().StarChime(4);
			yield return new WaitForSeconds(0.2f);
			superNova.GetComponent<PunchScale>().StartScalePunch();
			// Set before the direct CameraShake call so this shake uses 0.8 instead of 0.2.
			shakeAmount = 0.8f;
			shakeTime = 1;
			CameraShake();
			yield return new WaitForSeconds(0.2f);
		}
		
		// With three stars the cheers wait 0.3 s, or 1.3 s when the supernova also played.
		if(score >= star3score){
			yield return new WaitForSeconds(0.3f);
			
			if(score >= superNovaScore){
				yield return new WaitForSeconds(1f);
			}
	
				ThreeStarsCheers();
			
		}


			
			// Runs whatever the star count, after every earlier delay has passed.
			if(BreakoutGame.SP.puzzles.isHighScore){
				newHighScoreObject.SetActive(true);
				iTween.PunchScale(newHighScoreObject, iTween.Hash("amount", new Vector3(0.2f,0.2f,0.2f), "time",1f, "ignoretimescale", true));
			}
			
	}
	
	void ThreeStarsCheers(){
		audio.clip = AudioManager.SP.cheeringA;
		// A random pitch between 0.95 and 1.2 varies each cheer.
		audio.pitch = Random.Range(0.95f, 1.2f);
		audio.volume = AudioManager.SP.masterSoundVolume;
		audio.Play();
		Debug.Log ("playing "+audio.clip);
	}
	
	void CameraShake(){
		BreakoutGame.SP.ShakeCamera(shakeAmount);
	}
}
