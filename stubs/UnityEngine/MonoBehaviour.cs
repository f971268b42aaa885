// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions, and Time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); return null; }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            routines.Add(co);
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in routines.ToArray()) if (c.first == routine) c.Stop(); }
        public void StopAllCoroutines() { foreach (var c in routines.ToArray()) c.Stop(); }
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    /// <summary>
    /// Treated as a plain null yield: the coroutine resumes on a later frame, unlike Unity, which
    /// resumes it at the end of the same frame after rendering.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup + 1e-4f < until) return true;
                until = -1; return false;
            }
        }
    }
    public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> p; public WaitUntil(Func<bool> predicate) { p = predicate; } public override bool keepWaiting => !p(); }
    public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public WaitWhile(Func<bool> predicate) { p = predicate; } public override bool keepWaiting => p(); }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator first => stack.Count > 0 ? Bottom() : null;
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
        IEnumerator Bottom() { IEnumerator b = null; foreach (var e in stack) b = e; return b; }
        internal void Stop() { done = true; owner.routines.Remove(this); }
    }

    static partial class Engine
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.Stop(); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.Stop(); return; }
                    continue;
                }
                var cur = e.Current;
                if (cur is CustomYieldInstruction cy && !cy.keepWaiting) continue;
                if (cur is IEnumerator ie && !(cur is CustomYieldInstruction)) { co.stack.Push(ie); continue; }
                co.wait = cur; co.frame = frameCount;
                if (cur is WaitForSeconds w) co.until = time + w.seconds;
                return;
            }
        }
        static bool Ready(Coroutine co)
        {
            if (frameCount <= co.frame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return time + 1e-4 >= co.until;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }
        internal static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && !co.owner.destroyed && Ready(co)) Advance(co);
            coroutines.RemoveAll(c => c.done);
        }
    }

    public static class Time
    {
        internal static float dt = 0.05f, udt = 0.05f, scale = 1f;
        public static float time => (float)Engine.time;
        public static float deltaTime => dt;
        public static float unscaledTime => (float)Engine.unscaledTime;
        public static float unscaledDeltaTime => udt;
        /// <summary>
        /// This gives the simulated unscaled time, so it changes only when the engine's clock is
        /// advanced and stands still within a frame, unlike Unity, which reads the real clock;
        /// WaitForSecondsRealtime therefore waits in simulated time here.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.unscaledTime;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static int frameCount => Engine.frameCount;
    }
}
