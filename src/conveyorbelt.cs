/*
 * Moves six belt objects along local X by a fixed step each physics tick, wrapping each back to x
 * = -58.5 when it reaches 50, so they loop like items on a belt.
 */
using UnityEngine;

public class conveyorbelt : MonoBehaviour
{
	public Transform beltObjects0;
	public Transform beltObjects1;
	public Transform beltObjects2;
	public Transform beltObjects3;
	public Transform beltObjects4;
	public Transform beltObjects5;
	
	private Vector3 beltObjStart0;
	private Vector3 beltObjStart1;
	private Vector3 beltObjStart2;
	private Vector3 beltObjStart3;
	private Vector3 beltObjStart4;
	private Vector3 beltObjStart5;
	private Vector3 startPosition;
	
	public float moveSpeed;
	private float moveSpeedDeltaTime;

	// Use this for initialization
	void Start ()
	{
		beltObjStart0 = new Vector3(-50,0,0);
		beltObjStart1 = new Vector3(-30,0,0);
		beltObjStart2 = new Vector3(-10,0,0);
		beltObjStart3 = new Vector3(10,0,0);
		beltObjStart4 = new Vector3(30,0,0);
		beltObjStart5 = new Vector3(50,0,0);

		startPosition = new Vector3(-58.5f,0,0);
		
		// Dividing by 50 turns moveSpeed per second into a per-step distance, which matches the
		// default 0.02 s fixed timestep; moveSpeed 10 gives 0.2 per step.
		moveSpeedDeltaTime = moveSpeed/50;
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void FixedUpdate(){
		beltObjects0.localPosition += new Vector3(moveSpeedDeltaTime, 0 ,0);
		beltObjects1.localPosition += new Vector3(moveSpeedDeltaTime, 0 ,0);
		beltObjects2.localPosition += new Vector3(moveSpeedDeltaTime, 0 ,0);
		beltObjects3.localPosition += new Vector3(moveSpeedDeltaTime, 0 ,0);
		beltObjects4.localPosition += new Vector3(moveSpeedDeltaTime, 0 ,0);
		beltObjects5.localPosition += new Vector3(moveSpeedDeltaTime, 0 ,0);
		
		// The wrap target -58.5 makes one lap 108.5 units, about 543 steps or 10.9 s at moveSpeed
		// 10; the reset also sets local y and z to 0.
		if(beltObjects0.localPosition.x >= 50){
			beltObjects0.localPosition = startPosition;
		}
		
		if(beltObjects1.localPosition.x >= 50){
			beltObjects1.localPosition = startPosition;
		}
		
		if(beltObjects2.localPosition.x >= 50){
			beltObjects2.localPosition = startPosition;
		}
		
		if(beltObjects3.localPosition.x >= 50){
			beltObjects3.localPosition = startPosition;
		}
		
		if(beltObjects4.localPosition.x >= 50){
			beltObjects4.localPosition = startPosition;
		}
		
		if(beltObjects5.localPosition.x >= 50){
			beltObjects5.localPosition = startPosition;
		}
	}
}
