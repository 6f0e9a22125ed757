// Stand-in for Unity's BlurEffect image effect (Standard Assets), not the original; written from the game's calls.
// Nothing is drawn: it is a component whose enabled flag says whether the camera's view would be blurred.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
}
