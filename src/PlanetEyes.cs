/*
 * Turns the planet's pupils to follow the ball's x position and moves and fades a water reflection
 * under it, every frame while a ball exists.
 */
using UnityEngine;

public class PlanetEyes : MonoBehaviour
{
	public Transform pupilL;

	public Transform pupilR;

	private Vector3 ballPosition;

	public Transform eyeLUnclamped;

	public Transform eyeRUnclamped;

	private Quaternion minAngle;

	private Quaternion maxAngle;

	public Transform waterReflection;

	private tk2dSprite reflectionSprite;

	private void Start()
	{
		this.reflectionSprite = this.waterReflection.gameObject.GetComponent<tk2dSprite>();
		this.minAngle = Quaternion.Euler(290f, -90f, 90f);
		this.maxAngle = Quaternion.Euler(290f, 90f, -90f);
	}

	private void Update()
	{
		if (BreakoutGame.SP.ballObject != null)
		{
			this.ballPosition = BreakoutGame.SP.ballObject.transform.position;
			// t = (ball x + 45 + pupil offset) / 90 maps x from -45 to 45 onto minAngle to
			// maxAngle; Slerp clamps t, so a ball at x 0 with no offset gives the halfway turn.
			this.pupilL.localRotation = Quaternion.Slerp(this.minAngle, this.maxAngle, (this.ballPosition.x + 45f + this.pupilL.localPosition.x) / 90f);
			this.pupilR.localRotation = Quaternion.Slerp(this.minAngle, this.maxAngle, (this.ballPosition.x + 45f + this.pupilR.localPosition.x) / 90f);
			this.waterReflection.position = new Vector3(this.ballPosition.x, this.waterReflection.position.y, this.waterReflection.position.z);
			// Alpha falls from 1 at z -10 to 0.2 at z 50 and is clamped outside that range; at z
			// 20 it is 0.6.
			this.reflectionSprite.color = new Color(1f, 1f, 1f, Mathf.Lerp(1f, 0.2f, (this.ballPosition.z + 10f) / 60f));
		}
	}
}
