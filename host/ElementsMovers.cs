using UnityEngine;

/// <summary>
/// Set 1's levels of things that move: sliders (level 3), a dial, rotate toggles and turning bricks (level 4),
/// slipstreams (level 10), and bricks that march, shuttle, ride a conveyor belt or break in order (level 11).
/// </summary>
public static partial class Elements
{
    static partial void AddMovers()
    {
        // Sliders: the ball's start rides on the first grip until the first swipe; the first slider drags the
        // second along (SlidersLinked), and three more move as one (SlidersLinked1), each carrying a brick.
        Add(1, 3, level =>
        {
            Transform t = level.transform;
            Slider holder = NewSlider("Slider1", t, 0, -14, 8);
            holder.ballHolder = true;
            level.ballStartPositionObj.transform.SetParent(holder.centerArrows, false);
            level.ballStartPositionObj.transform.localPosition = new Vector3(0, -0.1f, 2.5f);
            SlidersLinked pair = Make.Obj("SlidersLinked", t).AddComponent<SlidersLinked>();
            pair.sliderObj1 = holder.gameObject;
            pair.sliderObj2 = NewSlider("Slider2", t, 0, 8, 12, carries: true).gameObject;
            SlidersLinked1 trio = Make.Obj("SlidersLinked1", t).AddComponent<SlidersLinked1>();
            trio.sliderObj1 = NewSlider("Slider3", t, -24, 0, 8, 90, true).gameObject;
            trio.sliderObj2 = NewSlider("Slider4", t, 24, 0, 8, 90, true).gameObject;
            trio.sliderObj3 = NewSlider("Slider5", t, 0, 18, 6, 0, true).gameObject;
        });

        // A dial that turns a bar and a linked bar; two rotate toggles that reverse each other; a spinner; bricks
        // that turn on a timer or when tapped.
        Add(1, 4, level =>
        {
            Transform t = level.transform;
            RotateAroundSlidable dial = Make.Obj("Dial", t, -12, 0, -2).AddComponent<RotateAroundSlidable>();
            dial.gameObject.AddComponent<AudioSource>();
            GameObject grip = Make.Visual("DialGrip", Make.Obj("DialHandle", dial.transform).transform, 0, 0.1f, 3);
            grip.tag = "MoveRotatable";
            grip.layer = Make.PlayLayer;
            Make.Box(grip, 2, 1, 2, true);
            dial.centerArrows = grip.transform;
            Make.Box(Make.Visual("DialBar", dial.transform), 6, 1, 0.6f);
            GameObject linked = Make.Visual("LinkedBar", t, -12, 0, 10);
            Make.Box(linked, 6, 1, 0.6f);
            dial.linkedRotatable = linked.transform;

            RotateAroundToggle toggle1 = NewToggle("RotateToggle1", t, 12, -2, 40), toggle2 = NewToggle("RotateToggle2", t, 12, 10, -40);
            toggle1.otherRotator = toggle2.transform;
            toggle2.otherRotator = toggle1.transform;
            RotateAround spinner = Make.Obj("Spinner", t, 0, 0, 4).AddComponent<RotateAround>();
            spinner.rotationSpeed = 45;
            Make.Box(Make.Visual("SpinnerBar", spinner.transform), 8, 1, 0.6f);

            Bricks.Rotating(t, "TimerBrick", -8, 17, 45, 1.5f, vertical: true);
            Bricks.Rotating(t, "TapBrick", 8, 17, 90, 1, true, true);
            Bricks.Brick(t, "Brick1", 0, 17);
        });

        // Two slipstreams that the toggle between them turns round, and bricks above.
        Add(1, 10, level =>
        {
            Transform t = level.transform;
            SlipStreamToggle toggle = Make.Obj("SlipStreamToggle", t, 0, 0, -2).AddComponent<SlipStreamToggle>();
            GameObject button = Make.Sprite("SlipStreamButton", toggle.transform);
            button.tag = "SlipStreamToggle";
            button.layer = Make.PlayLayer;
            Make.Box(button, 2, 1, 2);
            toggle.slipstream1 = Make.Visual("SlipStream1", t, -12, 0, 4);
            toggle.slipstream2 = Make.Visual("SlipStream2", t, 12, 0, 4);
            toggle.slipstream1.AddComponent<SlipStreamStart>();
            toggle.slipstream2.AddComponent<SlipStreamStart>();
            toggle.glow1 = Make.Sprite("Glow1", toggle.slipstream1.transform);
            toggle.glow2 = Make.Sprite("Glow2", toggle.slipstream2.transform);
            for (int i = 0; i < 3; i++) Bricks.Brick(t, "Brick" + (i + 1), -8 + 8 * i, 14);
        });

        // A brick marching toward the base, one shuttling between two points, six riding a conveyor belt, and
        // numbered bricks in the ball's line: 2 above its start, 1 below, 3 aside.
        Add(1, 11, level =>
        {
            Transform t = level.transform;
            Bricks.Moving(t, "MarchingBrick", -16, 16);
            Moving2Points shuttle = Bricks.Brick(t, "ShuttleBrick", -22, 4).AddComponent<Moving2Points>();
            shuttle.pauseTime = 1;
            shuttle.speedTime = 2;
            shuttle.speedOrTime = Moving2Points.type.time;
            shuttle.endPosition = new Vector3(-8, 0, 4);
            conveyorbelt belt = Make.Obj("ConveyorBelt", t, 0, 0, 10).AddComponent<conveyorbelt>();
            belt.moveSpeed = 4;
            Make.Visual("BeltTrack", belt.transform, 0, -0.5f, 0).transform.localScale = new Vector3(62, 0.1f, 2);
            Transform[] pieces = new Transform[6];
            for (int i = 0; i < 6; i++) pieces[i] = Bricks.Brick(belt.transform, "BeltBrick" + i, -50 + 20 * i, 0).transform;
            belt.beltObjects0 = pieces[0]; belt.beltObjects1 = pieces[1]; belt.beltObjects2 = pieces[2];
            belt.beltObjects3 = pieces[3]; belt.beltObjects4 = pieces[4]; belt.beltObjects5 = pieces[5];
            Bricks.Numbered(t, "Numbered1", 0, -17, 1);
            Bricks.Numbered(t, "Numbered2", 0, -6, 2);
            Bricks.Numbered(t, "Numbered3", 14, -8, 3);
        });
    }

    /// <summary>
    /// A slider (turned by `turn` about y): its centre arrows, the "Movable" grip, follow the finger along local x
    /// within the reach its middle's scale gives; a carrying slider holds a brick in front of its grip.
    /// </summary>
    static Slider NewSlider(string name, Transform parent, float x, float z, float length, float turn = 0, bool carries = false)
    {
        GameObject go = Make.Obj(name, parent, x, 0, z);
        go.transform.localRotation = Quaternion.Euler(0, turn, 0);
        go.AddComponent<AudioSource>();
        Slider slider = go.AddComponent<Slider>();
        slider.sliderMiddle = Make.Visual(name + "Middle", go.transform).transform;
        slider.sliderMiddle.localScale = new Vector3(length, 1, 1);
        slider.sliderCap01 = Make.Visual(name + "Cap01", slider.sliderMiddle, -0.5f).transform;
        slider.sliderCap02 = Make.Visual(name + "Cap02", slider.sliderMiddle, 0.5f).transform;
        GameObject arrows = Make.Visual(name + "Arrows", go.transform, 0, 0.1f, 0);
        arrows.tag = "Movable";
        arrows.layer = Make.PlayLayer;
        Make.Box(arrows, 2, 1, 2, true);
        slider.centerArrows = arrows.transform;
        slider.arrow1 = Make.Visual(name + "Arrow1", arrows.transform, -0.7f).transform;
        slider.arrow2 = Make.Visual(name + "Arrow2", arrows.transform, 0.7f).transform;
        if (carries) Bricks.Brick(arrows.transform, name + "Brick", 0, 2.5f);
        return slider;
    }

    /// <summary>A rotate toggle: the tapped hub spins its arm, its icon flips and its circle (RotateAround2) turns.</summary>
    static RotateAroundToggle NewToggle(string name, Transform parent, float x, float z, float speed)
    {
        GameObject go = Make.Visual(name, parent, x, 0, z);
        go.tag = "Rotate Toggle";
        go.layer = Make.PlayLayer;
        Make.Box(go, 2, 1, 2);
        RotateAroundToggle toggle = go.AddComponent<RotateAroundToggle>();
        toggle.rotationSpeed = speed;
        toggle.toggleIcon = Make.Sprite(name + "Icon", go.transform, 0, 0.6f, 0).transform;
        toggle.iconCircle = Make.Sprite(name + "Circle", go.transform, 0, 0.55f, 0).transform;
        toggle.toggleIcon.localRotation = toggle.iconCircle.localRotation = Quaternion.Euler(90, 0, 0);
        RotateAround2 circle = toggle.iconCircle.gameObject.AddComponent<RotateAround2>();
        circle.rotationSpeed = 60;
        circle.matOffset = true;
        Make.Box(Make.Visual(name + "Arm", go.transform, 3.5f, 0, 0), 5, 1, 0.6f);
        return toggle;
    }
}
