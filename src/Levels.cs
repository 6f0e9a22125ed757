/*
 * Drives the level-select map. On enable it reads the set's highest unlocked level and last played
 * level from PlayerPrefs, picks the matching icon, moves the god rays there, centres the drag view
 * and pops the rays in. One frame later the sun face is placed on that icon, unless the game is
 * walking to the next level. In that case GoToNextLevelNow animates the sun from its old spot to
 * the next icon, fires an explosion and then presses that icon. raysPosition is the shared
 * reference to the selected icon for all these steps.
 */
using UnityEngine;
using System.Collections;
using Prime31.GoKitLite;

public class Levels : MonoBehaviour {
	public GameObject godrays;
	public Transform level1;
	public Transform level2;
	public Transform level3;
	public Transform level4;
	public Transform level5;
	public Transform level6;
	public Transform level7;
	public Transform level8;
	public Transform level9;
	public Transform level10;
	public Transform level11;
	public Transform level12;
	public Transform level13;
	public Transform level14;
	public Transform level15;
	public Transform level16;
	public Transform level17;
	public Transform level18;
	public Transform exitButton;
	public Transform raysPosition;
	public Transform whiteGlow;
	public TouchAndDrag dragScript;
	public int lastLevelUnlocked; 
	public int lastLevelPlayed;
	public Transform sunFaceMover;
	public Transform sunFace;
	
	void OnEnable () {
		
		WhiteGlowToggle(false);
		
		exitButton.position = new Vector3(Edgefinder.SP.bottomRight.x-7f,3f,Edgefinder.SP.bottomRight.z+5f);
		
		float scaler = Edgefinder.SP.extraPadding;
		exitButton.localScale = new Vector3(1f + scaler/2f, 1f + scaler/2f, 1f);
		
		
		Camera.main.nearClipPlane = 10;
	
		// Defaults for a set with nothing saved: level 1 counts as both unlocked and played.
		lastLevelUnlocked = 1;
		lastLevelPlayed = 1;
		
		raysPosition = level1;
		
		if (PlayerPrefs.HasKey("SetMaxLevelUnlocked_set"+BreakoutGame.SP.setPlayingCurrently.ToString())) {
			lastLevelUnlocked = PlayerPrefs.GetInt("SetMaxLevelUnlocked_set"+BreakoutGame.SP.setPlayingCurrently.ToString());
		}
		if (PlayerPrefs.HasKey("LastLevelPlayed_"+BreakoutGame.SP.setPlayingCurrently.ToString())) {
			lastLevelPlayed = PlayerPrefs.GetInt("LastLevelPlayed_"+BreakoutGame.SP.setPlayingCurrently.ToString());
			Debug.Log ("<color=red>last level played is </color> "+lastLevelPlayed);
		}
		else {
			// With no saved last-played level, it is taken as one below the highest unlocked; for
			// example, 5 unlocked gives 4.
			lastLevelPlayed = lastLevelUnlocked-1;
		}
		
		Debug.Log ("<color=red>last level played is </color> "+lastLevelPlayed+" and last level unlocked is "+lastLevelUnlocked +".");
		
		// Values outside 2 to 18, including 1, leave the rays on level1 as set above.
		switch (lastLevelUnlocked) {
		case 2:
			raysPosition = level2;
		break;
		case 3:
			raysPosition = level3;
		break;
		case 4:
			raysPosition = level4;
		break;
		case 5:
			raysPosition = level5;
		break;
		case 6:
			raysPosition = level6;
		break;
		case 7:
			raysPosition = level7;
		break;
		case 8:
			raysPosition = level8;
		break;
		case 9:
			raysPosition = level9;
		break;
		case 10:
			raysPosition = level10;
		break;
		case 11:
			raysPosition = level11;
		break;
		case 12:
			raysPosition = level12;
		break;
		case 13:
			raysPosition = level13;
		break;
		case 14:
			raysPosition = level14;
		break;
		case 15:
			raysPosition = level15;
		break;
		case 16:
			raysPosition = level16;
		break;
		case 17:
			raysPosition = level17;
		break;
		case 18:
			raysPosition = level18;
		break;

		}
		
		// When the last played level is not the one just below the highest unlocked, the rays go
		// to the last played level instead. For example, 5 unlocked with 2 played points at
		// level2, while 5 unlocked with 4 played stays on level5.
		if (lastLevelPlayed != lastLevelUnlocked-1) {
			Debug.Log ("<color=green>setting rays to last level played, which is </color>"+lastLevelPlayed);
			switch (lastLevelPlayed) {
			case 1:
				raysPosition = level1;
			break;
			case 2:
				raysPosition = level2;
				break;
			case 3:
				raysPosition = level3;
				break;
			case 4:
				raysPosition = level4;
				break;
			case 5:
				raysPosition = level5;
				break;
			case 6:
				raysPosition = level6;
				break;
			case 7:
				raysPosition = level7;
				break;
			case 8:
				raysPosition = level8;
				break;
			case 9:
				raysPosition = level9;
				break;
			case 10:
				raysPosition = level10;
				break;
			case 11:
				raysPosition = level11;
				break;
			case 12:
				raysPosition = level12;
				break;
			case 13:
				raysPosition = level13;
				break;
			case 14:
				raysPosition = level14;
				break;
			case 15:
				raysPosition = level15;
				break;
			case 16:
				raysPosition = level16;
				break;
			case 17:
				raysPosition = level17;
				break;
			case 18:
				raysPosition = level18;
				break;		
				
			}
			
		}
		
		
		Debug.Log ("sending godrays to "+raysPosition.position);
		godrays.transform.position = raysPosition.position;
		dragScript.CenterOnSelectionLerp();
		ScaleSun();
		StartCoroutine(SunToHere());

	}
	/// <summary>
	/// Runs one frame after OnEnable and places the sun 0.1 above the icon and 1.8 lower on z.
	/// </summary>
	IEnumerator SunToHere () {
		yield return null;
		if (!BreakoutGame.SP.walkToNextLevel) {
			sunFaceMover.position = new Vector3(raysPosition.position.x, raysPosition.position.y+0.1f, raysPosition.position.z-1.8f);
			Debug.Log ("Putting sun at rays position because walktonextlevel = false");
		}
	}

	public void GodRaysHere (Vector3 moveHere) {
		godrays.transform.position = moveHere;
		ScaleSun();
	}
	public void ShrinkIcons () {
		
		level1.localScale = Vector3.zero;
		level2.localScale = Vector3.zero;
		level3.localScale = Vector3.zero;
		level4.localScale = Vector3.zero;
		level5.localScale = Vector3.zero;
		level6.localScale = Vector3.zero;
		level7.localScale = Vector3.zero;
		level8.localScale = Vector3.zero;
		level9.localScale = Vector3.zero;
		level10.localScale = Vector3.zero;
		level11.localScale = Vector3.zero;
		level12.localScale = Vector3.zero;
		level13.localScale = Vector3.zero;
		level14.localScale = Vector3.zero;
		level15.localScale = Vector3.zero;
		level16.localScale = Vector3.zero;
		level17.localScale = Vector3.zero;
		level18.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// Starts the rays at zero scale and grows them to 28 over 0.2 s; iTween then calls PunchIt on
	/// this object for the bounce.
	/// </summary>
	void ScaleSun () {
		godrays.transform.localScale = Vector3.zero;
		iTween.ScaleTo(godrays, iTween.Hash("scale",  new Vector3(28f, 28f, 28f), "time", 0.2f, "easetype", "linear", "onCompleteTarget", gameObject, "onComplete", "PunchIt"));
	}
	
	void PunchIt () {
		iTween.PunchScale(godrays, iTween.Hash("amount",  new Vector3(5f, 5f, 5f), "time", 1f));	
	}
	
	/// <summary>
	/// Clears the puzzle's time-points trigger before the timed walk starts.
	/// </summary>
	public void GoToNextLevelNow (float waitTime) {
		
		BreakoutGame.SP.puzzles.timePointsTrigger = false;
		
		StartCoroutine(GoToNextLevelNowWait (waitTime));
	}
	
	IEnumerator GoToNextLevelNowWait (float waitTime) {
		
		// Targets the icon after the last played level; for 18 or above no case matches, and
		// raysPosition keeps its previous icon.
		switch (lastLevelPlayed+1) {
			case 1:
				raysPosition = level1;
			break;
			case 2:
				raysPosition = level2;
				break;
			case 3:
				raysPosition = level3;
				break;
			case 4:
				raysPosition = level4;
				break;
			case 5:
				raysPosition = level5;
				break;
			case 6:
				raysPosition = level6;
				break;
			case 7:
				raysPosition = level7;
				break;
			case 8:
				raysPosition = level8;
				break;
			case 9:
				raysPosition = level9;
				break;
			case 10:
				raysPosition = level10;
				break;
			case 11:
				raysPosition = level11;
				break;
			case 12:
				raysPosition = level12;
				break;
			case 13:
				raysPosition = level13;
				break;
			case 14:
				raysPosition = level14;
				break;
			case 15:
				raysPosition = level15;
				break;
			case 16:
				raysPosition = level16;
				break;
			case 17:
				raysPosition = level17;
				break;
			case 18:
				raysPosition = level18;
				break;		

			}

		yield return null;
		// The sun is snapped to the new icon and then tweened from its old local position, so it
		// appears to travel there over 1 s. Meanwhile its face bounces along z and the icon gets
		// an elastic punch.
		Vector3 oldSunPosition = sunFaceMover.localPosition;
		sunFaceMover.position = new Vector3(raysPosition.position.x, raysPosition.position.y+0.1f, raysPosition.position.z-1.8f);
		GoKitLite.instance.localPositionFrom(sunFaceMover, 1f, new Vector3(oldSunPosition.x, oldSunPosition.y, oldSunPosition.z), 0, GoKitLiteEasing.Sinusoidal.EaseInOut, false);
		GoKitLite.instance.localPositionTo(sunFace, 0.5f, new Vector3( 0, 0, 4f), 0, GoKitLiteEasing.Bounce.EaseIn, true).next(0.5f, new Vector3( 0, 0, -4f), 0, GoKitLiteEasing.Bounce.EaseOut, true);
		GoKitLite.instance.scaleTo(raysPosition, 1, new Vector3 (-0.5f, -0.5f, -0.5f), 0.8f, GoKitLiteEasing.Elastic.Punch, true);
		godrays.transform.position = raysPosition.position;
		dragScript.CenterOnSelectionLerp();
		Debug.Log ("sending godrays to "+raysPosition.position);
		
		// One second in, an explosion plays at the icon; the icon is pressed about waitTime
		// seconds after the move starts.
		yield return new WaitForSeconds(1f);
		BreakoutGame.SP.explosionSprites.GetComponent<Explosion>().BangHere(raysPosition.position, false);
		yield return new WaitForSeconds(waitTime-1f);
		raysPosition.GetComponent<LevelIcon>().TouchButton();
	}
	
	/// <summary>
	/// Turning off stops any running glow tween and resets the scale to zero, so the next turn-on
	/// grows from nothing; turning on scales to 0.1 over 1 s.
	/// </summary>
	public void WhiteGlowToggle (bool turnOn) {
		if (turnOn == false) {
			iTween.Stop(whiteGlow.gameObject);
			whiteGlow.transform.localScale = Vector3.zero;
		}
		else {
			iTween.ScaleTo(whiteGlow.gameObject, new Vector3(0.1f, 0.1f, 0.1f), 1);
		}
		whiteGlow.gameObject.SetActive(turnOn);
		// Queue 15500 draws the glow after the lower queues used in these menus.
		whiteGlow.renderer.material.renderQueue = 15500;
	}
 
}
