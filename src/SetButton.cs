/*
 * Drives one set-selection button. Start adds up the saved stars for the set's 18 levels and
 * decides whether the set is unlocked: set 1 always is, others only when a "Set_n_unlocked" key
 * exists. It then writes the count as current/54. The first time an unlocked set is seen, Start
 * saves a "Set_n" key and plays the unlock animation, which ends in InstantUnlock; later starts
 * call InstantUnlock directly. With lockedIfFreeVersion set in the free version, both unlock paths
 * do nothing. Touching the button selects the set.
 */
using UnityEngine;

public class SetButton : MonoBehaviour 
{
	private tk2dTextMesh textMesh;
	private tk2dSprite buttonSprite;
	public enum lockState { unlocked, locked };
	public lockState state;
	public int setNumber;
	private int maxStars;
	private int currentStars;
	
	public GameObject starCount;
	public GameObject lockObject;
	public GameObject starExplosion;
	
	public bool lockedIfFreeVersion;
	// Use this for initialization
	void Start () 
	{
		if(lockedIfFreeVersion)
		{
			if(BreakoutGame.SP.freeVersion)
			{
				lockObject.GetComponent<tk2dSprite>().spriteId = 25;
			}
		}
		
		// The star count and lock use 12005 so they draw after the button's 12000 in render order.
		this.renderer.material.renderQueue = 12000;
		starCount.renderer.material.renderQueue = 12005;
		lockObject.renderer.material.renderQueue = 12005;
		buttonSprite = transform.GetComponent<tk2dSprite>();
		textMesh = starCount.GetComponent<tk2dTextMesh>();
		
		currentStars = 0;
		maxStars = 54;
		
		GetStarCount();
		
		
		if(setNumber == 1)
		{
			state = lockState.unlocked;
		}
		else if(PlayerPrefs.HasKey("Set_" + setNumber.ToString() + "_unlocked"))
		{
			state = lockState.unlocked;
		}
		else
		{
			state = lockState.locked;
		}
		
		textMesh.text = currentStars.ToString() + "/" + maxStars.ToString();
		textMesh.Commit();
		
		if(state == lockState.unlocked)
		{			
			if(!PlayerPrefs.HasKey("Set_" + setNumber.ToString()))
			{
				PlayerPrefs.SetInt("Set_" + setNumber.ToString(),1);
				
				UnlockAnimation();
			}
			else
			{
				InstantUnlock();
			}
		}
	}
	
	void UnlockAnimation()
	{
		if(lockedIfFreeVersion)
		{
			if(!BreakoutGame.SP.freeVersion)
			{
				// iTween calls StarExplosion on this object when the 0.6s shrink ends, and that in
				// turn unlocks the button.
				iTween.ScaleTo(lockObject,iTween.Hash("Scale",new Vector3(0.1f,0.1f,0.1f),"time",0.6f,"OnCompleteTarget",this.gameObject,"OnComplete","StarExplosion","EaseType","easeInElastic"));
				
				iTween.PunchScale(this.gameObject,iTween.Hash("amount",new Vector3(0.4f,0.4f,0.4f),"time",1f));
				
				PlayerPrefs.SetInt("LastSetUnlocked",setNumber);
			}
		}
		else
		{
			iTween.ScaleTo(lockObject,iTween.Hash("Scale",new Vector3(0.1f,0.1f,0.1f),"time",0.6f,"OnCompleteTarget",this.gameObject,"OnComplete","StarExplosion","EaseType","easeInElastic"));
			iTween.PunchScale(this.gameObject,iTween.Hash("amount",new Vector3(0.4f,0.4f,0.4f),"time",1f));
			
			PlayerPrefs.SetInt("LastSetUnlocked",setNumber);
		}
	}
	
	void StarExplosion()
	{
		Instantiate(starExplosion,new Vector3(lockObject.transform.position.x,lockObject.transform.position.y + 1f,lockObject.transform.position.z),Quaternion.identity);
		InstantUnlock();	
	}
	
	void InstantUnlock()
	{
		if(lockedIfFreeVersion)
		{
			if(!BreakoutGame.SP.freeVersion)
			{
				// This class enables the collider here and nowhere else.
				this.collider.enabled = true;
				buttonSprite.color = new Color(1,1,1,1);
				if(setNumber > 100)
				{
					buttonSprite.color = new Color(1,1,1,1);
				}
				
				textMesh.color = new Color(1,1,1,1);
				textMesh.Commit();
				lockObject.renderer.enabled = false;
			}
		}
		else
		{
			this.collider.enabled = true;
			buttonSprite.color = new Color(1,1,1,1);
			if(setNumber > 100)
			{
				buttonSprite.color = new Color(1,1,1,1);
			}
			
			textMesh.color = new Color(1,1,1,1);
			textMesh.Commit();
			lockObject.renderer.enabled = false;
		}
	}
	
	void GetStarCount()
	{
		int[] tempStarAmountArray = new int[18];
		
		// A stored 5 counts as 3, a 4 counts as 0, a missing key counts as 0, and other values
		// count as stored: levels holding 3, 5 and 4 add 3+3+0 = 6. The sum adds onto
		// currentStars, which Start zeroes first.
		for(int i = tempStarAmountArray.Length - 1; i > -1; i--)
		{
			if(PlayerPrefs.HasKey("LS_" + setNumber.ToString() + "_" + (i + 1).ToString()))
			{
				tempStarAmountArray[i] = PlayerPrefs.GetInt("LS_" + setNumber.ToString() + "_" + (i + 1).ToString());
				
				if(tempStarAmountArray[i] == 5)
				{
					tempStarAmountArray[i] = 3;
				}
				
				if(tempStarAmountArray[i] == 4)
				{
					tempStarAmountArray[i] = 0;
				}
			}
			else
			{
				tempStarAmountArray[i] = 0;
			}
			
			currentStars += tempStarAmountArray[i];
		}
	}
	
	public void TouchButton()
	{
		// ignoretimescale lets the punch play even when Time.timeScale is 0.
		iTween.PunchScale(this.gameObject,iTween.Hash("amount",new Vector3(0.2f,0.2f,0.2f),"time",1f,"ignoretimescale",true));
		
		BreakoutGame.SP.setPlayingCurrently = setNumber;
		BreakoutGame.SP.PuzzleChapterSelect();
	}
}
