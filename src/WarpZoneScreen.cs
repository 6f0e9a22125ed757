/*
 * Plays the episode-unlock sequence after WarpZonePortal instantiates it and calls SetText.
 * SetText writes the text, lowers music to a third, plays the win clip and sun sound, and starts
 * two timelines: a portal scale-up to 30 that chains through ScalePortalBackDown into the
 * implosion and twinkle spawns, and the DarkWorldScreen coroutine that swaps and shrinks the sun,
 * then after 5.8 s restores music volume, opens puzzle-set selection and destroys the screen.
 */
using UnityEngine;
using System.Collections;

public class WarpZoneScreen : MonoBehaviour {

	public GameObject unlockedText1;
	public GameObject unlockedText2;
	public GameObject warpZonePortal;
	public GameObject sunSprite;
	public GameObject twinkle;
	private GameObject twinkle1;
    public GameObject portalExplosion;
    public GameObject portalImplosion;

	private tk2dSprite sunnySprite;

	private tk2dTextMesh textMesh1;
	private tk2dTextMesh textMesh2;

	// Use this for initialization
	void Start () {
		BreakoutGame.SP.backgroundVisual.GetComponent<Background>().BackgroundSwitch(7);
	}

	/// <summary>
	/// The component lookups here are the only place sunnySprite and the text meshes are set, so
	/// the coroutine it starts depends on this running first.
	/// </summary>
	public void SetText(int number){

        Edgefinder.SP.planetSlice.gameObject.SetActive(false);

		sunnySprite = sunSprite.GetComponent<tk2dSprite>();
		textMesh1 = unlockedText1.GetComponent<tk2dTextMesh>();
		textMesh2 = unlockedText2.GetComponent<tk2dTextMesh>();
	
		textMesh1.text = "You unlocked the Episode " + number.ToString();
		textMesh2.text = "You unlocked the Episode " + number.ToString();

		textMesh1.Commit();
		textMesh2.Commit();
		
		AudioManager.SP.audio.volume = AudioManager.SP.masterMusicVolume/3;
		audio.clip = AudioManager.SP.winMusic;
		audio.volume = AudioManager.SP.masterSoundVolume;
		audio.Play();
		
		sunSprite.audio.volume = AudioManager.SP.masterSoundVolume;
		sunSprite.audio.Play();

		StartCoroutine(DarkWorldScreen());


		// onComplete fires after 1.5 s, so the shrink back to size 1 begins at 1.5 s, the
		// implosion appears at 2.3 s and the twinkle at 3.3 s.
		iTween.ScaleTo(warpZonePortal, iTween.Hash("scale", new Vector3(30,30,30), "time", 1.5f, "onCompleteTarget", this.gameObject, "onComplete", "ScalePortalBackDown", "easeType", "easeOutQuad"));
		Instantiate(portalExplosion, warpZonePortal.transform.position, Camera.main.transform.rotation);
	}

	void ScalePortalBackDown(){
		iTween.ScaleTo(warpZonePortal, iTween.Hash("scale", new Vector3(1,1,1), "time", 1.5f,  "easeType", "easeInQuad"));
		Invoke ("PortalImplosion",0.8f);
		Invoke ("SpawnTwinkle", 1.8f);
	}

    void PortalImplosion() {
        Instantiate(portalImplosion, warpZonePortal.transform.position, Camera.main.transform.rotation);
    }

	void SpawnTwinkle(){
		twinkle1 = Instantiate(twinkle, warpZonePortal.transform.position, Camera.main.transform.rotation)as GameObject;
		StartCoroutine(TwinkleRender());
	}

	IEnumerator TwinkleRender(){
		// Waits one frame after the twinkle is spawned before raising its render queue to 13000.
		yield return null;	
		twinkle1.renderer.material.renderQueue = 13000;
	}

	IEnumerator DarkWorldScreen(){
		// Sprite changes land at 2 s and 2.8 s; the final 3 s wait ends the screen at 5.8 s.
		yield return new WaitForSeconds(2);
		sunnySprite.spriteId = 0;
		sunSprite.renderer.material.renderQueue = 20000;
		
		yield return new WaitForSeconds(0.8f);
		sunnySprite.spriteId = 1;
		sunSprite.renderer.material.renderQueue = 20000;
		iTween.ScaleTo(sunSprite, iTween.Hash("scale", Vector3.zero, "time", 0.2f, "easeType", "linear"));
		
		yield return new WaitForSeconds(3);
		AudioManager.SP.audio.volume = AudioManager.SP.masterMusicVolume;
		BreakoutGame.SP.PuzzleSetSelect();
		Destroy(gameObject);
	}


	// Update is called once per frame
	void Update () {
		warpZonePortal.transform.Rotate(0,-80 * Time.deltaTime,0);
	}
}
