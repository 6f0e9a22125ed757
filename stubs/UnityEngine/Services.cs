// Stand-in for Unity's static services (Time, Input, Application, PlayerPrefs, Debug, Screen, SystemInfo, GUI):
// not Unity's code. The host program sets the input, the platform and the screen; the rest answers the game's
// scripts as Unity would: PlayerPrefs in memory, links, page scripts and quits kept for the host to print.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Time
    {
        static float timeScaleValue = 1f;
        internal static float unscaled;
        static bool inFixed;
        static float frameDelta, smoothDelta = 1f / 60f;
        public static float time { get; private set; }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
        public static float smoothDeltaTime { get { return smoothDelta; } }
        public static float fixedDeltaTime = 0.02f;
        public static float fixedTime { get; private set; }
        /// <summary>
        /// Adds up the frame times the host passes to BeginFrame instead of reading a real clock as
        /// Unity does, so it stands still between frames.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaled; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return timeScaleValue; } set { timeScaleValue = Math.Max(0f, value); } }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaled += dt;
            frameDelta = dt * timeScaleValue;
            smoothDelta += (frameDelta - smoothDelta) * 0.2f;
            time += frameDelta;
        }
        internal static void BeginFixed() { inFixed = true; fixedTime += fixedDeltaTime; }
        internal static void EndFixed() { inFixed = false; }
        internal static void Reset()
        {
            timeScaleValue = 1f; unscaled = 0f; inFixed = false; frameDelta = 0f; time = 0f; fixedTime = 0f;
            frameCount = 0; smoothDelta = 1f / 60f; fixedDeltaTime = 0.02f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public partial struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323 }

    /// <summary>
    /// Input as the host sets it each frame. One pointer plays the finger and the mouse: the mouse (and "Fire1")
    /// everywhere, as Unity also turns a touch into mouse input; touches only on phone platforms.
    /// </summary>
    public static partial class Input
    {
        static bool pointerDown, pointerPressed, pointerReleased;
        static Vector3 pointer, lastPointer;
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releaseNext = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return pointer; } }
        static bool TouchPlatform
        {
            get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
        }
        public static int touchCount { get { return TouchPlatform && (pointerDown || pointerReleased) ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentOutOfRangeException("index");
            TouchPhase phase = pointerPressed ? TouchPhase.Began : pointerReleased ? TouchPhase.Ended
                : pointer != lastPointer ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { position = pointer, phase = phase };
        }
        /// <summary>
        /// Only "Fire1" answers, and only from the pointer; any other name gives false, where Unity
        /// throws for a button not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string name) { return name == "Fire1" && pointerPressed; }
        public static bool GetButtonUp(string name) { return name == "Fire1" && pointerReleased; }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
        public static bool GetKeyDown(string key) { return GetKeyDown(KeyFromName(key)); }
        public static bool GetKeyUp(string key) { return GetKeyUp(KeyFromName(key)); }

        public static KeyCode KeyFromName(string key)
        {
            // A name not listed gives KeyCode.None, so GetKeyDown and GetKeyUp with that name
            // return false, where Unity throws for an unknown key name.
            switch (key.ToLowerInvariant())
            {
                case "space": return KeyCode.Space;
                case "escape": case "esc": case "back": return KeyCode.Escape;
                case "menu": return KeyCode.Menu;
                case "return": case "enter": return KeyCode.Return;
                default: return KeyCode.None;
            }
        }

        // ---- set by the host (not Unity API) ----
        public static void PointerDown(Vector2 screenPosition)
        {
            pointer = lastPointer = screenPosition;
            pointerDown = pointerPressed = true;
        }
        public static void PointerMove(Vector2 screenPosition) { pointer = screenPosition; }
        public static void PointerUp() { pointerDown = false; pointerReleased = true; }
        public static void KeyDown(KeyCode key) { pressed.Add(key); }
        public static void KeyUp(KeyCode key) { released.Add(key); }
        /// <summary>Pressed this frame, released the next.</summary>
        public static void KeyTap(KeyCode key) { KeyDown(key); releaseNext.Add(key); }

        internal static void EndFrame()
        {
            pointerPressed = pointerReleased = false;
            lastPointer = pointer;
            pressed.Clear();
            released.Clear();
            foreach (KeyCode k in releaseNext) { released.Add(k); }
            releaseNext.Clear();
        }
        internal static void Reset()
        {
            pointerDown = pointerPressed = pointerReleased = false;
            pointer = lastPointer = Vector3.zero;
            pressed.Clear(); released.Clear(); releaseNext.Clear();
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public static partial class Application
    {
        internal static string loadedLevelNameValue = "";
        /// <summary>The host sets it, as the device the game runs on would.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;
        public static string loadedLevelName { get { return loadedLevelNameValue; } }
        /// <summary>What the game asked of the device, for the host to print: links, page scripts, quits.</summary>
        public static readonly List<string> openedUrls = new List<string>();
        public static readonly List<string> externalEvals = new List<string>();
        public static bool quitRequested;

        public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadAsync(name, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.LoadAsync(name, true); }
        public static float GetStreamProgressForLevel(string name) { return Engine.HasScene(name) ? 1f : 0f; }
        public static void OpenURL(string url) { openedUrls.Add(url); }
        public static void ExternalEval(string script) { externalEvals.Add(script); }
        public static void Quit() { quitRequested = true; }
        internal static void Reset()
        {
            loadedLevelNameValue = "";
            openedUrls.Clear();
            externalEvals.Clear();
            Social.reportedScores.Clear();
            quitRequested = false;
        }
    }

    /// <summary>Kept in memory for the run; the host may read them all.</summary>
    public static partial class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        public static IDictionary<string, object> All { get { return new SortedDictionary<string, object>(values, StringComparer.Ordinal); } }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
    }

    public static partial class Debug
    {
        public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogError(object message) { Log("Error: " + message); }
        public static void LogException(Exception e)
        {
            Engine.errors.Add(e);
            Engine.Write("Exception: " + e);
        }
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static partial class Engine
    {
        internal static void Write(string line)
        {
            if (onLog != null) onLog(line);
        }
    }

    /// <summary>Unity's social platform (leaderboards). Nothing is sent anywhere: the scores are kept for the host to print.</summary>
    public static partial class Social
    {
        public static readonly List<string> reportedScores = new List<string>();
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            reportedScores.Add(board + ": " + score);
            // The callback always gets false, the answer Unity gives when a score report fails.
            if (callback != null) callback(false);
        }
    }

    public static partial class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }

    public static partial class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public partial class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public partial class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Labels drawn this frame are kept for the host to show.</summary>
    public static partial class GUI
    {
        public static readonly Dictionary<Rect, string> labels = new Dictionary<Rect, string>();
        public static void Label(Rect position, string text, GUIStyle style) { labels[position] = text; }
    }
}
