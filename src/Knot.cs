using UnityEngine;

[System.Serializable]
public class Knot
{
	public Vector3 position;
	/// <summary>
	/// A value of -1 marks the cached distance as not yet computed, and Invalidate restores it.
	/// </summary>
	public float distanceFromStart = -1f; // used internally, cached length from start of spline to this knot
	public CatmullRomSpline.SubKnot[] subKnots = new CatmullRomSpline.SubKnot[11];

	public Knot( Vector3 position )
	{
		this.position = position;
	}
	
	public void Invalidate()
	{
		distanceFromStart = -1;
	}
}
