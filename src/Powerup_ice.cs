/*
 * An ice pickup that drifts toward the camera's x while bobbing and spinning, and flies to the
 * holder after a Player touch. Reaching the holder's trigger while inactive sets holder code 2 and
 * destroys the pickup.
 */
using System;
using UnityEngine;

public class Powerup_ice : MonoBehaviour
{
	private void Start()
	{
		this.rate = 0f;
		this.isActive = true;
		this.powerupHolder = GameObject.FindGameObjectWithTag("PowerupHolder");
		this.direction = Camera.main.transform.position.x - base.transform.position.x;
		// Only the sign of the offset is kept, so the drift speed is plus or minus 10 units per
		// second.
		if (this.direction >= 0f)
		{
			this.direction = 1f;
		}
		else if (this.direction < 0f)
		{
			this.direction = -1f;
		}
		this.iceMesh = base.transform.FindChild("powerup_ice_mesh");
	}

	private void Update()
	{
		if (BreakoutGame.SP.gameState == BreakoutGameState.playing)
		{
			this.MoveUpDown();
		}
		// Beyond 100 units on either side of x = 0, the pickup is removed.
		if (base.transform.position.x < -100f || base.transform.position.x > 100f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void OnTriggerEnter(Collider whatHitMe)
	{
		if (whatHitMe.gameObject.tag == "Player")
		{
			iTween.PunchScale(base.gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.3f);
			this.isActive = false;
			iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
			{
				"position",
				this.powerupHolder.transform.position,
				"time",
				0.5f,
				"easetype",
				"easeInOutQuart"
			}));
			// The flight takes 0.5 s. If the holder trigger has not fired by 0.7 s, the pickup is
			// destroyed without filling the holder.
			UnityEngine.Object.Destroy(base.gameObject, 0.7f);
		}
		// Requiring isActive to be false limits delivery to a pickup already sent by a Player
		// touch.
		if (whatHitMe.gameObject.tag == "PowerupHolder" && !this.isActive)
		{
			this.powerupHolder.GetComponent<PowerupHolder>().ChangeHolding(2);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void MoveUpDown()
	{
		if (this.isActive)
		{
			iTween.MoveBy(base.gameObject, iTween.Hash(new object[]
			{
				"z",
				2,
				"time",
				1,
				"easeType",
				"easeInOutSine",
				"loopType",
				"pingPong"
			}));
			this.directionSpeed = 10f * this.direction;
			this.iceMesh.Rotate(0f, 150f * Time.deltaTime, 0f);
			base.transform.position = new Vector3(base.transform.position.x + this.directionSpeed * Time.deltaTime, base.transform.position.y, base.transform.position.z);
		}
	}

	private Transform iceMesh;

	public float directionSpeed;

	private float rate;

	private float direction;

	private GameObject powerupHolder;

	private bool isActive;
}
