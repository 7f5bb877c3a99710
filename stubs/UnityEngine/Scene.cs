// Stand-in for the Unity player loop: the scene's objects, their lifecycle messages, Invoke and Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        static List<GameObject> roots = new List<GameObject>();
        static List<Behaviour> behaviours = new List<Behaviour>();
        static List<Behaviour> pendingStart = new List<Behaviour>();
        static List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        class Invocation { public MonoBehaviour target; public string name; public float time; }
        static List<Invocation> invokes = new List<Invocation>();

        internal static void Clear()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r);
            roots.Clear(); behaviours.Clear(); pendingStart.Clear(); destroyQueue.Clear(); invokes.Clear();
        }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        internal static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.m_Destroyed).ToArray(); }
        internal static IEnumerable<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in Roots()) Walk(r.transform, list);
            return list;
        }
        static void Walk(Transform t, List<GameObject> list)
        {
            list.Add(t.m_GameObject);
            foreach (var c in t.m_Children) if (!c.m_Destroyed) Walk(c, list);
        }

        internal static void Register(Behaviour b) { behaviours.Add(b); }

        // Awake (once) then OnEnable, and Start queued, for a component of an object that is active in the scene.
        internal static void Wake(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
            }
            if (b.m_Enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) Enable(b);
        }
        static void Enable(Behaviour b)
        {
            if (b.m_OnEnabled) return;
            b.m_OnEnabled = true;
            Call(b, "OnEnable");
            if (!b.m_Started && !b.m_StartPending) { b.m_StartPending = true; pendingStart.Add(b); }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_Enabled) Enable(b); else Disable(b);
        }
        static void Disable(Behaviour b)
        {
            if (!b.m_OnEnabled) return;
            b.m_OnEnabled = false;
            Call(b, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            foreach (var t in Subtree(go.transform))
            {
                var g = t.m_GameObject;
                if (now)
                {
                    if (!g.activeInHierarchy) continue;
                    foreach (var c in g.m_Components.ToArray()) Wake(c);
                }
                else
                {
                    if (!g.m_Active) continue;
                    foreach (var c in g.m_Components.ToArray())
                    {
                        var b = c as Behaviour;
                        if (b == null || !b.m_Awoken || b.m_Destroyed) continue;
                        Disable(b);
                        if (b is MonoBehaviour) Coroutines.Stop((MonoBehaviour)b, x => true);
                    }
                }
            }
        }
        static List<Transform> Subtree(Transform t)
        {
            var list = new List<Transform>();
            Add(t, list);
            return list;
        }
        static void Add(Transform t, List<Transform> list)
        {
            list.Add(t);
            foreach (var c in t.m_Children) Add(c, list);
        }

        // One frame of the player loop.
        internal static void Frame()
        {
            RunStarts();
            Physics.Step();
            foreach (var b in Live()) { Bind(b); if (b.m_Update != null && Ready(b)) Guard(b.m_Update); }
            RunInvokes();
            Coroutines.Tick();
            foreach (var b in Live()) { if (b.m_LateUpdate != null && Ready(b)) Guard(b.m_LateUpdate); }
            GUI.BeginFrame();
            foreach (var b in Live()) { if (b.m_OnGUI != null && Ready(b)) Guard(b.m_OnGUI); }
            FlushDestroys();
        }

        static Behaviour[] Live()
        {
            behaviours.RemoveAll(b => b.m_Destroyed);
            return behaviours.ToArray();
        }
        static bool Ready(Behaviour b) { return b.m_Started && b.m_Enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy; }

        static void RunStarts()
        {
            for (int guard = 0; guard < 100 && pendingStart.Count > 0; guard++)
            {
                var list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (var b in list)
                {
                    if (b.m_Destroyed || b.m_Started) { b.m_StartPending = false; continue; }
                    if (!b.m_Enabled || !b.m_GameObject.activeInHierarchy) { pendingStart.Add(b); continue; }
                    b.m_Started = true; b.m_StartPending = false;
                    Call(b, "Start");
                }
                if (pendingStart.All(b => !b.m_Enabled || !b.m_GameObject.activeInHierarchy)) break;
            }
        }

        static void Bind(Behaviour b)
        {
            if (b.m_Bound) return;
            b.m_Bound = true;
            b.m_Update = Action(b, "Update");
            b.m_LateUpdate = Action(b, "LateUpdate");
            b.m_OnGUI = Action(b, "OnGUI");
        }
        static Action Action(Behaviour b, string name)
        {
            var m = Messages.Find(b.GetType(), name, 0);
            if (m == null || m.ReturnType != typeof(void)) return null;
            return (Action)Delegate.CreateDelegate(typeof(Action), b, m);
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Calls a message method by name on one component; a returned IEnumerator runs as a coroutine.
        internal static void Call(Component c, string name)
        {
            var m = Messages.Find(c.GetType(), name, 0);
            if (m == null) return;
            try
            {
                var r = m.Invoke(c, null);
                // Any message that returns an IEnumerator is started as a coroutine here, Awake
                // and OnEnable included. Unity runs only some messages, such as Start, that way.
                if (r is System.Collections.IEnumerator && c is MonoBehaviour)
                    ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)r);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static void AddInvoke(MonoBehaviour target, string name, float delay)
        {
            invokes.Add(new Invocation { target = target, name = name, time = Time.time + delay });
        }
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.time > Time.time) continue;
                invokes.Remove(i);
                if (i.target) Call(i.target, i.name);
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }
        static void FlushDestroys()
        {
            foreach (var p in destroyQueue.ToArray())
            {
                if (p.Key > Time.time) continue;
                destroyQueue.Remove(p);
                if (p.Value) DestroyNow(p.Value);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    bool was = true;
                    go.m_Active = false;
                    ActiveChanged(go, was);
                }
                foreach (var t in Subtree(go.transform))
                    foreach (var c in t.m_GameObject.m_Components.ToArray()) Kill(c);
                foreach (var t in Subtree(go.transform)) t.m_GameObject.m_Destroyed = true;
                var tr = go.transform;
                if (tr.m_Parent != null) tr.m_Parent.m_Children.Remove(tr);
                roots.Remove(go);
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform destroys its whole GameObject here. Unity refuses to
                // destroy a Transform component and logs an error instead.
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                var b = comp as Behaviour;
                if (b != null) Disable(b);
                Kill(comp);
                comp.m_GameObject.m_Components.Remove(comp);
                return;
            }
            obj.m_Destroyed = true;
        }
        static void Kill(Component c)
        {
            if (c.m_Destroyed) return;
            var b = c as Behaviour;
            if (b != null && b.m_Awoken) Call(b, "OnDestroy");
            if (c is MonoBehaviour) { Coroutines.Stop((MonoBehaviour)c, x => true); invokes.RemoveAll(i => i.target == (object)c); }
            c.m_Destroyed = true;
        }

        internal static void Quit()
        {
            foreach (var b in Live()) if (b is MonoBehaviour) Call(b, "OnApplicationQuit");
        }
    }

    // Finds message methods by name (public or private, declared or inherited) and sends messages.
    internal static class Messages
    {
        static Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            MethodInfo m;
            if (cache.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
                if (m != null) break;
            }
            cache[key] = m;
            return m;
        }

        // Sends to every script on the object; true when one of them had the method.
        internal static bool Send(GameObject go, string name, object value)
        {
            if (!go || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                var m = value != null ? Find(c.GetType(), name, 1) : null;
                if (m != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) m = null;
                object[] args = m != null ? new[] { value } : null;
                if (m == null) { m = Find(c.GetType(), name, 0); args = null; }
                if (m == null) continue;
                any = true;
                try { m.Invoke(c, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
            return any;
        }
    }
}
