/*
 * Moves the object linearly to endPosition once the puzzle's start text is active and pauseTime
 * has passed. Unless stopAtTheEnd is set, it then swaps start and end so it shuttles back and
 * forth with a pause at each end. speedOrTime chooses whether speedTime is a speed or a duration.
 */
using UnityEngine;

public class Moving2Points : MonoBehaviour {
	
	public float pauseTime;
	public float speedTime;
	public Vector3 endPosition;
	Vector3 endPos;
	Vector3 originalPos;
	public bool stopAtTheEnd;
	float customTimer;
	bool moving;
	public enum type {speed, time}
	public type speedOrTime;
	public float xOffset;
	
	public bool compensateForScreen;
	
	// Use this for initialization
	void Start () {
		customTimer = 0;
		moving = false;
		
		// On iPhone-sized screens, both the start and end positions shift by xOffset so the path
		// keeps its shape.
		if (compensateForScreen && Edgefinder.SP.iphoneDimensions == true) {
			transform.position = new Vector3(transform.position.x+xOffset, transform.position.y, transform.position.z);
			endPosition = new Vector3(endPosition.x+xOffset, endPosition.y, endPosition.z);
		}
		
		endPos = endPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if (BreakoutGame.SP.puzzles.startText) {
			customTimer += Time.deltaTime;	
		}
		
		if (customTimer >= pauseTime && moving == false) {
			MoveMe();
		}
	}
	
	void MoveMe () {
		moving = true;
		originalPos = transform.position;
		if (speedOrTime == type.speed) {
			iTween.MoveTo(gameObject, iTween.Hash("position", endPos, "speed", speedTime, "easetype", "linear", "onComplete", "PauseMove"));
		}
		if (speedOrTime == type.time) {
			iTween.MoveTo(gameObject, iTween.Hash("position", endPos, "time", speedTime, "easetype", "linear", "onComplete", "PauseMove"));
		}
	}
	
	void PauseMove () {
		if (stopAtTheEnd == false) {
			moving = false;
			endPos = originalPos;
			customTimer = 0;
		}
	}
	
}
