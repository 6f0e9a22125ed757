/*
 * Runs the game without a device. Start registers the scene builders with Engine, loads the title
 * scene and steps frames until another level is loaded. Execute turns each typed command into
 * pointer or key events on Input, followed by Engine frames. After each handled command, Report
 * prints the current screen, the visible texts, the touchable objects and other game state. Report
 * keeps counters into the lists of checkpoints, scores, links, page scripts and errors, plus the
 * last prefs snapshot, so each call prints only what appeared since the previous one. Typed points
 * read BackgroundLogic and Camera.main, which the main scene provides.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays Unity's part for the game: registers the scenes it builds, loads the first one, runs the frames and feeds
/// the player's input, and tells after each command what a player would see.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Length of one simulated frame, passed to every single Engine.Frame call here; 60 of them
    /// make one second.
    /// </summary>
    public const float FrameTime = 1f / 60f;
    readonly TextWriter output;
    readonly RuntimePlatform platform;
    readonly bool freeVersion;
    /// <summary>
    /// Snapshot of PlayerPrefs.All from the last report; it starts empty, so the first report lists
    /// every saved key as changed.
    /// </summary>
    IDictionary<string, object> lastPrefs = new Dictionary<string, object>();
    /// <summary>
    /// Each counts the entries of its list already printed; Report prints from that index to the
    /// end and then moves it forward, so nothing shows twice.
    /// </summary>
    int urlsShown, evalsShown, errorsShown, checkpointsShown, scoresShown;
    /// <summary>
    /// Keeps "the game quit" to a single line across later reports where quitRequested is still
    /// true.
    /// </summary>
    bool quitShown;

    public GameHost(TextWriter output, RuntimePlatform platform = RuntimePlatform.WindowsPlayer, bool freeVersion = false)
    {
        this.output = output;
        this.platform = platform;
        this.freeVersion = freeVersion;
    }

    /// <summary>
    /// May be null; Report tests it before reading the game's fields.
    /// </summary>
    public BreakoutGame Game { get { return BreakoutGame.SP; } }

    /// <summary>Starts the game as the device would: the first scene, then the main scene it loads.</summary>
    public void Start()
    {
        Engine.Reset();
        // Checkpoints recorded before this start are skipped; only later ones reach the report.
        checkpointsShown = TestFlightSDK.checkpoints.Count;
        Application.platform = platform;
        Engine.RegisterScene("TitleScene", MainScene.BuildTitleScene);
        // The lambda reads freeVersion when the scene is built, so the main scene gets this host's
        // free or full setting.
        Engine.RegisterScene("*", () => MainScene.BuildMainScene(freeVersion));
        Engine.LoadScene("TitleScene");
        string shown = "";
        // At most 600 frames, ten simulated seconds, while the title scene stays loaded; each
        // distinct loading text is printed once, when it changes.
        for (int i = 0; i < 600 && Application.loadedLevelName == "TitleScene"; i++)
        {
            Engine.Frame(FrameTime);
            tk2dTextMesh loading = UnityEngine.Object.FindObjectOfType<tk2dTextMesh>();
            // in the frame the main scene loads, the text found is one of the main scene's
            if (Application.loadedLevelName == "TitleScene" && loading && loading.text != shown) output.WriteLine("loading: " + (shown = loading.text));
        }
        // One more simulated second on the main scene before the first report.
        Engine.Run(1f);
        Report();
    }

    public bool Quit { get { return Application.quitRequested; } }

    /// <summary>Runs one typed command; false when it is not understood.</summary>
    public bool Execute(string line)
    {
        // Splits on spaces and tabs, dropping empty entries; a blank line counts as understood and
        // prints nothing.
        string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string command = words[0].ToLowerInvariant();
        // Everything after the command word, with inner spacing kept, so a name with spaces
        // survives: "tap Button Play" gives "Button Play". Because the line is trimmed first,
        // words[0] starts at index 0.
        string rest = line.Trim().Substring(words[0].Length).Trim();
        KeyCode key = KeyCode.None;
        // By short-circuit, Key runs only for the three key commands. An unknown key prints the
        // usage and returns true, so it is not taken as an unknown command, and no report follows.
        if ((command == "key" || command == "hold" || command == "let") && (key = Key(rest)) == KeyCode.None)
        {
            output.WriteLine(command + " takes a key: " + command + " escape|menu|space");
            return true;
        }
        switch (command)
        {
            case "tap":
                // Press has already printed why nothing was touched; returning early skips the
                // report.
                if (!Press(rest)) return true;
                // One frame with the pointer down, then the release, one frame for it, and half a
                // second for the game to react.
                Engine.Frame(FrameTime);
                Input.PointerUp();
                Engine.Frame(FrameTime);
                Engine.Run(0.5f);
                break;
            case "press":
                if (!Press(rest)) return true;
                // The pointer stays down; move and release continue the gesture.
                Engine.Run(0.1f);
                break;
            case "move":
                Vector3? target = Where(rest);
                if (target == null) return true;
                MoveTo(target.Value);
                break;
            case "release":
                Input.PointerUp();
                Engine.Frame(FrameTime);
                Engine.Run(0.5f);
                break;
            case "drag":
                // drag NAME X Z: press on the object, move to the point of the play plane, release
                Vector3? to = words.Length < 4 ? null : Point(words[words.Length - 2] + " " + words[words.Length - 1]);
                if (to == null) { output.WriteLine("drag takes an object and a point: drag NAME X Z"); return true; }
                string name = string.Join(" ", words.Skip(1).Take(words.Length - 3));
                if (!Press(name)) return true;
                Engine.Run(0.1f);
                MoveTo(to.Value);
                Input.PointerUp();
                Engine.Frame(FrameTime);
                Engine.Run(0.5f);
                break;
            case "key":
                Input.KeyTap(key);
                Engine.Frame(FrameTime);
                Engine.Run(0.5f);
                break;
            // Hold and let step one frame without the extra run, so the report shows the state
            // right after the key change.
            case "hold":
                Input.KeyDown(key);
                Engine.Frame(FrameTime);
                break;
            case "let":
                Input.KeyUp(key);
                Engine.Frame(FrameTime);
                break;
            case "wait":
                float seconds;
                // Invariant culture, so "2.5" parses the same under any system locale.
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) { output.WriteLine("wait takes seconds: wait 2"); return true; }
                Engine.Run(seconds);
                break;
            case "show":
                // Only reports.
                break;
            default:
                // Unknown command: false, and no report.
                return false;
        }
        Report();
        return true;
    }

    static KeyCode Key(string name)
    {
        // Names Input knows come first; otherwise a case-insensitive KeyCode name, or a number, is
        // tried. A failed parse leaves KeyCode.None, which the caller turns into the usage line.
        KeyCode key = Input.KeyFromName(name);
        if (key == KeyCode.None) Enum.TryParse(name, true, out key);
        return key;
    }

    /// <summary>A point "X Z" of the play plane, where the finger's ray meets the background the game reads touches from.</summary>
    static Vector3? Point(string what)
    {
        // Needs exactly two parts split on single spaces: "3 -5" gives x 3 and z -5 at the height
        // of BackgroundLogic, while "3", or "3  -5" with two spaces, gives null.
        string[] parts = what.Split(' ');
        float x, z;
        if (parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
        {
            return new Vector3(x, GameObject.Find("BackgroundLogic").transform.position.y, z);
        }
        return null;
    }

    /// <summary>An object by name (one that can be touched), or a point "X Z" of the play plane.</summary>
    Vector3? Where(string what)
    {
        // A parsable point wins over an object of the same name.
        Vector3? point = Point(what);
        if (point != null) return point;
        Collider target = Find(what);
        if (target == null)
        {
            output.WriteLine("nothing to touch called " + what);
            return null;
        }
        // The finger goes to the collider's bounds centre, not to the transform position.
        return target.bounds.center;
    }

    /// <summary>The active object on screen of that name (or a clone of it) with an enabled collider, nearest the camera.</summary>
    public static Collider Find(string name)
    {
        // Keeps enabled, on-screen colliders named exactly so or as a clone, and puts the highest
        // y first, since the cameras built in MainScene look straight down from y 40. Returns null
        // when none match.
        return UnityEngine.Object.FindObjectsOfType<Collider>()
            .Where(c => (c.name == name || c.name == name + "(Clone)") && c.enabled && OnScreen(c))
            .OrderByDescending(c => c.bounds.center.y)
            .FirstOrDefault();
    }

    /// <summary>
    /// The conversion to Vector2 drops the depth, keeping pixel x and y.
    /// </summary>
    static Vector2 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    bool Press(string what)
    {
        Vector3? at = Where(what);
        if (at == null) return false;
        // The press gets its own frame, so the game sees it before any move or release.
        Input.PointerDown(Screen(at.Value));
        Engine.Frame(FrameTime);
        return true;
    }

    void MoveTo(Vector3 world)
    {
        Vector2 from = Input.mousePosition, to = Screen(world);
        // Twenty equal steps, one frame each, from the current pointer position: going from (100,
        // 100) to (300, 100), step 5 lands at (150, 100). Then 0.2 seconds let the game settle.
        for (int i = 1; i <= 20; i++)
        {
            Input.PointerMove(from + (to - from) * (i / 20f));
            Engine.Frame(FrameTime);
        }
        Engine.Run(0.2f);
    }

    /// <summary>The tags of the level's objects that BreakoutGame lets a finger touch.</summary>
    static readonly string[] LevelTags = { "Pickup", "Movable", "MoveRotatable", "Dragable", "forcefield", "PowerupHolder", "BlackHole", "BlackHoleToggler", "ElectricityToggler", "Rotate Toggle", "SlipStreamToggle" };

    static bool OnScreen(Component c)
    {
        // Viewport coordinates with a 5% margin on each side, so a centre at x 1.03 counts and one
        // at 1.06 does not. z > 0 keeps only objects in front of the camera. Only the transform
        // position is tested, not the bounds.
        Vector3 v = Camera.main.WorldToViewportPoint(c.transform.position);
        return v.x >= -0.05f && v.x <= 1.05f && v.y >= -0.05f && v.y <= 1.05f && v.z > 0f;
    }

    /// <summary>What a player would see and what the game kept, since the last report.</summary>
    public void Report()
    {
        BreakoutGame game = Game;
        if (game)
        {
            string line = "screen: " + game.currentlyIn + " | state: " + game.gameState + " | score: " + game.score;
            // Rewind is shown only while playing or paused, as a percent: a rewindPoint of 0.37
            // prints 37%.
            if (game.rewindAllowed && (game.currentlyIn == BreakoutGame.currentlyInScreen.playingLevel || game.currentlyIn == BreakoutGame.currentlyInScreen.playingPaused)) line += " | rewind left: " + Mathf.RoundToInt(game.rewindPoint * 100) + "%";
            if (AudioManager.SP && AudioManager.SP.audio.isPlaying) line += " | music: " + AudioManager.SP.audio.clip.name + " at " + Format(AudioManager.SP.audio.volume);
            output.WriteLine(line);
        }
        // Visible texts are non-empty, have alpha above 0.05, an enabled renderer and an on-screen
        // position. Equal texts merge, so three "LOCKED" become "LOCKED (x3)".
        List<string> texts = UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>()
            .Where(t => t.shownText != "" && t.shownColor.a > 0.05f && t.renderer != null && t.renderer.enabled && OnScreen(t))
            .GroupBy(t => t.shownText).Select(g => g.Count() > 1 ? g.Key + " (x" + g.Count() + ")" : g.Key).ToList();
        if (texts.Count > 0) output.WriteLine("texts: " + string.Join(" | ", texts));
        // "(Clone)" is stripped and repeats are dropped, so each printed name is one Find accepts.
        List<string> buttons = UnityEngine.Object.FindObjectsOfType<Collider>()
            .Where(c => c.enabled && (c.CompareTag("UI_Button") || c.CompareTag("Set_Button") || c.CompareTag("Level Button") || c.CompareTag("Rate Button")) && OnScreen(c))
            .Select(c => c.name.Replace("(Clone)", "")).Distinct().ToList();
        if (buttons.Count > 0) output.WriteLine("buttons: " + string.Join(" ", buttons));
        List<string> touchable = UnityEngine.Object.FindObjectsOfType<Collider>()
            .Where(c => c.enabled && LevelTags.Contains(c.tag) && OnScreen(c))
            .Select(c => c.name.Replace("(Clone)", "")).Distinct().ToList();
        if (touchable.Count > 0) output.WriteLine("touchable: " + string.Join(" ", touchable));
        if (game && game.ballObject) output.WriteLine("ball at: " + Format(game.ballObject.transform.position.x) + " " + Format(game.ballObject.transform.position.z));
        if (game && game.puzzles)
        {
            // Destroyed trail objects compare as null in Unity and are filtered out before
            // counting; the opacity is read from the first remaining last-path trail.
            List<GameObject> best = game.puzzles.pathTrailInstances.Where(p => p).ToList(), last = game.puzzles.lastPathTrailInstances.Where(p => p).ToList();
            if (best.Count > 0) output.WriteLine("best path: " + best.Count + " trails");
            if (last.Count > 0) output.WriteLine("last path: " + last.Count + " trails at opacity " + Format(last[0].renderer.material.color.a));
        }
        // A portal counts as open while its collider is enabled.
        List<string> portals = UnityEngine.Object.FindObjectsOfType<PortalAB>().Where(p => p.collider.enabled && OnScreen(p)).Select(p => p.name).ToList();
        if (portals.Count > 0) output.WriteLine("portals open: " + string.Join(" ", portals));
        // Crosses are instances of game.cross, named with "(Clone)"; the line names the object
        // each one is parented to. Without a game, none match.
        List<string> crosses = UnityEngine.Object.FindObjectsOfType<tk2dSprite>().Where(c => game && c.name == game.cross.name + "(Clone)" && c.transform.parent).Select(c => c.transform.parent.name).ToList();
        if (crosses.Count > 0) output.WriteLine("cross on: " + string.Join(" ", crosses));
        // The direction comes from each slipstream start's forward axis, mapped by Facing.
        List<string> streams = UnityEngine.Object.FindObjectsOfType<SlipStreamStart>().Where(OnScreen).Select(c => c.name + " " + Facing(c.transform.forward)).ToList();
        if (streams.Count > 0) output.WriteLine("slipstreams facing: " + string.Join(" | ", streams));
        LevelLost lost = UnityEngine.Object.FindObjectOfType<LevelLost>();
        if (lost) output.WriteLine("lost screen art: " + lost.deathArt.renderer.sharedMaterial.name);
        if (GUI.labels.Count > 0) output.WriteLine("gui: " + string.Join(" | ", GUI.labels.Values));

        IDictionary<string, object> prefs = PlayerPrefs.All;
        List<string> changed = new List<string>();
        foreach (var pair in prefs)
        {
            object old;
            // A key is listed when it is new or when its value no longer Equals the old one; keys
            // missing from the new snapshot are listed as deleted.
            if (!lastPrefs.TryGetValue(pair.Key, out old) || !old.Equals(pair.Value)) changed.Add(pair.Key + "=" + Format(pair.Value));
        }
        foreach (string key in lastPrefs.Keys) if (!prefs.ContainsKey(key)) changed.Add(key + " deleted");
        if (changed.Count > 0) output.WriteLine("saved: " + string.Join(" ", changed));
        // The new snapshot replaces the old, so the next report shows only later changes.
        lastPrefs = prefs;

        for (; checkpointsShown < TestFlightSDK.checkpoints.Count; checkpointsShown++) output.WriteLine("checkpoint: " + TestFlightSDK.checkpoints[checkpointsShown]);
        for (; scoresShown < Social.reportedScores.Count; scoresShown++) output.WriteLine("leaderboard: " + Social.reportedScores[scoresShown]);
        for (; urlsShown < Application.openedUrls.Count; urlsShown++) output.WriteLine("opened link: " + Application.openedUrls[urlsShown]);
        for (; evalsShown < Application.externalEvals.Count; evalsShown++) output.WriteLine("page script: " + Application.externalEvals[evalsShown]);
        // Only errors after errorsShown, grouped by message and throwing method: the same failure
        // five times in one command prints once with "(5 times)".
        foreach (var error in Engine.errors.Skip(errorsShown).GroupBy(e => e.Message + " at " + e.TargetSite))
        {
            output.WriteLine("error: " + error.Key + (error.Count() > 1 ? " (" + error.Count() + " times)" : ""));
        }
        errorsShown = Engine.errors.Count;
        if (Application.quitRequested && !quitShown)
        {
            quitShown = true;
            output.WriteLine("the game quit");
        }
    }

    /// <summary>Up, down, left or right the screen, whichever the direction is nearest.</summary>
    static string Facing(Vector3 direction)
    {
        // The larger of x and z wins, and a tie goes to z, so (0.7, 0, -0.7) is "down". With the
        // camera looking down, +z is up the screen and +x is right.
        if (Mathf.Abs(direction.x) > Mathf.Abs(direction.z)) return direction.x > 0 ? "right" : "left";
        return direction.z > 0 ? "up" : "down";
    }

    static string Format(object value)
    {
        // Floats get at most two decimals in invariant culture: 2f prints "2" and 0.456f prints
        // "0.46". Anything else uses its own ToString.
        return value is float ? ((float)value).ToString("0.##", CultureInfo.InvariantCulture) : value.ToString();
    }
}
