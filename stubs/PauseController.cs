// Stand-in for WelnoVan's PauseController (PauseControllerDLL), not the original; written from the game's calls.
// While activatePause is true play stands still: every moving non-kinematic Rigidbody has its
// velocity kept, set to zero, and is made kinematic so gravity and contacts leave it where it is
// (checked again each fixed step, so one that starts moving while paused is held too). When
// activatePause turns false each is made non-kinematic again and gets its kept velocity back.
using System.Collections.Generic;
using UnityEngine;

namespace PauseControllerDLL
{
    // The DLL's namespace; the game's scripts import it and use WelnoVan.PauseController.
    public static class PauseControllerInfo { }
}

namespace WelnoVan
{
    public class PauseController : MonoBehaviour
    {
        bool paused;
        readonly List<Rigidbody> heldBodies = new List<Rigidbody>();
        readonly List<Vector3> heldVelocities = new List<Vector3>();

        public bool activatePause
        {
            get { return paused; }
            set
            {
                if (value == paused)
                {
                    return;
                }
                paused = value;
                if (paused)
                {
                    HoldMovingBodies();
                }
                else
                {
                    ReleaseBodies();
                }
            }
        }

        void FixedUpdate()
        {
            if (paused)
            {
                HoldMovingBodies();
            }
        }

        void HoldMovingBodies()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.isKinematic || body.velocity == Vector3.zero)
                {
                    continue;
                }
                // A held body the game has let go and set moving again keeps its new velocity for later.
                int index = heldBodies.IndexOf(body);
                if (index < 0)
                {
                    heldBodies.Add(body);
                    heldVelocities.Add(body.velocity);
                }
                else
                {
                    heldVelocities[index] = body.velocity;
                }
                body.velocity = Vector3.zero;
                body.isKinematic = true;
            }
        }

        void ReleaseBodies()
        {
            for (int i = 0; i < heldBodies.Count; i++)
            {
                Rigidbody body = heldBodies[i];
                if (body && body.isKinematic)
                {
                    body.isKinematic = false;
                    body.velocity = heldVelocities[i];
                }
            }
            heldBodies.Clear();
            heldVelocities.Clear();
        }
    }
}
