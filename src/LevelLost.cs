/*
 * Sets up the level-lost screen. It raises the backing and texts to high render queues, plays the
 * lose sound at master volume, and picks the death art material from the puzzle's recorded cause
 * of death. ChangeLostMessage replaces the headline text.
 */
using UnityEngine;

public class LevelLost : MonoBehaviour {
	
	public GameObject deathArt;
	public Material lost;
	public Material nuke;
	public Material blackhole;
	public Material electricity;
	public GameObject blackBacking;
	public GameObject textMessage;
	public GameObject textMessage2;
	public GameObject lostMessage;
	private tk2dTextMesh textMesh;

	void Start () {
		// The backing at 11000 sits below the texts at 11002, so the text draws over it.
		blackBacking.renderer.material.renderQueue = 11000;
		textMessage2.renderer.material.renderQueue = 11002;
		textMessage.renderer.material.renderQueue = 11002;
		lostMessage.renderer.material.renderQueue = 11002;
		
		audio.clip = AudioManager.SP.lose;
		audio.volume = AudioManager.SP.masterSoundVolume;
		audio.Play();
	
		// A cause not listed here leaves the art's existing material in place.
		if (BreakoutGame.SP.puzzles.deathby == Puzzles.Deadby.blackhole) {
			deathArt.renderer.material = blackhole;
		}
		else if (BreakoutGame.SP.puzzles.deathby == Puzzles.Deadby.electricity) {
			deathArt.renderer.material = electricity;
		}
		else if (BreakoutGame.SP.puzzles.deathby == Puzzles.Deadby.lost) {
			deathArt.renderer.material = lost;
		}
		else if (BreakoutGame.SP.puzzles.deathby == Puzzles.Deadby.nuke) {
			deathArt.renderer.material = nuke;
		}
	}
	
	void Update () {
	
	}
	
	public void ChangeLostMessage (string message) {
		textMesh = lostMessage.GetComponent<tk2dTextMesh>();
		textMesh.text = message;
		textMesh.Commit();
		Debug.Log("change lost message is being called");
	}
	
	
	
}
