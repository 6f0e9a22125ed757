using UnityEngine;

public class SlipStreamStart : MonoBehaviour {

    // Use this for initialization
    void Start () {
		// Layer 8 puts this object on the same layer the gates and slider arrows use.
		gameObject.layer = 8;
		renderer.material.renderQueue = 4500;
	}
    
    // Update is called once per frame
    void Update () {
	
	}
}
