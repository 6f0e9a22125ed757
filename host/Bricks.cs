using UnityEngine;

/// <summary>
/// The bricks of the level prefabs, as the editor's brick prefab holds them: a Block tagged "Pickup" on the play
/// layer, with a solid box collider, a kinematic rigidbody (the stagger makes it non-kinematic), BlockEffects and
/// EnemyBehaviourStandard01, a "BrickletMesh", a "mouth" and "Eyes" (EyeMovement) with the eye parts. The prefabs
/// the bricks spawn, their materials and meshes are made once and shared.
/// </summary>
public static class Bricks
{
    // a brick's size before its scale: wide along x, its face up toward the camera
    const float Width = 4f, Height = 1f, Depth = 2f;

    static Material red, yellow, green, blue, aqua, darkblue, purple, pink, orange, fire, ice;
    static Mesh brick01, brick02, brick03, brick04;
    static GameObject brickBroken, pointsText, fireStarter, iceStarter, mouthTalking;

    /// <summary>
    /// A brick at (x, z) of its parent. Block's hit points are private and set only by SwitchBlockType, which no
    /// script calls: every brick breaks on its first hit, whatever its type; the type sets the Inspector's type
    /// field and the scale SwitchBlockType gives it (0.8, 1.3, 2). A shielded brick ignores the ball (bombs, fire and
    /// the player base still break it) and counts among the bricks left. A vertical brick's collider is deeper than
    /// wide (Block.Start then sets orientedVertical).
    /// </summary>
    public static GameObject Brick(Transform parent, string name, float x, float z, Block.BlockType type = Block.BlockType.Standard_1hit, bool shielded = false, bool vertical = false)
    {
        Shared();
        GameObject go = Make.Obj(name, parent, x, 0, z, "Pickup", Make.PlayLayer);
        go.transform.localScale = Vector3.one * (type == Block.BlockType.SuperStrong_3hits ? 2f : type == Block.BlockType.Strong_2hits ? 1.3f : 0.8f);
        Transform t = go.transform;
        Make.Box(go, vertical ? Depth : Width, Height, vertical ? Width : Depth);
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        body.freezeRotation = true;
        body.drag = 2f;

        GameObject mesh = Make.Visual("BrickletMesh", t);
        mesh.transform.localScale = new Vector3(Width, Height, Depth);
        if (vertical) mesh.transform.localRotation = Quaternion.Euler(0, 90, 0);
        // laid flat facing the camera; the talking mouth takes this rotation turned by 90 about its z
        GameObject mouth = Make.Visual("mouth", t, 0, 0.55f, -0.45f);
        mouth.transform.localRotation = Quaternion.Euler(270, 0, -90);
        mouth.transform.localScale = new Vector3(0.15f, 0.8f, 1);
        GameObject eyes = Make.Obj("Eyes", t, 0, 0.55f, 0.3f);
        eyes.AddComponent<EyeMovement>();

        Block block = go.AddComponent<Block>();
        block.type = type;
        block.shielded = shielded;
        block.mouthDefault = mouth;
        block.eyesOutlineL = EyePart("EyeOutlineL", eyes.transform, -0.5f, 0);
        block.eyesOutlineR = EyePart("EyeOutlineR", eyes.transform, 0.5f, 0);
        block.eyeL = EyePart("EyeL", eyes.transform, -0.5f, 0.05f);
        block.eyeR = EyePart("EyeR", eyes.transform, 0.5f, 0.05f);
        block.pupilL = EyePart("PupilL", eyes.transform, -0.5f, 0.1f);
        block.pupilR = EyePart("PupilR", eyes.transform, 0.5f, 0.1f);
        block.matRed = red; block.matYellow = yellow; block.matGreen = green; block.matBlue = blue; block.matAqua = aqua;
        block.matDarkblue = darkblue; block.matPurple = purple; block.matPink = pink; block.matOrange = orange;
        block.matFire = fire;
        block.matIce = ice;
        block.brick01 = brick01; block.brick02 = brick02; block.brick03 = brick03; block.brick04 = brick04;
        block.brickBroken = brickBroken;
        block.pointsText = pointsText;

        BlockEffects effects = go.AddComponent<BlockEffects>();
        effects.fireStarter = fireStarter;
        effects.iceStarter = iceStarter;
        // every Pickup needs one: Block's hits, ice and a tap stagger it through it; it moves only when enabled
        go.AddComponent<EnemyBehaviourStandard01>().movementEnabled = false;
        return go;
    }

    /// <summary>
    /// A brick that EnemyBehaviourStandard01 moves once the level's start text is up: a step of `distance` along
    /// world z taking 1/speed seconds (after `delay`), step after step in the same direction (negative: toward
    /// the player base). A hit or a tap stuns it for a while.
    /// </summary>
    public static GameObject Moving(Transform parent, string name, float x, float z, float distance = -2f, float speed = 0.5f, float delay = 1f, Block.BlockType type = Block.BlockType.Standard_1hit)
    {
        GameObject go = Brick(parent, name, x, z, type);
        EnemyBehaviourStandard01 enemy = go.GetComponent<EnemyBehaviourStandard01>();
        enemy.movementEnabled = true;
        enemy.distance = distance;
        enemy.customMoveSpeed = speed;
        enemy.customMoveDelay = delay;
        return go;
    }

    /// <summary>
    /// A numbered brick (KillInOrder, shielded by it): the ball breaks it only while its number is the lowest
    /// (above 0) among the bricks left; otherwise its number flashes. The number is a "KillNumber" text above it.
    /// </summary>
    public static GameObject Numbered(Transform parent, string name, float x, float z, int order, Block.BlockType type = Block.BlockType.Standard_1hit)
    {
        GameObject go = Brick(parent, name, x, z, type);
        tk2dTextMesh number = Make.Text("KillNumber", go.transform, 0, 0.8f, 0, order.ToString());
        number.transform.localRotation = Quaternion.Euler(90, 0, 0);
        number.textureGradient = 7;
        KillInOrder kill = go.AddComponent<KillInOrder>();
        kill.killInThisOrder = order;
        kill.killNumber = number.gameObject;
        return go;
    }

    /// <summary>
    /// A brick that RotateTimer turns by `angle` about y: every `pauseTime` seconds, or, when toggleable, on each
    /// tap (a tap on it then makes no paddle stroke). Make it vertical to turn a wall of it.
    /// </summary>
    public static GameObject Rotating(Transform parent, string name, float x, float z, float angle = 90f, float pauseTime = 2f, bool toggleable = false, bool vertical = false)
    {
        GameObject go = Brick(parent, name, x, z, Block.BlockType.Standard_1hit, false, vertical);
        RotateTimer rotate = go.AddComponent<RotateTimer>();
        rotate.rotationAngle = angle;
        rotate.pauseTime = pauseTime;
        rotate.Toggleable = toggleable;
        return go;
    }

    /// <summary>The talking mouth that Block.MouthTalking puts in the mouth's place (BrickNoises.mouthTalkingPrefab).</summary>
    public static GameObject MouthTalkingPrefab
    {
        get { Shared(); return mouthTalking; }
    }

    // unscaled: SwitchEyeShape's sizes (2.3 for a big eye, 0.5 for its pupil) are against 1; the pupil above the eye
    static Transform EyePart(string name, Transform eyes, float x, float y)
    {
        return Make.Visual(name, eyes, x, y, 0).transform;
    }

    /// <summary>The materials, meshes and prefabs all bricks share, made on first use.</summary>
    static void Shared()
    {
        if (brickBroken != null) return;
        red = new Material { name = "Red" }; yellow = new Material { name = "Yellow" }; green = new Material { name = "Green" };
        blue = new Material { name = "Blue" }; aqua = new Material { name = "Aqua" }; darkblue = new Material { name = "Darkblue" };
        purple = new Material { name = "Purple" }; pink = new Material { name = "Pink" }; orange = new Material { name = "Orange" };
        fire = new Material { name = "Fire" }; ice = new Material { name = "Ice" };
        brick01 = new Mesh { name = "Brick01" }; brick02 = new Mesh { name = "Brick02" }; brick03 = new Mesh { name = "Brick03" }; brick04 = new Mesh { name = "Brick04" };
        pointsText = Make.Prefab(() =>
        {
            tk2dTextMesh text = Make.Text("PointsText");
            text.gameObject.AddComponent<PointsPopUp>();
            return text.gameObject;
        });
        fireStarter = Make.Prefab(() => Starter("FireStarter"));
        iceStarter = Make.Prefab(() =>
        {
            GameObject go = Starter("IceStarter");
            go.AddComponent<Ice>();
            return go;
        });
        mouthTalking = Make.Prefab(() =>
        {
            GameObject go = Make.Visual("MouthTalking");
            go.AddComponent<MouthTalking>();
            return go;
        });
        // set last: it marks the others as made
        brickBroken = Make.Prefab(() =>
        {
            GameObject go = Make.Visual("BrickBroken");
            go.AddComponent<AudioSource>();
            go.AddComponent<BrickBroken>();
            return go;
        });
    }

    /// <summary>The flames or frost a burning or frozen brick carries.</summary>
    static GameObject Starter(string name)
    {
        GameObject go = Make.Visual(name);
        go.AddComponent<ParticleSystem>();
        return go;
    }
}
