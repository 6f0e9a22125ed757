/*
 * Reverses both slipstreams together and pulses their glows when ToggleSlimStream is called.
 */
using UnityEngine;

public class SlipStreamToggle : MonoBehaviour {

	public GameObject slipstream1;
	public GameObject slipstream2;
	
	public GameObject glow1;
	public GameObject glow2;

    // Use this for initialization
    void Start () {
	
	}
    
    // Update is called once per frame
    void Update () {

    }

	public void ToggleSlimStream() {
		
		// Euler(0,180,180) equals a half turn about local x, so a second call restores the
		// original rotation; slipstream2 takes slipstream1's new rotation.
		Quaternion rotation = (slipstream1.transform.localRotation * Quaternion.Euler(new Vector3(0, 180, 180)));

		slipstream2.transform.localRotation = slipstream1.transform.localRotation = rotation;
		
        iTween.PunchScale(glow1, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.3f), "time", 1.0f));
		iTween.PunchScale(glow2, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.3f), "time", 1.0f));
		
	}
}
