/*
 * Holds one object's recorded positions and replays them on request from RewindManager, which
 * passes the slot index to RecordData, ApplyData and RestoreAllParam. In Start the object
 * registers itself in the manager's RewUnits and sizes its buffer from the manager's duration and
 * accuracy. ApplyData moves the object to a slot and caches that slot's neighbours;
 * RestoreAllParam later uses those cached positions to give a rigidbody a velocity of length 15
 * when rewinding ends. Large jumps between slots on the Player object briefly hide the ball trail
 * and mark the jump with two twinkle objects.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Rewind Manager/Rewind Unit")]
public class RewindUnit : MonoBehaviour 
{
	
	public int rewindAmount = 0;

	public RewindTimeData[] RewData;

private GameObject _rewManager;

float _accuracy;
private float _thisAudioPitch;

 
 
Vector3 velocityCalculated;

public bool endOfData = false;
  /// <summary>
  /// Positions around the slot last applied, where next is the later recorded slot; RestoreAllParam
  /// relies on ApplyData having set them.
  /// </summary>
  private Vector3 prevprevPos, prevPos, curPos, nextPos;
    private int lastDataIndex;
    public GameObject twinkleprefab;
    private GameObject twinkle1, twinkle2;
    private Quaternion twinkleRotation;
   


   void Awake () {
	}
	
	void Start () {
        twinkleRotation = Camera.main.transform.rotation;
        // Read from the manager's static length, which RewindManager.Start sets, so that Start has
        // to have run first for lastDataIndex to match the buffer built below.
        lastDataIndex = RewindManager.rewindDataArrayLength-1;
        
	rewindAmount = 0;
	
 
	_rewManager = RewindManager.RewindObj;
	// Registering here puts the object into the manager's recording and replay loops from its next
	// FixedUpdate.
	_rewManager.GetComponent<RewindManager>().RewUnits.Add(gameObject);
	
    int RewindDuration = _rewManager.GetComponent<RewindManager>().RewindDuration;
	int AccuracyFactor = _rewManager.GetComponent<RewindManager>().AccuracyFactor;
	
	int arrayLength = RewindDuration * AccuracyFactor;
	
		// Every slot gets its own object up front, so RecordData and ApplyData can index any slot
		// without a null check.
		RewData = new RewindTimeData[arrayLength];
		for(int i = 0; i < RewData.Length; i++ )
			{
     		RewData[i] = new RewindTimeData();
			}		
	
	switch(_rewManager.GetComponent<RewindManager>().RecAccuracy)
				{
				case RewindManager.Accuracy.High:
					_accuracy = 0.016666666666f;	// That is the inverse of 60 (60 frame at second)
					break;
				case RewindManager.Accuracy.Medium:
					_accuracy = 0.02f;					// That is the inverse of 50 (50 frame at second)
					break;
				case RewindManager.Accuracy.Low:
					_accuracy = 0.5f;					// That is the inverse of 2 (2 frame at second)
					break;
				}

	}
	
    void Update()
	{
        if (RewindManager.RewindStarted && iTween.Count(this.gameObject) > 0) //I usually have tweens on balls, they now break on rewind
	        iTween.Stop (gameObject);
    }
	
	 
	public void RecordData(int i)
	{
        // Only world position is stored; rotation and velocity are not kept.
        RewData[i].ThisPos = gameObject.transform.position; 
       
	}
	
	public void ApplyData(int i)
	{
        // Neighbours wrap around the ring: with 1000 slots, slot 0 takes slot 999 as previous and
        // slot 999 takes slot 0 as next.
        if ((i > 0) && (i < lastDataIndex))
        {
            prevPos = RewData[i - 1].ThisPos;
            curPos = RewData[i].ThisPos;
            nextPos = RewData[i + 1].ThisPos;
        }
        else if (i == 0)
        {
            prevPos = RewData[lastDataIndex].ThisPos;
            curPos = RewData[0].ThisPos;
            nextPos = RewData[i + 1].ThisPos;
        }
        else if (i == lastDataIndex)
        {
            prevPos = RewData[i-1].ThisPos;
            curPos = RewData[i].ThisPos;
            nextPos = RewData[0].ThisPos;
        }
       
        // A squared distance above 4 means a move of more than 2 units between slots, treated as a
        // jump; for the Player it hides the trail and records a break in the best path.
        if (Vector3.SqrMagnitude(curPos - nextPos) > 4f && gameObject.tag == "Player")
        {
            GetComponent<Ball>().ToggleTrail(false);
            StartCoroutine(ToggleTrailBackOn());
            BreakoutGame.SP.puzzles.AddPointToBestPath(false); //break in trail
        }


        gameObject.transform.position = RewData[i].ThisPos;
            
        }

    
   

    /// <summary>
    /// The code before the yield runs at once inside StartCoroutine, so the twinkles use the curPos
    /// and nextPos of the jump that started it.
    /// </summary>
    IEnumerator ToggleTrailBackOn()
    {
       
        // Old twinkles are replaced, and twinkle1's rotation is kept for the new pair.
        if (twinkle1)
        {
            twinkleRotation = twinkle1.transform.rotation;
            Destroy(twinkle1);
            
           
        }
        if (twinkle2)
        {
            Destroy(twinkle2);
        }
   
        
        // Each twinkle sits 20% of the way from a jump end toward the camera.
        twinkle1 = Instantiate(twinkleprefab, Vector3.Lerp(curPos, Camera.main.transform.position, 0.2f), twinkleRotation) as GameObject;
        twinkle2 = Instantiate(twinkleprefab, Vector3.Lerp(nextPos, Camera.main.transform.position, 0.2f), twinkleRotation) as GameObject;
        // The trail comes back after one physics step, once the ball is past the jump.
        yield return new WaitForFixedUpdate();
        GetComponent<Ball>().ToggleTrail(true);
       
        BreakoutGame.SP.puzzles.AddPointToBestPath(true);  //build from three points
    }



	public void RestoreAllParam(int i)
	{
        if (gameObject.GetComponent<Rigidbody>() != null) 
		{
            // endOfData is true when the rewind ran to the oldest slot; here the velocity comes
            // from the forward step and recording is restarted.
            if (RewindManager.endOfData)
            {
                Debug.Log("End of data, velocity = 0");
                velocityCalculated = (nextPos - curPos) / _accuracy;
                transform.position = nextPos;
                // Normalizing then scaling by 15 keeps only the direction, giving a speed of 15
                // for any nonzero step.
                velocityCalculated = Vector3.Normalize(velocityCalculated) * 15f;
                gameObject.rigidbody.velocity = velocityCalculated;
              
                BreakoutGame.SP.recordingRewindData = true;
            }
            else
            {

                Debug.Log("Prev Position is " + prevPos + " and current position is " + curPos);
                Debug.Log("Prev Position is " + prevPos + " and next position is " + nextPos);
                Debug.Log("and actual position is " + transform.position);
                // The object resumes from the later neighbour, not from the applied slot.
                transform.position = nextPos;
                float distanceCheck = Vector3.SqrMagnitude(nextPos - prevPos);
                // When prev and next differ but lie within 2 units, a central difference is used,
                // for example prev (0,0,0) and next (0.4,0,0) give (10,0,0) at 0.02 s; otherwise,
                // for a jump or no motion, the forward step alone is used.
                if (distanceCheck > 0 && distanceCheck < 4)
                {
                    Debug.Log("Using that velocity, because the distanceCheck is " + distanceCheck);
                    velocityCalculated = (nextPos - prevPos) / _accuracy / 2;
                }
                else
                {
                    Debug.Log("Calculating the velocity with the next position, which is " + nextPos);
                    velocityCalculated = (nextPos - curPos) / _accuracy;
                }
                Debug.Log("velocity calculated is " + velocityCalculated);
                velocityCalculated = Vector3.Normalize(velocityCalculated) * 15f;
                Debug.Log("velocity calculated after norm15 is " + velocityCalculated);
                gameObject.rigidbody.velocity = velocityCalculated;

              
            }
		}
	}

}
