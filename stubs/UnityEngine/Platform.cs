// Stand-in for Unity's immediate GUI, WWW/AssetBundle loading and the Android Java bridge (activity and billing).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum EventType { Repaint = 7 }
    public enum FocusType { Native = 0 }

    public class Event
    {
        public EventType type = EventType.Repaint;
        public static Event current { get; internal set; }
        public EventType GetTypeForControl(int controlID) { return type; }
    }

    public static class GUIUtility
    {
        internal static int nextId;
        public static int GetControlID(FocusType focus, Rect position) { return ++nextId; }
    }

    // Records each texture drawn in the current frame.
    public static class GUI
    {
        public struct Draw { public Rect position; public Texture texture; public Rect texCoords; }
        public static readonly List<Draw> Draws = new List<Draw>();
        internal static void BeginFrame() { Draws.Clear(); GUIUtility.nextId = 0; Event.current = new Event(); }
        public static void DrawTexture(Rect position, Texture image) { Draws.Add(new Draw { position = position, texture = image, texCoords = new Rect(0, 0, 1, 1) }); }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { Draws.Add(new Draw { position = position, texture = image, texCoords = texCoords }); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        internal override bool Waiting { get { return !isDone; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    // A bundle holds one prefab file's JSON text, named after the bundle's entry.
    public class AssetBundle : Object
    {
        internal string m_Text, m_Path;
        public Object LoadAsset(string name, Type type)
        {
            if (m_Text == null) return null;
            var go = Prefabs.Parse(m_Text, m_Path);
            go.name = name;
            return type == null || type == typeof(GameObject) || type == typeof(Object) ? go : (Object)go.GetComponent(type);
        }
        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = LoadAsset(name, type), isDone = true }; }
        public void Unload(bool unloadAllLoadedObjects) { m_Text = null; }
    }

    // Reads "jar:file://APK!/assets/NAME" from the zip file APK, or a plain file:// path.
    public class WWW : IAsyncOperation
    {
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public bool isDone { get { return true; } }
        bool IAsyncOperation.IsDone { get { return true; } }
        public string text { get { return bytes != null ? System.Text.Encoding.UTF8.GetString(bytes) : ""; } }
        AssetBundle m_Bundle;

        public WWW(string url)
        {
            this.url = url;
            string path = url;
            foreach (var p in new[] { "jar:file://", "file://" }) if (path.StartsWith(p)) { path = path.Substring(p.Length); break; }
            int bang = path.IndexOf("!/");
            if (bang < 0) { bytes = File.ReadAllBytes(path); return; }
            using (var zip = ZipFile.OpenRead(path.Substring(0, bang)))
            {
                var entry = zip.GetEntry(path.Substring(bang + 2));
                if (entry == null) return;
                using (var s = entry.Open()) using (var m = new MemoryStream()) { s.CopyTo(m); bytes = m.ToArray(); }
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && bytes != null)
                    m_Bundle = new AssetBundle { m_Text = text, m_Path = url, name = Path.GetFileNameWithoutExtension(url) };
                return m_Bundle;
            }
        }

        // Releases the downloaded data and the bundle made from it.
        public void Dispose() { bytes = null; m_Bundle = null; }
    }

    // The Java side: com.unity3d.player.UnityPlayer.currentActivity records every Call; its Buy answers
    // through UnitySendMessage to the RechargeManager object on the next frame, unpaid unless a test said otherwise.
    public class AndroidJavaObject
    {
        internal static bool payNext;
        static List<string[]> messages = new List<string[]>();
        static AndroidJavaObject activity;
        internal string m_Class;

        public AndroidJavaObject(string className, params object[] args) { m_Class = className; }
        internal static void Reset() { payNext = false; messages.Clear(); activity = null; }

        public void Call(string methodName, params object[] args)
        {
            Simulation.JavaCalls.Add(methodName + "(" + string.Join(", ", args.Select(a => "" + a)) + ")");
            if (m_Class == "activity" && methodName == "Buy" && args.Length > 0)
            {
                messages.Add(new[] { "RechargeManager", payNext ? "OnRechargeSuccess" : "OnRechargeFail", "" + args[0] });
                payNext = false;
            }
        }
        public T GetStatic<T>(string fieldName)
        {
            if (m_Class == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)(activity ?? (activity = new AndroidJavaObject("activity")));
            return default(T);
        }

        internal static void Deliver()
        {
            var list = messages.ToArray();
            messages.Clear();
            foreach (var m in list)
            {
                var go = GameObject.Find(m[0]);
                if (go != null) go.SendMessage(m[1], m[2], SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
