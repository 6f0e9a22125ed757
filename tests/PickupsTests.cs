using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The warp portal, rating prompt, bombs, power-ups, asteroids, brick personality and
/// achievements in set 1 levels 12-15 and on the title menu, played as a player would.
/// </summary>
public class PickupsTests
{
    static GameHost Start(Action before = null) { return MenuTests.Start(before: h => { if (before != null) before(); }); }

    static GameHost Play(int level, Action before = null) { return CampaignTests.PlayLevel(1, level, before); }

    static void Run(GameHost host, params string[] commands) { CampaignTests.Run(host, commands); }

    static T Get<T>(string name) where T : Component { return GameHost.Find(name).GetComponent<T>(); }

    static Block[] Bricks(int count) { return Enumerable.Range(1, count).Select(i => Get<Block>("Brick" + i)).ToArray(); }

    // the ball starts at (0, -12): a drag to (0, 0) sends it straight up the screen
    static void Swipe(GameHost host, string to = "0 0") { CampaignTests.Swipe(host, to); }

    [Fact]
    public void TheWarpPortalUnlocksTheHiddenSetShowsItAndReturnsToSetSelect()
    {
        GameHost host = Play(15);
        Swipe(host);
        Run(host, "wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt("Set_101_unlocked"));
        Assert.Equal("You unlocked the Episode 1", GameObject.Find("WarpText1").GetComponent<tk2dTextMesh>().text);
        Assert.False(host.Game.ballObject);

        Run(host, "wait 8");
        Assert.Null(GameObject.Find("WarpText1"));
        Assert.Equal(BreakoutGame.currentlyInScreen.menuScreen, host.Game.currentlyIn);
        Run(host, "tap SetButton101", "wait 1");
        Assert.Equal(101, host.Game.setPlayingCurrently);
        Assert.Equal(BreakoutGame.currentlyInScreen.levelSelectionScreen, host.Game.currentlyIn);
    }

    /// <summary>Starts the game with that answer given that many hours ago; true when the prompt shows.</summary>
    static bool Asked(double hoursAgo, int answer)
    {
        GameHost host = Start(() =>
        {
            PlayerPrefs.SetInt("DontAskAgainForRating", answer);
            PlayerPrefsX.SetLong("TimeStamp", DateTime.Now.Ticks - (long)(hoursAgo * TimeSpan.TicksPerHour));
        });
        Run(host, "wait 2");
        return GameHost.Find("ButtonRateYES") != null;
    }

    [Fact]
    public void TheRatingPromptAsksWhenUnansweredAndAfterLaterOnlyOnceItsHoursHavePassed()
    {
        GameHost host = Start();
        Run(host, "wait 2");
        Assert.NotNull(GameHost.Find("ButtonRateNO"));
        Assert.InRange(DateTime.Now.Ticks - PlayerPrefsX.GetLong("TimeStamp", -1), 0, TimeSpan.TicksPerMinute);
        // the title menu still works around it
        Assert.NotNull(GameHost.Find("ButtonCampaign"));

        Run(host, "tap ButtonRateLATER", "wait 4");
        Assert.Equal(0, PlayerPrefs.GetInt("DontAskAgainForRating"));
        Assert.Null(GameHost.Find("ButtonRateYES"));
        Assert.Empty(Application.openedUrls);

        Assert.False(Asked(23, 0));
        Assert.True(Asked(25, 0));
        Assert.False(Asked(1000, 1));
    }

    [Fact]
    public void YesOpensTheStorePageAndYesOrNoNeverAskAgain()
    {
        GameHost host = Start();
        Run(host, "wait 2", "tap ButtonRateYES");
        Assert.Equal(1, PlayerPrefs.GetInt("DontAskAgainForRating"));
        Assert.StartsWith("itms-apps://", Application.openedUrls.Single());

        host = Start();
        Run(host, "wait 2", "tap ButtonRateNO");
        Assert.Equal(1, PlayerPrefs.GetInt("DontAskAgainForRating"));
        Assert.Empty(Application.openedUrls);
    }

    [Fact]
    public void FireAndIceBombsBreakIgniteAndFreezeTheBricksAround()
    {
        GameHost host = Play(12);
        Block[] bricks = Bricks(4);
        Swipe(host);
        Run(host, "wait 1");
        Assert.Null(GameHost.Find("FireBomb"));
        Assert.Null(GameHost.Find("IceBomb"));
        // the two close to a bomb are broken, the far ones burn or freeze
        Assert.False(bricks[0].gameObject.activeSelf);
        Assert.False(bricks[2].gameObject.activeSelf);
        Assert.Equal(Block.BlockStatus.OnFire, bricks[1].status);
        Assert.Equal(Block.BlockStatus.OnIce, bricks[3].status);
        int score = host.Game.score;

        // the burning one breaks 4 s after the blast, for double points; the frozen one stays
        Run(host, "wait 3");
        Assert.False(bricks[1].gameObject.activeSelf);
        Assert.Equal(score + 200, host.Game.score);
        Assert.True(bricks[3].gameObject.activeSelf);

        // a tapped brick is loose while it staggers: the blast pushes it as a force over one physics step
        host = Play(12);
        Transform loose = GameHost.Find("Brick2").transform;
        Vector3 from = loose.position;
        Run(host, "tap Brick2");
        Swipe(host);
        Assert.InRange(Vector3.Distance(from, loose.position), 1, 10);
    }

    [Fact]
    public void AFirePowerUpGoesToTheHolderWhichSetsTheBallOnFireToIgniteBricks()
    {
        GameHost host = Play(13);
        PowerupHolder holder = Get<PowerupHolder>("PowerupHolder");
        Block[] bricks = Bricks(2);
        Swipe(host);
        Run(host, "wait 0.5");
        Assert.Equal(PowerupHolder.holderState.fire, holder.currentlyHolding);
        Assert.Null(GameHost.Find("PowerupFire"));

        Run(host, "tap PowerupHolder");
        Assert.Equal(Ball.ballState.onFire, Ball.SP.powerUp);
        Assert.InRange(Ball.SP.powerUpTimer, 4f, 5f);
        Assert.Equal(PowerupHolder.holderState.empty, holder.currentlyHolding);

        // the burning ball passes between the two bricks: both alight, broken 4 s later for 200 each
        Run(host, "wait 0.5");
        Assert.All(bricks, b => Assert.Equal(Block.BlockStatus.OnFire, b.status));
        Run(host, "wait 4");
        Assert.All(bricks, b => Assert.False(b.gameObject.activeSelf));
        Assert.Equal(400, host.Game.score);
    }

    [Fact]
    public void TheBallBreaksAGoldMineralForAThousandWithDebris()
    {
        GameHost host = Play(14);
        Swipe(host);
        Run(host, "wait 0.5");
        Assert.Null(GameHost.Find("AsteroidGold"));
        Assert.Equal(1000, host.Game.score);
        Assert.Equal(1, Achievements.SP.rocksHit);
        Assert.NotNull(GameObject.Find("AsteroidDebris(Clone)"));
        Assert.NotNull(GameObject.Find("AsteroidDebrisGold(Clone)"));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>(), t => t.text == "+1000");
    }

    [Fact]
    public void TappedBricksTalkInTurnAndStagger()
    {
        GameHost host = Play(13);
        Block brick = Get<Block>("Brick1");
        Run(host, "tap Brick1");
        Assert.Equal("BrickTouch47", BrickNoises.SP.audio.clip.name);
        Assert.NotNull(brick.transform.FindChild("MouthTalking(Clone)"));
        Assert.False(brick.rigidbody.isKinematic);
        Run(host, "wait 1", "tap Brick2");
        Assert.Equal("BrickTouch48", BrickNoises.SP.audio.clip.name);
        Assert.Equal(49, PlayerPrefs.GetInt("touchNumer"));
        Assert.Equal(2, Achievements.SP.brickChat);

        // a line cut short as its brick goes with the level, and the next one begun within the cut one's
        // length: that line plays to its end and the music comes back to full volume
        UnityEngine.Object.Destroy(Get<Block>("Brick2").gameObject);
        Run(host, "wait 0.1", "tap Brick1");
        Assert.Equal("BrickTouch49", BrickNoises.SP.audio.clip.name);
        Run(host, "wait 2");
        Assert.Equal(1f, AudioManager.SP.audio.volume);
    }

    [Fact]
    public void BricksWatchTheBallTauntALongHoldAndAreScaredWhenItComesClose()
    {
        GameHost host = Play(13);
        Block brick = Get<Block>("Brick1");
        Vector3 ball = host.Game.ballObject.transform.position;
        Assert.True(Vector3.Dot(brick.pupilL.position - brick.eyeL.position, ball - brick.eyeL.position) > 0);

        // the first taunt comes 2-5 s into the hold, the next 3-8 s later: let go before that one can talk over the scare
        Run(host, "press Ball", "move 0 0", "wait 5");
        Assert.True(PlayerPrefs.HasKey("tauntNumer"));
        Run(host, "release", "wait 1");
        Assert.True(Achievements.SP.brickScare >= 1);
    }

    [Fact]
    public void MutedBricksSayNothing()
    {
        GameHost host = Play(13, () => PlayerPrefs.SetInt("brickUnmuted", 0));
        Run(host, "tap Brick1");
        Assert.False(BrickNoises.SP.audio.isPlaying);
        Assert.Equal(0, Achievements.SP.brickChat);
        Assert.Null(Get<Block>("Brick1").transform.FindChild("MouthTalking(Clone)"));
    }

    [Fact]
    public void AWinSendsTheCheckpointAndLeaderboardScoreAndTheStarsAreCounted()
    {
        TestFlightSDK.checkpoints.Clear();
        GameHost host = Play(15, () => PlayerPrefs.SetInt("LS_1_1", 5));
        // aimed up left, past the warp portal, at the brick
        Swipe(host, "-5 -1");
        Run(host, "wait 2");
        Assert.True(host.Game.puzzles.currentlyInWinScreen);
        string checkpoint = TestFlightSDK.checkpoints.Single();
        Assert.StartsWith("Completed Episode 1, Level 15. With a ", checkpoint);
        // the set's score: its levels' best scores, this one at the score it was won with
        Assert.Equal("Set_1: " + checkpoint.Split(' ').Last().TrimEnd('.'), Social.reportedScores.Single());

        Run(host, "tap ButtonLevels", "wait 1", "tap ButtonBack", "wait 1");
        // a supernova (5) counts 3
        Assert.Equal(3 + Math.Min(3, PlayerPrefs.GetInt("LS_1_15")), Achievements.SP.totalStarCount);
    }
}
