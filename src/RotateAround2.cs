using UnityEngine;

/// <summary>
/// Spins about local Z per second; matOffset also scrolls the texture V by a fixed step per frame.
/// </summary>
public class RotateAround2 : MonoBehaviour {
public float rotationSpeed;
	private float offset;
	public bool matOffset;
	private Transform rTransform;
	private Material rMaterial;
	// Use this for initialization
	void Awake () {
		rTransform = transform;
		// renderer.material gives this object its own material instance, so the scroll does not
		// affect others.
		rMaterial = renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
		if (matOffset) {
		offset += 0.001f;
		rMaterial.SetTextureOffset("_MainTex", new Vector2(0, offset));
		}
		rTransform.Rotate(0, 0, rotationSpeed * Time.deltaTime, Space.Self);
	}
}
