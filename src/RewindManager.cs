/*
 * Records and replays positions of registered objects in a ring buffer of RewindDuration times
 * AccuracyFactor slots, stepping once per FixedUpdate while BreakoutGame.SP.rewindAllowed and
 * recordingRewindData are true. The static StartRewind and StopRewind route to the instance in
 * RewindObj, which switches units between kinematic replay and physics. While not rewinding,
 * indexMasterPoint advances and each non-null RewindUnit writes that slot; while rewinding it
 * steps back and units apply the slot until the oldest kept slot is reached. After a stop, the
 * next FixedUpdate hands the current slot to the units to restore motion, and rewindAmount tracks
 * how much history the UI can show.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RewindManager : MonoBehaviour
{
	public static bool Enabled;		// make it true if you want to activate the Rewind Manager
	public bool EnabledThis;			// paste this bool if you want to activate the Rewind Manager (use private bool if you would make it public)

	public static GameObject RewindObj;
    /// <summary>
    /// initialPositionCheck is set once slot 0 holds a first recording; oneCycleCheck turns true
    /// when writing wraps past the last slot, and only then may rewinding wrap from slot 0 back to
    /// the end.
    /// </summary>
    private static bool initialPositionCheck = false, oneCycleCheck;

    public enum Accuracy { High,Medium,Low }

	public Accuracy RecAccuracy;	// select the kind of accuracy you prefer for the Rewind Manager (in short = high precision V low usage of memory)
	public int RewindDuration;		// select the max duration of the Rewind
	public static float RewindSpeed;// global RewindSpeed
	public List<GameObject> RewUnits;
	
	public static bool Freezed;
	public static bool RewindStarted;
	bool rewindStopping;
	bool restoreData;
	
	/// <summary>
	/// Samples per second for the chosen accuracy, multiplied by RewindDuration in Start to size
	/// the buffer.
	/// </summary>
	public int AccuracyFactor;
	public float LastRecRewPoint;
    public bool DestroyCreatedObj;
    public static bool endOfData;
    bool stopRewindCheck = false;
    bool startRewindCheck = false;
	
	public float TimeToDestroyObj;
	float _lastTime;
	float _lastTimeSet;
	float _animPointTime;
	int _rewPoint;
	float _accuracy;
    /// <summary>
    /// indexMasterPoint is the slot last written or applied; indexMaximumRewindPoint is the slot
    /// rewinding stops at, which stays 0 until the buffer has wrapped once.
    /// </summary>
    public static int indexMasterPoint = 0, indexMaximumRewindPoint;
    /// <summary>
    /// These let Update notice when rewindAmount has been drained back to 0; while backAtStart is
    /// true, FixedUpdate neither adds to nor takes from rewindAmount.
    /// </summary>
    private static bool ballHit = false, backAtStart = false;
    private float rewindDataAvailable;
    /// <summary>
    /// Number of recorded steps currently available to rewind, kept between 0 and
    /// rewindDataArrayLength.
    /// </summary>
    private static int rewindAmount = 0;
    /// <summary>
    /// Slot count shared with every RewindUnit, which reads it in its own Start to find its last
    /// index.
    /// </summary>
    public static int rewindDataArrayLength;
	
    private void Awake()
	{
		
	// These assignments replace whatever the inspector held, so the buffer uses Medium accuracy
	// and 20 seconds.
	RecAccuracy = Accuracy.Medium;
	RewindDuration = 20;	
	RewindSpeed = 1;	
		
	rewindAmount = 0;
			
	if (EnabledThis) {Enabled = true;} // this is good if you want to activate the Rewind Manager, while you are attaching it in the Editor, instead of changeing the variable EnabledThis every time
	
	RewindSpeed = 1;
	RewindObj = gameObject;
	
	// Given Medium from above, this yields _accuracy 0.02 and AccuracyFactor 50.
	switch(RecAccuracy)
				{
				case Accuracy.High:
					_accuracy = 0.016666666666f;	// That is the inverse of 60 (60 frame at second)
					AccuracyFactor = 60;
					break;
				case Accuracy.Medium:
					_accuracy = 0.02f;					// That is the inverse of 50 (50 frame at second)
					AccuracyFactor = 50;
					break;
				case Accuracy.Low:
					_accuracy = 0.5f;					// That is the inverse of 2 (2 frame at second)
					AccuracyFactor = 2;
					break;
				}
	
		indexMasterPoint = 0;
		_rewPoint = 0;
		LastRecRewPoint = 0f;
	}
	
	void Start()
	{
        // With the values from Awake this is 20 * 50 = 1000 slots, one written per FixedUpdate.
        rewindDataArrayLength = RewindDuration * AccuracyFactor;
    }
	
	void Update()
	{
        if (BreakoutGame.SP.rewindAllowed)
        {
            // Fraction of the buffer holding rewindable history, passed to
            // BreakoutGame.SP.rewindPoint; for example rewindAmount 499 with 1000 slots gives 500
            // / 1001, about 0.5, and an empty history still gives 1 / 1001.
            rewindDataAvailable = (float)(rewindAmount + 1) / (rewindDataArrayLength + 1);
            BreakoutGame.SP.rewindPoint = rewindDataAvailable;

            // The first frame rewindAmount is back at 0 after being positive sets backAtStart,
            // which freezes the counter until ResetRewindAmount or BackAtStartFalse clears it.
            if (rewindAmount == 0 && ballHit && !backAtStart)
            {
                backAtStart = true;
                ballHit = false;
            }
            if (rewindAmount > 0 && !ballHit)
            {
                ballHit = true;
                backAtStart = false;
            }
        }
		
	}

    /// <summary>
    /// Stops recording and empties the history: both buffer indexes go to 0 and the wrap and
    /// first-slot flags are cleared, so the next recording starts over at slot 0 once
    /// recordingRewindData is set true again.
    /// </summary>
    public static void ResetRewindAmount()
    {
        BreakoutGame.SP.recordingRewindData = false;
        indexMasterPoint = 0;
        indexMaximumRewindPoint = 0;
        oneCycleCheck = false;
        initialPositionCheck = false;
        rewindAmount = 0;
        backAtStart = false;
        ballHit = false;
        Debug.Log("rewindpoint reset, indexmasterpoint = " + indexMasterPoint);
    }

    /// <summary>
    /// Clears backAtStart alone, letting rewindAmount count again without discarding the recorded
    /// history.
    /// </summary>
    public static void BackAtStartFalse()
    {
        backAtStart = false;
    }

	

	public static void StartRewind()
	{
        // Sound and teleport blocking happen whenever rewinding is allowed, even if the manager is
        // disabled or Freezed is set; only the unit handling is gated by those flags.
        if (BreakoutGame.SP.rewindAllowed)
        {
            BreakoutGame.SP.rewindSound.StartRewindSound();
            Debug.Log("START REWIND");
            BreakoutGame.SP.allowTeleportation = false;
           
            if (Enabled && !Freezed)
            {
                // RewindObj is the GameObject of the most recently awakened manager, so its
                // component does the work.
                RewindObj.GetComponent<RewindManager>().StartRewindThis();
                
            }
        }
	}

	public void StartRewindThis()
	{
        BreakoutGame.SP.rewindLines.SetActive(true);

        if (BreakoutGame.SP.lowResSettings == false)
        {
            Debug.Log("Starting Screen Noise");
        }

		for (int i = 0; i < RewUnits.Count; i++) 
		{		
			if ((RewUnits[i] != null)) 
			{
				
				
				// Objects tagged Player are expected to carry Ball and SphereCollider components;
				// the ball is detached from any parent and its collider grows to 1.4 times
				// ballRadius, for example 0.5 becomes 0.7.
				if (RewUnits[i].tag == "Player")
				{
					Ball theBall = RewUnits[i].GetComponent<Ball>();
					
					theBall.rewinding = true;

					theBall.StartRewind();
					theBall.inGravityTrap = false;
				 	
					RewUnits[i].transform.parent = null;
					RewUnits[i].GetComponent<SphereCollider>().radius = theBall.ballRadius * 1.4f;
					
					theBall.dragSpeed = 1f;
					theBall.ballSpeed = 15f;
				}
				
				// Kinematic bodies ignore forces, so the positions written by ApplyData during
				// rewind are not fought by the physics step.
				if (RewUnits[i].GetComponent<Rigidbody>() != null) 
				{			
					RewUnits[i].rigidbody.isKinematic = true;
				}
			}
		}
		// From the next FixedUpdate this flag turns recording into stepping backward.
		RewindStarted = true;
	}

	public static void StopRewind()
	{
       
        if (BreakoutGame.SP.rewindAllowed)
        {
            BreakoutGame.SP.rewindSound.RestoreSound();
            Debug.Log("STOP REWIND");
            BreakoutGame.SP.allowTeleportation = true;

            if (Enabled)
            {

                RewindObj.GetComponent<RewindManager>().StopRewindThis();
            }
        }
	}

	public void StopRewindThis()
	{
        BreakoutGame.SP.rewindLines.SetActive(false);

		// Mirrors StartRewindThis: the ball gets its normal radius back and bodies become dynamic
		// again.
		for( int i = 0; i < RewUnits.Count; i++ )
		{		
			if (RewUnits[i]) 
			{		
								
				if (RewUnits[i].tag == "Player")
				{	
					Ball theBall = RewUnits[i].GetComponent<Ball>();
					theBall.rewinding = false;

					theBall.StopRewind();
					theBall.inGravityTrap = false;
				 
					RewUnits[i].transform.parent = null;
					RewUnits[i].GetComponent<SphereCollider>().radius = theBall.ballRadius;
					
					theBall.dragSpeed = 1f;
					theBall.ballSpeed = 15f;
				}

				if (RewUnits[i].GetComponent<Rigidbody>() != null) 
				{				
					RewUnits[i].rigidbody.isKinematic = false;
				}
				
				// Set only when at least one unit remains, so the next FixedUpdate asks the units
				// to resume motion from the slot where the rewind stopped.
				restoreData = true;
			}
		}
		RewindStarted = false;
	}

    /// <summary>
    /// Records every non-null unit into slot 0 before the first advance, so that slot holds the
    /// position at the start of recording.
    /// </summary>
    private void SetInitialPosition()
    {
        initialPositionCheck = true;
        for (int i = 0; i < RewUnits.Count; i++)
        {
            if (RewUnits[i])
            {
                RewUnits[i].GetComponent<RewindUnit>().RecordData(0);

            }
        }
        
    }

    void FixedUpdate()
    {

        if (BreakoutGame.SP.rewindAllowed)
        {
            // Handles the restore request from StopRewindThis before any recording, so each unit
            // sets its velocity from the neighbours cached by its last ApplyData.
            if (restoreData)
            {
                for (int i = 0; i < RewUnits.Count; i++)
                {
                    if (RewUnits[i])
                    {
                        RewUnits[i].GetComponent<RewindUnit>().RestoreAllParam(indexMasterPoint);
                    }
                }
                restoreData = false;
            }

            if (BreakoutGame.SP.recordingRewindData)
            {


                if (RewindStarted)
                {
                    //now it's begin time to Rewind

                    if (!endOfData)
                    {
                        // Step one slot back in time per FixedUpdate.
                        indexMasterPoint--;

                        if (indexMasterPoint < 0 && oneCycleCheck)
                            indexMasterPoint = rewindDataArrayLength - 1; // this says, when its the first recorded time, reset irewindTimePointto the 
                                                                    // most recent time (so that rewind doesnt go negative
                        if (indexMasterPoint < 0 && !oneCycleCheck)
                            indexMasterPoint = 0;

                        // Reaching the limit slot ends the rewind: with no wrap yet the limit is
                        // 0, so a rewind from slot 300 applies 299 down to 1 and stops on 0
                        // without applying it.
                        if (indexMasterPoint != indexMaximumRewindPoint)
                        {

                            for (int i = 0; i < RewUnits.Count; i++)
                            {

                                if (RewUnits[i])
                                {
                                    RewUnits[i].GetComponent<RewindUnit>().ApplyData(indexMasterPoint);
                                }

                            }
                        }
                        else
                        {


                            // Recording is switched off here; RewindUnit.RestoreAllParam switches
                            // it on again when it sees endOfData.
                            endOfData = true;
                            Debug.Log("RM says END OF DATA = true");
                            BreakoutGame.SP.recordingRewindData = false;


                        }

                        // Each replayed step uses up one step of rewindable history.
                        if (rewindAmount > 0 && BreakoutGame.SP.gameState == BreakoutGameState.playing && !backAtStart)
                        {
                            rewindAmount--;
                        }
                    }
                }
                else
                {

                    // Clears the end marker so a later rewind can run again.
                    if (endOfData)
                    {
                        endOfData = false;
                    }
                    if (!initialPositionCheck)
                    {
                        SetInitialPosition();
                    }
                    // Wrap to slot 0 after the last slot, for example 999 to 0 with 1000 slots,
                    // and from then on allow backward wrapping.
                    if (indexMasterPoint == rewindDataArrayLength - 1)
                    {
                        oneCycleCheck = true;
                        indexMasterPoint = 0;
                    }
                    else
                    {
                        indexMasterPoint++;
                    }
                    // After the first wrap, the oldest slot is the limit that rewinding may not
                    // reach. It moves on only when writing reaches it, so slots a rewind left
                    // behind stay out of reach. A limit of 1000 is folded to 0.
                    if (oneCycleCheck && indexMasterPoint == indexMaximumRewindPoint)
                    {
                        indexMaximumRewindPoint = indexMasterPoint + 1;


                    }
                    if (indexMaximumRewindPoint == rewindDataArrayLength)
                    {
                        indexMaximumRewindPoint = 0;
                    }

                    for (int i = 0; i < RewUnits.Count; i++)
                    {

                        if (RewUnits[i])
                        {
                            RewUnits[i].GetComponent<RewindUnit>().RecordData(indexMasterPoint);
                        }
                    }


                    // Count one more rewindable step, capped at the buffer size since older slots
                    // get overwritten.
                    if (rewindAmount < rewindDataArrayLength && BreakoutGame.SP.gameState == BreakoutGameState.playing && !backAtStart)
                    {
                        rewindAmount++;
                    }
                }
            }
        }
    }
}


/// <summary>
/// Serializable holder for a bool array.
/// </summary>
[System.Serializable]
public class RewindMyBool
{
	public bool[] ThisBool;
	
}

/// <summary>
/// Serializable holder for a float array.
/// </summary>
[System.Serializable]
public class RewindMyFloat
{
	public float[] ThisFloat;
	
}
