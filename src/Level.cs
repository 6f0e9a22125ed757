/*
 * Holds a level's inspector settings and saves its scores. setCheatVectors turns up to four target
 * objects into direction vectors from the current ball. GetBestScore reads the set and level
 * indices from shared game state and loads the stored best. SetBestScore later overwrites that
 * best, stores a star rating and then unlocks the next level. GetBestScore must run first, since
 * it alone sets levelIndex, which both save keys use.
 */
using UnityEngine;

public class Level : MonoBehaviour {
	
	public GameObject aimCheatTarget01;
	public GameObject aimCheatTarget02;
	public GameObject aimCheatTarget03;
	public GameObject aimCheatTarget04;
	public int skyBackground;
	public Vector3[] angleCheat;
	public string levelName;
	public int hitLimit;
	public int hitDoable;
	public int starScore2;
	public int starScore3;
	public int superNovaScore;
	public bool hasAurora;

	
	[HideInInspector]
	public int bestScore;
	public int timeBonus;
	
	int levelIndex;
	
	public enum flickType {normal, fire, ice, ghost};
	
	public flickType flick1;
	public flickType flick2;
	public flickType flick3;
	public flickType flick4;
	public flickType flick5;
	public flickType flick6;
	public flickType flick7;
	public flickType flick8;
	
	public GameObject ballStartPositionObj;
	public Vector3 ballStartPositionVector;
	
	int setPlayingCurrently;
	
	/// <summary>
	/// Slots 0 and 1 are written without a length check, so angleCheat needs at least two entries
	/// when those targets are set; slots 2 and 3 are skipped if the array is shorter.
	/// </summary>
	public void setCheatVectors () {
		
		
		if (BreakoutGame.SP.ballObject != null) {
			
			if (aimCheatTarget01 != null) {
				angleCheat[0] = aimCheatTarget01.transform.position - BreakoutGame.SP.ballObject.transform.position;
			}
			if (aimCheatTarget02 != null) {
				angleCheat[1] = aimCheatTarget02.transform.position - BreakoutGame.SP.ballObject.transform.position;
			}
			if (aimCheatTarget03 != null && angleCheat.Length >= 3) {
				angleCheat[2] = aimCheatTarget03.transform.position - BreakoutGame.SP.ballObject.transform.position;
			}
			if (aimCheatTarget04 != null && angleCheat.Length >= 4) {
				angleCheat[3] = aimCheatTarget04.transform.position - BreakoutGame.SP.ballObject.transform.position;
			}

		}
 
	}
	
	public void SetBallStartPosition () {
		ballStartPositionVector = ballStartPositionObj.transform.position;
		BreakoutGame.SP.SpawnBall(ballStartPositionObj);
	}
	
	// Use this for initialization
	void Start () {
		setPlayingCurrently = BreakoutGame.SP.setPlayingCurrently;
		ballStartPositionObj.GetComponent<MeshRenderer>().enabled = false;
	}
	
	public void SetBestScore (int score) {
		setPlayingCurrently = BreakoutGame.SP.setPlayingCurrently;
		bestScore = score;
		// Keys have the form BS_<set>_<level>; for example, set 1 and level 4 give BS_1_4. The LS_
		// keys below use the same suffix.
		PlayerPrefs.SetInt("BS_"+setPlayingCurrently.ToString()+"_"+levelIndex.ToString(), bestScore);
		
		Debug.Log ("SETTING SCORE of "+score+" on level "+setPlayingCurrently.ToString()+"_"+levelIndex+". And the 3 Star score is "+starScore3);
		
		// The checks run in order and later ones overwrite earlier ones, so the highest threshold
		// met wins. With starScore2 100, starScore3 200 and superNovaScore 300, a score of 250
		// stores 3.
		if (bestScore < starScore2) {
			PlayerPrefs.SetInt("LS_"+setPlayingCurrently.ToString()+"_"+levelIndex.ToString(), 1);
		}
		if (bestScore >= starScore2) {
			PlayerPrefs.SetInt("LS_"+setPlayingCurrently.ToString()+"_"+levelIndex.ToString(), 2);
		}
		if (bestScore >= starScore3) {
			PlayerPrefs.SetInt("LS_"+setPlayingCurrently.ToString()+"_"+levelIndex.ToString(), 3);
			Debug.Log ("Setting level "+levelIndex+"'s level icon to 3 stars");
		}
		if (bestScore >= superNovaScore) {
			PlayerPrefs.SetInt("LS_"+setPlayingCurrently.ToString()+"_"+levelIndex.ToString(), 5);
			Debug.Log ("Setting level "+levelIndex+"'s level icon to SuperNova");	
		}
		
		BreakoutGame.SP.puzzles.UnlockNextLevel();
		

	}
	
	public void GetBestScore () {
		setPlayingCurrently = BreakoutGame.SP.setPlayingCurrently;
		levelIndex = Camera.main.GetComponent<Puzzles>().levelPlayingCurrently;
		if (PlayerPrefs.HasKey("BS_"+setPlayingCurrently.ToString()+"_"+levelIndex.ToString())) {
			bestScore = PlayerPrefs.GetInt("BS_"+setPlayingCurrently.ToString()+"_"+levelIndex.ToString());
		}
		else {
			bestScore = 0;	
		}
	}
	

}
