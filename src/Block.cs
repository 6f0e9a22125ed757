/*
 * Runs one breakable brick enemy: its random colour, brick mesh and face, its hit points and score
 * value, its fire and ice states, and its delayed break-up. Awake finds the child parts and paints
 * them. Start sets orientation, physics layer, meshes and eye shape, and SwitchBlockType, when
 * called, sets hit points, size and points. Hits arrive through collision or trigger events or
 * JustGotHit and pass through TakeDamage; every path that kills the block calls DestroyMe, which
 * only arms a timer that Update checks before FinallyDestroy spawns the broken brick, scores and
 * deactivates the object.
 */
using UnityEngine;


public class Block : MonoBehaviour
{
    public enum BlockType
    {
        Standard_1hit, Strong_2hits, SuperStrong_3hits
    }
    public enum BlockStatus
    {
        Normal, OnFire, OnIce
    }

    public Material matRed;
    public Material matYellow;
    public Material matGreen;
    public Material matBlue;
    public Material matAqua;
    public Material matDarkblue;
    public Material matPurple;
    public Material matPink;
    public Material matOrange;

    /// <summary>
    /// Recomputed in Start, so it becomes true whenever the box collider is deeper in z than wide
    /// in x; FinallyDestroy reads it to turn the broken brick.
    /// </summary>
    public bool orientedVertical = false;

    [HideInInspector]
    public Material currentMaterial;
    public Material matFire;
    public Material matIce;

    public GameObject brickBroken;

    public Mesh brick01;
    public Mesh brick02;
    public Mesh brick03;
    public Mesh brick04;
    private Transform brickletMesh;
    public Transform eyesOutlineL;
    public Transform eyesOutlineR;
    public Transform pupilL;
    public Transform pupilR;
    public Transform eyeL;
    public Transform eyeR;
    private Transform mouth;
    private Transform eyes;

    private Transform backgroundLogic;
    private GameObject levelSetup;
    private Transform wallTop;

    public GameObject mouthDefault;
    private GameObject mouthTalking;

    /// <summary>
    /// Zero until SwitchBlockType, OnFire or OnIce sets it, so a block never set up is destroyed by
    /// its first hit, since 0 minus 1 is below zero.
    /// </summary>
    private int hitPoints;
    public Block.BlockStatus status = Block.BlockStatus.Normal;
    public bool shielded;
    public bool dontRandomEyes;
    private EyeMovement eyeMovement;
    public BlockType type = BlockType.Standard_1hit;
    public GameObject pointsText;
    private int typeNum;
    /// <summary>
    /// Score per hit and the destruction bonus; stays zero without a SwitchBlockType call, which
    /// TakeDamage and OnFire replace with 100 when the block dies.
    /// </summary>
    private int pointsWorth;
    private bool switchTrigger = false;

    /// <summary>
    /// customTimer counts seconds only while startTimer is set; DestroyMe turns timeGoal into a
    /// deadline on that clock and pointsAdded into the bonus paid there.
    /// </summary>
    private float customTimer;
    private float timeGoal;
    private int pointsAdded;
    private bool startTimer = false;


    //SHADOW SETTINGS
    public bool manualShadowCaster = false; //remember to change the inspector on each indiviual block
    //if the above setting is true, the block does not get put on ShadowCaster Layer
    //Shadow Caster layer is 14, ProjectionMask is 8

    void Awake()
    {
        startTimer = false;
        // These lookups must run before RandomColour, which paints the bricklet and mouth; eyes is
        // taken as the parent of eyeL rather than found by name.
        brickletMesh = transform.FindChild("BrickletMesh");
        mouth = transform.FindChild("mouth");
        eyes = eyeL.transform.parent;
        eyeMovement = eyes.GetComponentInChildren<EyeMovement>();

        RandomColour();
    }

    void Start()
    {
        if (GetComponent<BoxCollider>().size.z > GetComponent<BoxCollider>().size.x) //Setup if the block is vertical or horizontal
        { orientedVertical = true; }

        if(BreakoutGame.SP.lowResSettings == false)  //if high resolution is selcected as an option
        {
            Mesh eyeOutline = BreakoutGame.SP.eyeOutline;
            Mesh eyeWhite = BreakoutGame.SP.eyeWhite;
            Mesh eyePupil = BreakoutGame.SP.eyePupil;
            eyesOutlineL.GetComponent<MeshFilter>().mesh = eyeOutline;
            eyesOutlineR.GetComponent<MeshFilter>().mesh = eyeOutline;
            eyeL.GetComponent<MeshFilter>().mesh = eyeWhite;
            eyeR.GetComponent<MeshFilter>().mesh = eyeWhite;
            pupilL.GetComponent<MeshFilter>().mesh = eyePupil;
            pupilR.GetComponent<MeshFilter>().mesh = eyePupil;
        }

        // Falls back to the child named mouth, the same object Awake stores, so MouthTalking has a
        // mouth to hide and copy.
        if(mouthDefault == null)
        {
            mouthDefault = transform.FindChild("mouth").gameObject;
        }

        if(manualShadowCaster == false)
        {
            gameObject.layer = 14; //Put me on shadow layer
        }
        else
        {
            gameObject.layer = 8;
        }
        customTimer = 0.0f;
        timeGoal = 200;
        pointsAdded = 0;
        DontCollideWithLevel();
        // Unity's integer Random.Range excludes the upper bound, so this draws 1 to 4, one value
        // per brick mesh.
        int setRandomVisual = Random.Range(1, 5); //set visual square type of block
            switch (setRandomVisual)
            {
                case 1:
                brickletMesh.GetComponent<MeshFilter>().mesh = brick01; break;
                case 2:
                brickletMesh.GetComponent<MeshFilter>().mesh = brick02; break;
                case 3:
                brickletMesh.GetComponent<MeshFilter>().mesh = brick03; break;
                case 4:
                brickletMesh.GetComponent<MeshFilter>().mesh = brick04; break;
            }

        // Shapes 1 to 4 match the cases in SwitchEyeShape, so shape 100 is never picked here; the
        // draw happens even when dontRandomEyes is set.
        int setRandomEyes = Random.Range(1, 5);
        if (dontRandomEyes == false)
        {
           SwitchEyeShape(setRandomEyes);
        }


    }

    /// <summary>
    /// Swaps the static mouth for a copy of the shared talking-mouth prefab. An earlier talking
    /// mouth is destroyed first so only one exists; the copy takes the default mouth's rotation
    /// turned 90 degrees about z, is parented to the block so it moves with it, and takes
    /// currentMaterial to match.
    /// </summary>
    public void MouthTalking()
    {
        if(mouthTalking != null)
        { Destroy(mouthTalking);}

        Quaternion myRot = transform.localRotation * Quaternion.Euler(270, 0, 0);
        if (mouthDefault != null)
        {
            myRot = mouthDefault.transform.rotation * Quaternion.Euler(0, 0, 90);
        }
        mouthTalking = Instantiate(BrickNoises.SP.mouthTalkingPrefab, mouthDefault.transform.position, myRot) as GameObject;
        
        mouthDefault.SetActive(false);
        mouthTalking.transform.parent = gameObject.transform;

        mouthTalking.renderer.material = currentMaterial;
    }

    /// <summary>
    /// Both steps are guarded, so this works even when no talking mouth exists.
    /// </summary>
    public void MouthTalkingDelete()
    {
        if (mouthTalking)
        {
            Destroy(mouthTalking);
        }

        if (mouthDefault != null)
        {
            mouthDefault.SetActive(true);
        }
    }

    /// <summary>
    /// Values 1, 2 and 3 set hit points, size and points; any other value acts like 1. Tougher
    /// blocks pay less per hit but more in total: type 2 pays 75 on each of two hits plus 75 on
    /// destruction, 225, against 200 for type 1.
    /// </summary>
    public void SwitchBlockType(int typeNum)
    {
        switch (typeNum) {
            case 1: //Standard 1 hit block
                type = BlockType.Standard_1hit;
                hitPoints = 1;
                transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                pointsWorth = 100;
                break;
            case 2: //Strong 2 hit block
                type = BlockType.Strong_2hits;
                hitPoints = 2;
                pointsWorth = 75;
                transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                break;
            case 3: //Super strong 3 hit block, burst open when destroyed
                type = BlockType.SuperStrong_3hits;
                hitPoints = 3;
                pointsWorth = 65;
                transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                SwitchEyeShape(100); //No Eyes!!! :o
                break;
            default:
                type = BlockType.Standard_1hit;
                hitPoints = 1;
                transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                pointsWorth = 100;
                break;
        }
    }


    /// <summary>
    /// Shapes 1 to 3 only scale the shared eyes parent and put the eyes at x -0.5 and 0.5, keeping
    /// y and z. Shape 4 sets full positions and also enlarges the left eye and shrinks its pupil,
    /// and no case resets those scales.
    /// </summary>
    public void SwitchEyeShape(int eyeShape) {
        switch (eyeShape)
        {
            case 1: //Standard eye pegs
                eyes.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                eyeL.transform.localPosition = new Vector3(-0.5f, eyeL.transform.localPosition.y, eyeL.transform.localPosition.z);
                pupilL.transform.localPosition = new Vector3(-0.5f, pupilL.transform.localPosition.y, pupilL.transform.localPosition.z);
                eyeR.transform.localPosition = new Vector3(0.5f, eyeR.transform.localPosition.y, eyeR.transform.localPosition.z);
                pupilR.transform.localPosition = new Vector3(0.5f, pupilR.transform.localPosition.y, pupilR.transform.localPosition.z);
                break;
            case 2: //Bigger eye pegs
                eyes.localScale = new Vector3(1.35f, 1.0f, 0.8f);
                eyeL.transform.localPosition = new Vector3(-0.5f, eyeL.transform.localPosition.y, eyeL.transform.localPosition.z);
                pupilL.transform.localPosition = new Vector3(-0.5f, pupilL.transform.localPosition.y, pupilL.transform.localPosition.z);
                eyeR.transform.localPosition = new Vector3(0.5f, eyeR.transform.localPosition.y, eyeR.transform.localPosition.z);
                pupilR.transform.localPosition = new Vector3(0.5f, pupilR.transform.localPosition.y, pupilR.transform.localPosition.z);
                break;
            case 3:
                eyes.localScale = new Vector3(1.3f, 1.0f, 1.3f);
                eyeL.transform.localPosition = new Vector3(-0.5f, eyeL.transform.localPosition.y, eyeL.transform.localPosition.z);
                pupilL.transform.localPosition = new Vector3(-0.5f, pupilL.transform.localPosition.y, pupilL.transform.localPosition.z);
                eyeR.transform.localPosition = new Vector3(0.5f, eyeR.transform.localPosition.y, eyeR.transform.localPosition.z);
                pupilR.transform.localPosition = new Vector3(0.5f, pupilR.transform.localPosition.y, pupilR.transform.localPosition.z);
                break;
            case 4: //Asymmetric 
                eyes.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                eyeL.transform.localPosition = new Vector3(-0.6f, -0.09f, 0.16f);
                eyeL.transform.localScale = new Vector3(2.3f, 2.3f, 2.3f);
                pupilL.transform.localPosition = new Vector3(-0.6f, -0.02f, 0.16f);
                pupilL.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                eyeR.transform.localPosition = new Vector3(0.66f, -0.11f, -0.14f);
                pupilR.transform.localPosition = new Vector3(0.66f, -0.03f, -0.14f);
                break;
            // Drops the left eye and pupil to y -9 and centres the right pair at x 0.
            case 100:
                eyes.localScale = new Vector3(1.3f, 1.0f, 1.3f);
                eyeL.transform.localPosition = new Vector3(0f, -9f, 0.0f);
                pupilL.transform.localPosition = new Vector3(0f, -9f, 0.0f);
                eyeR.transform.localPosition = new Vector3(0f, -0.1f, 0.1f);
                pupilR.transform.localPosition = new Vector3(0f, 0.0f, 0.1f);
                break;
            default: //Fall back to standard eye pegs
                eyes.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                eyeL.transform.localPosition = new Vector3(-0.5f, eyeL.transform.localPosition.y, eyeL.transform.localPosition.z);
                pupilL.transform.localPosition = new Vector3(-0.5f, pupilL.transform.localPosition.y, pupilL.transform.localPosition.z);
                eyeR.transform.localPosition = new Vector3(0.5f, eyeR.transform.localPosition.y, eyeR.transform.localPosition.z);
                pupilR.transform.localPosition = new Vector3(0.5f, pupilR.transform.localPosition.y, pupilR.transform.localPosition.z);
                break;
        }

    }

    void RandomColour()
    {
        int randomColour = Random.Range(1, 10);
        switch (randomColour)
	{
        case 1: 
            currentMaterial = matBlue;
            break; 
        case 2: 
            currentMaterial = matRed;
            break; 
        case 3: 
            currentMaterial = matOrange;
            break; 
        case 4: 
            currentMaterial = matPink;
            break; 
        case 5: 
            currentMaterial = matPurple;
            break; 
        case 6: 
            currentMaterial = matDarkblue;
            break; 
        case 7: 
            currentMaterial = matAqua;
            break; 
        case 8:
            currentMaterial = matGreen;
            break; 
        case 9:
            currentMaterial = matYellow;
            break;
        default: 
            currentMaterial = matBlue; 
    	break; 
    }

        brickletMesh.transform.renderer.material = currentMaterial;
        mouth.transform.renderer.material = currentMaterial;
        eyesOutlineL.transform.renderer.material = currentMaterial;
        eyesOutlineR.transform.renderer.material = currentMaterial;

    }

    /// <summary>
    /// A burning block dies in 4 seconds for double its per-hit points, e.g. 150 for type 2. With
    /// hitPoints at 1, a hit before then calls DestroyMe again with no delay and plain pointsWorth,
    /// replacing the fire deadline and bonus.
    /// </summary>
    public void OnFire()
    {
        status = BlockStatus.OnFire;
        hitPoints = 1;
        Debug.Log("I'm on FIRE AAHHHHH!");

        brickletMesh.transform.renderer.material = matFire;
        mouth.transform.renderer.material = matOrange;
        eyesOutlineL.transform.renderer.material = matOrange;
        eyesOutlineR.transform.renderer.material = matOrange;
        eyeMovement.RandomEyes(8.0f);
        if (pointsWorth == 0) { pointsWorth = 100; } // as TakeDamage falls back: no SwitchBlockType call sets it
        DestroyMe(4.0f, (pointsWorth*2));

    }
    /// <summary>
    /// Sets one hit point, repaints and pauses movement, but unlike OnFire schedules no
    /// destruction, so the block lasts until its next hit.
    /// </summary>
    public void OnIce()
    {
        status = BlockStatus.OnIce; 
        hitPoints = 1;
        Debug.Log("I'm FREEEZING");

        brickletMesh.transform.renderer.material = matIce;
        mouth.transform.renderer.material = matAqua;
        eyesOutlineL.transform.renderer.material = matAqua;
        eyesOutlineR.transform.renderer.material = matAqua;
        eyeMovement.RandomEyes(7.0f);
        transform.GetComponent<EnemyBehaviourStandard01>().iTweenStop(7.0f, 0.0f);
    }

    /// <summary>
    /// Pays pointsWorth times damage at once, then arms an immediate destruction at zero or fewer
    /// hit points, which pays pointsWorth again. With pointsWorth still zero the hit pays nothing
    /// and shows no popup, and destruction pays the 100 fallback.
    /// </summary>
    public void TakeDamage(int damage)
    {
        IncreaseScore(pointsWorth * damage);
        hitPoints -= damage;
        eyeMovement.RandomEyes(0.6f);
        if (hitPoints <= 0)
        {
            if (pointsWorth == 0)
            { pointsWorth = 100; }
            DestroyMe(0.0f, pointsWorth);
        }
    }

    /// <summary>
    /// Both handlers are identical so Player and Pickup objects reach the block through either a
    /// collider or a trigger; shielded only blocks Player hits.
    /// </summary>
    void OnCollisionEnter(Collision whatHitMe)
    {
        if (whatHitMe.gameObject.tag == "Player" && shielded == false)
        {
            JustGotHit();
        }

        if (whatHitMe.gameObject.tag == "Pickup") //when the brick is being picked up
        {
            transform.GetComponent<EnemyBehaviourStandard01>().iTweenStop(2.0f, 0.0f);
        }
    }

    void OnTriggerEnter(Collider whatHitMe)
    {
        if (whatHitMe.gameObject.tag == "Player" && shielded == false)
        {
            JustGotHit();
        }

        if (whatHitMe.gameObject.tag == "Pickup") //when the brick is being picked up
        {
            transform.GetComponent<EnemyBehaviourStandard01>().iTweenStop(2.0f, 0.0f);
        }
    }

    public void JustGotHit()
    {
        BreakoutGame.SP.HitBlock();
        transform.GetComponent<EnemyBehaviourStandard01>().iTweenStop(0.2f, 1.0f);
        TakeDamage(1);
        Debug.Log("Brick just got hit by the ball");
        transform.GetComponent<EnemyBehaviourStandard01>().iTweenStop(2.0f, 0.0f);
    }

    /// <summary>
    /// Once armed, the clock advances by frame time until the deadline; FinallyDestroy deactivates
    /// the object and Unity stops calling Update on inactive objects, so it runs once.
    /// </summary>
    void Update()
    {

       
        if (startTimer == true)
        {
            customTimer += Time.deltaTime;

            if (customTimer >= timeGoal)
            {
                FinallyDestroy();
            }
        }
    }

    /// <summary>
    /// The delay is relative to customTimer: DestroyMe(4, 200) at customTimer 10 sets the deadline
    /// to 14. A later call before the deadline replaces both deadline and points.
    /// </summary>
    public void DestroyMe(float timeLeft, int points)
    {
        timeGoal = customTimer + timeLeft;
        pointsAdded = points;
        startTimer = true;
    }

    /// <summary>
    /// Copies the current bricklet material, so a burning or frozen block breaks in fire or ice
    /// colours; in puzzle mode the Puzzles component on the main camera is told.
    /// </summary>
    void FinallyDestroy()
    {
        IncreaseScore(pointsAdded);
        GameObject myBrickAfter = Instantiate(brickBroken, transform.position, transform.localRotation * Quaternion.Euler(-90, 90, 0)) as GameObject;
        
        if(orientedVertical == true)
        { myBrickAfter.transform.localRotation = myBrickAfter.transform.localRotation * Quaternion.Euler(0, 0, 90); }

        myBrickAfter.transform.renderer.material = brickletMesh.transform.renderer.material;
        // Scale is doubled and read in z, x, y order: a type 2 block at 1.3 gives 2.6 on each
        // axis.
        myBrickAfter.transform.localScale = new Vector3(transform.localScale.z * 2.0f, transform.localScale.x * 2.0f, transform.localScale.y * 2.0f);
        BreakoutGame.SP.ShakeCamera(0.2f);
        BreakoutGame.SP.explosionSprites.GetComponent<Explosion>().BangHere(transform.position, true);

        if (BreakoutGame.SP.currentlyPlaying == BreakoutGame.gameType.puzzle)
        {
            Debug.Log("block is being destroyed");
            Camera.main.GetComponent<Puzzles>().BlockHit();
        }

       // Deactivated rather than destroyed, which also stops Update and hides child effects such
       // as fire or ice starters.
       gameObject.SetActive(false);
    }

    /// <summary>
    /// Zero points skip both popup and score change. The popup spawns at height 2 over the block
    /// facing the camera, and Commit is needed for the tk2d text to show.
    /// </summary>
    void IncreaseScore(int points)
    {
        if (points != 0)
        {
            GameObject pointsAdding = Instantiate(pointsText, new Vector3(transform.position.x, 2.0f, transform.position.z), Camera.main.transform.rotation) as GameObject;
            tk2dTextMesh pointsTextMesh = pointsAdding.transform.GetComponent<tk2dTextMesh>();
            pointsTextMesh.text = "+" + points.ToString();
            pointsTextMesh.Commit();

            BreakoutGame.SP.ChangeScore(points);
        }
    }

	/// <summary>
	/// Called from Start; the background logic collider is always ignored, the top edge only when
	/// notAllowedOutside is set.
	/// </summary>
	public void DontCollideWithLevel() //if the block can't choose to go over the edge
    { 
        Physics.IgnoreCollision(Edgefinder.SP.backgroundLogic.transform.collider, this.collider);
        if (BreakoutGame.SP.notAllowedOutside)
        {
            Physics.IgnoreCollision(Edgefinder.SP.topEdge.collider, this.collider);
        }
    }


}
