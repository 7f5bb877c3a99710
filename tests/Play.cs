// Test helper: boots the game as the start program does (GameMain root, the real Assets/, isSDK on, a fresh
// save file) and plays it by the start program's commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    public readonly GameHost Host = new GameHost();
    public readonly string Prefs;

    // save: PlayerPrefs written before the game starts, e.g. p => p("PassGuide", 1).
    public Play(Action<Action<string, object>> save = null, bool bundles = false, string prefs = null, int seed = 1, int frames = 1000)
    {
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        if (prefs == null) File.Delete(Prefs);
        Boot(save, bundles, seed, frames);
    }

    void Boot(Action<Action<string, object>> save, bool bundles, int seed, int frames = 1000)
    {
        ResetStatics();
        PlayerPrefs.FilePath = Prefs;
        Simulation.Reset();
        if (save != null)
        {
            save((k, v) => { if (v is int) PlayerPrefs.SetInt(k, (int)v); else PlayerPrefs.SetString(k, "" + v); });
            PlayerPrefs.Save();
        }
        UnityEngine.Random.InitState(seed);
        Host.Boot(bundles, Prefs, frames);
        if (frames == 1000) Assert.False(Host.Loading, "the game did not finish loading: " + string.Join("\n", Simulation.Errors));
    }

    // Quits (the game saves) and starts again on the same save.
    public void Restart()
    {
        Host.Run("quit");
        Boot(null, false, 2);
    }

    // Runs the start program's commands, one per line; returns what it prints after the last one.
    public string Do(string commands)
    {
        foreach (var line in commands.Split('\n', ';')) Host.Run(line);
        return Host.Describe();
    }

    public bool Shown(string view) { return Host.ShownViews().Any(v => v.name == view); }
    public string Label(string path)
    {
        var go = Host.Find(path);
        Assert.True(go != null, path + " is not shown");
        return go.GetComponent<UILabel>().text;
    }
    public string Sprite(string path) { return Host.Find(path).GetComponent<UISprite>().spriteName; }
    public bool Active(string path) { return Host.Find(path) != null; }
    public int Money(MoneyTypes type) { return DataManager.instance.GetMoney(type); }
    public string Saved(string key) { return PlayerPrefs.GetString(key); }

    // The game keeps its state in statics; a new boot in the same process starts them afresh.
    static void ResetStatics()
    {
        foreach (var asm in new[] { typeof(GameMain).Assembly, typeof(UICamera).Assembly })
            foreach (var t in asm.GetTypes())
            {
                if (t.Namespace == "UnityEngine" || t.ContainsGenericParameters || t.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute))) continue;
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (t.TypeInitializer == null) continue;
                // A reflection Invoke of a type initializer does not run it again; a direct call does.
                var rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
                var il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                ((Action)rerun.CreateDelegate(typeof(Action)))();
            }
    }
}
