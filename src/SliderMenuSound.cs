/*
 * Adapts the same draggable handle to a settings menu, where its position sets either the music or
 * the sound master volume. Start places the handle from the stored AudioManager volume and
 * schedules UpdateSlider every 0.035 s; Update only ends the drag on touch or Fire1 release. While
 * dragging, each tick moves the handle as the gameplay slider does and turns its position into a
 * volume rounded to two decimals. That volume goes to AudioManager and PlayerPrefs, and
 * buttonToggle's sprite switches between its zero and non-zero images.
 */
using UnityEngine;

public class SliderMenuSound : MonoBehaviour {
    public Transform sliderCap01;
    public Transform sliderCap02;
    public Transform sliderMiddle;
    public Transform centerArrows;
	public float sliderLength;
    public bool followFinger;
    Paddle paddle;
    Vector3 fingerPosition;
    public Transform arrow1;
    public Transform arrow2;
    Vector3 offset;
    Vector3 centreArrowsStartPosition;
    bool offSetAllowed;
    float distance;
    float moveSpeed;
    Vector3 lastPosition;
	
	AudioSource thisAudio;
		
	public enum sliderType {Sound, Music}; 
	
	public sliderType type;
	public float volumeLevel;
	
    Vector3 sliderDirection;
    
    float perpendicularCheck; 
    //ball is provided tostart off a level
    public bool ballHolder;
    
	public GameObject buttonToggle;
    void Awake()
    {
        thisAudio = this.audio;
		sliderLength = (sliderMiddle.localScale.x * 0.71875f);      
    }
    
    void Start () {
		// The enum has only Music and Sound, so one of these branches always replaces any
		// inspector value of volumeLevel.
		if(type == sliderType.Music) {
			volumeLevel = AudioManager.SP.masterMusicVolume;
		} 
		if(type == sliderType.Sound) {
			volumeLevel = AudioManager.SP.masterSoundVolume;
		}	
		
		// Maps volume 0 to 1 onto minus sliderLength to plus sliderLength; volume 0.5 puts the
		// handle at 0 and volume 1 at the right end.
		centerArrows.localPosition = new Vector3(volumeLevel * (sliderLength*2) - sliderLength, 0.1f, 0);
		Debug.Log(type + " level = " + volumeLevel);
		
        centerArrows.gameObject.layer = 8;

        thisAudio.clip = AudioManager.SP.scrollsound;
        thisAudio.volume = 0.6f;
		
		moveSpeed = 10f;
        offSetAllowed = true;

        // Handle queues (4001) sit just above the track's (3999), so the arrows draw over the bar.
        centerArrows.renderer.material.renderQueue = 4001;
        arrow2.renderer.material.renderQueue = 4001;
        arrow1.renderer.material.renderQueue = 4001;
        sliderMiddle.renderer.material.renderQueue = 3999;
        sliderCap02.renderer.material.renderQueue = 3999;
        sliderCap01.renderer.material.renderQueue = 3999;

        sliderCap02.renderer.enabled = sliderCap01.renderer.enabled = true;

        sliderCap02.localScale = sliderCap01.localScale = new Vector3(1 / sliderMiddle.localScale.x, 1, 1);
                
        centreArrowsStartPosition = centerArrows.localPosition;
		// UpdateSlider runs on this fixed 0.035 s interval rather than from Update.
		InvokeRepeating("UpdateSlider", 0.035f, 0.035f);
    }
    
    void Update()
    {
		
		if(!BreakoutGame.SP.UsingMouseInsteadOfTouch) {
	        if (Input.touchCount > 0)
	        {
	            if (Input.GetTouch(0).phase == TouchPhase.Ended)
	            {
	                followFinger = false;
	                offSetAllowed = true;
					thisAudio.Stop();
	            }
	        }
		} else {
            if (Input.GetButtonUp("Fire1"))
            {
                followFinger = false;
                offSetAllowed = true;
                thisAudio.Stop();

            }
		}
    }
    
    void UpdateSlider()
    {
        if (followFinger == false && thisAudio.isPlaying == true) {
			thisAudio.Stop();
		}
        
        if (centerArrows.localPosition.x < -sliderLength)
            centerArrows.localPosition = new Vector3(-sliderLength, 0.1f, 0);

        if (centerArrows.localPosition.x > sliderLength)
            centerArrows.localPosition = new Vector3(sliderLength, 0.1f, 0);
		

       
        if (followFinger)
        {
            fingerPosition = transform.InverseTransformDirection(BreakoutGame.SP.endPosition[0] - transform.position);
			distance = Vector3.Distance(centerArrows.localPosition, new Vector3(fingerPosition.x, 0.1f, 0));
			
			
	        if(fingerPosition.x >= -sliderLength && fingerPosition.x <= sliderLength) {
			
				// Inside an invoked call Time.deltaTime is the last frame's delta, not the 0.035 s
				// interval, so the easing rate follows frame time.
				centerArrows.localPosition = Vector3.Lerp(centerArrows.localPosition, new Vector3(fingerPosition.x, 0.1f, 0), moveSpeed*distance*Time.deltaTime);
			}
			if(fingerPosition.x < -sliderLength) {
			
				centerArrows.localPosition = Vector3.Lerp(centerArrows.localPosition, new Vector3(-sliderLength, 0.1f, 0), moveSpeed*distance*Time.deltaTime);
			}
			if(fingerPosition.x > sliderLength) {
			
				centerArrows.localPosition = Vector3.Lerp(centerArrows.localPosition, new Vector3(sliderLength, 0.1f, 0), moveSpeed*distance*Time.deltaTime);
			}

			distance = Vector3.Distance(centerArrows.localPosition, lastPosition);
			thisAudio.pitch = 0.5f+(distance/10);
			if(distance <= 0.1f) {
				thisAudio.Stop();
			}
			if(distance > 0.1f && thisAudio.isPlaying == false) {
				thisAudio.volume = AudioManager.SP.masterSoundVolume;
				thisAudio.Play();
			}
			if(type == sliderType.Music) {
				// Inverts the placement from Start and rounds to hundredths; e.g. sliderLength 2
				// and handle x 1 give (1+2)/4 = 0.75. The clamp and the in-range Lerp targets keep
				// the result within 0 to 1.
				volumeLevel = Mathf.Round(((centerArrows.localPosition.x + sliderLength)/ (sliderLength*2)) * 100) / 100;
				// Music volume goes straight onto AudioManager's own AudioSource and is saved
				// under MusicVolume on every tick of a drag, even when unchanged.
				AudioManager.SP.masterMusicVolume = AudioManager.SP.audio.volume = volumeLevel;
				PlayerPrefs.SetFloat("MusicVolume", volumeLevel);
				
				// Rounding makes 0 reachable near the left end and not only at it; e.g. a raw
				// 0.004 becomes 0.
				if(volumeLevel == 0) {
					buttonToggle.GetComponent<UI_Button>().ChangeSprite(7);
				} else {
					buttonToggle.GetComponent<UI_Button>().ChangeSprite(9);
				}
			}
			if(type == sliderType.Sound) {
				volumeLevel = Mathf.Round(((centerArrows.localPosition.x + sliderLength)/ (sliderLength*2)) * 100) / 100;
				// The slider's own scroll sound takes the new sound volume at once.
				AudioManager.SP.masterSoundVolume = thisAudio.volume = volumeLevel;
				PlayerPrefs.SetFloat("SoundVolume", volumeLevel);
				
				if(volumeLevel == 0) {
					buttonToggle.GetComponent<UI_Button>().ChangeSprite(2);
				} else {
					buttonToggle.GetComponent<UI_Button>().ChangeSprite(1);
				}
			}
        }
		lastPosition = centerArrows.localPosition;
    }

    public void MoveSlider()
    {
        Debug.Log("MoveSlider on menu is being called");
        // Unlike the gameplay slider, no touch indicator is created.
        followFinger = true;
    }
    
    void GetOffset(Vector3 touchPosition)
    {
        centreArrowsStartPosition = centerArrows.localPosition;
        offSetAllowed = false;
        offset = centreArrowsStartPosition - touchPosition;
    }
}
