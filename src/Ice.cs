using UnityEngine;

/// <summary>
/// A placeholder component; it has no behaviour.
/// </summary>
public class Ice : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}

	void Update () {

}
}
