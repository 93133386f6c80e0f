// Stand-in for Unity's static services (Time, Input, Screen, Application, PlayerPrefs, Resources,
// Debug, Gizmos, Handheld, WWW): in memory, fed by Host, with Unity's defaults.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; } = Host.FrameTime;
        internal static double elapsed;
        public static float time { get { return (float)elapsed; } }
        public static float timeScale { get; set; } = 1f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, J = 106 }

    /// <summary>Holds what the host set for the frame.</summary>
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();
        static readonly List<Touch> frameTouches = new List<Touch>();
        static readonly HashSet<string> frameButtons = new HashSet<string>();
        static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();

        /// <summary>Moves what the host pressed into this frame and clears last frame's.</summary>
        internal static void NextFrame()
        {
            frameTouches.Clear();
            frameTouches.AddRange(touches);
            touches.Clear();
            frameButtons.Clear();
            frameButtons.UnionWith(buttonsDown);
            buttonsDown.Clear();
            frameKeys.Clear();
            frameKeys.UnionWith(keysDown);
            keysDown.Clear();
        }

        internal static void Clear()
        {
            touches.Clear();
            buttonsDown.Clear();
            keysDown.Clear();
            NextFrame();
        }

        /// <summary>
        /// An axis name the host never set reads as 0 here, and GetButtonDown gives false for an
        /// unknown name; Unity throws an ArgumentException for axes and buttons not set up in its
        /// Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static bool GetButtonDown(string buttonName) { return frameButtons.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key); }
        public static int touchCount { get { return frameTouches.Count; } }
        public static Touch GetTouch(int index) { return frameTouches[index]; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get { return Host.screenWidth; } }
        public static int height { get { return Host.screenHeight; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get { return Host.internetReachability; } }
    }

    /// <summary>In memory; a missing key reads as 0 or "".</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static int GetInt(string key) { object v; return prefs.TryGetValue(key, out v) && v is int i ? i : 0; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static string GetString(string key) { object v; return prefs.TryGetValue(key, out v) && v is string s ? s : ""; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.txt beside the game assembly; null when absent.</summary>
        public static Object Load(string path)
        {
            string folder = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetName().Name == "Assembly-CSharp").Select(a => Path.GetDirectoryName(a.Location))
                .FirstOrDefault() ?? AppContext.BaseDirectory;
            string file = Path.Combine(folder, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Host.log.Add(line);
            if (Host.echo) Console.WriteLine(line);
        }
    }

    /// <summary>Draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        /// <summary>Logs the movie's path and returns, as a movie that has finished.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Movie: " + path);
            return true;
        }
    }

    /// <summary>A request answers from the host's network: an error only when it is not reachable.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url) { }

        public void Dispose() { }

        public string error { get { return Host.internetReachability == NetworkReachability.NotReachable ? "Cannot resolve destination host" : null; } }
    }
}
