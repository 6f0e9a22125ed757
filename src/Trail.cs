using UnityEngine;

public class Trail : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{ 
		// Punches the scale once at spawn: 0.5 over one second.
		iTween.PunchScale(gameObject, new Vector3 (0.5f, 0.5f, 0.5f), 1.0f);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
