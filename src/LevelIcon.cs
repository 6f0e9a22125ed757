/*
 * Drives one level button on the level-select screen. Each time it is enabled, it reads this
 * level's saved state for the current set from PlayerPrefs. ChangeState turns that state into a
 * sprite, a label and a collider setting, and a GoKitLite tween pops the icon in after a short
 * random delay. Touching the button disables it, zooms the camera onto it, and after 0.5 s starts
 * the puzzle level and hides the chapter select.
 */
using UnityEngine;
using System.Collections;
using Prime31.GoKitLite;

public class LevelIcon : MonoBehaviour {
    
	/// <summary>
	/// Declaration order matches the integers used by StateToInt, ChangeState and the saved values:
	/// unlocked 0, stars1 to stars3 1 to 3, locked 4, superNova 5.
	/// </summary>
	public enum levelState{
	    unlocked, stars1, stars2, stars3, locked, superNova
	};
	
	public levelState currentState;
	
	public Transform spriteObject;

	private int highScoreOnLevel;
	
	public int levelNumber;
	public GameObject levelText;
	tk2dTextMesh textMesh;
	
	Puzzles puzzles;
	private tk2dSprite sprite;
	private int stateIndex;

	private int setPlayingCurrently;

	/// <summary>
	/// Id of the latest pop tween, so OnEnable can stop it before starting another.
	/// </summary>
	private int id;
	private Prime31.GoKitLite.GoKitLite.Tween punch;
	
	
	void Awake () {
		puzzles = Camera.main.GetComponent<Puzzles>();
		sprite = spriteObject.GetComponent<tk2dSprite>();
		textMesh = levelText.GetComponent<tk2dTextMesh>();
		RenderOrder();
	}
	
	void OnEnable(){
		Prime31.GoKitLite.GoKitLite.instance.stopTween(id, true);
		StateToInt();
		setPlayingCurrently = BreakoutGame.SP.setPlayingCurrently;
		// The saved or default state from CheckState decides the icon for this enable.
		stateIndex = CheckState();
		ChangeState(stateIndex);
		Invoke("ScaleIcon", Random.Range(0f,0.25f));
		StartCoroutine(ScaleIcon());
		RenderOrder();
	}
	
	IEnumerator ScaleIcon(){
		// The icon stays invisible at zero scale until the tween runs. The waits add one frame
		// plus up to 0.15 s, so icons pop at different moments.
		spriteObject.localScale = Vector3.zero;
		yield return null;
		yield return new WaitForSeconds(Random.Range(0f, 0.15f));

		// Grows to full size linearly in 0.2 s, then chains a one-second elastic punch with target
		// 0.2.
		punch = Prime31.GoKitLite.GoKitLite.instance.scaleTo (spriteObject, 0.2f, Vector3.one, 0f, GoKitLiteEasing.Linear.EaseNone)
			.next  (   1f, new Vector3( 0.2f, 0.2f, 0.2f ), 0f, GoKitLiteEasing.Elastic.Punch, true )
				;
		id = punch.getId();
	}
	
	[ContextMenu ("Execute")]
	void RenderOrder(){
		// The text's queue is one higher, so it renders after the sprite and draws over it.
		spriteObject.renderer.material.renderQueue = 12000;
		levelText.renderer.material.renderQueue = 12001;
	}
	
	void StateToInt(){
		switch (currentState){
			case levelState.locked:
				stateIndex = 4;
			    break;
			case levelState.unlocked:
				stateIndex = 0;
			    break;
			case levelState.stars1:
				stateIndex = 1;
				break;
			case levelState.stars2:
				stateIndex = 2;
				break;
			case levelState.stars3:
				stateIndex = 3;
				break;
			case levelState.superNova:
				stateIndex = 5;
				break;
		}
	}
	
	public void ChangeState(int stateInt){
		
		// The number is set first. Only the locked branch clears it.
		textMesh.text = levelNumber.ToString();
		
		switch (stateInt)
		{
		case 0:
		  sprite.spriteId = 2;
		  currentState = levelState.unlocked;
		  gameObject.GetComponent<BoxCollider>().enabled = true;
		  break;
		case 1:
		  sprite.spriteId = 0;
		  currentState = levelState.stars1;
		  gameObject.GetComponent<BoxCollider>().enabled = true;
		  break;
		case 2:
		  sprite.spriteId = 1;
		  currentState = levelState.stars2;
		  gameObject.GetComponent<BoxCollider>().enabled = true;
		  break;
		case 3:
		  sprite.spriteId = 11;
		  currentState = levelState.stars3;
		  gameObject.GetComponent<BoxCollider>().enabled = true;
		  break;
		case 5:
		  sprite.spriteId = 17;
		  currentState = levelState.superNova;
		  gameObject.GetComponent<BoxCollider>().enabled = true;
		  break;
		// Any value other than 0, 1, 2, 3 or 5, including 4 or an unexpected saved int, shows the
		// locked sprite with no number and a disabled collider, so the icon cannot be tapped.
		default:
		  sprite.spriteId = 10;
		  textMesh.text = string.Empty;
		  currentState = levelState.locked;
		  gameObject.GetComponent<BoxCollider>().enabled = false;
		  break;
		}
		textMesh.Commit();
		RenderOrder();
	}
	
	int CheckState(){
	    // The key joins set and level. For example, set 2 and level 7 read "LS_2_7".
	    if (PlayerPrefs.HasKey("LS_" + setPlayingCurrently.ToString() + "_" + levelNumber.ToString())){
			return PlayerPrefs.GetInt("LS_" + setPlayingCurrently.ToString() + "_" + levelNumber.ToString());
	    }
	    // With nothing saved, level 1 opens as unlocked and every other level as locked.
	    if (levelNumber == 1){
		return 0;
	    }
	    return 4;
	}
	
	public void TouchButton(){
		// Disabling the collider at once stops further taps from starting the level again.
		gameObject.GetComponent<BoxCollider>().enabled = false;
		Prime31.GoKitLite.GoKitLite.instance.scaleTo (spriteObject, 1.5f, new Vector3(0.1f, 0.1f, 0.1f), 0f, GoKitLiteEasing.Elastic.Punch);
		StartCoroutine(StartLevel());
	}

	IEnumerator StartLevel(){
		cameraZoom();
		// 0.5 s matches the camera move in cameraZoom, so the level starts once the zoom ends.
		yield return new WaitForSeconds(0.5f);
		BreakoutGame.SP.StartPuzzleMode(levelNumber);
		BreakoutGame.SP.HidePuzzleChapterSelect();

	}
	
	public void cameraZoom(){
		// God rays and a white glow appear at the icon while the camera glides to its position.
		BreakoutGame.SP.levelSet.GetComponent<Levels>().GodRaysHere(transform.position);
		BreakoutGame.SP.levelSet.GetComponent<Levels>().WhiteGlowToggle(true);
		Prime31.GoKitLite.GoKitLite.instance.positionTo (Camera.main.transform, 0.5f, gameObject.transform.position);
	}
}
