/*
 * Shows which power-up is stored and fades the sprite when nothing is held. ChangeHolding maps
 * codes 1 to 5 to a state and any other code to empty. TouchedHolder spends a held fire power-up
 * on the ball and then empties the holder.
 */
using UnityEngine;

public class PowerupHolder : MonoBehaviour
{
	public PowerupHolder.holderState currentlyHolding;

	private void Awake()
	{
		this.sprite = base.transform.GetComponent<tk2dSprite>();
		this.opacityVal = 0.2f;
	}

	private void Start()
	{
		this.ChangeHolding(0);
	}

	public void ChangeHolding(int powerup)
	{
		// Only a nonzero code punches the scale.
		if (powerup != 0)
		{
			iTween.PunchScale(base.gameObject, new Vector3(0.2f, 0.2f, 0.2f), 1f);
		}
		switch (powerup)
		{
		default:
			// Emptying a full holder flashes it to full opacity so that Update can fade it out.
			if (this.currentlyHolding != PowerupHolder.holderState.empty)
			{
				this.opacityVal = 1f;
			}
			this.currentlyHolding = PowerupHolder.holderState.empty;
			this.sprite.spriteId = 0;
			break;
		case 1:
			this.sprite.spriteId = 1;
			this.currentlyHolding = PowerupHolder.holderState.fire;
			this.sprite.color = Color.white;
			this.opacityVal = 1f;
			break;
		case 2:
			this.sprite.spriteId = 2;
			this.currentlyHolding = PowerupHolder.holderState.ice;
			this.sprite.color = Color.white;
			this.opacityVal = 1f;
			break;
		// Codes 3 to 5 leave spriteId unchanged.
		case 3:
			this.currentlyHolding = PowerupHolder.holderState.lightning;
			this.sprite.color = Color.white;
			this.opacityVal = 1f;
			break;
		case 4:
			this.currentlyHolding = PowerupHolder.holderState.slowmo;
			this.sprite.color = Color.white;
			this.opacityVal = 1f;
			break;
		case 5:
			this.currentlyHolding = PowerupHolder.holderState.giantball;
			this.sprite.color = Color.white;
			this.opacityVal = 1f;
			break;
		}
	}

	public void TouchedHolder()
	{
		iTween.Stop(base.gameObject);
		// The scale is reset before punching so that overlapping punches do not build up.
		base.transform.localScale = Vector3.one;
		iTween.PunchScale(base.gameObject, new Vector3(0.2f, 0.2f, 0.2f), 1f);
		if (this.currentlyHolding == PowerupHolder.holderState.fire)
		{
			Ball.SP.powerUp = Ball.ballState.onFire;
			Ball.SP.powerUpTimer = 5f;
		}
		this.ChangeHolding(0);
	}

	private void Update()
	{
		// Alpha is rewritten every frame. While the holder is empty it falls by 2 per second to
		// about 0.2, so from 1 the fade takes 0.4 s.
		this.sprite.color = new Color(1f, 1f, 1f, this.opacityVal);
		if (this.opacityVal > 0.2f && this.currentlyHolding == PowerupHolder.holderState.empty)
		{
			this.opacityVal -= 2f * Time.deltaTime;
		}
	}

	public tk2dSprite sprite;

	private float opacityVal;

	public enum holderState
	{
		empty,
		fire,
		ice,
		lightning,
		slowmo,
		giantball
	}
}
