/*
 * Plays set 1 levels 5 to 9 through the CampaignTests helpers, feeding text commands such as
 * swipes, taps and waits, then checking trap component state, ball physics and the win or loss
 * screen. Each test loads a fresh level, so no state is shared between tests. AssertLost backs
 * every losing case, and where a StringWriter is passed in, its captured text is how the tests
 * confirm on-screen messages.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Portals, gravity traps, electricity, black holes and force fields in set 1 levels 5-9, played as a player would.</summary>
public class TrapsTests
{
    /// <summary>
    /// Always loads set 1. The optional writer collects the text the level shows, for later checks
    /// with Contains.
    /// </summary>
    static GameHost Play(int level, TextWriter output = null) { return CampaignTests.PlayLevel(1, level, output: output); }

    static void Run(GameHost host, params string[] commands) { CampaignTests.Run(host, commands); }

    /// <summary>
    /// Looks the object up by name first, then takes its component of type T.
    /// </summary>
    static T Get<T>(string name) where T : Component { return GameHost.Find(name).GetComponent<T>(); }

    // the ball starts at (0, -12): a drag to (0, 0) sends it straight up the screen
    static void Swipe(GameHost host, string to = "0 0") { CampaignTests.Swipe(host, to); }

    /// <summary>
    /// A loss leaves the game paused, records the cause in puzzles.deathby, and makes the LevelLost
    /// screen show art picked by that cause.
    /// </summary>
    static void AssertLost(GameHost host, Puzzles.Deadby death)
    {
        Assert.Equal(BreakoutGameState.paused, host.Game.gameState);
        Assert.Equal(death, host.Game.puzzles.deathby);
        LevelLost lost = Object.FindObjectOfType<LevelLost>();
        // Electricity and blackhole each have their own material. Any other cause, such as
        // Deadby.lost, falls through to lost.lost.
        Material art = death == Puzzles.Deadby.electricity ? lost.electricity : death == Puzzles.Deadby.blackhole ? lost.blackhole : lost.lost;
        Assert.Same(art, lost.deathArt.renderer.sharedMaterial);
    }

    [Fact]
    public void TheBallEnteringAPortalLeavesFromTheOtherAndThePairClosesWhenItsUsesRunOut()
    {
        StringWriter output = new StringWriter();
        GameHost host = Play(5, output);
        // Read straight after loading, so the message must appear when the level starts.
        Assert.Contains("portals open: PortalA PortalB", output.ToString());
        Portals portals = Object.FindObjectOfType<Portals>();
        Vector3 exit = portals.portalBottomB.position;
        // The pair starts with a single use.
        Assert.Equal(1, portals.uses);

        Swipe(host);
        Transform ball = host.Game.ballObject.transform;
        // The ball comes out at B's x to two decimal places, and its z falls within 3 units above
        // B's.
        Assert.Equal(exit.x, ball.position.x, 2);
        Assert.InRange(ball.position.z, exit.z, exit.z + 3);
        Assert.True(host.Game.ballObject.rigidbody.velocity.z > 10);
        // One pass spends the only use.
        Assert.Equal(0, portals.uses);

        // through B it breaks the brick above; the rings shrink and go
        Assert.DoesNotContain("portals open", CampaignTests.Shown(host, output, "wait 1"));
        // Reaching the win screen shows that the brick above B was broken.
        Assert.True(host.Game.puzzles.currentlyInWinScreen);

        // into B, the ball leaves A on the course it came in with
        host = Play(5);
        Swipe(host, "-12 4");
        Run(host, "wait 1.5");
        Vector3 velocity = host.Game.ballObject.rigidbody.velocity;
        // The velocity text becomes the failure message.
        Assert.True(velocity.x < -5 && velocity.z > 5, velocity.ToString());
    }

    [Fact]
    public void AGravityTrapHoldsTheBallAtItsCentreUntilASwipeAndABlockingTrapShowsTheCross()
    {
        StringWriter output = new StringWriter();
        GameHost host = Play(6, output);
        GravityTrap trap = Get<GravityTrap>("GravityTrap"), blocking = Get<GravityTrap>("GravityTrapBlocking");
        Swipe(host);
        Run(host, "wait 1");
        Transform ball = host.Game.ballObject.transform;
        Assert.Same(trap.transform, ball.parent);
        // Captured means parented to the trap and held within 0.25 units of its centre.
        Assert.InRange(ball.localPosition.magnitude, 0, 0.25f);
        Assert.True(host.Game.ballObject.rigidbody.velocity.magnitude < 0.1f);

        // a new swipe frees it: out of the first trap and into the blocking one
        Swipe(host, "12 -12");
        // One second is enough for the ball to be released and caught by the blocking trap.
        Run(host, "wait 1");
        Assert.Same(blocking.transform, ball.parent);
        Assert.InRange(ball.localPosition.magnitude, 0, 0.25f);

        // the swipe is spent there: touching the ball shows the cross and does not launch it
        Assert.Contains("cross on: GravityTrapBlocking", CampaignTests.Shown(host, output, "press Ball"));
        // Finishing the drag must not free the ball, because its swipe was already used.
        Run(host, "move 12 0", "release");
        Assert.Same(blocking.transform, ball.parent);

        // held with no swipe left, the sun is stuck and the level lost
        Run(host, "wait 1");
        // Any text mesh in the scene may carry the message.
        Assert.Contains(Object.FindObjectsOfType<tk2dTextMesh>(), t => t.text == "Sun stuck! No swipes left.");
        AssertLost(host, Puzzles.Deadby.lost);
    }

    [Fact]
    public void TheTogglerSwitchesLinkedGatesGatesCycleAndLiveElectricityLosesTheLevel()
    {
        GameHost host = Play(7);
        ShockGateToggle gate = Object.FindObjectOfType<ShockGateToggle>();
        ShockGate cycling = Object.FindObjectOfType<ShockGate>();
        Assert.True(gate.gateOn && gate.collider.enabled);
        Run(host, "tap ElectricityToggler");
        // Switching off clears the flag and disables both the collider and the lightning renderer.
        Assert.False(gate.gateOn || gate.collider.enabled || gate.lightningMesh01.renderer.enabled);
        Run(host, "tap ElectricityToggler");
        Assert.True(gate.gateOn && gate.collider.enabled);

        // The other gate cycles by itself, so its collider state must differ two seconds later.
        bool live = cycling.collider.enabled;
        Run(host, "wait 2");
        Assert.NotEqual(live, cycling.collider.enabled);

        Swipe(host);
        Run(host, "wait 1");
        // The straight swipe runs into the live gate.
        AssertLost(host, Puzzles.Deadby.electricity);
    }

    [Fact]
    public void TappingSwitchesABlackHoleTheTogglerSwitchesAPairAndAnActiveOneSwallowsTheBall()
    {
        GameHost host = Play(8);
        BlackHole hole = Get<BlackHole>("BlackHole1"), second = Get<BlackHole>("BlackHole2"), third = Get<BlackHole>("BlackHole3");
        // Each tap flips the hole, so two taps return it to on.
        Run(host, "tap BlackHole1");
        Assert.False(hole.isOn);
        Run(host, "tap BlackHole1");
        Assert.True(hole.isOn);
        // The toggler leaves BlackHole2 off and BlackHole3 on.
        Run(host, "tap BlackHoleToggler");
        Assert.False(second.isOn);
        Assert.True(third.isOn);

        Swipe(host);
        Run(host, "wait 1");
        AssertLost(host, Puzzles.Deadby.blackhole);
    }

    [Fact]
    public void TappingAForceFieldSwitchesItOffAndTheBallPassesToTheBrick()
    {
        GameHost host = Play(9);
        Collider wall = GameHost.Find("ForceField1Wall");
        Run(host, "tap ForceField1Wall");
        // A tap disables both the wall's collider and its renderer.
        Assert.False(wall.enabled);
        Assert.False(wall.renderer.enabled);

        Swipe(host);
        Run(host, "wait 1");
        // With the wall gone, the straight shot reaches the brick and wins.
        Assert.True(host.Game.puzzles.currentlyInWinScreen);
    }
}
