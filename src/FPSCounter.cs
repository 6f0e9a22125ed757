/*
 * Requests 60 frames per second and labels the reciprocal of smoothDeltaTime, for example 0.02 s
 * shows 50.0 fps.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour {
    GUIStyle style = new GUIStyle();
    // Use this for initialization

	void Awake () {	
		style.fontSize = 20;
		style.normal.textColor=Color.white;
        Application.targetFrameRate = 60;
	}


	void OnGUI() {
        float FPS = 1.0f / Time.smoothDeltaTime;
        GUI.Label(new Rect(10, 5, 50, 20), FPS.ToString("#,##0.0 fps"), style);
		
	}
}
