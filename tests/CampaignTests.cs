/*
 * Each test starts a fresh GameHost, drives it with text commands and then checks the game's
 * screen, state, PlayerPrefs and the objects it can find. Commands tap by object name, wait in
 * seconds, press, move and release at a name or a point, and press, hold or let a key. PlayerPrefs
 * are seeded through the before callback handed to MenuTests.Start. Run stops at the first command
 * the host rejects, and after the batch it fails on anything recorded in Engine.errors. PlayLevel
 * and Swipe are built on Run, and Shown wraps it to return what the host printed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The campaign through the host's scenes, played as a player would.</summary>
public class CampaignTests
{
    /// <summary>Starts the game with these levels open and plays into one of them.</summary>
    internal static GameHost PlayLevel(int set, int level, System.Action before = null, RuntimePlatform platform = RuntimePlatform.WindowsPlayer, TextWriter output = null)
    {
        // The set's unlock key and Set_N are set to 1, and the level's LS key is set to 0, the
        // value the level-select test reads as an unlocked icon. The caller's own before runs
        // after these, so it can add or overwrite keys, as the inverted-aim test does with
        // aimNormal.
        GameHost host = MenuTests.Start(platform, output: output, before: h =>
        {
            PlayerPrefs.SetInt("Set_" + set + "_unlocked", 1);
            PlayerPrefs.SetInt("Set_" + set, 1);
            PlayerPrefs.SetInt("LS_" + set + "_" + level, 0);
            if (before != null) before();
        });
        // Taps find buttons by name, so each wait must let the next screen's buttons appear. The
        // final 3 s must be enough to reach playingLevel, which the assert checks.
        Run(host, "tap ButtonCampaign", "wait 1", "tap SetButton" + set, "wait 1", "tap LevelIcon" + level, "wait 3");
        Assert.Equal(BreakoutGame.currentlyInScreen.playingLevel, host.Game.currentlyIn);
        return host;
    }

    internal static void Run(GameHost host, params string[] commands)
    {
        // The command is also the failure message, so a rejected command is named in the test
        // output.
        foreach (string command in commands) Assert.True(host.Execute(command), command);
        // This is checked once after the whole batch, so an error raised by any of the commands
        // fails here.
        Assert.Empty(Engine.errors);
    }

    /// <summary>Runs the commands and returns what the host printed for them.</summary>
    internal static string Shown(GameHost host, StringWriter output, params string[] commands)
    {
        // Clearing first leaves only this batch's output. That holds when output is the writer the
        // host was started with, as PlayLevel's output argument passes it.
        output.GetStringBuilder().Clear();
        Run(host, commands);
        return output.ToString();
    }

    /// <summary>Drag from the ball towards the point and let go.</summary>
    internal static void Swipe(GameHost host, string to = "0 0") { Run(host, "press Ball", "move " + to, "release"); }

    /// <summary>
    /// Counts the objects tagged Pickup, which these tests take as the bricks left. Level 1-2
    /// starts with 3.
    /// </summary>
    static int Bricks() { return GameObject.FindGameObjectsWithTag("Pickup").Length; }

    [Fact]
    public void SetSelectShowsStarsAndLocksAndOpensALevelSet()
    {
        GameHost host = MenuTests.Start(before: h =>
        {
            PlayerPrefs.SetInt("LS_1_1", 3);
            PlayerPrefs.SetInt("LS_1_2", 5);
            PlayerPrefs.SetInt("LS_1_3", 4);
            PlayerPrefs.SetInt("Set_2_unlocked", 1);
        });
        Run(host, "tap ButtonCampaign", "wait 1");
        Assert.Equal("6/54", GameObject.Find("StarCount1").GetComponent<tk2dTextMesh>().text);
        // Marking set 2 unlocked shows its button and records 2 as LastSetUnlocked. Set 3 was
        // never unlocked and has no button.
        Assert.NotNull(GameHost.Find("SetButton2"));
        Assert.Null(GameHost.Find("SetButton3"));
        Assert.Equal(2, PlayerPrefs.GetInt("LastSetUnlocked"));

        Run(host, "tap SetButton2", "wait 1");
        Assert.Equal(BreakoutGame.currentlyInScreen.levelSelectionScreen, host.Game.currentlyIn);
        Assert.Equal(18, host.Game.epList.level.Length);
        Assert.Equal(102, host.Game.backgroundVisual.GetComponent<Background>().currentBackground);
        Assert.True(host.Game.setSet == null);
    }

    [Fact]
    public void SetSelectPlaysTheUnlockOnlyOnce()
    {
        GameHost host = MenuTests.Start(before: h => PlayerPrefs.SetInt("Set_3_unlocked", 1));
        Run(host, "tap ButtonCampaign", "wait 1");
        Assert.Equal(3, PlayerPrefs.GetInt("LastSetUnlocked"));
        // After rolling LastSetUnlocked back to 1 and coming in again, it stays at 1, so the
        // second visit does not handle the unlock again.
        PlayerPrefs.SetInt("LastSetUnlocked", 1);
        Run(host, "tap ButtonExit", "tap ButtonCampaign", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("LastSetUnlocked"));
    }

    [Fact]
    public void LevelSelectShowsEachIconsStateAndStartsTheTappedLevel()
    {
        GameHost host = MenuTests.Start(before: h =>
        {
            // Each icon state is seeded: 2 reads as stars2, 5 as superNova, 0 as unlocked, and
            // level 5, with no key, stays locked. LastLevelPlayed_1 marks level 3.
            PlayerPrefs.SetInt("LS_1_2", 2);
            PlayerPrefs.SetInt("LS_1_3", 5);
            PlayerPrefs.SetInt("LS_1_4", 0);
            PlayerPrefs.SetInt("LastLevelPlayed_1", 3);
        });
        Run(host, "tap ButtonCampaign", "wait 1", "tap SetButton1", "wait 1");
        LevelIcon[] icons = host.Game.levelSet.GetComponentsInChildren<LevelIcon>();
        // icons[1] to icons[4] match the seeds for levels 2 to 5. GameHost.Find gives no
        // LevelIcon5 to tap.
        Assert.Equal(LevelIcon.levelState.stars2, icons[1].currentState);
        Assert.Equal(LevelIcon.levelState.superNova, icons[2].currentState);
        Assert.Equal(LevelIcon.levelState.unlocked, icons[3].currentState);
        Assert.Equal(LevelIcon.levelState.locked, icons[4].currentState);
        Assert.Null(GameHost.Find("LevelIcon5"));
        Transform sun = host.Game.levelSet.GetComponent<Levels>().sunFaceMover;
        // The sun marker sits over icons[2], level 3, the value of LastLevelPlayed_1. x is
        // compared to one decimal place.
        Assert.Equal(icons[2].transform.position.x, sun.position.x, 1);

        float x = GameObject.Find("LevelStrip").transform.position.x;
        // A horizontal drag across the strip, from x 10 to 16 at y -12, must move the strip
        // sideways.
        Run(host, "press 10 -12", "move 16 -12", "release");
        Assert.NotEqual(x, GameObject.Find("LevelStrip").transform.position.x);

        // Level 4 was seeded with 0, so it can be started. The level set is hidden during play.
        Run(host, "tap LevelIcon4", "wait 2");
        Assert.Equal(BreakoutGame.currentlyInScreen.playingLevel, host.Game.currentlyIn);
        Assert.Equal(4, host.Game.puzzles.levelPlayingCurrently);
        Assert.False(host.Game.levelSet.activeSelf);
    }

    [Fact]
    public void TheFirstLevelPlaysTheIntroAndPlaySkipsIt()
    {
        GameHost host = MenuTests.Start();
        // With nothing seeded, level 1 opens on the intro. No Player-tagged object exists until
        // ButtonPlayIntro closes the intro.
        Run(host, "tap ButtonCampaign", "wait 1", "tap SetButton1", "wait 1", "tap LevelIcon1", "wait 1");
        Assert.NotNull(Object.FindObjectOfType<Intros>());
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
        Run(host, "tap ButtonPlayIntro");
        Assert.Null(Object.FindObjectOfType<Intros>());
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
        Assert.False(host.Game.puzzles.runIntro);
    }

    [Fact]
    public void ASwipeLaunchesTheBallWhichBreaksBricksForPoints()
    {
        GameHost host = MenuTests.Start(before: h => PlayerPrefs.SetInt("LS_1_2", 0));
        // LS_1_2 set to 0 opens level 2. At 0.3 s its goal text is up, and 2 s later play can
        // begin with 3 bricks and the tutorial text, but no hint.
        Run(host, "tap ButtonCampaign", "wait 1", "tap SetButton1", "wait 1", "tap LevelIcon2", "wait 0.3");
        Assert.Contains(Object.FindObjectsOfType<tk2dTextMesh>(), t => t.text.Contains("Destroy all Bricks in"));
        Run(host, "wait 2");
        Assert.Equal(3, Bricks());
        Assert.NotNull(GameObject.Find("TutorialText"));
        Assert.Null(GameObject.Find("HintText"));
        // slightly off straight up: the level's cheat angle snaps it
        Swipe(host, "0.4 0");
        Assert.Equal(BreakoutGameState.playing, host.Game.gameState);
        Vector3 velocity = host.Game.ballObject.rigidbody.velocity;
        // After the snap, the ball has no sideways speed to three decimals and a forward speed
        // between 14 and 15.
        Assert.Equal(0f, velocity.x, 3);
        Assert.InRange(velocity.z, 14f, 15f);
        Run(host, "wait 1.5");
        Assert.Equal(2, Bricks());
        Assert.Equal(100, host.Game.score);
        Assert.InRange(host.Game.puzzles.timePoints, 250f, 290f);
    }

    [Fact]
    public void InvertedAimSendsTheBallAwayFromTheFinger()
    {
        // The same 0 -20 drag that sends the ball into the base in the nuke test sends it forward
        // here, faster than 14.
        GameHost host = PlayLevel(1, 2, () => PlayerPrefs.SetInt("aimNormal", 0));
        Swipe(host, "0 -20");
        Assert.True(host.Game.ballObject.rigidbody.velocity.z > 14f);
    }

    [Fact]
    public void ClearingTheLevelWinsStarsAndUnlocksTheBranches()
    {
        GameHost host = PlayLevel(1, 2);
        // The default swipe to 0 0 clears level 1-2 within 8 s.
        Swipe(host);
        Run(host, "wait 8");
        Assert.True(host.Game.puzzles.currentlyInWinScreen);
        Assert.NotNull(Object.FindObjectOfType<WinStars>());
        int score = host.Game.score;
        Assert.InRange(score, 450, 549);
        // The score is saved as BS_1_2, LS_1_2 becomes 3, and levels 3 and 4 both read 0, the
        // unlocked value.
        Assert.Equal(score, PlayerPrefs.GetInt("BS_1_2"));
        Assert.Equal(3, PlayerPrefs.GetInt("LS_1_2"));
        Assert.Equal(0, PlayerPrefs.GetInt("LS_1_3"));
        Assert.Equal(0, PlayerPrefs.GetInt("LS_1_4"));
        Assert.True(PlayerPrefs.HasKey("BestPath_BS_1_2"));
        foreach (string button in new[] { "ButtonLevels", "ButtonNext", "ButtonRestart" }) Assert.NotNull(GameHost.Find(button));
    }

    [Fact]
    public void WinningTheLastLevelOpensTheNextSet()
    {
        // Set 2 lists 18 levels, so this is its last, and winning it sets Set_3_unlocked.
        GameHost host = PlayLevel(2, 18);
        Swipe(host);
        Run(host, "wait 8");
        Assert.Equal(1, PlayerPrefs.GetInt("Set_3_unlocked"));
    }

    [Fact]
    public void LeavingTheLevelLosesItAndCountsTheAttempt()
    {
        GameHost host = PlayLevel(1, 2);
        // The drag to 20 -12 sends the ball out of the level: after 2 s "Sun lost!" shows, and 2 s
        // later the loss counts as one attempt.
        Swipe(host, "20 -12");
        Run(host, "wait 2");
        Assert.Contains(Object.FindObjectsOfType<tk2dTextMesh>(), t => t.text == "Sun lost!");
        Run(host, "wait 2");
        Assert.Equal(1f, host.Game.puzzles.attemptCounter);
        LevelLost lost = Object.FindObjectOfType<LevelLost>();
        // Assert.Same checks the material object itself: the lost art here, against the nuke art
        // in the base test.
        Assert.Same(lost.lost, lost.deathArt.renderer.sharedMaterial);
        // set 1 offers the hint from the first loss
        Assert.NotNull(GameHost.Find("ButtonHint"));
        Assert.Null(GameHost.Find("ButtonSkip"));
        Assert.Null(GameHost.Find("ButtonNext"));
    }

    [Fact]
    public void TheBallReachingTheBaseSetsOffTheNuke()
    {
        GameHost host = PlayLevel(1, 2);
        // With normal aim, 0 -20 sends the ball into the base, and the loss is recorded as by
        // nuke.
        Swipe(host, "0 -20");
        Run(host, "wait 4");
        Assert.NotNull(GameObject.FindGameObjectWithTag("Nuke"));
        Assert.Equal(Puzzles.Deadby.nuke, host.Game.puzzles.deathby);
        LevelLost lost = Object.FindObjectOfType<LevelLost>();
        Assert.Same(lost.nuke, lost.deathArt.renderer.sharedMaterial);
    }

    [Fact]
    public void TheSkipButtonComesFromTheSixthAttemptAndPlaysTheNextLevel()
    {
        GameHost host = PlayLevel(1, 7);
        // Each pass checks that Skip is still absent, restarts from the end screen after the first
        // loss, loses again and expects attemptCounter to match the pass number to one decimal.
        for (int attempt = 1; attempt <= 6; attempt++)
        {
            Assert.Null(GameHost.Find("ButtonSkip"));
            if (attempt > 1) Run(host, "tap ButtonRestart", "wait 1");
            Swipe(host, "20 -12");
            Run(host, "wait 4");
            Assert.Equal(attempt, host.Game.puzzles.attemptCounter, 1);
        }
        // Skip starts level 8 at once and gives LS_1_8 the unlocked value 0.
        Run(host, "tap ButtonSkip", "wait 1");
        Assert.Equal(8, host.Game.puzzles.levelPlayingCurrently);
        Assert.Equal(0, PlayerPrefs.GetInt("LS_1_8"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
    }

    [Fact]
    public void EndLevelButtonsRestartHintAndGoToTheLevels()
    {
        GameHost host = PlayLevel(1, 2);
        Swipe(host, "20 -12");
        // Hint restarts the level with the hint on, the state back to abouttoplay and all 3 bricks
        // back.
        Run(host, "wait 4", "tap ButtonHint", "wait 1");
        Assert.True(host.Game.puzzles.hintShow);
        Assert.NotNull(GameObject.Find("HintText"));
        Assert.Equal(BreakoutGameState.abouttoplay, host.Game.gameState);
        Assert.Equal(3, Bricks());
        Swipe(host, "20 -12");
        Run(host, "wait 4", "tap ButtonLevels", "wait 1");
        Assert.Equal(BreakoutGame.currentlyInScreen.levelSelectionScreen, host.Game.currentlyIn);
        Assert.True(host.Game.levelSet.activeSelf);
    }

    [Fact]
    public void BackKeyStepsBackThroughTheCampaign()
    {
        // On Android, escape steps back from playing to paused, then to level select, then to the
        // menu, where setSet is present again, and then to the title.
        GameHost host = PlayLevel(1, 2, platform: RuntimePlatform.Android);
        Run(host, "key escape");
        Assert.Equal(BreakoutGame.currentlyInScreen.playingPaused, host.Game.currentlyIn);
        Assert.True(host.Game.pauseMenu.active);
        Run(host, "key escape", "wait 1");
        Assert.Equal(BreakoutGame.currentlyInScreen.levelSelectionScreen, host.Game.currentlyIn);
        Run(host, "key escape");
        Assert.Equal(BreakoutGame.currentlyInScreen.menuScreen, host.Game.currentlyIn);
        Assert.NotNull(host.Game.setSet);
        Run(host, "key escape");
        Assert.Equal(BreakoutGame.currentlyInScreen.titleScreen, host.Game.currentlyIn);
    }

    [Fact]
    public void NextWalksToTheNextIconAndStartsIt()
    {
        GameHost host = PlayLevel(1, 2);
        Swipe(host);
        Run(host, "wait 8", "tap ButtonNext", "wait 4");
        Assert.Equal(3, host.Game.puzzles.levelPlayingCurrently);
        Assert.Equal(BreakoutGame.currentlyInScreen.playingLevel, host.Game.currentlyIn);
    }

    [Fact]
    public void PauseHoldsTheBallAndMutesTheMusicUntilPlayResumes()
    {
        GameHost host = PlayLevel(1, 2);
        Swipe(host);
        Run(host, "tap ButtonPause");
        // The position is compared exactly, so the ball must not move at all during the 1 s pause.
        Vector3 held = host.Game.ballObject.transform.position;
        Run(host, "wait 1");
        Assert.Equal(held, host.Game.ballObject.transform.position);
        Assert.Equal(0f, AudioManager.SP.audio.volume);
        Assert.Equal(BreakoutGame.currentlyInScreen.playingPaused, host.Game.currentlyIn);
        Assert.NotNull(GameHost.Find("ButtonLevelSelect"));
        Run(host, "tap ButtonPlay");
        Assert.Equal(BreakoutGameState.playing, host.Game.gameState);
        Assert.InRange(host.Game.ballObject.rigidbody.velocity.magnitude, 14f, 15f);
        Assert.Equal(1f, AudioManager.SP.audio.volume);
    }

    [Fact]
    public void ThePauseMenuRestartsTheLevelOrLeavesForLevelSelect()
    {
        GameHost host = PlayLevel(1, 2);
        Swipe(host);
        // A restart from the pause menu counts as 0.7 of an attempt, to three decimals, against 1
        // for a lost level. It also puts back all 3 bricks.
        Run(host, "wait 1.5", "tap ButtonPause", "tap ButtonRestart", "wait 1");
        Assert.Equal(0.7f, host.Game.puzzles.attemptCounter, 3);
        Assert.Equal(BreakoutGameState.abouttoplay, host.Game.gameState);
        Assert.Equal(3, Bricks());
        Assert.False(host.Game.pauseMenu.active);
        Run(host, "tap ButtonPause", "tap ButtonLevelSelect", "wait 1");
        Assert.Equal(BreakoutGame.currentlyInScreen.levelSelectionScreen, host.Game.currentlyIn);
        // the next level's theme starts at the music volume, not muted by the pause left behind
        Run(host, "tap LevelIcon2", "wait 3");
        Assert.Equal(1f, AudioManager.SP.audio.volume);
    }

    [Fact]
    public void RewindPlaysTheBallBackAndPlayGoesOnFromThere()
    {
        // Set 4 offers rewind. Holding space for 0.4 s must pull the ball more than 2 units back
        // in z and lower rewindPoint. Letting go sends the ball forward again, faster than 14.
        GameHost host = PlayLevel(4, 2);
        Assert.NotNull(GameHost.Find("ButtonRewind"));
        Swipe(host);
        Run(host, "wait 0.5");
        float before = host.Game.rewindPoint;
        float z = host.Game.ballObject.transform.position.z;
        Run(host, "hold space", "wait 0.4");
        Assert.True(host.Game.ballObject.transform.position.z < z - 2f);
        Assert.True(host.Game.rewindPoint < before);
        Run(host, "let space", "wait 0.3");
        Assert.True(host.Game.ballObject.rigidbody.velocity.z > 14f);
    }

    [Fact]
    public void RewindIsOnlyOfferedInItsSets()
    {
        PlayLevel(1, 2);
        Assert.Null(GameHost.Find("ButtonRewind"));
    }

    [Fact]
    public void TheBestPathIsShownAndTheLastAttemptReplayedAfterARestart()
    {
        StringWriter output = new StringWriter();
        GameHost host = PlayLevel(1, 2, output: output);
        Swipe(host);
        // StringWriter ends lines with Environment.NewLine, so \r is removed before matching the
        // \n in the expected text.
        Assert.Contains("last path: 1 trails at opacity 0.2\n", Shown(host, output, "wait 8", "tap ButtonRestart", "wait 1").Replace("\r", ""));
        // ShowBestPath toggles: the first tap prints the best path, and the second prints none.
        Assert.Contains("best path: 1 trails", Shown(host, output, "tap ButtonShowBestPath", "wait 1"));
        Assert.DoesNotContain("best path", Shown(host, output, "tap ButtonShowBestPath"));
        // the first hit fades the replayed path out, then it goes
        Assert.Contains("last path: 1 trails at opacity 0.1", Shown(host, output, "press Ball", "move 0 0", "release", "wait 0.3"));
        Assert.DoesNotContain("last path", Shown(host, output, "wait 3"));
    }

    [Fact]
    public void NextAfterTheLastLevelOfTheLastSetShowsTheEndScreen()
    {
        // Next after set 4's level 18 opens the end screen and plays endTheme instead of starting
        // another level.
        GameHost host = PlayLevel(4, 18);
        Swipe(host);
        Run(host, "wait 8", "tap ButtonNext");
        Assert.NotNull(host.Game.endScreenInstance);
        Assert.Equal("endTheme", AudioManager.SP.audio.clip.name);
        Run(host, "tap ButtonExit");
        Assert.Equal(BreakoutGame.currentlyInScreen.titleScreen, host.Game.currentlyIn);
    }
}
