/*
 * Plays a grow-then-punch sequence. StartScalePunch, when scaleStart is set, scales the object to
 * (1,1,1), and that tween's completion calls PunchIt. PunchIt punches primaryPunch and schedules
 * SecondaryPunch on secondaryPunch after secondaryPunchDelay.
 */
using UnityEngine;

public class PunchScale : MonoBehaviour
{
	private void Start()
	{
	}

	public void StartScalePunch()
	{
		if (this.scaleStart)
		{
			this.ScaleIt();
		}
	}

	public void PunchIt()
	{
		Debug.Log("punching scale!");
		// Both punches ignore the time scale, so they play while the game is slowed or paused. The
		// Invoke delay does not ignore it, since Invoke runs on scaled time.
		iTween.PunchScale(this.primaryPunch, iTween.Hash(new object[]
		{
			"amount",
			new Vector3(this.punchValue, this.punchValue, this.punchValue),
			"time",
			this.punchTime,
			"ignoretimescale",
			true
		}));
		base.Invoke("SecondaryPunch", this.secondaryPunchDelay);
	}

	private void ScaleIt()
	{
		iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
		{
			"scale",
			new Vector3(1f, 1f, 1f),
			"time",
			this.scaleTime,
			"easetype",
			"linear",
			"onCompleteTarget",
			base.gameObject,
			"onComplete",
			"PunchIt"
		}));
	}

	private void SecondaryPunch()
	{
		iTween.PunchScale(this.secondaryPunch, iTween.Hash(new object[]
		{
			"amount",
			new Vector3(this.secondayPunchValue, this.secondayPunchValue, this.secondayPunchValue),
			"time",
			this.secondaryPunchTime,
			"ignoretimescale",
			true
		}));
	}

	public bool scaleStart;

	public float scaleTime;

	public GameObject primaryPunch;

	public float punchValue;

	public float punchTime;

	public GameObject secondaryPunch;

	public float secondayPunchValue;

	public float secondaryPunchTime;

	public float secondaryPunchDelay;
}
