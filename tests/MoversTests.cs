using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Sliders, dials and toggles, slipstreams and moving bricks in set 1 levels 3, 4, 10 and 11, played as a player would.</summary>
public class MoversTests
{
    static GameHost Play(int level, TextWriter output = null) { return CampaignTests.PlayLevel(1, level, output: output); }

    static void Run(GameHost host, params string[] commands) { CampaignTests.Run(host, commands); }

    static Transform Get(string name) { return GameObject.Find(name).transform; }

    /// <summary>The turn from angle a to angle b, in degrees between -180 and 180.</summary>
    static float Turn(float a, float b) { return ((b - a) % 360 + 540) % 360 - 180; }

    [Fact]
    public void DraggedSlidersMoveTheirLinkedSlidersAndTheBallHolderCarriesTheBallUntilTheSwipe()
    {
        GameHost host = Play(3);
        Run(host, "drag Slider1Arrows 4 -14");
        float x = Get("Slider1Arrows").localPosition.x;
        Assert.InRange(x, 3.5f, 4.5f);
        // the linked slider is half as long again: it sits at the same fraction of its reach
        Assert.Equal(1.5f * x, Get("Slider2Arrows").localPosition.x, 3);
        Transform ball = host.Game.ballObject.transform;
        Assert.Equal(Get("Slider1Arrows").position.x, ball.position.x, 3);

        // three sliders as one: the right one dragged down the screen, the left one and the shorter top one follow
        Run(host, "drag Slider4Arrows 24 -3");
        x = Get("Slider4Arrows").localPosition.x;
        Assert.InRange(x, 2.5f, 3.5f);
        Assert.Equal(x, Get("Slider3Arrows").localPosition.x, 3);
        Assert.Equal(0.75f * x, Get("Slider5Arrows").localPosition.x, 3);

        Run(host, "press Ball", "move 4 5", "release");
        Assert.False(Get("Slider1").GetComponent<Slider>().ballHolder);
        Run(host, "drag Slider1Arrows -4 -14");
        Assert.InRange(Get("Slider1Arrows").position.x, -4.5f, -3.5f);
        Assert.True(ball.position.z > -10);
        Assert.Equal(BreakoutGameState.playing, host.Game.gameState);
    }

    [Fact]
    public void TheDialFollowsTheFingerTheToggleReversesTheSpinnersAndRotateTimerBricksTurn()
    {
        GameHost host = Play(4);
        // the grip is 3 ahead of the dial at (-12, -2): dragged to its right, the dial and its linked bar face right
        Run(host, "drag DialGrip -8 -2");
        Assert.InRange(Get("Dial").eulerAngles.y, 85, 95);
        Assert.Equal(Get("Dial").eulerAngles.y, Get("LinkedBar").eulerAngles.y, 2);

        Transform toggle1 = Get("RotateToggle1"), toggle2 = Get("RotateToggle2");
        float a1 = toggle1.eulerAngles.y, a2 = toggle2.eulerAngles.y;
        Run(host, "wait 0.5");
        Assert.True(Turn(a1, toggle1.eulerAngles.y) > 10 && Turn(a2, toggle2.eulerAngles.y) < -10);
        Run(host, "tap RotateToggle1");
        a1 = toggle1.eulerAngles.y;
        a2 = toggle2.eulerAngles.y;
        Run(host, "wait 0.5");
        Assert.True(Turn(a1, toggle1.eulerAngles.y) < -10 && Turn(a2, toggle2.eulerAngles.y) > 10);

        Transform tapBrick = Get("TapBrick");
        Assert.Equal(0, tapBrick.eulerAngles.y, 1);
        Run(host, "tap TapBrick");
        Assert.Equal(90, tapBrick.eulerAngles.y, 1);
        Assert.NotEqual(0, Get("TimerBrick").eulerAngles.y, 1);
    }

    [Fact]
    public void TappingTheSlipStreamToggleTurnsBothStreamsRound()
    {
        StringWriter output = new StringWriter();
        GameHost host = Play(10, output);
        Assert.Contains("slipstreams facing: SlipStream1 down | SlipStream2 down", CampaignTests.Shown(host, output, "tap SlipStreamButton"));
        Assert.Contains("slipstreams facing: SlipStream1 up | SlipStream2 up", CampaignTests.Shown(host, output, "tap SlipStreamButton"));
    }

    [Fact]
    public void BricksMarchShuttleRideTheBeltAndNumberedOnesBreakLowestFirst()
    {
        GameHost host = Play(11);
        Assert.True(Get("MarchingBrick").position.z < 16);
        Assert.True(Get("ShuttleBrick").position.x > -22);
        Transform belt = Get("BeltBrick2");
        float x = belt.position.x;
        Run(host, "wait 1");
        Assert.Equal(x + 4, belt.position.x, 1);

        // straight up, the ball meets 2 first: it flashes and stays; back down it breaks 1, then up again 2
        Transform one = Get("Numbered1"), two = Get("Numbered2");
        Run(host, "press Ball", "move 0 0", "release");
        Assert.True(two.gameObject.activeSelf);
        Assert.Equal(6, two.GetComponent<KillInOrder>().killNumber.GetComponent<tk2dTextMesh>().textureGradient);
        Run(host, "wait 0.7");
        Assert.False(one.gameObject.activeSelf);
        Assert.True(two.gameObject.activeSelf);
        Run(host, "wait 1");
        Assert.False(two.gameObject.activeSelf);
        Assert.Equal(BreakoutGameState.playing, host.Game.gameState);
    }
}
