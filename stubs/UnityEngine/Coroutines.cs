// Stand-in for Unity's coroutines, yield instructions and Time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { internal virtual bool Waiting { get { return false; } } }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds, m_Until = -1;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
        internal override bool Waiting { get { return Time.time < m_Until; } }
    }


    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_Name;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal bool m_Done;
        internal int m_LastFrame = -1;
        internal override bool Waiting { get { return !m_Done; } }
    }

    internal static class Coroutines
    {
        static List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() { running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Root = routine, m_Name = name };
            c.m_Stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in running.ToArray())
                if (c.m_Owner == (object)owner && match(c)) { c.m_Done = true; running.Remove(c); }
        }

        internal static void Tick()
        {
            foreach (var c in running.ToArray())
            {
                if (c.m_Done) continue;
                if (!c.m_Owner || !c.m_Owner.gameObject.activeInHierarchy) { c.m_Done = true; running.Remove(c); continue; }
                if (c.m_LastFrame == Time.frameCount) continue;
                if (IsWaiting(c.m_Wait)) continue;
                Step(c);
            }
        }

        static bool IsWaiting(object w)
        {
            if (w == null) return false;
            var y = w as YieldInstruction;
            if (y != null) return y.Waiting;
            var a = w as IAsyncOperation;
            return a != null && !a.IsDone;
        }

        static void Step(Coroutine c)
        {
            c.m_LastFrame = Time.frameCount;
            c.m_Wait = null;
            while (!c.m_Done && c.m_Stack.Count > 0)
            {
                var e = c.m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; c.m_Stack.Clear(); }
                if (c.m_Done) return;
                if (!more) { if (c.m_Stack.Count > 0) c.m_Stack.Pop(); continue; }
                object cur = e.Current;
                var nested = cur as IEnumerator;
                if (nested != null) { c.m_Stack.Push(nested); continue; }
                var ws = cur as WaitForSeconds;
                if (ws != null) ws.m_Until = Time.time + ws.m_Seconds;
                c.m_Wait = cur;
                return;
            }
            c.m_Done = true;
            running.Remove(c);
        }
    }

    internal interface IAsyncOperation { bool IsDone { get; } }

    public static class Time
    {
        internal static float m_TimeScale = 1f;
        internal static float m_Time;
        internal static int m_Frame;
        public const float FixedStep = 0.02f;
        public static float timeScale { get { return m_TimeScale; } set { m_TimeScale = value; } }
        /// <summary>
        /// deltaTime here is always 0.02 times timeScale, unlike Unity, where it is the measured
        /// length of the last frame. unscaledDeltaTime is likewise fixed at 0.02, and time moves
        /// forward only when Advance is called.
        /// </summary>
        public static float deltaTime { get { return FixedStep * m_TimeScale; } }
        public static float unscaledDeltaTime { get { return FixedStep; } }
        public static float time { get { return m_Time; } }
        public static int frameCount { get { return m_Frame; } }
        internal static void Advance() { m_Frame++; m_Time += deltaTime; }
        internal static void Reset() { m_TimeScale = 1f; m_Time = 0; m_Frame = 0; }
    }
}
