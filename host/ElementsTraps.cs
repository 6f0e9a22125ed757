using UnityEngine;

/// <summary>
/// Set 1 levels 5-9: portals, gravity traps, electricity, black holes and force fields, built with the objects,
/// tags, layers and Inspector values their scripts look up. The ball starts at (0, -12); each level's brick lies
/// beyond its element, so the element is what stands between a straight swipe and the win.
/// </summary>
public static partial class Elements
{
    static partial void AddTraps()
    {
        // a pair of portals used once: in at A in front of the ball, out at B, under the brick
        Add(1, 5, level =>
        {
            Portals portals = Make.Obj("Portals", level.transform).AddComponent<Portals>();
            portals.uses = 1;
            portals.twinkleprefab = Make.Prefab(() => Make.Sprite("PortalTwinkle"));
            portals.portalBottomA = PortalRing("PortalA", portals.transform, 0, -4, out portals.portalTopA);
            portals.portalBottomB = PortalRing("PortalB", portals.transform, -12, 4, out portals.portalTopB);
            Bricks.Brick(level.transform, "Brick1", -12, 12);
        });

        // a trap in front of the ball (a second swipe frees it towards the brick) and one to the right that blocks launch
        Add(1, 6, level =>
        {
            level.hitLimit = level.hitDoable = 2;
            Trap(level.transform, "GravityTrap", 0, -4, false);
            Trap(level.transform, "GravityTrapBlocking", 12, -12, true);
            Bricks.Brick(level.transform, "Brick1", 0, 8);
        });

        // a toggled gate, live, across the ball's way (its toggler bottom left) and a cycling gate on the right
        Add(1, 7, level =>
        {
            GameObject debris = Make.Prefab(() => Make.Visual("BallDebris"));
            ElectricityLinked linked = Make.Obj("ElectricityLinked", level.transform).AddComponent<ElectricityLinked>();
            Tappable(Make.Sprite("ElectricityToggler", linked.transform, -12, 0, -16), "ElectricityToggler");
            GameObject frame = Make.Obj("ShockGateToggle1", level.transform, 0, 0, -2);
            Make.Box(frame, 10, 2, 0.6f, true);
            ShockGateToggle toggled = Make.Obj("ShockGateToggle1Electricity", frame.transform).AddComponent<ShockGateToggle>();
            GameObject[] parts = Bar(toggled.gameObject, 10);
            toggled.gateOn = true;
            toggled.lightningMesh01 = parts[0]; toggled.lightningMesh02 = parts[1]; toggled.glow1 = parts[2]; toggled.glow2 = parts[3];
            toggled.ballDebris = debris;
            toggled.toggleIcon = Make.Sprite("ShockGateToggle1Icon", frame.transform, 0, 0.2f, -1);
            linked.shockGate = new[] { toggled };

            ShockGate gate = Make.Obj("ShockGate1", level.transform, 14, 0, 0).AddComponent<ShockGate>();
            parts = Bar(gate.gameObject, 8);
            gate.lightningMesh01 = parts[0]; gate.lightningMesh02 = parts[1]; gate.glow1 = parts[2]; gate.glow2 = parts[3];
            gate.ballDebris = debris;
            gate.cycleTimeOn = gate.cycleTimeOff = 2f;
            Bricks.Brick(level.transform, "Brick1", 0, 8);
        });

        // an active hole in front of the ball (tap it), and a linked pair, one on and one off, with its toggler
        Add(1, 8, level =>
        {
            Hole(level.transform, "BlackHole1", 0, -3, true);
            BlackholesLinked linked = Make.Obj("BlackholesLinked", level.transform).AddComponent<BlackholesLinked>();
            linked.blackHole1Obj = Hole(linked.transform, "BlackHole2", -8, 4, true).gameObject;
            linked.blackHole2Obj = Hole(linked.transform, "BlackHole3", 8, 4, false).gameObject;
            Tappable(Make.Sprite("BlackHoleToggler", Make.Obj("BlackHoleToggle", linked.transform, -12, 0, -16).transform), "BlackHoleToggler");
            Bricks.Brick(level.transform, "Brick1", 0, 8);
        });

        // a blue field across the ball's way and a purple one aside: tapped, each switches off for good
        Add(1, 9, level =>
        {
            Field(level.transform, "ForceField1", 0, -2, 10, false);
            Field(level.transform, "ForceField2", 12, 6, 8, true);
            Bricks.Brick(level.transform, "Brick1", 0, 8);
        });
    }

    /// <summary>Tappable by the player: on the play layer, with a collider, tagged for BreakoutGame's dispatch.</summary>
    static GameObject Tappable(GameObject go, string tag)
    {
        go.tag = tag;
        go.layer = Make.PlayLayer;
        Make.Box(go, 3, 1, 3, true);
        return go;
    }

    /// <summary>A portal ring (PortalAB with its trigger) holding its bottom and top rings, flat to the camera.</summary>
    static Transform PortalRing(string name, Transform parent, float x, float z, out Transform top)
    {
        GameObject ring = Make.Obj(name, parent, x, 0, z);
        ring.AddComponent<SphereCollider>().isTrigger = true;
        ring.AddComponent<PortalAB>();
        top = Make.Visual(name + "Top", ring.transform, 0, 0.1f, 0).transform;
        Transform bottom = Make.Visual(name + "Bottom", ring.transform).transform;
        top.localRotation = bottom.localRotation = Quaternion.Euler(90, 0, 0);
        top.localScale = bottom.localScale = Vector3.one * 2;
        return bottom;
    }

    /// <summary>A gravity trap: its field (drawn, a trigger) and the edge ring that shakes on a catch.</summary>
    static void Trap(Transform parent, string name, float x, float z, bool blockLaunch)
    {
        GameObject go = Make.Visual(name, parent, x, 0, z);
        go.AddComponent<SphereCollider>().radius = 2.5f;
        go.collider.isTrigger = true;
        GravityTrap trap = go.AddComponent<GravityTrap>();
        trap.blockLaunch = blockLaunch;
        trap.trapEdge = Make.Visual(name + "Edge", go.transform);
    }

    /// <summary>An electric bar across the play plane: its trigger, two flickering lightning meshes and a glow at each post.</summary>
    static GameObject[] Bar(GameObject go, float width)
    {
        Make.Box(go, width, 2, 0.6f, true);
        GameObject[] parts = { Make.Visual(go.name + "Lightning01", go.transform), Make.Visual(go.name + "Lightning02", go.transform),
            Make.Sprite(go.name + "Glow1", go.transform, -width / 2), Make.Sprite(go.name + "Glow2", go.transform, width / 2) };
        parts[0].AddComponent<electricity>();
        parts[1].AddComponent<electricity>();
        return parts;
    }

    /// <summary>A black hole: its swallowing trigger, the swirl, and the "BlackHole" child a tap switches it by.</summary>
    static BlackHole Hole(Transform parent, string name, float x, float z, bool on)
    {
        BlackHole hole = Make.Obj(name, parent, x, 0, z).AddComponent<BlackHole>();
        hole.isOn = on;
        hole.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        hole.holeVisual = Make.Visual(name + "Swirl", hole.transform);
        hole.holeVisual.transform.localRotation = Quaternion.Euler(90, 0, 0);
        hole.holeVisual.transform.localScale = Vector3.one * 3;
        Tappable(Make.Obj(name + "Touch", hole.transform), "BlackHole");
        return hole;
    }

    /// <summary>A force field: the drawn wall the ball bounces off, tagged "forcefield" for the tap that disables it.</summary>
    static void Field(Transform parent, string name, float x, float z, float width, bool purple)
    {
        forcefield field = Make.Obj(name, parent, x, 0, z).AddComponent<forcefield>();
        field.purple = purple;
        GameObject wall = Make.Visual(name + "Wall", field.transform);
        wall.tag = "forcefield";
        wall.layer = Make.PlayLayer;
        Make.Box(wall, width, 2, 0.6f);
    }
}
