// Stand-in for the Unity engine (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate,
// CustomYieldInstruction, AsyncOperation) and the scheduler behind MonoBehaviour.StartCoroutine/Invoke, driven by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each Coroutine keeps a stack of nested enumerators and runs to its first yield at once when
    /// started. The frame loop then calls Tick, which resumes those whose wait is over and ends
    /// those whose owner is destroyed or inactive. TickInvokes drives the Invoke timers.
    /// </summary>
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        public bool isDone => m_Done;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Routine, Async }
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal string m_MethodName;
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_Frame;
        internal float m_Until;
        internal object m_Target;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Stack.Push(routine); }
        internal bool Holds(IEnumerator e) { foreach (var s in m_Stack) if (s == e) return true; return false; }

        internal bool Ready(bool endOfFrame)
        {
            if (endOfFrame) return m_Wait == Wait.EndOfFrame;
            switch (m_Wait)
            {
                case Wait.Frame: return Time.frameCount > m_Frame;
                case Wait.Seconds: return Time.frameCount > m_Frame && Time.time >= m_Until;
                case Wait.Routine: return ((Coroutine)m_Target).m_Done;
                case Wait.Async: return ((AsyncOperation)m_Target).isDone;
                default: return false;
            }
        }

        // Runs until the next wait or the end; nested IEnumerators run inside this coroutine.
        internal void Resume()
        {
            while (!m_Done)
            {
                if (m_Stack.Count == 0) { m_Done = true; break; }
                IEnumerator e = m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex, m_Owner); m_Done = true; break; }
                if (!more) { m_Stack.Pop(); continue; }
                object y = e.Current;
                m_Frame = Time.frameCount; m_Target = y;
                switch (y)
                {
                    case IEnumerator ie: m_Stack.Push(ie); continue;
                    case WaitForSeconds w: m_Wait = Wait.Seconds; m_Until = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: m_Wait = Wait.EndOfFrame; return;
                    case Coroutine c: if (c.m_Done) continue; m_Wait = Wait.Routine; return;
                    case AsyncOperation a: if (a.isDone) continue; m_Wait = Wait.Async; return;
                    // WaitForFixedUpdate falls through to here and resumes on the next frame,
                    // unlike Unity, which resumes it after the next FixedUpdate.
                    default: m_Wait = Wait.Frame; return;
                }
            }
            Coroutines.s_Running.Remove(this);
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_Running = new List<Coroutine>();
        sealed class Invocation { public MonoBehaviour target; public string method; public float at, rate; }
        static readonly List<Invocation> s_Invokes = new List<Invocation>();

        internal static void Clear() { s_Running.Clear(); s_Invokes.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine(owner, routine) { m_MethodName = name };
            s_Running.Add(c);
            c.Resume();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in s_Running.ToArray())
                if (c.m_Owner == (object)owner && match(c)) { c.m_Done = true; s_Running.Remove(c); }
        }

        internal static void StopInactive()
        {
            foreach (var c in s_Running.ToArray())
                if (c.m_Owner == null || !c.m_Owner.gameObject.activeInHierarchy) { c.m_Done = true; s_Running.Remove(c); }
        }

        // Coroutines of destroyed or deactivated objects end, as in the engine.
        internal static void Tick(bool endOfFrame)
        {
            foreach (var c in s_Running.ToArray())
            {
                if (c.m_Done) continue;
                var o = c.m_Owner;
                if (o == null || !o.gameObject.activeInHierarchy) { c.m_Done = true; s_Running.Remove(c); continue; }
                if (c.Ready(endOfFrame)) c.Resume();
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            if (Messages.Find(mb.GetType(), method, null) == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called."); return; }
            s_Invokes.Add(new Invocation { target = mb, method = method, at = Time.time + Math.Max(0f, time), rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method) => s_Invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) => s_Invokes.Exists(i => i.target == (object)mb && (method == null || i.method == method));

        internal static void TickInvokes()
        {
            foreach (var i in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(i)) continue;
                if (i.target == null) { s_Invokes.Remove(i); continue; }
                if (Time.time < i.at) continue;
                if (i.rate > 0f) i.at += i.rate; else s_Invokes.Remove(i);
                Messages.Invoke(i.target, i.method, null);
            }
        }
    }
}
