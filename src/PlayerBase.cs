/*
 * Reacts when a ball or a block reaches the player's base: unless invincible, it spawns a nuke
 * effect at the impact, loses the level in puzzle mode and takes one of three health points.
 */
using System;
using UnityEngine;

public class PlayerBase : MonoBehaviour
{
	public int baseHealth;

	public Material matRed;

	public Material matYellow;

	public Material matGreen;

	private bool invincible;

	public GameObject nukePrefab;

	private void Awake()
	{
		this.baseHealth = 3;
	}

	private void Start()
	{
		this.invincible = false;
	}

	private void OnTriggerEnter(Collider whatHitMe)
	{
		if (whatHitMe.tag == "Pickup" || whatHitMe.tag == "Player")
		{
			if (!this.invincible)
			{
				UnityEngine.Object.Instantiate(this.nukePrefab, new Vector3(whatHitMe.transform.position.x, 0f, Edgefinder.SP.playerBase.position.z + 5.4f), Quaternion.identity);
				if (BreakoutGame.SP.currentlyPlaying == BreakoutGame.gameType.puzzle)
				{
					Debug.Log("Playa hit the playbase, GAME OVER MAN!");
					BreakoutGame.SP.puzzles.deathby = Puzzles.Deadby.nuke;
					BreakoutGame.SP.puzzles.LostLevel();
				}
				this.baseHealth--;
			}
			// Blocks that reach the base are destroyed even while invincible.
			if (whatHitMe.tag == "Pickup")
			{
				whatHitMe.GetComponent<Block>().DestroyMe(0f, 0);
			}
		}
		// Health at zero or below only writes a log line here.
		if (this.baseHealth <= 0)
		{
			Debug.Log("I have " + this.baseHealth + " hearts left");
		}
	}

	private void invincibleToggle()
	{
	}
}
