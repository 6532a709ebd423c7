// Stand-in for UnityThreading.Dispatcher: queues actions (from any thread) and runs them at the start of the next engine frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityThreading
{
    public class Dispatcher
    {
        internal static readonly Dispatcher Main = new Dispatcher();

        private readonly object gate = new object();
        private List<Action> queued = new List<Action>();

        static Dispatcher()
        {
            Engine.FrameStarted += () => Main.RunQueued();
            Engine.Resetting += () => Main.Clear();
        }

        /// <summary>Queues the action; it runs at the start of the next frame.</summary>
        public void Dispatch(Action action)
        {
            lock (gate)
            {
                queued.Add(action);
            }
        }

        /// <summary>Runs what was queued before this frame; actions dispatched meanwhile wait for the next frame.</summary>
        private void RunQueued()
        {
            List<Action> toRun;
            lock (gate)
            {
                if (queued.Count == 0)
                {
                    return;
                }
                toRun = queued;
                queued = new List<Action>();
            }

            foreach (Action action in toRun)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // As in the engine: the error is logged and the other actions still run.
                    Engine.Report(e);
                }
            }
        }

        private void Clear()
        {
            lock (gate)
            {
                queued.Clear();
            }
        }
    }
}
