/*
 * A pickup that drifts sideways toward the camera's x while bobbing and spinning. When the Player
 * touches it, it flies to the holder and hands over its type. PowerupChanger sets the type and the
 * look. OnTriggerEnter starts the flight, and the flight's completion calls GetToHolder, which
 * fills the holder and destroys the pickup.
 */
using System;
using UnityEngine;

public class Powerup_all : MonoBehaviour
{
	private void Awake()
	{
		this.powerupMesh = base.transform.FindChild("powerup_mesh");
		this.powerupLight = base.transform.FindChild("powerup_light");
	}

	private void Start()
	{
		this.isActive = true;
		this.powerupHolder = GameObject.FindGameObjectWithTag("PowerupHolder");
		// Only the sign is kept: a camera x at or to the right of the pickup gives +1, and one to
		// the left gives -1.
		this.direction = Camera.main.transform.position.x - base.transform.position.x;
		if (this.direction >= 0f)
		{
			this.direction = 1f;
		}
		else if (this.direction < 0f)
		{
			this.direction = -1f;
		}
		// The holder position is captured once, so the flight targets where the holder was at
		// Start.
		this.powerupHolderPos = this.powerupHolder.transform.position;
	}

	private void Update()
	{
		if (BreakoutGame.SP.gameState == BreakoutGameState.playing)
		{
			this.MoveUpDown();
		}
		// Pickups more than 100 units from x = 0 are removed. One starting at x = -40 and moving
		// at +10 per second passes 100 after 14 seconds.
		if (base.transform.position.x < -100f || base.transform.position.x > 100f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void PowerupChanger(int type)
	{
		// Codes other than 1 and 2 change nothing, which leaves the type at its default, fire.
		switch (type)
		{
		case 1:
			this.powerupMesh.GetComponent<MeshFilter>().mesh = this.meshFire;
			this.powerupLight.GetComponent<tk2dSprite>().spriteId = 1;
			this.currentType = Powerup_all.powerupType.fire;
			break;
		case 2:
			this.powerupMesh.GetComponent<MeshFilter>().mesh = this.meshIce;
			this.powerupLight.GetComponent<tk2dSprite>().spriteId = 2;
			this.currentType = Powerup_all.powerupType.ice;
			break;
		}
	}

	private void OnTriggerEnter(Collider whatHitMe)
	{
		if (whatHitMe.gameObject.tag == "Player")
		{
			iTween.PunchScale(base.gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.6f);
			// Clearing isActive stops MoveUpDown from drifting the pickup during the flight.
			this.isActive = false;
			iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
			{
				"position",
				this.powerupHolderPos,
				"time",
				0.5f,
				"easetype",
				"easeInOutQuart",
				"onComplete",
				"GetToHolder"
			}));
		}
	}

	private void GetToHolder()
	{
		// Only fire and ice map to holder codes, 1 and 2, matching PowerupHolder.ChangeHolding.
		if (this.currentType == Powerup_all.powerupType.fire)
		{
			this.powerupHolder.GetComponent<PowerupHolder>().ChangeHolding(1);
		}
		if (this.currentType == Powerup_all.powerupType.ice)
		{
			this.powerupHolder.GetComponent<PowerupHolder>().ChangeHolding(2);
		}
		UnityEngine.Object.Destroy(base.gameObject);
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
			this.powerupMesh.Rotate(0f, 150f * Time.deltaTime, 0f);
			base.transform.position = new Vector3(base.transform.position.x + this.directionSpeed * Time.deltaTime, base.transform.position.y, base.transform.position.z);
		}
	}

	private Transform powerupMesh;

	private Transform powerupLight;

	public float directionSpeed;

	private float rate;

	private float direction;

	private GameObject powerupHolder;

	private bool isActive;

	public Mesh meshFire;

	public Mesh meshIce;

	private Vector3 powerupHolderPos;

	private Powerup_all.powerupType currentType;

	public enum powerupType
	{
		fire,
		ice,
		lightning,
		slowmo,
		giant
	}
}
