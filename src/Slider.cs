/*
 * Implements a draggable handle, centerArrows, that moves along the slider's local x axis within
 * plus or minus sliderLength. An outside caller starts a drag with MoveSlider, which also attaches
 * a touch indicator. Update ends the drag when touch 0 ends or, in mouse mode, when Fire1 is
 * released, and then runs UpdateSlider every frame. UpdateSlider clamps the handle, eases it
 * toward the pointer while dragging, and plays a scroll sound pitched by how far the handle moved
 * since the previous frame.
 */
using UnityEngine;

public class Slider : MonoBehaviour {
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
    Vector3 sliderDirection;
    
    float perpendicularCheck; 
    //ball is provided tostart off a level
    public bool ballHolder;
    
    GameObject touchIndicator;
    
    void Awake()
    {
        // Half the travel range in local units; e.g. a middle x scale of 4 gives 2.875. Awake runs
        // before every Start, so the linking scripts can read it in their Start.
        sliderLength = (sliderMiddle.localScale.x * 0.71875f);      
    }
    
    void Start () {
        
        centerArrows.gameObject.layer = 8;

        audio.clip = AudioManager.SP.scrollsound;
        audio.volume = 0.6f;
		
		moveSpeed = 10f;
        offSetAllowed = true;

        centerArrows.renderer.material.renderQueue = 9000;
        arrow2.renderer.material.renderQueue = 9000;
        arrow1.renderer.material.renderQueue = 9000;
        sliderMiddle.renderer.material.renderQueue = 4000;
        sliderCap02.renderer.material.renderQueue = 4000;
        sliderCap01.renderer.material.renderQueue = 4000;

        sliderCap02.renderer.enabled = sliderCap01.renderer.enabled = true;

        // Caps get the inverse of the middle's x scale, e.g. 0.25 for a scale of 4.
        sliderCap02.localScale = sliderCap01.localScale = new Vector3(1 / sliderMiddle.localScale.x, 1, 1);
                
        centreArrowsStartPosition = centerArrows.localPosition;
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
					audio.Stop();
	            }
	        }
		} else {
            if (Input.GetButtonUp("Fire1"))
            {
                followFinger = false;
                offSetAllowed = true;
                audio.Stop();

            }
		}
		UpdateSlider();
    }
    
    void UpdateSlider()
    {
        if (followFinger == false) {
			if(touchIndicator != null) {
				Destroy(touchIndicator);
			}
			if(audio.isPlaying == true) {
				audio.Stop();
			}
		}
        
        // Clamping runs even when not dragging, so positions written by other scripts are pulled
        // back inside the range on the next frame.
        if (centerArrows.localPosition.x < -sliderLength)
            centerArrows.localPosition = new Vector3(-sliderLength, 0.1f, 0);

        if (centerArrows.localPosition.x > sliderLength)
            centerArrows.localPosition = new Vector3(sliderLength, 0.1f, 0);
		

       
        if (followFinger)
        {
            // InverseTransformDirection turns the world offset to the pointer's end position into
            // the slider's own axes, so x is the pointer's place along the track whatever the
            // slider's rotation.
            fingerPosition = transform.InverseTransformDirection(BreakoutGame.SP.endPosition[0] - transform.position);
			distance = Vector3.Distance(centerArrows.localPosition, new Vector3(fingerPosition.x, 0.1f, 0));
			
			
	        if(fingerPosition.x >= -sliderLength && fingerPosition.x <= sliderLength) {
			
				// The Lerp factor grows with distance, so large gaps close quickly; e.g. distance
				// 2, moveSpeed 10 and deltaTime 0.02 give 0.4, covering 40% of the gap, and any
				// factor above 1 snaps to the target.
				centerArrows.localPosition = Vector3.Lerp(centerArrows.localPosition, new Vector3(fingerPosition.x, 0.1f, 0), moveSpeed*distance*Time.deltaTime);
			}
			// A pointer beyond either end aims the handle at that end instead.
			if(fingerPosition.x < -sliderLength) {
			
				centerArrows.localPosition = Vector3.Lerp(centerArrows.localPosition, new Vector3(-sliderLength, 0.1f, 0), moveSpeed*distance*Time.deltaTime);
			}
			if(fingerPosition.x > sliderLength) {
			
				centerArrows.localPosition = Vector3.Lerp(centerArrows.localPosition, new Vector3(sliderLength, 0.1f, 0), moveSpeed*distance*Time.deltaTime);
			}

			// distance now means this frame's handle movement: 0.3 units gives pitch 0.53, and 0.1
			// or less silences the sound.
			distance = Vector3.Distance(centerArrows.localPosition, lastPosition);
			audio.pitch = 0.5f+(distance/10);
			if(distance <= 0.1f) {
				audio.Stop();
			}
			if(distance > 0.1f && audio.isPlaying == false) {
				audio.volume = AudioManager.SP.masterSoundVolume;
				audio.Play();
			}
        }
		// lastPosition updates on every call, so a new drag measures movement from where the
		// handle rested.
		lastPosition = centerArrows.localPosition;
    }

    public void MoveSlider()
    {
        Debug.Log("MoveSlider is being called");
        followFinger = true;
		// Only one indicator exists per drag, and UpdateSlider destroys it once following stops.
		if(touchIndicator == null) {		
	        touchIndicator = Instantiate(BreakoutGame.SP.touchIndicator, centerArrows.transform.position, Quaternion.identity) as GameObject;
	        touchIndicator.transform.parent = centerArrows.transform;
		}
    }
    
    void GetOffset(Vector3 touchPosition)
    {
        centreArrowsStartPosition = centerArrows.localPosition;
        offSetAllowed = false;
        offset = centreArrowsStartPosition - touchPosition;
    }
}
