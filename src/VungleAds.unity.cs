/*
 * Adapts the Vungle SDK to AdsNetwork, keyed by the same kind of AdPlacement-to-placement-id
 * table. Init subscribes to the SDK's events and registers every id, and once the SDK reports
 * initialization, each placement is loaded. SDK callbacks arrive with a placement id, which is
 * mapped back to an AdPlacement and raised as onAdStarted, onAdLoaded, onAdFailedToLoad or
 * onAdFinished. A finished placement is loaded again for next time. OnDestroy removes the same
 * handlers that Init added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VungleAds : AdsNetwork
{
    private string appId = "YOUR_VUNGLE_APP_ID";

    private readonly Dictionary<AdPlacement, string> _placementIds = new Dictionary<AdPlacement, string>()
	{
		{ AdPlacement.Default, "DEFAULT30985" },
        { AdPlacement.Cinema, "CINEMAL47009" },
        { AdPlacement.Revive, "REVIVEZ38836" },
        { AdPlacement.X2Victory, "X2VICTO51130" },
        { AdPlacement.X2GameOver, "X2GAMEO93650" },
        { AdPlacement.FinishLevel, "FINISHL66039" }
    };

    protected override void Init()
    {
        // Adds whatever handlers onInitializeEvent holds at this moment. Delegates are immutable,
        // so handlers added to it later are not forwarded.
        Vungle.onInitializeEvent += onInitializeEvent;
        Vungle.onInitializeEvent += OnInitializeEventHandler;
        Vungle.onAdStartedEvent += OnAdStartedEventHandler;
        Vungle.onAdFinishedEvent += OnAdFinishedEventHandler;
        Vungle.adPlayableEvent += OnAdPlayableEventHandler;

        // Sized by the key count, which equals the value count, so CopyTo fills it exactly with
        // all six ids.
        string[] placements = new string[_placementIds.Keys.Count];
        _placementIds.Values.CopyTo(placements, 0);

        Vungle.init(appId, placements);
    }

    public override bool IsAdsLoaded(AdPlacement adPlacement)
    {
        _placementIds.TryGetValue(adPlacement, out var placementId);

        if (TextUtil.Empty(placementId)) {
            return false;
        }

        return Vungle.isAdvertAvailable(placementId);
    }

    protected override void LoadRewardedVideo(AdPlacement adPlacement)
    {
        _placementIds.TryGetValue(adPlacement, out var placementId);

        if (TextUtil.Empty(placementId)) {
            return;
        }

        Vungle.loadAd(placementId);
    }

    protected override void ShowRewardedVideo(AdPlacement adPlacement, bool isShowDefault = true)
    {
        _placementIds.TryGetValue(adPlacement, out var placementId);

        // This path marks IsFailedToLoad true, and the fallback below reports its own failure
        // under Default rather than under the requested placement.
        if (TextUtil.Empty(placementId) || !Vungle.isAdvertAvailable(placementId))
        {
            if (onAdFailedToLoad != null)
            {
                AdEndedEventArgs args = new AdEndedEventArgs
                {
                    IsCompletedView = false,
                    IsFailedToLoad = true,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };

                onAdFailedToLoad.Invoke(adPlacement, args);
            }

            if (!isShowDefault)
            {
                return;
            }

            ShowDefaultAds(adPlacement);

            return;
        }

        Vungle.playAd(placementId);
    }

    protected override void LoadInterstitial(AdPlacement adPlacement)
    {
    }

    protected override void ShowInterstitial(AdPlacement adPlacement, bool isShowDefault = true)
    {

    }

    private void ShowDefaultAds(AdPlacement adPlacement)
    {
        _placementIds.TryGetValue(AdPlacement.Default, out var placementId);

        if (TextUtil.Empty(placementId))
        {
            if (onAdFailedToLoad != null)
            {
                AdEndedEventArgs args = new AdEndedEventArgs
                {
                    IsCompletedView = false,
                    IsFailedToLoad = true,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };

                onAdFailedToLoad.Invoke(AdPlacement.Default, args);
            }

            return;
        }

        Vungle.playAd(placementId);
    }
	
	private void OnAdStartedEventHandler(string placementID)
	{
		// First throws InvalidOperationException if the SDK reports an id that is not in the
		// table.
		AdPlacement adPlacement = _placementIds.First(x => x.Value == placementID).Key;

		if (onAdStarted != null)
		{
			onAdStarted.Invoke(adPlacement, EventArgs.Empty);
		}
	}

	/// <summary>
	/// adPlayableEvent serves as both the loaded signal and the load-failed signal, depending on
	/// playable.
	/// </summary>
	private void OnAdPlayableEventHandler(string placementID, bool playable)
	{
		AdPlacement adPlacement = _placementIds.First(x => x.Value == placementID).Key;

		if (playable)
		{
			if (onAdLoaded != null) {
				onAdLoaded.Invoke(adPlacement, EventArgs.Empty);
			}
		}
		else
		{
			if (onAdFailedToLoad != null)
			{
				AdEndedEventArgs args = new AdEndedEventArgs
				{
					IsCompletedView = false,
					IsFailedToLoad = true,
					TimeWatched = 0,
					WasCallToActionClicked = false
				};

				onAdFailedToLoad.Invoke(adPlacement, args);
			}
		}
	}

	private void OnAdFinishedEventHandler(string placementID, AdFinishedEventArgs adFinishedEventArgs)
    {
        AdPlacement adPlacement = _placementIds.First(x => x.Value == placementID).Key;

        AdEndedEventArgs eventArgs = new AdEndedEventArgs();
        eventArgs.IsCompletedView = adFinishedEventArgs.IsCompletedView;
        eventArgs.IsFailedToLoad = false;
        eventArgs.TimeWatched = adFinishedEventArgs.TimeWatched;
        eventArgs.WasCallToActionClicked = adFinishedEventArgs.WasCallToActionClicked;

        if (onAdFinished != null)
		{
			onAdFinished.Invoke(adPlacement, eventArgs);
		}

        // Requests a fresh ad for the same placement so it can be shown again. This runs even when
        // onAdFinished has no listener.
        this.LoadRewardedVideo(adPlacement);
    }
	
	private void OnInitializeEventHandler()
	{
        foreach(KeyValuePair<AdPlacement, string> item in _placementIds) {
		    // Loads every placement, Default included, so each starts fetching an ad before the
		    // first show.
		    Vungle.loadAd(item.Value);
        }
	}

    protected void OnDestroy()
	{
	    // Removing onInitializeEvent only undoes the Init subscription if the field still holds
	    // the same handlers it held then.
	    Vungle.onInitializeEvent -= onInitializeEvent;
        Vungle.onInitializeEvent -= OnInitializeEventHandler;
        Vungle.onAdStartedEvent -= OnAdStartedEventHandler;
        Vungle.onAdFinishedEvent -= OnAdFinishedEventHandler;
        Vungle.adPlayableEvent -= OnAdPlayableEventHandler;
	}

    /// <summary>
    /// Unity calls this when the app is paused or resumed, and the SDK is told the same.
    /// </summary>
    private void OnApplicationPause(bool pause) {
        if(pause)
            Vungle.onPause();
        else
            Vungle.onResume();
    }

}
