/*
 * Turns this object to face the pointer while a drag is active, so it works as a rotary slider.
 * MoveSlider starts a drag and stores the grab offset; Update ends it when the first touch or
 * Fire1 is released. UpdateSlider runs every 0.05 seconds through InvokeRepeating to do the
 * rotation, move any linked transform and drive the scroll sound. While dragging, a touch
 * indicator is spawned and tracks the grabbed transform each frame.
 */
using UnityEngine;

public class RotateAroundSlidable : MonoBehaviour {
	
	Vector3 fingerPosition;
	public Transform centerArrows;
	public Transform linkedRotatable;
	Quaternion linkedRotatableOffset;
	bool followFinger;
	bool offSetAllowed;
	Quaternion lastRotation;
	Quaternion angleOffSet;
	float angleChange;
	GameObject touchIndicator;
	Transform touchIndicatorTransform;
	Quaternion newRotation;
	Transform moveCenterPosition;
	Transform thisTransform;

	void Awake() {
		thisTransform = transform;
	}

	void Start() {
		InvokeRepeating("UpdateSlider", 0.05f, 0.05f);
		
		audio.clip = AudioManager.SP.scrollsound;
		audio.volume = 0.6f;
		
		offSetAllowed = true;
		audio.Stop();
		
		if(linkedRotatable) {
			// Relative rotation from this object to the linked one, taken once at start and
			// reapplied each tick so both keep that relationship.
			linkedRotatableOffset = Quaternion.Inverse(thisTransform.rotation) * linkedRotatable.rotation;
			Debug.Log("quaterion difference is = " + linkedRotatableOffset);
		}
	}

	void Update() {
		if(!BreakoutGame.SP.UsingMouseInsteadOfTouch) {
			if(Input.touchCount > 0) {
				if(Input.GetTouch(0).phase == TouchPhase.Ended) {
					followFinger = false;
					offSetAllowed = true;
					audio.Stop();
					if(touchIndicator != null)
						Destroy(touchIndicator);
				}
			}
		} else {
			if(Input.GetButtonUp("Fire1")) {
				followFinger = false;
				offSetAllowed = true;
				audio.Stop();
				if(touchIndicator != null)
					Destroy(touchIndicator);
			}
		}
		
		if(touchIndicator != null) {
			touchIndicatorTransform.position = moveCenterPosition.position;
		}
	}

	void UpdateSlider() {
		angleChange = 0;
		if(followFinger) {
			if(!BreakoutGame.SP.sliderMoved) {
				Debug.Log("setting sliderMoved to true");
				BreakoutGame.SP.sliderMoved = true;
			}
			
			fingerPosition = BreakoutGame.SP.endPosition[0];
			if(touchIndicator == null) {
				touchIndicator = Instantiate(BreakoutGame.SP.touchIndicator, moveCenterPosition.position,Quaternion.identity) as GameObject;
				touchIndicatorTransform = touchIndicator.transform;
			}
			thisTransform.LookAt(fingerPosition);
			// Applies the inverse of the offset passed to MoveSlider, so the object does not snap
			// to the grabbed point.
			thisTransform.rotation *= angleOffSet;
			
			if(linkedRotatable) {
				linkedRotatable.rotation = thisTransform.rotation * linkedRotatableOffset;
			}
			
			angleChange = Quaternion.Angle(lastRotation, transform.rotation);
			
			// Faster turning raises the pitch: 20 degrees in one tick gives 0.5 + 0.2 = 0.7.
			audio.pitch = 0.5f + angleChange*0.01f;
			
			if(angleChange > 0 && !audio.isPlaying) {
				audio.volume = AudioManager.SP.masterSoundVolume;
				audio.Play();
			}
		}
		
		// When no drag is active, angleChange stays 0, so the sound stops.
		if(angleChange == 0) {
			audio.Stop();
		} 
		lastRotation = thisTransform.rotation;
	}
	
	/// <summary>
	/// Must be called before a drag, since UpdateSlider and Update read moveCenterPosition.
	/// </summary>
	public void MoveSlider(Quaternion offSet, Transform moveObject) {
		moveCenterPosition = moveObject;
		angleOffSet = Quaternion.Inverse(offSet);
		followFinger = true;
	}
}
