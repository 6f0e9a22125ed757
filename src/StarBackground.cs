/*
 * Makes child stars twinkle by punching the scale of a randomly picked child every 0.2 s.
 */
using UnityEngine;

public class StarBackground : MonoBehaviour {

    Transform[] starPositions;

    // Use this for initialization

    void Start()
    {
        // GetComponentsInChildren includes this object's own transform, hence the check below.
        starPositions = gameObject.GetComponentsInChildren<Transform>();
        Debug.Log("How many star children are there?");
        Debug.Log("How many star children are there? There are " + starPositions.Length);
        InvokeRepeating("TwinkleTime", 0.2f, 0.2f);
    }
    
    void TwinkleTime()
    {
        // The range is twice the count, so about half the ticks pick nothing; e.g. 10 transforms
        // give 0 to 19.
        int val= Random.Range(0, starPositions.Length * 2);

            if (val < starPositions.Length)
            {
                if (starPositions[val].gameObject != gameObject)
                {
                    iTween.PunchScale(starPositions[val].gameObject, iTween.Hash("amount", new Vector3(1.5f, 1.5f, 1.5f), "time", 3f));
                }
            }


    }


}
