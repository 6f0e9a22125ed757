/*
 * On start, sets this renderer's material render queue, using 11003 when the field is zero.
 */
using UnityEngine;

public class TextInFront : MonoBehaviour
{
	public int renderQueue;
	private void Start ()
	{
		if(renderQueue == 0)
		{
			renderQueue = 11003;
		}
		renderer.material.renderQueue = renderQueue;
	}
}
