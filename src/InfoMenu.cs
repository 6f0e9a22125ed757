/*
 * On start, shows the planet slice, puts the exit button near the bottom-right edge, scales it by
 * half the extra padding, and switches to background 8.
 */
using UnityEngine;

public class InfoMenu : MonoBehaviour {
	
	public Transform buttonExit;
	
	// Use this for initialization
	void Start () {
		
		Edgefinder.SP.planetSlice.gameObject.SetActive(true);
		
		buttonExit.position = new Vector3(Edgefinder.SP.bottomRight.x-7f,3f,Edgefinder.SP.bottomRight.z+5f);
		
		float scaler = Edgefinder.SP.extraPadding;
		buttonExit.localScale = new Vector3(1f + scaler/2f, 1f + scaler/2f, 1f);
		
		BreakoutGame.SP.backgroundVisual.GetComponent<Background>().BackgroundSwitch(8);
		
		
	}
}
