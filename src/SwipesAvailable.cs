/*
 * Shows a level intro overlay that fades out by itself. Start caches the sprite and text
 * components, sets render queues, fills in the hit limit and level label from BreakoutGame.SP, and
 * schedules FadeOut. FadeOut shrinks the god rays and drives OpacityChange from 1 to 0 over one
 * second, then KillMe destroys the overlay. SetGodRays can be called from outside to move the rays
 * and glow to the ball's start point.
 */
using UnityEngine;

public class SwipesAvailable : MonoBehaviour
{
	public GameObject blackBacking;
	public GameObject swipesAvailable;
	public GameObject doableSwipes;
	public GameObject levelInfo;
	public GameObject levelNumber;
	public GameObject glow;
	public GameObject godRays;
	private tk2dSprite blackSprite;
	private tk2dSprite glowSprite;
	private tk2dTextMesh saText;
	private tk2dTextMesh dsText;
	private tk2dTextMesh liText;
	private tk2dTextMesh lnText;
	private string swipeWord;
	
	// Use this for initialization
	private void Start ()
	{
		glowSprite = glow.GetComponent<tk2dSprite>();
		blackSprite = blackBacking.GetComponent<tk2dSprite>();
		saText = swipesAvailable.GetComponent<tk2dTextMesh>();
		dsText = doableSwipes.GetComponent<tk2dTextMesh>();
		liText = levelInfo.GetComponent<tk2dTextMesh>();
		lnText = levelNumber.GetComponent<tk2dTextMesh>();
		// The backing gets a lower queue than the texts, so it is drawn first and the texts appear
		// on top of it.
		blackBacking.renderer.material.renderQueue = 11000;
		swipesAvailable.renderer.material.renderQueue = 11002;
		doableSwipes.renderer.material.renderQueue = 11002;
		levelInfo.renderer.material.renderQueue = 11002;
		levelNumber.renderer.material.renderQueue = 11002;
		// This runs 0.1 seconds later, after Start has finished, so the texts are already set when
		// the fade begins.
		Invoke("FadeOut", 0.1f);
		// A limit of 1 picks the singular word, matching the number shown.
		if(BreakoutGame.SP.puzzles.hitLimit == 1)
		{
			swipeWord = "wipe";
		}
		else
		{
			swipeWord = "wipes";
		}
		
		saText.text = "^4Destroy all Bricks in";
		dsText.text = BreakoutGame.SP.puzzles.hitLimit.ToString() + " ^4Sun S" + swipeWord;
		
		
		// Set numbers above 100 are shown less 100. For example, set 103, level 2 reads "lvl 3-2",
		// while set 100 stays "lvl 100-2".
		if(BreakoutGame.SP.setPlayingCurrently <= 100)
		{
			lnText.text = "^0lvl " + BreakoutGame.SP.setPlayingCurrently.ToString() + "-" + BreakoutGame.SP.levelPlayingCurrently.ToString();
		}
		else
		{
			lnText.text = "^0lvl " + (BreakoutGame.SP.setPlayingCurrently - 100).ToString() + "-" + BreakoutGame.SP.levelPlayingCurrently.ToString();
		}
		liText.text = "\"" + BreakoutGame.SP.puzzles.levelName + "\"";
		
		Debug.Log("set playing is " + BreakoutGame.SP.setPlayingCurrently + ", and level is " + BreakoutGame.SP.levelPlayingCurrently);
		
		// Text changes on a tk2d mesh appear only after Commit.
		lnText.Commit();
		liText.Commit();
		dsText.Commit();
		saText.Commit();
	}
	
	public void SetGodRays(Vector3 ballStart)
	{
		// The rays and the glow share the same position.
		godRays.transform.position = glow.transform.position = ballStart;
	}
	
	private void FadeOut ()
	{
		iTween.ScaleTo(godRays, iTween.Hash("scale", Vector3.zero, "time", 1.0f, "easetype", "easeInQuad"));
		// Calls OpacityChange on this object every update as the value eases from 1 to 0, then
		// calls KillMe at the end.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "onupdate", "OpacityChange", "time", 1.0f, "easetype", "easeInQuad", "onComplete", "KillMe"));
	}
	
	public void OpacityChange (float newOpacity)
	{
		// The backing and the glow stay at 62% of the text alpha. For example, 0.5 gives 0.31.
		blackSprite.color = glowSprite.color = new Color(1.0f,1.0f,1.0f,newOpacity * 0.62f);
		liText.color = dsText.color = saText.color = lnText.color = new Color(1.0f,1.0f,1.0f,newOpacity);
		dsText.Commit();
		saText.Commit();
		liText.Commit();
		lnText.Commit();
	}
	
	private void KillMe ()
	{
		Destroy(gameObject);
	}
}
