// Stand-in for Unity's global services (Time, Input, Cursor, Screen, QualitySettings, Application,
// PlayerPrefs, Debug). Members marked "stand-in's own" are the host's controls and records, for
// tests and the example; the rest are Unity's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float time => (float)Engine.time;
    }

    public enum KeyCode { None, Space, Escape }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        static void Set(string id, bool value)
        {
            if (held.Contains(id) == value) return;
            if (value) { held.Add(id); down.Add(id); } else { held.Remove(id); up.Add(id); }
        }
        static string Key(KeyCode k) => k.ToString().ToLowerInvariant();

        /// <summary>Stand-in's own: the user holds or lets go of a button, key or mouse button.</summary>
        public static void SetButton(string name, bool isHeld) => Set("button:" + name, isHeld);
        public static void SetKey(string name, bool isHeld) => Set("key:" + name, isHeld);
        public static void SetKey(KeyCode key, bool isHeld) => SetKey(Key(key), isHeld);
        public static void SetMouseButton(int button, bool isHeld) => Set("mouse:" + button, isHeld);
        /// <summary>Stand-in's own: the value GetAxis(name) returns from now on.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;

        /// <summary>
        /// Any name works here, whereas Unity throws for a button not set up in its Input Manager.
        /// </summary>
        public static bool GetButton(string name) => held.Contains("button:" + name);
        public static bool GetButtonDown(string name) => down.Contains("button:" + name);
        public static bool GetButtonUp(string name) => up.Contains("button:" + name);
        public static bool GetKey(string name) => held.Contains("key:" + name);
        public static bool GetKey(KeyCode key) => GetKey(Key(key));
        public static bool GetKeyDown(string name) => down.Contains("key:" + name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Key(key));
        public static bool GetKeyUp(string name) => up.Contains("key:" + name);
        public static bool GetMouseButton(int button) => held.Contains("mouse:" + button);
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse:" + button);
        public static bool GetMouseButtonUp(int button) => up.Contains("mouse:" + button);
        /// <summary>
        /// Unlike Unity, there is no smoothing by sensitivity or gravity and no error for an
        /// unknown axis. A set value is returned as is, else 1 while the button of that name is
        /// held, else 0, and never -1.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : GetButton(name) ? 1 : 0;

        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); axes.Clear(); EndFrame(); mousePosition = Vector3.zero; }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
        /// <summary>Stand-in's own: the texture last given to SetCursor.</summary>
        public static Texture2D texture;
        public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode) => texture = tex;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static bool fullScreen = true;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class QualitySettings
    {
        internal static int level;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class Application
    {
        /// <summary>Stand-in's own records: what OpenURL, Quit and CaptureScreenshot were asked for.</summary>
        public static string openedURL;
        public static bool quitCalled;
        public static List<(string filename, int superSize)> screenshots = new List<(string, int)>();

        /// <summary>Loads at the end of the frame (see Engine).</summary>
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
        public static string loadedLevelName => Engine.sceneName;
        public static void OpenURL(string url) => openedURL = url;
        public static void Quit() => quitCalled = true;
        public static void CaptureScreenshot(string filename, int superSize = 0) => screenshots.Add((filename, superSize));
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and Engine.Reset clears them, whereas Unity saves PlayerPrefs
        /// to disk across runs.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }
}
