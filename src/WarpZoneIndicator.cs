using UnityEngine;

/// <summary>
/// Holds one inspector value, setIndicator; no behaviour of its own.
/// </summary>
public class WarpZoneIndicator : MonoBehaviour {

	public int setIndicator;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
