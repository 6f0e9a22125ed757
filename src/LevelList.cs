using UnityEngine;
using Prime31;
 
public class LevelList : MonoBehaviour
{	
	
	/// <summary>
	/// Level objects assigned in the Inspector; the class has no behaviour of its own.
	/// </summary>
	public GameObject[] level;

	
	void Awake () {

	}
	
	// Use this for initialization
	void Start () {
		
	}
}
