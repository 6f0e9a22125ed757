/*
 * Places the exit button near the bottom-right corner, grows it by half the screen padding (1.3
 * gives 1.65), and starts the end theme.
 */
using UnityEngine;

public class EndScreen : MonoBehaviour {
	
	public Transform buttonExit;

	void Start () {
		buttonExit.position = new Vector3(Edgefinder.SP.bottomRight.x-7,3,Edgefinder.SP.bottomRight.z+5);
		float padding = Edgefinder.SP.extraPadding;
		buttonExit.localScale = new Vector3(1+padding/2,1+padding/2,1);

		AudioManager.SP.PlayEndTheme();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
