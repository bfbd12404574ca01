// Stand-in for the Unity engine (Coroutine and the yield instructions): plain, run by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Yielded, it is run as a nested routine: it waits a frame at a time while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Routine }
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        internal readonly string method;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        Wait wait;
        int frame;
        double until;
        Coroutine other;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string method)
        {
            this.owner = owner; this.method = method;
            stack.Push(root);
        }

        // Runs the routine (and nested ones) until its next yield.
        internal void Advance()
        {
            while (!done)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { done = true; PlayerLoop.Report(ex); return; }
                if (done) return;
                if (!more) { stack.Pop(); if (stack.Count == 0) done = true; continue; }
                object y = e.Current;
                frame = Time.frameCount;
                switch (y)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case WaitForSeconds w: wait = Wait.Seconds; until = PlayerLoop.time + w.seconds; return;
                    case WaitForFixedUpdate _: wait = Wait.Fixed; return;
                    case WaitForEndOfFrame _: wait = Wait.EndOfFrame; return;
                    case Coroutine c when !c.done: wait = Wait.Routine; other = c; return;
                    case Coroutine _: continue;
                    default: wait = Wait.Frame; return;
                }
            }
        }

        bool Ready(Wait phase)
        {
            if (phase != Wait.Frame) return wait == phase;
            switch (wait)
            {
                case Wait.Frame: return frame < Time.frameCount;
                case Wait.Seconds: return frame < Time.frameCount && PlayerLoop.time >= until - 1e-6;
                case Wait.Routine: return other.done;
                default: return false;
            }
        }

        // Resumes every routine waiting for this point of the frame (those started meanwhile wait for the next).
        internal static void Run(Wait phase)
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.Ready(phase)) c.Advance();
            running.RemoveAll(c => c.done);
        }
    }
}
