// Stand-in for UnityEngine's coroutine types and yield instructions, resumed by the Engine's simulated frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitingFor;
        int yieldFrame;
        double resumeTime;
        bool endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner;
            this.root = root;
            this.methodName = methodName;
            stack.Push(root);
        }

        internal void Wait(object instruction, bool duringEndOfFrame)
        {
            waitingFor = instruction;
            yieldFrame = Time.frameCount;
            endOfFrame = false;
            if (instruction is WaitForSeconds w) resumeTime = Time.timeD + w.seconds;
            else if (instruction is WaitForSecondsRealtime r) r.Begin();
            else if (instruction is WaitForEndOfFrame) endOfFrame = !duringEndOfFrame;
        }

        /// <summary>Whether the coroutine resumes now; endOfFrame tells which part of the frame is running.</summary>
        internal bool IsReady(bool atEndOfFrame)
        {
            if (endOfFrame) return atEndOfFrame;
            if (atEndOfFrame || Time.frameCount <= yieldFrame) return false;
            switch (waitingFor)
            {
                case WaitForSeconds _: return Time.timeD >= resumeTime - 1e-6;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                default: return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Nothing in this stub treats this instruction specially, so IsReady reaches its default case
    /// and resumes it after the next frame's Update, like a null yield. Unity resumes it after the
    /// next FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    /// <summary>Waits in unscaled time, so it runs on while Time.timeScale is 0.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }

        double waitUntil = -1;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        internal void Begin() { waitUntil = Time.realtimeD + waitTime; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0) waitUntil = Time.realtimeD + waitTime;
                return Time.realtimeD < waitUntil - 1e-6;
            }
        }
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

    /// <summary>A background scene load: progress stops at 0.9 while allowSceneActivation is false.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        /// <summary>
        /// Unity calls a handler added after completion straight away; here a handler added after
        /// Complete never runs.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }
}
