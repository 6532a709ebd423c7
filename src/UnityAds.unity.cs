/*
 * Adapts the Unity Ads SDK to the game's AdsNetwork interface, mapping each AdPlacement to a
 * placement id through _placementIds. The load methods make no SDK request; they only raise
 * onAdLoaded when the placement has an id, and readiness is checked with Advertisement.IsReady at
 * show time. A show records the placement in currentAdPlacement and passes HandleShowResult as the
 * callback. HandleShowResult turns the SDK's result into onAdFinished or onAdFailedToLoad for that
 * placement. A rewarded video that has no id or isn't ready reports failure and, unless told not
 * to, falls back to the default placement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : AdsNetwork
{
    private const string gameId = "YOUR_UNITY_ADS_GAME_ID"; 

    /// <summary>
    /// The SDK's result callback carries no placement, so this remembers the last one shown. A
    /// second show before the first result arrives overwrites it, and both results are then
    /// reported under the later placement.
    /// </summary>
    private AdPlacement currentAdPlacement;

    private readonly Dictionary<AdPlacement, string> _placementIds = new Dictionary<AdPlacement, string>()
	{
		{ AdPlacement.Default, "rewardedVideo" },
        { AdPlacement.Cinema, "cinema" },
        { AdPlacement.Revive, "revive" },
        { AdPlacement.X2Victory, "x2Victory" },
        { AdPlacement.X2GameOver, "x2GameOver" },
        { AdPlacement.FinishLevel, "finishLevel" }
    };

    protected override void Init()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId);
        }

        // Raised whether or not the platform is supported, so listeners can't treat it as proof
        // that the SDK started.
        onInitializeEvent?.Invoke();
    }

    public override bool IsAdsLoaded(AdPlacement adPlacement)
    {
        // For a placement missing from the table, TryGetValue sets placementId to null before the
        // empty check.
        _placementIds.TryGetValue(adPlacement, out var placementId);

        if (TextUtil.Empty(placementId)) {
            return false;
        }

        return Advertisement.IsReady(placementId);
    }

    protected override void LoadRewardedVideo(AdPlacement adPlacement)
    {
        _placementIds.TryGetValue(adPlacement, out var placementId);

        if (TextUtil.Empty(placementId))
        {
            return;
        }

        // Reports the ad as loaded at once for any placement with an id, even while IsReady would
        // still return false.
        onAdLoaded?.Invoke(adPlacement, EventArgs.Empty);
    }

    protected override void ShowRewardedVideo(AdPlacement adPlacement, bool isShowDefault = true)
    {
        _placementIds.TryGetValue(adPlacement, out var placementId);

        if (TextUtil.Empty(placementId) || !Advertisement.IsReady(placementId))
        {
            // IsFailedToLoad is left at its default here, while HandleShowResult sets it to true
            // for a failed show.
            AdEndedEventArgs args = new AdEndedEventArgs
            {
                IsCompletedView = false,
                TimeWatched = 0,
                WasCallToActionClicked = false
            };

            onAdFailedToLoad.Invoke(adPlacement, args);

            if (!isShowDefault)
            {
                return;
            }

            // The fallback only checks that the default placement has an id, not that it is ready,
            // and it reports results under the original placement.
            ShowDefaultAds(adPlacement);

            return;
        }

        this.currentAdPlacement = adPlacement;

        ShowOptions showOptions = new ShowOptions();
        showOptions.resultCallback = HandleShowResult;
        Advertisement.Show(placementId, showOptions);

        if (onAdStarted != null)
        {
            onAdStarted.Invoke(adPlacement, EventArgs.Empty);
        }
    }

    private void LoadDefaultAds()
    {
        _placementIds.TryGetValue(AdPlacement.Default, out var placementId);

        if (TextUtil.Empty(placementId))
        {
            return;
        }

        if (onAdLoaded != null)
        {
            onAdLoaded.Invoke(AdPlacement.Default, EventArgs.Empty);
        }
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
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };

                onAdFailedToLoad.Invoke(adPlacement, args);
            }

            return;
        }

        // Stored as the requested placement rather than Default, so result handlers see the
        // placement the game asked for.
        this.currentAdPlacement = adPlacement;

        ShowOptions showOptions = new ShowOptions();
        showOptions.resultCallback = HandleShowResult;
        Advertisement.Show(placementId, showOptions);

        if (onAdStarted != null)
        {
            onAdStarted.Invoke(adPlacement, EventArgs.Empty);
        }
    }

    protected override void LoadInterstitial(AdPlacement adPlacement)
    {
        _placementIds.TryGetValue(adPlacement, out var placementId);

        if (TextUtil.Empty(placementId))
        {
            return;
        }

        if (onAdLoaded != null)
        {
            onAdLoaded.Invoke(adPlacement, EventArgs.Empty);
        }
    }

    protected override void ShowInterstitial(AdPlacement adPlacement, bool isShowDefault = true)
    {
        _placementIds.TryGetValue(adPlacement, out var placementId);

        // Interstitials have no default fallback; a missing or unready placement only raises the
        // failure event.
        if (TextUtil.Empty(placementId) || !Advertisement.IsReady(placementId))
        {
            if (onAdFailedToLoad != null)
            {
                AdEndedEventArgs args = new AdEndedEventArgs
                {
                    IsCompletedView = false,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };

                onAdFailedToLoad.Invoke(adPlacement, args);
            }

            return;
        }

        this.currentAdPlacement = adPlacement;

        ShowOptions showOptions = new ShowOptions();
        showOptions.resultCallback = HandleShowResult;
        Advertisement.Show(placementId, showOptions);

        if (onAdStarted != null)
        {
            onAdStarted.Invoke(adPlacement, EventArgs.Empty);
        }
    }

    protected void OnDestroy()
    {
    }

    private void HandleShowResult(ShowResult result)
    {
        // Finished and Skipped both go to onAdFinished and differ only in IsCompletedView, while
        // only Failed goes to onAdFailedToLoad. TimeWatched is always 0 because ShowResult carries
        // no duration.
        if (result == ShowResult.Finished)
        {
            print("Unity ad finished=" + this.currentAdPlacement);

            if (onAdFinished != null)
            {
                AdEndedEventArgs eventArgs = new AdEndedEventArgs
                {
                    IsCompletedView = true,
                    IsFailedToLoad = false,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };

                onAdFinished.Invoke(this.currentAdPlacement, eventArgs);
            }
        }
        else if (result == ShowResult.Skipped)
        {
            print("Unity ad skipped=" + this.currentAdPlacement);

            if (onAdFinished != null)
            {
                AdEndedEventArgs eventArgs = new AdEndedEventArgs
                {
                    IsCompletedView = false,
                    IsFailedToLoad = false,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };

                onAdFinished.Invoke(this.currentAdPlacement, eventArgs);
            }
        }
        else if (result == ShowResult.Failed)
        {
            print("Unity ad failed to load=" + this.currentAdPlacement);

            if (onAdFailedToLoad != null)
            {
                AdEndedEventArgs eventArgs = new AdEndedEventArgs
                {
                    IsCompletedView = false,
                    IsFailedToLoad = true,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };

                onAdFailedToLoad.Invoke(this.currentAdPlacement, eventArgs);
            }
        }
    }
}
