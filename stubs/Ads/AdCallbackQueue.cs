// Part of the ad-service stand-ins: holds the SDK callbacks of a shown ad until the next engine frame, as a real ad answers later.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class AdCallbackQueue
{
    private static List<Action> queued = new List<Action>();

    static AdCallbackQueue()
    {
        Engine.FrameStarted += RunQueued;
        Engine.Resetting += () => queued.Clear();
    }

    public static void Enqueue(Action callback)
    {
        queued.Add(callback);
    }

    private static void RunQueued()
    {
        if (queued.Count == 0)
        {
            return;
        }

        List<Action> toRun = queued;
        queued = new List<Action>();
        foreach (Action callback in toRun)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                // As in the engine: the game's error is logged and the other callbacks still run.
                Engine.Report(e);
            }
        }
    }
}
