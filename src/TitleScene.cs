/*
 * Loads the scene "NaughtyBricks" in the background. Each frame it turns load progress into a
 * loading-bar texture offset and swaps in a random loading message at intervals.
 */
using UnityEngine;
using System;


public class TitleScene : MonoBehaviour
{
	public GameObject loadingText;
	private tk2dTextMesh loadingTextMesh;
	private int loadingPercent;
	public GameObject loadingbar;
	public string[] loadingStrings;
	private int nextLoadingTrigger;
	private AsyncOperation async;
	
	// Use this for initialization
	private void Start ()
	{
		nextLoadingTrigger = 0;
		loadingTextMesh = loadingText.GetComponent<tk2dTextMesh> ();
		async = Application.LoadLevelAsync ("NaughtyBricks");
	}
	
	private void Update ()
	{
		// Progress runs from 0 to 1, so this gives a whole percentage from 0 to 100.
		loadingPercent = (int)Mathf.Round (async.progress*100);
		Debug.Log ("percentage loaded = " + loadingPercent);
		// Advances at most one 15-point step per frame. For example, 1% passes trigger 0, which
		// moves the trigger to 15, so the next message appears above 15%.
		if (loadingPercent > nextLoadingTrigger)
		{
			UpdateLoadingText ();
			nextLoadingTrigger += 15;
		}
		// A full load shifts the texture by half its width (1 × 0.5).
		loadingbar.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (async.progress * 0.5f, 0.0f));
		Debug.Log ("loadingbar offset is " + async.progress * 0.5f);
	}
	
	private void UpdateLoadingText()
	{
		// The int overload of Range excludes the maximum, so the index stays below Length.
		int randomNumber = UnityEngine.Random.Range (0, loadingStrings.Length);
		loadingTextMesh.text = loadingStrings [randomNumber];
		loadingTextMesh.Commit ();
	}
	
	
}
