/*
 * These tests drive the full game through GameHost, which starts the scene and takes text commands
 * such as tap, drag, key and wait. Start clears PlayerPrefs and creates the host for a platform
 * and a free or paid build. Before host.Start, it runs an optional hook, so any keys that hook
 * saves are the ones startup reads. Each test checks the saved keys, the screen host.Game is on,
 * the AudioManager.SP source, and the URLs and page scripts that Application records.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start and the menus through the host's scene, driven as a player would.</summary>
public class MenuTests
{
    /// <summary>
    /// With no arguments, the host is a Windows build, not the free one, and its output goes to
    /// TextWriter.Null.
    /// </summary>
    internal static GameHost Start(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, bool free = false, System.Action<GameHost> before = null, TextWriter output = null)
    {
        PlayerPrefs.DeleteAll();
        GameHost host = new GameHost(output ?? TextWriter.Null, platform, free);
        // The hook runs after the host is constructed but before Start, so saved keys it writes
        // are seen as if left by an earlier session.
        if (before != null) before(host);
        host.Start();
        return host;
    }

    /// <summary>
    /// Commands are handed to CampaignTests.Run, so every test class parses them the same way.
    /// </summary>
    static void Run(GameHost host, params string[] commands) { CampaignTests.Run(host, commands); }

    [Fact]
    public void StartShowsTheTitleMenuWithItsThemeAndTheHudHidden()
    {
        StringWriter shown = new StringWriter();
        GameHost host = Start(output: shown);
        // the first scene shows its loading strings while the main scene loads, and only those
        string[] loading = shown.ToString().Split('\n').Where(l => l.StartsWith("loading: ")).Select(l => l.Substring(9).TrimEnd('\r')).ToArray();
        Assert.NotEmpty(loading);
        Assert.All(loading, text => Assert.Contains(text, MainScene.LoadingStrings));
        Assert.Equal(BreakoutGame.currentlyInScreen.titleScreen, host.Game.currentlyIn);
        Assert.Equal("titleTheme", AudioManager.SP.audio.clip.name);
        Assert.True(AudioManager.SP.audio.isPlaying);
        // With PlayerPrefs empty, startup writes 1 for both keys; the saved-aim test shows that
        // stored zeros are read instead.
        Assert.Equal(1, PlayerPrefs.GetInt("aimNormal"));
        Assert.Equal(1, PlayerPrefs.GetInt("brickUnmuted"));
        Assert.False(host.Game.pauseMenu.pauseButton.gameObject.activeSelf);
        Assert.False(host.Game.pauseMenu.scoreText.gameObject.activeSelf);
        Assert.NotNull(GameHost.Find("ButtonCampaign"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AMistypedCommandIsAnsweredWithWhatItTakesAndTheHostGoesOn()
    {
        StringWriter shown = new StringWriter();
        GameHost host = Start(output: shown);
        // The buffer is cleared after startup so that only the replies to the two bad commands are
        // compared.
        shown.GetStringBuilder().Clear();
        Run(host, "key foo", "drag ButtonOptions a b");
        // "foo" is not one of escape, menu or space, and "a b" is not a point, so each command
        // only prints its usage and the game stays on the title screen.
        Assert.Equal("key takes a key: key escape|menu|space\ndrag takes an object and a point: drag NAME X Z\n", shown.ToString().Replace("\r", ""));
        Assert.Equal(BreakoutGame.currentlyInScreen.titleScreen, host.Game.currentlyIn);
    }

    [Fact]
    public void StartReadsTheSavedAimAndBrickVoices()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("aimNormal", 0);
        PlayerPrefs.SetInt("brickUnmuted", 0);
        // PlayerPrefs is cleared and the two zeros are saved before the host starts, so startup
        // reads them instead of writing its defaults.
        GameHost host = new GameHost(TextWriter.Null);
        host.Start();
        Assert.False(host.Game.aimNormal);
        Assert.False(host.Game.brickUnmuted);
    }

    [Fact]
    public void OptionsToggleAimAndBrickVoicesAndSetTheMusicVolume()
    {
        GameHost host = Start();
        Run(host, "tap ButtonOptions", "tap ButtonAimStyle", "tap ButtonBricksMute");
        Assert.Equal(0, PlayerPrefs.GetInt("aimNormal"));
        Assert.False(host.Game.aimNormal);
        Assert.Equal("AIM: INVERTED", GameHost.Find("ButtonAimStyle").GetComponent<UI_Button>().buttonTextMesh.text);
        Assert.Equal(0, PlayerPrefs.GetInt("brickUnmuted"));

        // Dragging the slider to (4, 4) sets a volume between 0.4 and 0.6, which is both saved as
        // MusicVolume and applied to the AudioManager source.
        Run(host, "drag MusicSliderArrows 4 4");
        float volume = PlayerPrefs.GetFloat("MusicVolume");
        Assert.InRange(volume, 0.4f, 0.6f);
        Assert.Equal(volume, AudioManager.SP.audio.volume);

        Run(host, "tap ButtonExit");
        Assert.Equal(BreakoutGame.currentlyInScreen.titleScreen, host.Game.currentlyIn);
    }

    [Fact]
    public void MuteButtonsRestoreTheOldVolumeOrHalf()
    {
        // A saved SoundVolume of 0 means sound starts muted and no oldSoundVolume has been stored.
        GameHost host = Start(before: h => PlayerPrefs.SetFloat("SoundVolume", 0f));
        Run(host, "tap ButtonOptions", "tap ButtonMusicMute");
        Assert.Equal(0f, AudioManager.SP.audio.volume);
        // The music was at 1 when muted, so 1 is kept and then restored on the second tap.
        Assert.Equal(1f, PlayerPrefs.GetFloat("oldMusicVolume"));
        Run(host, "tap ButtonMusicMute");
        Assert.Equal(1f, AudioManager.SP.masterMusicVolume);

        // muted before any old volume was kept: back at 0.5
        Run(host, "tap ButtonSoundMute");
        Assert.Equal(0.5f, AudioManager.SP.masterSoundVolume);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVolume"));
    }

    [Fact]
    public void ResetProgressionKeepsOnlyVolumesAndTheRatingAnswer()
    {
        GameHost host = Start(before: h =>
        {
            PlayerPrefs.SetFloat("MusicVolume", 0.3f);
            PlayerPrefs.SetInt("DontAskAgainForRating", 1);
            PlayerPrefsX.SetLong("TimeStamp", 1234);
            PlayerPrefs.SetInt("Set_2_unlocked", 1);
            PlayerPrefs.SetInt("LS_1_1", 3);
        });
        // The reset removes progression keys and also aimNormal, but keeps MusicVolume,
        // DontAskAgainForRating and TimeStamp as they were set before startup.
        Run(host, "tap ButtonOptions", "tap ButtonResetProgression", "tap ButtonConfirm");
        Assert.False(PlayerPrefs.HasKey("Set_2_unlocked"));
        Assert.False(PlayerPrefs.HasKey("LS_1_1"));
        Assert.False(PlayerPrefs.HasKey("aimNormal"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(1, PlayerPrefs.GetInt("DontAskAgainForRating"));
        Assert.Equal(1234, PlayerPrefsX.GetLong("TimeStamp", -1));
        Assert.NotNull(GameHost.Find("ButtonExit"));
        Assert.Equal(Vector3.zero, GameObject.Find("ProgressResetDone").transform.position);
    }

    [Fact]
    public void UnlockAllLevelsOpensTheSetsAndKeepsStars()
    {
        GameHost host = Start(before: h =>
        {
            PlayerPrefs.SetInt("LS_2_3", 3);
            PlayerPrefs.SetInt("LS_2_4", 4);
        });
        Run(host, "tap ButtonOptions", "tap ButtonUnlockAll", "tap ButtonConfirm");
        // Sets 1 to 4 are marked unlocked and 4-18 is opened at 0. A stored 3 survives while a
        // stored 4 is replaced by 0, and set 101 is not touched.
        for (int set = 1; set <= 4; set++) Assert.Equal(1, PlayerPrefs.GetInt("Set_" + set + "_unlocked"));
        Assert.Equal(0, PlayerPrefs.GetInt("LS_4_18"));
        Assert.Equal(3, PlayerPrefs.GetInt("LS_2_3"));
        Assert.Equal(0, PlayerPrefs.GetInt("LS_2_4"));
        Assert.False(PlayerPrefs.HasKey("Set_101_unlocked"));
    }

    [Fact]
    public void InfoLinksOpenOnPhonesAndAsPageScriptElsewhere()
    {
        GameHost host = Start();
        Run(host, "tap ButtonInfo", "tap ButtonEmail", "tap ButtonWebsite");
        // On Windows the email link goes through openedUrls, while the website link is sent
        // through externalEvals as a page script.
        Assert.Single(Application.openedUrls);
        Assert.StartsWith("mailto:support@studio.example?subject=", Application.openedUrls[0]);
        Assert.DoesNotContain("Android", Application.openedUrls[0]);
        Assert.Equal(new[] { "window.open('http://studio.example/','_blank')" }, Application.externalEvals);

        // The new host starts with empty recorded lists, so the Android link is the only URL
        // present.
        host = Start(RuntimePlatform.Android);
        Run(host, "tap ButtonInfo", "tap ButtonTwitter", "tap ButtonExit");
        Assert.Equal(new[] { "https://twitter.com/studio_handle" }, Application.openedUrls);
        Assert.Equal(BreakoutGame.currentlyInScreen.titleScreen, host.Game.currentlyIn);
    }

    [Fact]
    public void BackKeyStepsBackAndQuitsFromThePrompt()
    {
        GameHost host = Start(RuntimePlatform.Android);
        // On Android the menu key moves from the title to the menu. Escape then steps back to the
        // title, escape again opens the quit prompt, and a third escape sets host.Quit.
        Run(host, "key menu");
        Assert.Equal(BreakoutGame.currentlyInScreen.menuScreen, host.Game.currentlyIn);
        Run(host, "key escape");
        Assert.Equal(BreakoutGame.currentlyInScreen.titleScreen, host.Game.currentlyIn);
        Run(host, "key escape");
        Assert.Equal(BreakoutGame.currentlyInScreen.reallyQuitScreen, host.Game.currentlyIn);
        Assert.False(host.Quit);
        Run(host, "key escape");
        Assert.True(host.Quit);
    }

    [Fact]
    public void BackKeyIsIgnoredOnOtherPlatforms()
    {
        GameHost host = Start();
        // On Windows, escape leaves the game on the title screen.
        Run(host, "key escape");
        Assert.Equal(BreakoutGame.currentlyInScreen.titleScreen, host.Game.currentlyIn);
    }

    [Fact]
    public void OnlyTheFreeBuildShowsTheLinkToThePaidGame()
    {
        Start();
        Assert.Null(GameHost.Find("ButtonLinkToPaid"));

        // Set 2 is saved as unlocked before startup, yet in the free build set selection still
        // offers only set 1.
        GameHost host = Start(free: true, before: h => PlayerPrefs.SetInt("Set_2_unlocked", 1));
        Run(host, "tap ButtonLinkToPaid");
        Assert.Single(Application.openedUrls);
        Assert.StartsWith("itms-apps://", Application.openedUrls[0]);
        // a set marked for the paid build stays locked, though unlocked
        Run(host, "tap ButtonCampaign", "wait 1");
        Assert.NotNull(GameHost.Find("SetButton1"));
        Assert.Null(GameHost.Find("SetButton2"));
    }

    [Fact]
    public void TheFpsCounterShowsTheFrameRate()
    {
        Start();
        // GUI.labels collects the drawn labels, and the counter's text is the rate to one decimal
        // place followed by "fps".
        Assert.Contains("60.0 fps", GUI.labels.Values);
    }
}
