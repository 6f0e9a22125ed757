// Stand-in for the TestFlight SDK's Unity plugin, not the original; written from the game's calls.
// A checkpoint is kept in a list and logged, for the host to show.
using System.Collections.Generic;
using UnityEngine;

public static class TestFlightSDK
{
    /// <summary>Every checkpoint passed so far, oldest first.</summary>
    public static readonly List<string> checkpoints = new List<string>();

    public static void PassCheckpoint(string checkpoint)
    {
        checkpoints.Add(checkpoint);
        Debug.Log("TestFlight checkpoint: " + checkpoint);
    }
}
