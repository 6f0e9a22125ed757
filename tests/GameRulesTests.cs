/*
 * These tests check the game's rules on bare components rather than through the host's scene.
 * Game() clears the shared Engine and PlayerPrefs, builds one inactive holder carrying the game,
 * puzzle and pause components, and fixes the screen edges. Each test then calls one rule directly
 * (Puzzles.UnlockNextLevel, Level.SetBestScore) or advances simulated time with Engine.Run for the
 * ball. Every test resets the same statics and assigns the static SP fields, so the assembly
 * attribute makes xUnit run the tests one at a time.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Rules that the game's own classes hold without the host's scene: the set's branching
/// unlock map, the star tiers Level.SetBestScore writes, and the ball's own rules.
/// </summary>
public class GameRulesTests
{
    /// <summary>The main camera's scripts, held inactive so that only the rule under test runs.</summary>
    static BreakoutGame Game()
    {
        // Both resets come first so that objects and saved keys from an earlier test can't leak
        // into this one.
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        GameObject holder = new GameObject("Main Camera");
        holder.SetActive(false);
        BreakoutGame game = holder.AddComponent<BreakoutGame>();
        // The static SP fields are assigned by hand so that code which reaches the game or the
        // edge finder through them finds these instances.
        BreakoutGame.SP = game;
        game.puzzles = holder.AddComponent<Puzzles>();
        game.pauseController = holder.AddComponent<WelnoVan.PauseController>();
        Edgefinder.SP = holder.AddComponent<Edgefinder>();
        // The four corners describe one rectangle centred on the origin, spanning x from -20 to 20
        // and z from -12 to 12, so they must agree with each other.
        Edgefinder.SP.topLeft = new Vector3(-20, 0, 12);
        Edgefinder.SP.bottomRight = new Vector3(20, 0, -12);
        Edgefinder.SP.topRight = new Vector3(20, 0, 12);
        Edgefinder.SP.bottomLeft = new Vector3(-20, 0, -12);
        return game;
    }

    [Fact]
    public void UnlockNextLevelOpensTheBranchesAndKeepsStars()
    {
        Puzzles puzzles = Game().puzzles;
        puzzles.setPlayingCurrently = 1;
        puzzles.levelPlayingCurrently = 10;
        // These are preset to show which stored values survive an unlock: after finishing 1-10, 12
        // keeps its 3 while 13's 4 is written back as 0.
        PlayerPrefs.SetInt("LS_1_12", 3);
        PlayerPrefs.SetInt("LS_1_13", 4);

        puzzles.UnlockNextLevel();

        Assert.Equal(0, PlayerPrefs.GetInt("LS_1_11"));
        Assert.Equal(3, PlayerPrefs.GetInt("LS_1_12"));
        Assert.Equal(0, PlayerPrefs.GetInt("LS_1_13"));
        Assert.False(PlayerPrefs.HasKey("LS_1_14"));
        // Level 11 is opened at 0 stars, 14 is never created, and 11 is recorded as the set's
        // highest unlocked level.
        Assert.Equal(11, PlayerPrefs.GetInt("SetMaxLevelUnlocked_set1"));
    }

    [Fact]
    public void UnlockNextLevelFollowsEachSetsMap()
    {
        Puzzles puzzles = Game().puzzles;
        puzzles.setPlayingCurrently = 2;
        puzzles.levelPlayingCurrently = 14;
        puzzles.UnlockNextLevel();
        // The list holds only the branches of the level just finished, so calling again on the
        // same Puzzles for 3-1 gives 2 and 3 alone.
        Assert.Equal(new[] { 15, 16, 17 }, puzzles.unlockUponCompletion);

        puzzles.setPlayingCurrently = 3;
        puzzles.levelPlayingCurrently = 1;
        puzzles.UnlockNextLevel();
        Assert.Equal(new[] { 2, 3 }, puzzles.unlockUponCompletion);
    }

    [Fact]
    public void SetBestScoreKeepsTheScoreAndTheHighestTierReached()
    {
        BreakoutGame game = Game();
        game.setPlayingCurrently = 2;
        // level 2-5 playing: the level reads its number from the main camera's Puzzles, as CreateLevel has it do
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The game's Puzzles is repointed at the camera's copy so that the game and the level both
        // see set 2, level 5.
        game.puzzles = camera.AddComponent<Puzzles>();
        game.puzzles.setPlayingCurrently = 2;
        game.puzzles.levelPlayingCurrently = 5;
        Level level = game.gameObject.AddComponent<Level>();
        level.starScore2 = 100;
        level.starScore3 = 200;
        level.superNovaScore = 300;
        level.GetBestScore();

        // 250 is at least starScore3 (200) but below superNovaScore (300), so the tier is 3, and
        // the next level's key 2-6 now exists.
        level.SetBestScore(250);
        Assert.Equal(250, PlayerPrefs.GetInt("BS_2_5"));
        Assert.Equal(3, PlayerPrefs.GetInt("LS_2_5"));
        Assert.True(PlayerPrefs.HasKey("LS_2_6"));

        // 50 is below starScore2 (100), so 1 is written; 300 reaches superNovaScore, which writes
        // 5.
        level.SetBestScore(50);
        Assert.Equal(1, PlayerPrefs.GetInt("LS_2_5"));
        level.SetBestScore(300);
        Assert.Equal(5, PlayerPrefs.GetInt("LS_2_5"));
    }

    static Ball LaunchedBall(BreakoutGame game)
    {
        GameObject ballObject = new GameObject("Ball");
        Rigidbody body = ballObject.AddComponent<Rigidbody>();
        body.useGravity = false;
        ballObject.AddComponent<SphereCollider>();
        Ball ball = ballObject.AddComponent<Ball>();
        // The 3-4-5 vector has length 5 and direction x 0.6, so the checks below show the length
        // rescaled to 15 with the heading unchanged.
        body.velocity = new Vector3(3, 0, 4);
        // The ball moves only in a puzzle game that is in the playing state, so both values are
        // set before time runs.
        game.currentlyPlaying = BreakoutGame.gameType.puzzle;
        game.gameState = BreakoutGameState.playing;
        return ball;
    }

    [Fact]
    public void TheBallKeepsItsSpeedWhileMoving()
    {
        Ball ball = LaunchedBall(Game());
        Engine.Run(0.2f);
        Assert.Equal(15f, ball.totalVelocity, 3);
        Assert.Equal(0.6f, ball.rigidbody.velocity.normalized.x, 3);

        // Within 0.1 s of starting the rewind, the ball's total speed reaches 0.
        ball.StartRewind();
        Engine.Run(0.1f);
        Assert.Equal(0f, ball.totalVelocity);
    }

    [Fact]
    public void TheFirePowerUpRunsOut()
    {
        Ball ball = LaunchedBall(Game());
        ball.powerUp = Ball.ballState.onFire;
        // At 5 s the power-up is still on after 4.5 s and gone by 5.5 s, so the timer counts down
        // in simulated seconds.
        ball.powerUpTimer = 5f;
        Engine.Run(4.5f);
        Assert.Equal(Ball.ballState.onFire, ball.powerUp);
        Engine.Run(1f);
        Assert.NotEqual(Ball.ballState.onFire, ball.powerUp);
    }
}
