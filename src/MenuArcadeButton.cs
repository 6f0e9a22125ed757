using UnityEngine;

/// <summary>
/// Holds no state; the paddle trigger check does nothing.
/// </summary>
public class MenuArcadeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider hit){
	    if (hit.tag == "paddle"){
	    }
	}
}
