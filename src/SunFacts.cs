using UnityEngine;

public class SunFacts : MonoBehaviour {

	public string[] sunFactStrings;

	public GameObject suntext;

	tk2dTextMesh sunTextMesh;

	// Use this for initialization
	void Start () {

        sunTextMesh = suntext.GetComponent<tk2dTextMesh>();
		
		// choose a fact at random, but change it if it's the same as last time

		int randomish = Random.Range(0,sunFactStrings.Length);
		// This only avoids repeating the previous fact. With a single fact it still shows index 0.
		// An empty array throws on the lookup below.
		if(PlayerPrefs.GetInt("LastSunFact") == randomish) {
			randomish++;
			if(randomish >= sunFactStrings.Length) {
				randomish = 0;
			}
		}
		PlayerPrefs.SetInt("LastSunFact", randomish);
		
		// put string into text mesh.
		
        sunTextMesh.text = sunFactStrings[randomish];
        sunTextMesh.Commit(); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
