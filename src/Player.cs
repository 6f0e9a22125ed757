/*
 * Walks the object along the trail spline at speed units per second, clamped to 0.1 short of its
 * end, and shortens the trail's maxLength to what lies ahead. It faces the spline tangent and
 * cross-fades Idle or Walk by whether the position changed.
 */
using UnityEngine;

public class Player : MonoBehaviour 
{
	public float speed;
	public SplineTrailRenderer trailReference;
	public Animation anim;
	
	float distance;
	Vector3 lastPosition;

	void Start () 
	{
		lastPosition = transform.position;
	}
	
	void Update () 
	{
		float splineLength = trailReference.spline.Length();
		
		distance = Mathf.Clamp( distance + speed * Time.deltaTime, 0, splineLength - 0.1f );
		trailReference.maxLength = Mathf.Max( splineLength - distance, 0 );
		
		Vector3 tangent = trailReference.spline.FindTangentFromDistance( distance );
		Vector3 position = trailReference.spline.FindPositionFromDistance( distance );
		
		if( tangent != Vector3.zero )
		{
			if(anim != null){
			if( lastPosition == position )
				anim.CrossFade("Idle");
			else
				anim.CrossFade("Walk");
			}
			
			transform.forward = tangent;
			transform.position = lastPosition = position;
		}
	}
}
