/*
 * Shows a floating points label that drifts in +z at 2 units per second and fades from opaque to
 * clear over one second, with iTween calling OpacityChange. A spawned DeathTimer destroys it after
 * one second.
 */
using UnityEngine;

public class PointsPopUp : MonoBehaviour 
{
	private tk2dTextMesh textMesh;

	// Use this for initialization
	void Start () 
	{
		textMesh = gameObject.GetComponent<tk2dTextMesh>();

		GameObject tempDeathTimer = Instantiate(BreakoutGame.SP.deathTimer,Vector3.zero,Quaternion.identity) as GameObject;
		tempDeathTimer.GetComponent<DeathTimer>().DestroyMe(this.gameObject,1);
		
		iTween.ValueTo(gameObject,iTween.Hash("from",1f,"to",0f,"onupdate","OpacityChange","time",1f,"easetype","easeInQuint"));
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + (2f * Time.deltaTime));
	}
	
	public void ScoreGradient(int gradientIndex)
	{
		// Fetches the mesh itself so it works even if Start has not run yet.
		textMesh = gameObject.GetComponent<tk2dTextMesh>();
		textMesh.textureGradient = gradientIndex;
		textMesh.Commit();
	}
	
	public void OpacityChange(float newOpacity)
	{
		textMesh.color = new Color(1,1,1,newOpacity);
		textMesh.Commit();
	}
}
