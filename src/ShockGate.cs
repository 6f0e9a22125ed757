/*
 * Runs an electric barrier that switches itself on and off on a timer after an initial delay, and
 * ends a puzzle level when a Player-tagged object touches it. Update counts time and flips between
 * TurnOn and TurnOff. Those methods enable or disable the trigger collider, both lightning meshes,
 * the point light and, unless isSilent is set, the shared electricity sound. Each flip also starts
 * an iTween value tween that drives OpacityChange, fading the blue glow sprites in while the gate
 * is off and out while it is on.
 */
using UnityEngine;

public class ShockGate : MonoBehaviour {
	
	private bool gateOn;
	public float cycleTimeOn;
	public float cycleTimeOff;
	
    public float offset;
		
	public GameObject lightningMesh01;
	public GameObject lightningMesh02;
	
	public GameObject glow1;
	public GameObject glow2;
	public bool startOff;
    public GameObject ballDebris;
	
	public bool isSilent;
	
	public GameObject electricityLight;
	
	tk2dSprite glowSprite;
	tk2dSprite glow2Sprite;
	
	/// <summary>
	/// customTimer counts seconds since the last flip, or since the scene started before the first
	/// one. timeGoal is the length of the current phase. canStart latches true once offset has
	/// passed and is never cleared.
	/// </summary>
	float customTimer;
	float timeGoal;
	bool canStart;
	
	// Use this for initialization
	void Start () {
		// The electricity sound is started here only when the AudioSource had to be added; that
		// source then serves audio.Play below and the zap in OnTriggerEnter.
		if (GetComponent<AudioSource>() == null) { 
			this.gameObject.AddComponent<AudioSource>();	
            if(!this.isSilent)
                AudioManager.SP.StartElectricity();
		}
		
		glowSprite = glow1.GetComponent<tk2dSprite>();
		glow2Sprite = glow2.GetComponent<tk2dSprite>();
		
		gateOn = false;
		
		customTimer = 0;
		timeGoal = 0;
		
		canStart = false;
			
		// gateOn is false either way, so the first flip after offset is always TurnOn; without
		// startOff only the AudioSource starts here, and the collider and meshes keep their scene
		// state until then.
		if(startOff == true) {
			gateOn = false;
			TurnOff();
		}
		else {
			audio.Play();	
		}
		
		// Queue 8000 draws the lightning after lower queues, such as the sliders' 4000.
		lightningMesh01.renderer.material.renderQueue = 8000;
		lightningMesh02.renderer.material.renderQueue = 8000;
		
		
		// With no assigned light, a blue point light of range 40 is built and parented to the gate
		// so it moves with it.
		if(electricityLight == null) {
			electricityLight = new GameObject("Light");
			electricityLight.AddComponent<Light>();
			electricityLight.light.color = new Color(0.5f, 0.7f, 1f, 1f);
			electricityLight.light.intensity = 3f;
			electricityLight.light.type = LightType.Point;
			electricityLight.light.range = 40;
			electricityLight.transform.position = transform.position;
			electricityLight.transform.parent = gameObject.transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// The offset check runs before the timer advances and timeGoal starts at 0, so the first
		// flip fires the frame canStart latches; e.g. offset 1 with 0.5 s frames latches on the
		// third frame and turns on that same frame.
		if(customTimer >= offset)
		{
			canStart = true;
		}
		
		customTimer += Time.deltaTime;
		
		if(customTimer >= timeGoal && canStart == true) {
			
			if(gateOn)
			{
				timeGoal = cycleTimeOff;
				customTimer = 0;
				gateOn = false;
				TurnOff();
				// Over the off phase the glow alpha rises from 0 to 1 with exponential ease-in, so
				// most of the brightening comes just before the gate turns back on.
				iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1f, "onupdate", "OpacityChange", "time", cycleTimeOff, "easetype", "easeInExpo" ));
			}
			
			else if(!gateOn)
			{
				timeGoal = cycleTimeOn;
				customTimer = 0;
				gateOn = true;
				TurnOn();
				iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "onupdate", "OpacityChange", "time", cycleTimeOn, "easetype", "easeInExpo" ));
			}			
		}
	}
	
	void TurnOn()
	{
		this.collider.enabled = true;
		lightningMesh01.renderer.enabled = true;
		lightningMesh02.renderer.enabled = true;
        if (!this.isSilent)
            AudioManager.SP.StartElectricity();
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
        if (!this.isSilent)
        {
            AudioManager.SP.StopElectricity();
            Debug.Log("shockgate stopping electricity sound from TurnOff");
        }
		
		if(electricityLight != null) {
			electricityLight.SetActive(false);
		}
	}

    /// <summary>
    /// Called by iTween's onupdate on each step of the tween; both glows get the same fixed blue
    /// with the tweened alpha.
    /// </summary>
    public void OpacityChange(float newOpacity)
    {
        Color newColor;

        newColor = new Color(0, 0.3f, 1, newOpacity);
        glow2Sprite.color = newColor;
        glowSprite.color = newColor;
    }
    void OnTriggerEnter(Collider hit)
    {
        if (hit.tag == "Player")
        {
            // Each hit plays the zap at a random pitch between 0.6 and 1.2, at the master sound
            // volume.
            this.audio.clip = AudioManager.SP.zap;
            this.audio.pitch = Random.Range(0.6f, 1.2f);
            this.audio.volume = AudioManager.SP.masterSoundVolume;
            this.audio.Play();
            Instantiate(ballDebris, hit.transform.position, Quaternion.identity);
			// The shared electricity loop is stopped here even when isSilent is set.
			AudioManager.SP.StopElectricity();
			
			if (BreakoutGame.SP.currentlyPlaying == BreakoutGame.gameType.puzzle) {
				// justLost lets only the first contact of a loss report it; outside puzzle mode a
				// hit only plays the zap and spawns debris.
				if (BreakoutGame.SP.justLost == false) {
					BreakoutGame.SP.justLost = true;
					BreakoutGame.SP.puzzles.deathby = Puzzles.Deadby.electricity;
					BreakoutGame.SP.puzzles.LostLevel();
				}
			}
        }
    }
}
