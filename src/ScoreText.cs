/*
 * Writes a label plus score into the attached tk2d text mesh, inserting "^6" before negative
 * numbers, and lets callers choose its texture gradient.
 */
using UnityEngine;

public class ScoreText : MonoBehaviour
{
	private tk2dTextMesh textMesh;
	int scoreText;
	
	void Awake()
	{
		textMesh = gameObject.GetComponent<tk2dTextMesh>();
	}
	
	public void ChangeScore(string text,int score)
	{
		if(score < 0)
		{
			textMesh.text = text + "^6" + score.ToString();
		}
		else
		{
			textMesh.text = text + score.ToString();
		}
		
		textMesh.Commit();
	}
	
	public void ScoreGradient(int gradientIndex)
	{
		textMesh.textureGradient = gradientIndex;
		textMesh.Commit();
	}
}
