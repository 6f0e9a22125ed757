/*
 * Shows the tutorial plane and prompt text when the puzzle asks for it. Otherwise it starts the
 * puzzle's settle step and destroys itself. The prompt is punched every 4 seconds after 6, and its
 * wording changes to clicking in mouse mode.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	public GameObject tapToContinueText;
	public GameObject tutorialPlane;

	private void Start ()
	{
		if (!BreakoutGame.SP.puzzles.runTutorial)
		{
			BreakoutGame.SP.puzzles.StartSettle();
			Destroy (gameObject);
		}
		else
		{
			tutorialPlane.renderer.enabled = tapToContinueText.renderer.enabled = true;
		}
		InvokeRepeating ("punchText", 6.0f, 4.0f);
		if (BreakoutGame.SP.UsingMouseInsteadOfTouch)
		{
			tapToContinueText.GetComponent<tk2dTextMesh>().text = "CLICK TO CONTINUE";
			tapToContinueText.GetComponent<tk2dTextMesh>().Commit();
		}
	}
	
	private void punchText ()
	{
		// With ignoretimescale the punch still animates when Time.timeScale is changed or zero.
		iTween.PunchScale (tapToContinueText, iTween.Hash ("amount", new Vector3 (0.1f, 0.1f, 0.1f), "time", 3.0f, "ignoretimescale", true));
	}
}
