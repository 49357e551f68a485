// Stands in for Unity's coroutines: YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A running coroutine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;
        internal object m_wait;
        internal int m_frame;
        internal float m_until;

        internal Coroutine() { }
    }

    internal static class CoroutineRunner
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield.</summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_owner = owner, m_routine = routine };
            s_running.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_running.FindAll(c => ReferenceEquals(c.m_owner, owner))) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.m_done = true;
            s_running.Remove(c);
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Finish(c);
                return;
            }
            c.m_wait = c.m_routine.Current;
            c.m_frame = Time.frameCount;
            if (c.m_wait is WaitForSeconds w) c.m_until = Time.time + w.m_seconds;
        }

        /// <summary>
        /// Resumes the coroutines whose wait is over: after Update (null, WaitForSeconds, WWW, Coroutine), or
        /// at the end of the frame (WaitForEndOfFrame). Each coroutine moves at most once per pass.
        /// </summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c.m_done) continue;
                if (c.m_owner == null) Finish(c);
                else if (endOfFrame ? c.m_wait is WaitForEndOfFrame : IsReady(c)) Advance(c);
            }
        }

        static bool IsReady(Coroutine c)
        {
            switch (c.m_wait)
            {
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return Time.frameCount > c.m_frame && Time.time >= c.m_until;
                case Coroutine inner: return inner.m_done;
                case WWW www: return www.isDone;
                default: return Time.frameCount > c.m_frame;
            }
        }
    }
}
