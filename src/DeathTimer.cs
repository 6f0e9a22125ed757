/*
 * Counts seconds and destroys this object, plus any target given to DestroyMe, once the goal is
 * reached: 200 by default, or elapsed time plus timeLeft.
 */
using UnityEngine;

public class DeathTimer : MonoBehaviour {
	float customTimer;
	GameObject destroyThisNow;
	float timeGoal;
	
	void Awake() {
		timeGoal = 200f;
	}
	
	void Start () {
		customTimer = 0f;
	}
	
	void Update () {
		customTimer = customTimer + Time.deltaTime;
		
		if (customTimer >= timeGoal) {
			Destroy (destroyThisNow);
			Destroy (gameObject);
		}
	}
	
	public void DestroyMe(GameObject destroyThis, float timeLeft) {
		timeGoal = customTimer + timeLeft;
		destroyThisNow = destroyThis;
	}
}
