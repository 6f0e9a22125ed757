/*
 * Plays the title theme, grows the god rays, then punches the sun face.
 */
using UnityEngine;

public class TitleMenu : MonoBehaviour
{
	public GameObject godrays;
	public GameObject sunface;
	
	private void Start()
	{
		AudioManager.SP.PlayTitleTheme();
		ScaleSun();
	}
	
	private void ScaleSun()
	{
		// The tween runs on godrays, so onCompleteTarget routes PunchIt back to this object after
		// 0.3 seconds.
		iTween.ScaleTo(godrays, iTween.Hash("scale", new Vector3(46.0f,46.0f,46.0f), "time", 0.3f, "easetype", "linear", "onCompleteTarget", gameObject, "onComplete", "PunchIt"));
	
	}
	
	void PunchIt()
	{
		iTween.PunchScale(sunface, iTween.Hash("amount", new Vector3(1.5f, 1.5f, 1.5f), "time", 1.0f));
	}
	
}
