/*
 * Drives an electric barrier whose state changes only when ToggleState is called, not on a timer.
 * Start applies the serialized gateOn value. After that, TurnOn and TurnOff switch this trigger
 * collider, the parent's collider, both lightning meshes, the optional toggle icon and the point
 * light together. They also tint the glow sprites orange when on and green when off. A
 * Player-tagged object entering the trigger is zapped and, in puzzle mode, loses the level.
 */
using UnityEngine;

public class ShockGateToggle : MonoBehaviour {
	public bool gateOn;
	
	public GameObject lightningMesh01;
	public GameObject lightningMesh02;
	
	public GameObject glow1;
	public GameObject glow2;
	public GameObject ballDebris;
	
	public GameObject toggleIcon;
	
	tk2dSprite glowSprite;
	tk2dSprite glow2Sprite;
	
	public GameObject electricityLight;
	
	// Use this for initialization
	void Start () {
		// Puts the parent on layer 8, the same layer the slider handles and slipstream objects
		// use.
		transform.parent.gameObject.layer = 8;
		
		glowSprite = glow1.GetComponent<tk2dSprite>();
		glow2Sprite = glow2.GetComponent<tk2dSprite>();
		
		// Start calls TurnOn or TurnOff without flipping gateOn, so the first ToggleState gives
		// the opposite of the inspector value.
		if(gateOn == true) {
			TurnOn();
		}
		else {
			TurnOff();
		
		}
		
		lightningMesh01.renderer.material.renderQueue = 8000;
		lightningMesh02.renderer.material.renderQueue = 8000;
	}
	
	public void ToggleState()
	{
		if(gateOn) {
			gateOn = false;
			TurnOff();
		}
		
		else if(!gateOn) {
			gateOn = true;
			TurnOn();
		}	
	}
	
	void TurnOn()
	{
		
		
		this.collider.enabled = true;
		lightningMesh01.renderer.enabled = true;
		lightningMesh02.renderer.enabled = true;
		
		Color newColor;

		newColor = new Color(1, 0.25f, 0, 1);
		glow2Sprite.color = newColor;
		glowSprite.color = newColor;
		
		// Unity's object test skips the icon when it is unassigned or destroyed.
		if (toggleIcon) {
			toggleIcon.renderer.enabled = true;
		}
		
		transform.parent.collider.enabled = true;
		Debug.Log("Turning on parents collider, it's now " + transform.parent.collider);		
		
		// With no assigned light, one is built on the first TurnOn; later calls only reactivate
		// it.
		if(electricityLight == null) {
			electricityLight = new GameObject("Light");
			electricityLight.AddComponent<Light>();
			electricityLight.light.color = new Color(0.5f, 0.7f, 1f, 1f);
			electricityLight.light.intensity = 3f;
			electricityLight.light.type = LightType.Point;
			electricityLight.light.range = 40;
			electricityLight.transform.position = transform.position;
			electricityLight.transform.parent = gameObject.transform;
		} else {
			electricityLight.SetActive(true);
		}
	}

	void TurnOff()
	{
		this.collider.enabled = false;
		lightningMesh01.renderer.enabled = false;
		lightningMesh02.renderer.enabled = false;
		
		Color newColor;

		newColor = new Color(0, 1, 0, 1);
		glow2Sprite.color = newColor;
		glowSprite.color = newColor;		
		
		if (toggleIcon) {
			toggleIcon.renderer.enabled = false;
		}
		
		transform.parent.collider.enabled = false;
		Debug.Log("Turning off parents collider, it's now " + transform.parent.collider);
		
		// A gate that starts off with no assigned light has nothing to hide here and gets its
		// light on the first TurnOn.
		if(electricityLight != null) {
			electricityLight.SetActive(false);
		}
	}

    void OnTriggerEnter(Collider hit)
    {
		
        if (hit.tag == "Player")
        {
            // The AudioSource is added on the first hit and reused after, as ShockGate and RotateTimer do.
            if (GetComponent<AudioSource>() == null) {
                this.gameObject.AddComponent<AudioSource>();	
            }
			
            this.audio.clip = AudioManager.SP.zap;
            this.audio.pitch = Random.Range(0.6f, 1.2f);
            this.audio.volume = AudioManager.SP.masterSoundVolume;
            this.audio.Play();

            Instantiate(ballDebris, hit.transform.position, Quaternion.identity);
            // justLost stops repeated contacts from calling LostLevel more than once for the same loss.
            if (BreakoutGame.SP.currentlyPlaying == BreakoutGame.gameType.puzzle && !BreakoutGame.SP.justLost)
            {
                BreakoutGame.SP.justLost = true;
                Debug.Log("A ball hit my SHOCK GATE TOGGLE ZZAAAAAAP!");
                BreakoutGame.SP.puzzles.deathby = Puzzles.Deadby.electricity;
                BreakoutGame.SP.puzzles.LostLevel();
            }
        }
    }	
}
