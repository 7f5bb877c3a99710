// Stand-in for the Unity player host: steps frames, feeds input, and records what the game made the engine do.
// Also the engine statics the game reads: Input, KeyCode, Application, Screen, Debug, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Simulation
    {
        public static string AssetRoot = AppContext.BaseDirectory;
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> Sounds = new List<string>();
        public static readonly List<string> JavaCalls = new List<string>();
        public static bool Quitted { get; internal set; }

        // A clean player: no objects, time 0, no input, nothing recorded; saves reloaded from PlayerPrefs.FilePath.
        public static void Reset()
        {
            Scene.Clear(); Coroutines.Clear(); Prefabs.Clear(); Physics.Clear(); Time.Reset(); Input.Reset();
            Errors.Clear(); Sounds.Clear(); JavaCalls.Clear();
            LayerMask.names = null; RenderSettings.Reset(); AndroidJavaObject.Reset(); PlayerPrefs.Reload();
            Quitted = false;
        }

        public static void Step() { Step(1); }
        public static void Step(int frames)
        {
            for (int i = 0; i < frames && !Quitted; i++)
            {
                Time.Advance();
                AndroidJavaObject.Deliver();
                Scene.Frame();
                Input.EndFrame();
            }
        }
        public static void Run(float seconds) { Step(Mathf.Max(1, (int)Math.Round(seconds / Time.FixedStep))); }

        public static void PressKey(KeyCode key) { Input.down.Add(key); Input.held.Add(key); Input.released.Add(key); }
        // The mouse (touch) for the next frames: where it is and whether button 0 is held.
        public static void SetMouse(Vector2 position, bool held)
        {
            Input.mouse = new Vector3(position.x, position.y, 0);
            if (held && !Input.mouseHeld) Input.mouseDown = true;
            if (!held && Input.mouseHeld) Input.mouseUp = true;
            Input.mouseHeld = held;
        }
        // The billing stand-in answers the next purchase as paid; only a test calls this.
        public static void PayNextPurchase() { AndroidJavaObject.payNext = true; }
    }

    public enum KeyCode { Escape = 27, A = 97, D = 100, S = 115, W = 119 }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        internal static bool mouseHeld, mouseDown, mouseUp;
        internal static Vector3 mouse;
        internal static void Reset() { down.Clear(); held.Clear(); released.Clear(); mouseHeld = mouseDown = mouseUp = false; mouse = Vector3.zero; }
        internal static void EndFrame()
        {
            down.Clear(); mouseDown = mouseUp = false;
            foreach (var k in released) held.Remove(k);
            released.Clear();
        }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown; } }
        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only button 0 can ever report true here; Unity also reports buttons 1 and 2 (right and
        /// middle).
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// A settable field that defaults to WindowsEditor; in Unity platform is read-only and
        /// reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        static string m_DataPath;
        public static string dataPath { get { return m_DataPath ?? Simulation.AssetRoot; } set { m_DataPath = value; } }
        public static bool runInBackground;
        // Sends OnApplicationQuit, writes PlayerPrefs and ends the host's loop.
        public static void Quit()
        {
            Scene.Quit();
            PlayerPrefs.Save();
            Simulation.Quitted = true;
        }
        public static void CancelQuit() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 480 and settable; Unity's read-only width and height report the real
        /// screen or window.
        /// </summary>
        public static int width = 800, height = 480;
    }

    public static class Debug
    {
        /// <summary>
        /// Log and LogWarning discard the message and Break does nothing here, whereas Unity prints
        /// to the console and pauses the editor. LogError and LogException here only append to
        /// Simulation.Errors.
        /// </summary>
        public static void Log(object message) { }
        public static void LogWarning(object message) { }
        public static void LogError(object message) { Simulation.Errors.Add("" + message); }
        public static void LogException(Exception e) { Simulation.Errors.Add(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        public static void Break() { }
    }

    // Saved values, kept in a JSON file (FilePath) that is read on first use and written by Save or at quit.
    public static class PlayerPrefs
    {
        public static string FilePath = "PlayerPrefs.json";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return values;
            }
        }
        internal static void Reload() { values = null; }

        static string Get(string key, char kind)
        {
            string v;
            return Values.TryGetValue(key, out v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { var v = Get(key, 'i'); return v != null ? int.Parse(v) : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = "i:" + value; }
        public static void SetString(string key, string value) { Values[key] = "s:" + value; }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }
}
