/*
 * Scrolls the material's main texture sideways by a random 0.01 to 0.1 each frame, so it flickers.
 */
using UnityEngine;

public class electricity : MonoBehaviour
{
	
	private float offset = 0.0f;
	private Material eMaterial;
	
	void Awake ()
	{
		eMaterial = renderer.material;
    }
	
	// Update is called once per frame
	void Update ()
	{
		offset += Random.Range(0.01f, 0.1f);
		eMaterial.SetTextureOffset ("_MainTex", new Vector2(offset, 0));
	}
}
