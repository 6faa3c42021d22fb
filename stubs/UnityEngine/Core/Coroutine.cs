// Stand-in for Unity's coroutine and yield types (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routineStart;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal bool done, started;

        internal void Finish() { done = true; stack.Clear(); }
        internal void SetWait(object y)
        {
            wait = y;
            if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
            else if (y is WaitForSecondsRealtime r) resumeAt = Time.unscaledTime + r.waitTime;
        }
        // Ready in the Update phase: null, a frame passed, seconds elapsed, another routine done.
        internal bool Ready()
        {
            switch (wait)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= resumeAt - 1e-6f;
                case WaitForSecondsRealtime _: return Time.unscaledTime >= resumeAt - 1e-6f;
                case WaitForEndOfFrame _: case WaitForFixedUpdate _: return false;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        float until = -1f;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting { get { if (until < 0f) until = Time.realtimeSinceStartup + waitTime; return Time.realtimeSinceStartup < until - 1e-6f; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal Action onActivate;
        public bool isDone { get { return done; } }
        /// <summary>
        /// Fixed values: 1 when done, else 0.5, or 0.9 while allowSceneActivation is false; Unity's
        /// progress rises while loading and stops at 0.9 until activation is allowed.
        /// </summary>
        public float progress { get { return done ? 1f : (allowSceneActivation ? 0.5f : 0.9f); } }
        /// <summary>
        /// Only stored here; Unity orders pending operations by priority.
        /// </summary>
        public int priority { get; set; }
        bool allow = true;
        public bool allowSceneActivation { get { return allow; } set { allow = value; } }
        /// <summary>
        /// A handler added after Complete is never called here; Unity calls it at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { done = true; completed?.Invoke(this); }
    }
}
