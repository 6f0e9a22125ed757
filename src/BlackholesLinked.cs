/*
 * Keeps two BlackHole components in step: Awake caches each one from its assigned object, and
 * ToggleStates switches both, first then second.
 */
using UnityEngine;

public class BlackholesLinked : MonoBehaviour {
	public GameObject blackHole1Obj;
	public GameObject blackHole2Obj;
	
	private BlackHole blackHole1;
	private BlackHole blackHole2;
	
	void Awake () {
		blackHole1 = blackHole1Obj.GetComponent<BlackHole>();
		blackHole2 = blackHole2Obj.GetComponent<BlackHole>();
	}
	
	public void ToggleStates() {
		blackHole1.SwitchBlackHole();
		blackHole2.SwitchBlackHole();
	}
	
}
