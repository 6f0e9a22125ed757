using UnityEngine;

/// <summary>
/// One ring of a portal pair (the parent of its top and bottom rings). The ball entering it is
/// handed to Portals.Teleport; the ball leaving it opens this side again.
/// </summary>
public class PortalAB : MonoBehaviour
{
    // The pair this ring belongs to; found up the hierarchy when not set.
    public Portals portals;

    // 0 for ring A (out at B), 1 for ring B (out at A), as Teleport takes it.
    private int teleportTo;
    private bool dying;

    void Start()
    {
        Transform t = transform.parent;
        while (portals == null && t != null)
        {
            portals = t.GetComponent<Portals>();
            t = t.parent;
        }
        teleportTo = (portals.portalBottomA.parent == transform) ? 0 : 1;
    }

    void OnTriggerEnter(Collider hit)
    {
        if (dying || hit.tag != "Player")
        {
            return;
        }
        // The entry offset from the ring's centre, flat on the play plane.
        Vector3 relativePosition = hit.transform.position - transform.position;
        relativePosition.y = 0f;
        portals.Teleport(hit.gameObject, teleportTo, relativePosition);
    }

    /// <summary>
    /// Teleport shuts the exit side so the ball landing in it is not sent straight back; it opens
    /// once the ball has left the ring, unless the pair is closing.
    /// </summary>
    void OnTriggerExit(Collider hit)
    {
        if (dying || hit.tag != "Player" || portals.offSwitch)
        {
            return;
        }
        if (teleportTo == 0)
        {
            portals.canTeleportA = true;
        }
        else
        {
            portals.canTeleportB = true;
        }
    }

    /// <summary>
    /// Called by Portals when the uses run out: the ring stops taking the ball and is removed once
    /// its 0.7 s shrink is over.
    /// </summary>
    public void KillMe()
    {
        dying = true;
        if (collider != null)
        {
            collider.enabled = false;
        }
        Destroy(gameObject, 0.7f);
    }
}
