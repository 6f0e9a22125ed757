/*
 * One buffer slot: a recorded world position and a spawn flag.
 */
using UnityEngine;

[System.Serializable]
public class RewindTimeData  
{
	public Vector3 ThisPos;
	public bool JustInstantiated;
	 
}
