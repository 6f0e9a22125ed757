/*
 * Rearranges the three end-of-level buttons. On a loss, Next moves far off along z and the other
 * two spread apart; on a win, all three line up.
 */
using UnityEngine;

public class LevelOverButtons : MonoBehaviour {
	
	public Transform buttonLevels;
	public Transform buttonNext;
	public Transform buttonRestart;

	// Use this for initialization
	void Start () {
		

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void LevelLost () {
		
		buttonLevels.localPosition = new Vector3(-4.6f, 0f, 0.11f);
		buttonNext.localPosition = new Vector3(7f, 0f,-200f);
		buttonRestart.localPosition = new Vector3(4.6f, 0f, 0.11f);

	}
	public void LevelWon () {
		buttonLevels.localPosition = new Vector3(-9.2f, 0f, 0.11f);
		buttonNext.localPosition = new Vector3(9.2f, 0f, 0.11f);
		buttonRestart.localPosition = new Vector3(0f, 0f, 0.11f);
	}
}
