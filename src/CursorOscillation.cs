/*
 * Moves the object back and forth along axis, around its starting local position shifted by axis
 * times offset, following a sine of time; Awake stores that start before the first move.
 */
using UnityEngine;

public class CursorOscillation : MonoBehaviour
{
    private Vector3 initialLocalPos;

    public Vector3 axis = Vector3.right;
    public float speed = 1f;
    public float amplitude = 1f;
    public float offset = 1f;

    void Awake()
    {
        initialLocalPos = this.transform.localPosition;
        Oscillate();
    }

    void Start()
    {
        Oscillate();
    }

    void Update()
    {
        Oscillate();
    }

    void Oscillate()
    {
        transform.localPosition = initialLocalPos + (axis * offset) + (axis * Mathf.Sin(Time.time * speed) * amplitude);
    }
}
