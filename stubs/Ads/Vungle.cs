// Stand-in for the Vungle ads SDK (global Vungle class): loads are only recorded; a placement is playable only when a test calls SimulateAdPlayable.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityThreading;

/// <summary>
/// Test-facing call: <see cref="SimulateAdPlayable"/> answers for one placement: playable (raising
/// adPlayableEvent true; playing it then reports a completed or an uncompleted view) or not
/// (raising adPlayableEvent false). playAd on a playable placement uses the ad up and, at the start
/// of the next frame, raises onAdStartedEvent then onAdFinishedEvent; on one that is not playable it
/// does nothing. init raises onInitializeEvent at the start of the next frame.
/// </summary>
public static class Vungle
{
    public static event Action onInitializeEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string, bool> adPlayableEvent;

    /// <summary>The placement ids of every loadAd call, in order.</summary>
    public static readonly List<string> LoadRequests = new List<string>();

    /// <summary>Playable placements and whether playing each one ends in a completed view.</summary>
    private static readonly Dictionary<string, bool> playable = new Dictionary<string, bool>();

    static Vungle()
    {
        Engine.Resetting += () =>
        {
            LoadRequests.Clear();
            playable.Clear();
            onInitializeEvent = null;
            onAdStartedEvent = null;
            onAdFinishedEvent = null;
            adPlayableEvent = null;
        };
    }

    public static void init(string appId, string[] placements)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() => onInitializeEvent?.Invoke());
    }

    public static bool isAdvertAvailable(string placementId)
    {
        return placementId != null && playable.ContainsKey(placementId);
    }

    public static void loadAd(string placementId)
    {
        LoadRequests.Add(placementId);
    }

    public static void playAd(string placementId)
    {
        bool completedView;
        if (placementId == null || !playable.TryGetValue(placementId, out completedView))
        {
            return;
        }

        playable.Remove(placementId);
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            onAdStartedEvent?.Invoke(placementId);
            AdFinishedEventArgs args = new AdFinishedEventArgs();
            args.IsCompletedView = completedView;
            onAdFinishedEvent?.Invoke(placementId, args);
        });
    }

    /// <summary>Nothing plays here, so pausing with the application changes nothing.</summary>
    public static void onPause()
    {
    }

    public static void onResume()
    {
    }

    /// <summary>
    /// Test-facing: the placement becomes playable (or, with isPlayable false, its load fails);
    /// playing it then reports IsCompletedView = completedView (false is a skipped view).
    /// </summary>
    public static void SimulateAdPlayable(string placementId, bool isPlayable = true, bool completedView = true)
    {
        if (isPlayable)
        {
            playable[placementId] = completedView;
        }
        else
        {
            playable.Remove(placementId);
        }

        adPlayableEvent?.Invoke(placementId, isPlayable);
    }
}
