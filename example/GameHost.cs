// The host's part (Unity on Android): creates the scene's root GameMain, runs frames and turns player
// commands into input; Describe prints what the player would see and what the stand-ins recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;

public class GameHost
{
    /// <summary>
    /// These are the asset names handed to GameMain, in this order. When loading from bundles, each
    /// one becomes an entry assets/NAME.unity3d, built from Assets/BuildAssets/NAME.prefab.
    /// </summary>
    public static readonly string[] Managers = { "DataManager", "GUIManager", "GameManager", "SoundManager", "RechargeManager", "SpawnManager", "EndlessManager", "StageManager" };
    public GameMain Main;
    /// <summary>
    /// These are the counts of Simulation.Sounds, JavaCalls and Errors that Describe has already
    /// printed. Each Describe call therefore prints only the entries recorded since the previous
    /// call.
    /// </summary>
    int sounds, calls, errors;

    // Starts the game as the Android player does and runs frames until the loading bar is gone.
    public void Boot(bool fromBundles = false, string prefsFile = "PlayerPrefs.json", int maxFrames = 1000)
    {
        // Set before GameMain is created below, so the game's prefs are read from and written to
        // prefsFile.
        PlayerPrefs.FilePath = prefsFile;
        Simulation.Reset();
        Application.platform = RuntimePlatform.Android;
        var go = new GameObject("GameMain");
        Main = go.AddComponent<GameMain>();
        Main.assetNames = Managers.ToList();
        Main.isSDK = true;
        Main.LoadingTex = new Texture2D(Screen.width, Screen.height);
        Main.BarBackground = new Texture2D(400, 20);
        Main.BarForeground = new Texture2D(400, 20);
        if (fromBundles)
        {
            // The process id keeps concurrent runs from sharing one archive. A file left over
            // under the same name is deleted first, because ZipArchiveMode.Create fails when the
            // file already exists.
            string apk = Path.Combine(Path.GetTempPath(), "game-" + Environment.ProcessId + ".apk");
            File.Delete(apk);
            using (var zip = ZipFile.Open(apk, ZipArchiveMode.Create))
                foreach (var name in Managers)
                    zip.CreateEntryFromFile(Path.Combine(Simulation.AssetRoot, "Assets/BuildAssets", name + ".prefab"), "assets/" + name + ".unity3d");
            // On Android, dataPath is the apk itself, so pointing it at this archive lets the game
            // find its bundles inside it.
            Application.dataPath = apk;
            Main.isAssetBundle = true;
        }
        // Stops after maxFrames even if no view ever shows, so a boot that stalls returns with
        // Loading still true.
        for (int i = 0; i < maxFrames && Loading; i++) Simulation.Step();
    }

    /// <summary>
    /// Stays true until GUIManager has an instance and at least one view under UI Root/Camera is
    /// fully shown.
    /// </summary>
    public bool Loading { get { return GUIManager.instance == null || ShownViews().Count == 0; } }

    // One player command: tap PATH, key K, swipe DX DY, touch X Y, wait SECONDS, quit.
    public void Run(string line)
    {
        // Null separators split on any run of whitespace. For example, "swipe  100 -50" gives
        // [swipe, 100, -50].
        var a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        // Missing arguments (IndexOutOfRange), unparsable numbers (Format) and unknown key names
        // (Argument, from Enum.Parse) print the help line instead of ending the session. Other
        // exceptions propagate.
        try { Command(a); }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { Command(new[] { "help" }); }
    }

    void Command(string[] a)
    {
        // The swipe's start point. On an 800x480 screen it is (400, 240).
        var center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        switch (a[0])
        {
            case "tap":
                // All remaining words are rejoined, so a path may contain spaces.
                var target = Find(string.Join(" ", a.Skip(1)));
                if (target == null) { Console.WriteLine("no shown button " + string.Join(" ", a.Skip(1))); return; }
                UICamera.Tap(target);
                // One frame lets the game react to the tap before Describe runs.
                Simulation.Step();
                break;
            case "key":
                Simulation.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                Simulation.Step();
                break;
            case "swipe":
                // The swipe presses at the centre, drags to centre + (DX, DY) and releases there,
                // one frame each. For example, "swipe 100 0" on 800x480 ends at (500, 240).
                var to = center + new Vector2(F(a[1]), F(a[2]));
                Simulation.SetMouse(center, true); Simulation.Step();
                Simulation.SetMouse(to, true); Simulation.Step();
                Simulation.SetMouse(to, false); Simulation.Step();
                break;
            case "touch":
                // X and Y are absolute screen coordinates. Press and release fall in consecutive
                // frames.
                var p = new Vector2(F(a[1]), F(a[2]));
                Simulation.SetMouse(p, true); Simulation.Step();
                Simulation.SetMouse(p, false); Simulation.Step();
                break;
            case "wait":
                Simulation.Run(F(a[1]));
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: tap PATH | key A|D|W|S|Escape | swipe DX DY | touch X Y | wait SECONDS | quit");
                break;
        }
    }
    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

    // Shown views (panel alpha 1), topmost first.
    public List<GameObject> ShownViews()
    {
        // Views are the direct children of UI Root/Camera. Without that camera there are none,
        // which keeps Loading true.
        var cam = GameObject.Find("UI Root/Camera");
        if (cam == null) return new List<GameObject>();
        return cam.transform.Cast<Transform>().Select(t => t.gameObject)
            .Where(g => g.activeInHierarchy && g.GetComponent<UIPanel>() != null && g.GetComponent<UIPanel>().alpha == 1f)
            .OrderByDescending(g => g.GetComponent<UIPanel>().depth).ToList();
    }

    // The active object of a shown view whose path ends with PATH.
    public GameObject Find(string path)
    {
        // Views are searched topmost first, so the first match wins. The leading "/" makes "Ok"
        // match ".../Ok" but not ".../BtnOk".
        foreach (var view in ShownViews())
            foreach (var t in view.GetComponentsInChildren<Transform>())
                if (("/" + PathOf(t)).EndsWith("/" + path)) return t.gameObject;
        return null;
    }
    /// <summary>
    /// The path is taken relative to the nearest ancestor named Camera. For example, Ok under
    /// Panel/Buttons gives "Panel/Buttons/Ok".
    /// </summary>
    static string PathOf(Transform t) { return t.parent == null || t.parent.name == "Camera" ? t.name : PathOf(t.parent) + "/" + t.name; }

    public string Describe()
    {
        var sb = new StringBuilder();
        foreach (var view in ShownViews())
        {
            sb.Append("[" + view.name + "]");
            // Labels with empty text are skipped. Newlines become spaces, so each view stays on
            // one output line.
            foreach (var l in view.GetComponentsInChildren<UILabel>().Where(l => l.text != ""))
                sb.Append(" " + l.name + "=" + l.text.Replace("\n", " "));
            // Each sprite name appears once per view, however many sprites use it.
            var sprites = view.GetComponentsInChildren<UISprite>().Where(s => s.spriteName != "").Select(s => s.spriteName).Distinct();
            if (sprites.Any()) sb.Append(" | sprites: " + string.Join(", ", sprites));
            sb.AppendLine();
        }
        foreach (var s in Simulation.Sounds.Skip(sounds)) sb.AppendLine("sound: " + s);
        foreach (var s in Simulation.JavaCalls.Skip(calls)) sb.AppendLine("java: " + s);
        foreach (var s in Simulation.Errors.Skip(errors)) sb.AppendLine("error: " + s);
        // Marks everything recorded so far as printed, so the next call starts after these
        // entries.
        sounds = Simulation.Sounds.Count; calls = Simulation.JavaCalls.Count; errors = Simulation.Errors.Count;
        return sb.ToString();
    }
}
