/*
 * Adds fire and ice effects to the Block on the same object: each spawns its starter prefab as a
 * child, then hands over to Block.OnFire or Block.OnIce.
 */
using UnityEngine;

public class BlockEffects : MonoBehaviour
{
    public GameObject fireStarter;
    public GameObject iceStarter;
    private Block block;
    void Awake()
    {
        block = gameObject.GetComponent<Block>();

    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetOnFire()
    {
        // The status check keeps repeat calls from stacking starters or restarting the fire timer.
        if (block.status != Block.BlockStatus.OnFire)
        {
            GameObject newStarter = Instantiate(fireStarter, transform.position, Quaternion.identity) as GameObject;
            newStarter.transform.parent = gameObject.transform;
            block.OnFire();
        }
    }
    public void SetOnIce()
    {
        if (block.status != Block.BlockStatus.OnIce)
        {
            GameObject newStarter = Instantiate(iceStarter, transform.position, Quaternion.identity) as GameObject;
            newStarter.transform.parent = gameObject.transform;
            block.OnIce();
            // A DeathTimer removes the ice starter after 7 seconds, the same span OnIce passes to
            // EyeMovement and iTweenStop.
            GameObject tempDeathTimer = Instantiate(BreakoutGame.SP.deathTimer, Vector3.zero, Quaternion.identity) as GameObject;
            tempDeathTimer.GetComponent<DeathTimer>().DestroyMe(newStarter, 7.0f);
        }
    }

}
