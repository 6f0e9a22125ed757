/*
 * Plays a blast effect once on start: an explosion sound, a camera shake, the nuke sprite scaling
 * up and the smaller glow rising. Three iTween value tweens then fade the sprites out.
 */
using UnityEngine;

public class Nuke : MonoBehaviour {
	
	public GameObject nuke;
	public GameObject glow;
	public GameObject glowSmaller;
	tk2dSprite glowSprite;
	tk2dSprite glowSmallerSprite;
	tk2dSprite nukeSprite;

	// Use this for initialization
	void Start () {
		
		audio.clip = AudioManager.SP.explosion;
		audio.volume = AudioManager.SP.masterSoundVolume;
		audio.Play();
		
		BreakoutGame.SP.ShakeCamera(0.5f);
		
		// Rising queues layer the nuke under the glow and the glow under the smaller glow.
		nuke.renderer.material.renderQueue = 15000;
		glow.renderer.material.renderQueue = 15001;
		glowSmaller.renderer.material.renderQueue = 15002;
		glowSprite = glow.GetComponent<tk2dSprite>();
		glowSmallerSprite = glowSmaller.GetComponent<tk2dSprite>();
		nukeSprite = nuke.GetComponent<tk2dSprite>();
		
		iTween.MoveTo(glowSmaller, iTween.Hash("islocal", true, "position",  new Vector3(0f, 4.7f, 1f), "time", 3f, "easetype", "easeOutCubic"));
		iTween.ScaleTo(nuke, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 3f, "easetype", "easeOutCubic"));
		
		// Each ValueTo feeds values from 1 to 0 into one OpacityChange method. The glow fades
		// linearly in 2 s, the smaller glow bounces out over 4 s, and the nuke lingers before
		// dropping over 3 s with easeInQuart.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "OpacityChange", "time", 2f, "easetype", "linear"));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "OpacityChange2", "time", 4f, "easetype", "easeOutBounce"));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "OpacityChange3", "time", 3f, "easetype", "easeInQuart"));
	}
	
	void Update () {
	}
	
	public void OpacityChange (float newOpacity) {
		glowSprite.color = new Color(1,0.5f,0,newOpacity);
	}
	public void OpacityChange2 (float newOpacity) {
		glowSmallerSprite.color = new Color(1,0.5f,0,newOpacity);
	}
	public void OpacityChange3 (float newOpacity) {
		nukeSprite.color = new Color(1,1,1,newOpacity);
	}
	
}
