/*
 * Scrolls a horizontal slider. MoveSlider records the grab offset and starts following; Update
 * ends following when the first touch ends or Fire1 is released. UpdateSlider then either tracks
 * the finger's x, keeping y and z from originalPosition, or after release pulls back inside the
 * bounds or glides toward a point projected from the last movement. The CenterOnSelection methods
 * put x at the parent Levels' raysPosition, either at once or through a 1.5-second tween.
 */
using UnityEngine;
using System.Collections;

public class TouchAndDrag : MonoBehaviour
{
	public bool followFinger;
	public bool offSetAllowed;
	
	private Paddle paddle;
	private Vector3 fingerPosition;
	private Vector3 offset;
	private float moveMagnitude;
	private Vector3 distance;
	private float moveSpeed;
	private Vector3 lastPosition;
	public Vector3 originalPosition;
	
	public float leftBounds;
	public float rightBounds;
	private Vector3 leftBoundsPosition;
	private Vector3 rightBoundsPosition;
	private Vector3 settlePosition;
	
	private Transform tTransform;
	
	private void Awake ()
	{
		distance = Vector3.zero;
		tTransform = transform;
		// These targets are built once in Awake, so later changes to the bounds or to
		// originalPosition do not move them.
		leftBoundsPosition = new Vector3(leftBounds, originalPosition.y, originalPosition.z);
		rightBoundsPosition = new Vector3(rightBounds, originalPosition.y, originalPosition.z);
		lastPosition = tTransform.position;
	}

	public void CenterOnSelection ()
	{
		Vector3 centerOnLocal = tTransform.parent.GetComponent<Levels>().raysPosition.localPosition;
		// The target is minus 1.3 times the rays' local x. For example, 10 gives -13. leftBounds
		// is then the upper clamp and rightBounds the lower one.
		float newX = - centerOnLocal.x * 1.3f;
		Debug.Log ("GOING STRAIGHT TO Centeronlocal.x is " + centerOnLocal.x);
		if (newX > leftBounds)
		{
			newX = leftBounds;
		}
		if (newX < rightBounds)
		{
			newX = rightBounds;
		}
		tTransform.position = new Vector3(newX, originalPosition.y, originalPosition.z);
	}
	
	public void CenterOnSelectionLerp ()
	{
		// Stops any running tween so it does not compete with the new MoveTo.
		iTween.Stop (gameObject);
		StartCoroutine (CenterLerp ());
	}
	
	private IEnumerator CenterLerp ()
	{
		// Reads raysPosition one frame after the call, not at call time.
		yield return 0;
		Vector3 centerOnLocal = transform.parent.GetComponent<Levels>().raysPosition.localPosition;
		Debug.Log ("raysposition is " + centerOnLocal);
		float newX = - centerOnLocal.x * 1.3f;
		Debug.Log ("LERPING TO Centeronlocal.x is " + new Vector3(newX, originalPosition.y, originalPosition.z));
		
		if (newX > leftBounds)
		{
			newX = leftBounds;
		}
		if (newX < rightBounds)
		{
			newX = rightBounds;
		}
		iTween.MoveTo (gameObject, new Vector3(newX, originalPosition.y, originalPosition.z), 1.5f);
	}
	
	
	private void OnEnable ()
	{
		iTween.Stop (gameObject);
		// Clearing distance stops any leftover glide from before the disable.
		distance = Vector3.zero;
		BreakoutGame.SP.puzzles.timePointsTrigger = true;
	}
	
	private void Update  ()
	{
		if (!BreakoutGame.SP.UsingMouseInsteadOfTouch)
		{
			if (Input.touchCount > 0)
			{ 
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					followFinger = false;
					offSetAllowed = true;			
				}
			}
		}
		else
		{
			if (Input.GetButtonUp("Fire1")) 
			{
				followFinger = false;
				offSetAllowed = true;	
			}
		} 
		UpdateSlider ();
	}

	private void UpdateSlider ()
	{
		if (followFinger == true)
		{
			// The finger position is taken relative to the parent and passed through
			// InverseTransformDirection, which applies this transform's rotation but not its
			// position or scale.
			fingerPosition = tTransform.InverseTransformDirection(BreakoutGame.SP.endPosition[0] - tTransform.parent.position);
			tTransform.position = new Vector3(fingerPosition.x + offset.x, originalPosition.y, originalPosition.z);
			// distance is the movement in this frame. The settle point lies ten times that far
			// ahead, so a 0.2 step aims 2 units on.
			distance = tTransform.position - lastPosition; 
			settlePosition = tTransform.position + (distance * 10);
			
		}
		lastPosition = tTransform.position;
		if(followFinger == false)
		{
			// Allows 1 unit of overshoot before easing back by a 5·deltaTime fraction each frame.
			// Zeroing distance cancels the glide.
			if (tTransform.position.x > leftBounds + 1)
			{
				tTransform.position = Vector3.Lerp (tTransform.position, leftBoundsPosition, 5 * Time.deltaTime);
				distance = Vector3.zero;
			}
			else if (tTransform.position.x < rightBounds - 1)
			{
				tTransform.position = Vector3.Lerp (tTransform.position, rightBoundsPosition, 5 * Time.deltaTime);
				distance = Vector3.zero;
			}
			else
			{
				// distance is not cleared here, so the slider keeps easing toward settlePosition
				// until following resumes or a bound is crossed.
				if(distance != Vector3.zero)
				{
					tTransform.position = Vector3.Lerp (tTransform.position, settlePosition, 5 * Time.deltaTime);
				}
			}
		}
	}
	public void MoveSlider ()
	{
		Debug.Log ("Move TouchDrag is being called");
		GetOffset();
		iTween.Stop(gameObject);
		followFinger = true;
				
	}
	
	private void GetOffset ()
	{
		offSetAllowed = false;
		// Object position minus finger position. Adding its x back while following keeps the
		// grabbed point under the finger instead of snapping to it.
		offset = tTransform.position - tTransform.InverseTransformDirection(BreakoutGame.SP.endPosition[0] - tTransform.parent.position);
		Debug.Log ("OFFSET = " + offset);
	}
}
