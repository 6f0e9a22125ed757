/*
 * Shows the remaining flicks as a row of tick icons: SpawnTicks builds the row, the Remove methods
 * drop the last tick, and HighlightLastTick enlarges whichever tick is now last.
 */
using UnityEngine;

public class PuzzleFlicks : MonoBehaviour 
{
	public Transform flickTickPrefab;
	public int flicktickAmount;
	public Transform[] flickTicks;
	
	void Awake () 
	{
		// Seven slots, so SpawnTicks with more than seven ticks throws an index error.
		flickTicks = new Transform[7];
	}
	
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	public void RemoveAFlick()
	{
		if(flicktickAmount > 0)
		{
			iTween.PunchScale(flickTicks[flicktickAmount - 1].gameObject,new Vector3(1,1,1),1);
			Destroy(flickTicks[flicktickAmount - 1].gameObject,0.2f);
			// The count drops at once while the object is destroyed after 0.2s, so the punch shows
			// briefly; array slots are not cleared and are ignored beyond the count.
			flicktickAmount--;
		}
		
		HighlightLastTick();
	}
	
	public void RemoveAFlickScore()
	{
		if(flicktickAmount > 0)
		{
			iTween.PunchScale(flickTicks[flicktickAmount - 1].gameObject,new Vector3(1,1,1),1);
			iTween.MoveTo(flickTicks[flicktickAmount - 1].gameObject,iTween.Hash("position",new Vector3(0f,3f,8f), "time",0.3f,"easetype","easeInOutQuart"));
			Destroy(flickTicks[flicktickAmount - 1].gameObject,0.3f);
			flicktickAmount--;		
		}

		HighlightLastTick();
	}
	
	public void SpawnTicks(int tickAmount)
	{
		flicktickAmount = tickAmount;
		
		for(int i = 0; i < tickAmount; i++)
		{
			flickTicks[i] = Instantiate(flickTickPrefab,Vector3.zero,Quaternion.Euler(90,0,0)) as Transform;
		
			flickTicks[i].parent = this.gameObject.transform;
			
			flickTicks[i].transform.position = flickTicks[i].transform.position + new Vector3(6 * i,0f,0f);
			iTween.PunchScale(flickTicks[i].gameObject,new Vector3(0.6f,0.6f,0.6f),1);
			flickTicks[i].renderer.material.renderQueue = 12000;
		}
		
		// Shifts the row 3 units left per extra tick: one tick gives x 0, three give x -6.
		transform.position = new Vector3((1 - flicktickAmount) * 3,10f,8.5f);
	}
	
	public void HighlightLastTick()
	{
		if(flicktickAmount > 0)
		{
			flickTicks[flicktickAmount - 1].transform.localScale = new Vector3(1.3f,1.3f,1.3f);
		}
	}
}
