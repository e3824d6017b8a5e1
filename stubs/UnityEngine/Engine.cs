// Stand-in for the Unity engine (not Unity's code): Time, PlayerPrefs, Debug, Application, Screen, LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static double clock, fixedClock, realtime;
        static bool inFixedStep;
        static float frameDelta;

        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;

        public static float time { get { return (float)(inFixedStep ? fixedClock : clock); } }
        public static float fixedTime { get { return (float)fixedClock; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta * timeScale; } }
        public static float unscaledDeltaTime { get { return frameDelta; } }
        public static float realtimeSinceStartup { get { return (float)realtime; } }
        /// <summary>
        /// Here this is just Time.time and does not restart when a scene loads, unlike Unity's.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }

        internal static void ResetClock()
        {
            clock = fixedClock = realtime = 0;
            frameDelta = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            inFixedStep = false;
        }

        static double target;

        internal static void BeginFrame(float seconds)
        {
            frameCount++;
            frameDelta = seconds;
            realtime += seconds;
            target = clock + seconds * timeScale;
        }

        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || fixedClock + fixedDeltaTime > target + 1e-7) return false;
            fixedClock += fixedDeltaTime;
            inFixedStep = true;
            return true;
        }

        internal static void EndFixedSteps()
        {
            inFixedStep = false;
            clock = target;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Save does nothing here and values live only in memory, while Unity writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        /// <summary>Whether Debug.Log lines are printed (warnings and errors always are).</summary>
        public static bool printLogs = true;

        public static void Log(object message) { if (printLogs) Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
        public static void LogException(Exception exception) { Host.Report(exception, "LogException"); }
        /// <summary>
        /// Both draw nothing here; Unity draws them in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Application
    {
        /// <summary>The browser stand-in: every address the game opened, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        public static bool quitRequested { get; private set; }
        public static string bundleIdentifier = "com.example.saeghe";

        /// <summary>
        /// Quit only sets quitRequested here and nothing stops, while a Unity player closes.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Console.WriteLine("[Browser] " + url);
        }

        internal static void ResetRecords()
        {
            OpenedURLs.Clear();
            quitRequested = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Writable fields here; Unity's Screen.width and Screen.height are read-only.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static readonly string[] names = new string[32];

        public int value;

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
        public static string LayerToName(int layer) { return names[layer] ?? ""; }

        /// <summary>The host names a layer, as the project's tag manager settings do.</summary>
        public static void SetLayerName(int layer, string layerName) { names[layer] = layerName; }

        internal static void ResetNames()
        {
            Array.Clear(names, 0, names.Length);
            builtIn.CopyTo(names, 0);
        }

        static LayerMask() { ResetNames(); }
    }
}
