// Stand-in for Unity's coroutine scheduler and yield instructions (engine not available here): null, WaitForSeconds (scaled time), WaitForEndOfFrame, nested enumerators and Coroutine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal int m_wait;             // what it waits for: Coroutines.Next, Seconds, EndOfFrame, Other
        internal int m_frame;            // frame of the last yield
        internal double m_resumeAt;      // WaitForSeconds: game time to resume at
        internal Coroutine m_waitFor;    // yield return <Coroutine>
        internal readonly List<Coroutine> m_waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        internal const int Next = 0, Seconds = 1, EndOfFrame = 2, Other = 3;
        static readonly List<Coroutine> s_running = new List<Coroutine>();
        static bool s_inEndOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_owner = owner };
            co.m_stack.Push(routine);
            s_running.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex, co.m_owner); Finish(co, false); return; }
                if (co.m_done) return;
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { Finish(co, true); return; }
                    continue;
                }
                object y = top.Current;
                co.m_frame = Time.frameCount;
                if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                if (y is Coroutine other)
                {
                    if (other.m_done) continue;
                    co.m_wait = Other;
                    co.m_waitFor = other;
                    other.m_waiters.Add(co);
                    return;
                }
                if (y is WaitForSeconds w) { co.m_wait = Seconds; co.m_resumeAt = Time.s_time + w.m_Seconds; return; }
                if (y is WaitForEndOfFrame) { co.m_wait = EndOfFrame; if (s_inEndOfFrame) co.m_frame = Time.frameCount + 1; else co.m_frame = Time.frameCount; return; }
                co.m_wait = Next;
                return;
            }
        }

        // Ended (naturally or stopped): coroutines waiting on it go on, at once if it ran to its end.
        static void Finish(Coroutine co, bool ranToEnd)
        {
            co.m_done = true;
            foreach (Coroutine w in co.m_waiters.ToArray())
            {
                if (w.m_done || w.m_waitFor != co) continue;
                w.m_waitFor = null;
                if (ranToEnd && Alive(w)) Advance(w);
                else { w.m_wait = Next; w.m_frame = Time.frameCount; }
            }
            co.m_waiters.Clear();
        }

        static bool Alive(Coroutine co)
        {
            MonoBehaviour o = co.m_owner;
            return !o.m_destroyed && (object)o.m_gameObject != null && o.m_gameObject.activeInHierarchy;
        }

        // After Update: resumes those waiting for the next frame or whose WaitForSeconds is over.
        internal static void RunFrame()
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.m_done) continue;
                if (!Alive(co)) { Stop(co); continue; }
                bool ready = co.m_frame < Time.frameCount &&
                    (co.m_wait == Next || (co.m_wait == Seconds && Time.s_time + 1e-6 >= co.m_resumeAt));
                if (ready) Advance(co);
            }
            s_running.RemoveAll(c => c.m_done);
        }

        internal static void RunEndOfFrame()
        {
            s_inEndOfFrame = true;
            try
            {
                foreach (Coroutine co in s_running.ToArray())
                {
                    if (co.m_done || co.m_wait != EndOfFrame || co.m_frame > Time.frameCount) continue;
                    if (!Alive(co)) { Stop(co); continue; }
                    Advance(co);
                }
            }
            finally { s_inEndOfFrame = false; }
            s_running.RemoveAll(c => c.m_done);
        }

        internal static void Stop(Coroutine co) { if (!co.m_done) Finish(co, false); }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_running.ToArray())
                if (!co.m_done && ReferenceEquals(co.m_owner, owner)) Stop(co);
        }

        internal static void Reset()
        {
            foreach (Coroutine co in s_running) co.m_done = true;
            s_running.Clear();
            s_inEndOfFrame = false;
        }
    }
}
