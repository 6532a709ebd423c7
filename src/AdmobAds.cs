/*
 * Puts AdMob behind the AdsNetwork interface and maps each AdPlacement to an ad unit id through
 * the dictionary. Init starts the SDK, takes the shared rewarded-video object, requests the
 * Default placement and then attaches the event handlers. Rewarded placements all share that one
 * static RewardBasedVideoAd, while each interstitial load replaces the static InterstitialAd with
 * a new one. Show methods record currentAdPlacement just before showing. Every SDK event handler
 * reports that placement through the base class callbacks, so callers learn which placement a view
 * belonged to.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobAds : AdsNetwork {
    private const string appId = "ca-app-pub-0000000000000000~0000000000";

    /// <summary>
    /// Both ad objects are static, so they are shared by every AdmobAds instance; rewardBasedVideo
    /// holds the SDK singleton once Init has run.
    /// </summary>
    private static RewardBasedVideoAd rewardBasedVideo;
    private static InterstitialAd interstitialAd;
    /// <summary>
    /// Only the Show paths assign this, so load and failure events report the placement last shown
    /// rather than the one being loaded; before any show it holds the enum's default value.
    /// </summary>
    private AdPlacement currentAdPlacement;
    /// <summary>
    /// Links one rewarded view's reward event to its close event: the reward handler sets it and
    /// the close handler reads it and then clears it.
    /// </summary>
    private bool isRewarded;

    /// <summary>
    /// A placement missing from this map yields a null id from TryGetValue, and every method treats
    /// that as "no ad" through TextUtil.Empty.
    /// </summary>
    private readonly Dictionary<AdPlacement, string> _placementIds = new Dictionary<AdPlacement, string> {
        {AdPlacement.Default, "ca-app-pub-0000000000000000/0000000001"},
        {AdPlacement.Cinema, "ca-app-pub-0000000000000000/0000000002"},
        {AdPlacement.Revive, "ca-app-pub-0000000000000000/0000000003"},
        {AdPlacement.X2Victory, "ca-app-pub-0000000000000000/0000000004"},
        {AdPlacement.X2GameOver, "ca-app-pub-0000000000000000/0000000005"},
        {AdPlacement.FinishLevel, "ca-app-pub-0000000000000000/0000000006"},
        {AdPlacement.FinishMiniGame, "ca-app-pub-0000000000000000/0000000007"}
    };

    /// <summary>
    /// If the SDK returns no rewarded-video instance, the method logs and stops, so neither
    /// onInitializeEvent nor any handler wiring happens.
    /// </summary>
    protected override void Init() {
        MobileAds.Initialize(appId);
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        if (rewardBasedVideo == null) {
            Debug.LogError("Admob can not initialize");
            return;
        }

        if (onInitializeEvent != null) {
            onInitializeEvent();
        }

        LoadDefaultAds();

        rewardBasedVideo.OnAdLoaded += HandleAdLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleAdFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleAdOpened;
        rewardBasedVideo.OnAdStarted += HandleAdStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleAdClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleAdLeftApplication;
    }

    /// <summary>
    /// For an interstitial placement this needs a loaded interstitial; any other placement asks the
    /// one shared rewarded video. A rewarded placement therefore reads true whenever any rewarded
    /// video is loaded, whichever placement requested it.
    /// </summary>
    public override bool IsAdsLoaded(AdPlacement adPlacement) {
        string placementId;
        _placementIds.TryGetValue(adPlacement, out placementId);
        return !TextUtil.Empty(placementId) && (adPlacement.GetAdType() == AdType.Interstitial
                   ? interstitialAd != null && interstitialAd.IsLoaded()
                   : rewardBasedVideo.IsLoaded());
    }

    /// <summary>
    /// Passes the placement id both in the request extras and as the SDK's unit id, so the same id
    /// ends up in two places.
    /// </summary>
    protected override void LoadRewardedVideo(AdPlacement adPlacement) {
        string placementId;
        _placementIds.TryGetValue(adPlacement, out placementId);
        if (rewardBasedVideo == null || TextUtil.Empty(placementId)) {
            return;
        }

        rewardBasedVideo.LoadAd(CreateAdRequest(placementId), placementId);
    }

    /// <summary>
    /// When nothing can be shown, failure is reported for the requested placement first; then,
    /// unless isShowDefault is false, ShowDefaultAds tries the Default unit under that same
    /// placement.
    /// </summary>
    protected override void ShowRewardedVideo(AdPlacement adPlacement, bool isShowDefault = true) {
        string placementId;
        _placementIds.TryGetValue(adPlacement, out placementId);
        if (rewardBasedVideo == null || TextUtil.Empty(placementId) || !rewardBasedVideo.IsLoaded()) {
            AdEndedEventArgs failEvent = new AdEndedEventArgs {
                IsCompletedView = false,
                TimeWatched = 0,
                WasCallToActionClicked = false
            };
            onAdFailedToLoad(adPlacement, failEvent);
            if (!isShowDefault) {
                return;
            }

            ShowDefaultAds(adPlacement);
            return;
        }

        // Set before Show so that the opened, rewarded and closed events fired by this view carry
        // the requested placement.
        currentAdPlacement = adPlacement;
        rewardBasedVideo.Show();
    }

    /// <summary>
    /// Called once from Init so that a rewarded video is already requested before any
    /// placement-specific load.
    /// </summary>
    private void LoadDefaultAds() {
        string placementId;
        _placementIds.TryGetValue(AdPlacement.Default, out placementId);
        if (rewardBasedVideo == null || TextUtil.Empty(placementId)) {
            return;
        }

        rewardBasedVideo.LoadAd(CreateAdRequest(placementId), placementId);
    }

    /// <summary>
    /// Only the Default id is checked here, and the shared video is shown but reported under the
    /// caller's placement. With a Revive request, for example, the finish callbacks say Revive.
    /// </summary>
    private void ShowDefaultAds(AdPlacement adPlacement) {
        string placementId;
        _placementIds.TryGetValue(AdPlacement.Default, out placementId);
        if (rewardBasedVideo == null || TextUtil.Empty(placementId)) {
            if (onAdFailedToLoad != null) {
                AdEndedEventArgs failEvent = new AdEndedEventArgs {
                    IsCompletedView = false,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };
                onAdFailedToLoad(adPlacement, failEvent);
            }

            return;
        }

        currentAdPlacement = adPlacement;
        rewardBasedVideo.Show();
    }

    /// <summary>
    /// Each load destroys the previous interstitial, then builds a fresh one for this placement's
    /// unit and attaches handlers before calling LoadAd, so that the load result reaches
    /// HandleAdLoaded or HandleAdFailedToLoad.
    /// </summary>
    protected override void LoadInterstitial(AdPlacement adPlacement) {
        string placementId;
        _placementIds.TryGetValue(adPlacement, out placementId);
        if (TextUtil.Empty(placementId)) {
            return;
        }

        if (interstitialAd != null) {
            interstitialAd.Destroy();
        }

        interstitialAd = new InterstitialAd(placementId);
        interstitialAd.OnAdClosed += HandleInterstitialClosed;
        interstitialAd.OnAdFailedToLoad += HandleAdFailedToLoad;
        interstitialAd.OnAdLoaded += HandleAdLoaded;
        interstitialAd.OnAdOpening += HandleAdOpened;
        interstitialAd.OnAdLeavingApplication += HandleAdLeftApplication;

        interstitialAd.LoadAd(CreateAdRequest(placementId));
    }

    /// <summary>
    /// Unlike the rewarded path, a failure here only reports; there is no Default fallback even
    /// when isShowDefault is true.
    /// </summary>
    protected override void ShowInterstitial(AdPlacement adPlacement, bool isShowDefault = true) {
        string placementId;
        _placementIds.TryGetValue(adPlacement, out placementId);
        if (TextUtil.Empty(placementId) || interstitialAd == null || !interstitialAd.IsLoaded()) {
            if (onAdFailedToLoad != null) {
                AdEndedEventArgs failEvent = new AdEndedEventArgs {
                    IsCompletedView = false,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };
                onAdFailedToLoad(adPlacement, failEvent);
            }

            return;
        }

        currentAdPlacement = adPlacement;
        interstitialAd.Show();
    }

    /// <summary>
    /// Each request is marked with the "SIMULATOR" test device and carries the unit id as the
    /// "placement_id" extra.
    /// </summary>
    private AdRequest CreateAdRequest(string placementId) {
        return new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .AddExtra("placement_id", placementId)
            .Build();
    }

    /// <summary>
    /// The ad objects are static and outlive this component, so the handlers are detached here; the
    /// current interstitial is also destroyed.
    /// </summary>
    protected void OnDestroy() {
        if (rewardBasedVideo != null) {
            rewardBasedVideo.OnAdLoaded -= HandleAdLoaded;
            rewardBasedVideo.OnAdFailedToLoad -= HandleAdFailedToLoad;
            rewardBasedVideo.OnAdOpening -= HandleAdOpened;
            rewardBasedVideo.OnAdStarted -= HandleAdStarted;
            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed -= HandleAdClosed;
            rewardBasedVideo.OnAdLeavingApplication -= HandleAdLeftApplication;
        }

        if (interstitialAd != null) {
            interstitialAd.OnAdClosed -= HandleInterstitialClosed;
            interstitialAd.OnAdFailedToLoad -= HandleAdFailedToLoad;
            interstitialAd.OnAdLoaded -= HandleAdLoaded;
            interstitialAd.OnAdOpening -= HandleAdOpened;
            interstitialAd.OnAdLeavingApplication -= HandleAdLeftApplication;
            interstitialAd.Destroy();
        }
    }

    /// <summary>
    /// Shared by rewarded and interstitial loads, so the listener cannot tell which ad kind
    /// finished loading.
    /// </summary>
    private void HandleAdLoaded(object sender, EventArgs args) {
        print("Admob ad loaded=" + currentAdPlacement);
        if (onAdLoaded != null) {
            onAdLoaded(currentAdPlacement, args);
        }
    }

    /// <summary>
    /// Marks IsFailedToLoad, unlike the show-time failures, which leave it false.
    /// </summary>
    private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        print("Admob ad failed to load=" + currentAdPlacement);
        if (onAdFailedToLoad != null) {
            AdEndedEventArgs failEvent = new AdEndedEventArgs {
                IsCompletedView = false,
                IsFailedToLoad = true,
                TimeWatched = 0,
                WasCallToActionClicked = false
            };
            onAdFailedToLoad(currentAdPlacement, failEvent);
        }
    }

    /// <summary>
    /// Both the opening and the started events raise onAdStarted, so one rewarded view can report a
    /// start twice.
    /// </summary>
    private void HandleAdOpened(object sender, EventArgs args) {
        print("Admob ad opened=" + currentAdPlacement);
        if (onAdStarted != null) {
            onAdStarted(currentAdPlacement, args);
        }
    }

    private void HandleAdStarted(object sender, EventArgs args) {
        print("Admob ad started=" + currentAdPlacement);
        if (onAdStarted != null) {
            onAdStarted(currentAdPlacement, args);
        }
    }

    private void HandleAdClosed(object sender, EventArgs args) {
        print("Admob ad closed=" + currentAdPlacement);
        // A rewarded view was already reported as completed; a view closed without the reward is not.
        if (onAdFinished != null && !isRewarded) {
            AdEndedEventArgs failEvent = new AdEndedEventArgs {
                IsCompletedView = false,
                IsFailedToLoad = false,
                TimeWatched = 0,
                WasCallToActionClicked = false
            };
            onAdFinished(currentAdPlacement, failEvent);
        }
        // Cleared after every close so that the next view starts out unrewarded.
        isRewarded = false;
    }

    /// <summary>
    /// The flag is set before the callback so that the close which follows does not report a
    /// second, incomplete finish.
    /// </summary>
    private void HandleRewardBasedVideoRewarded(object sender, Reward args) {
        print("Admob ad rewarded=" + currentAdPlacement);
        isRewarded = true;
        if (onAdFinished != null) {
            AdEndedEventArgs finishEvent = new AdEndedEventArgs {
                IsCompletedView = true,
                IsFailedToLoad = false,
                TimeWatched = 0,
                WasCallToActionClicked = false
            };
            onAdFinished(currentAdPlacement, finishEvent);
        }
    }

    private void HandleAdLeftApplication(object sender, EventArgs args) {
        print("Admob ad left application=" + currentAdPlacement);
    }

    /// <summary>
    /// An interstitial has no reward event, so its close is always reported as a completed view.
    /// </summary>
    private void HandleInterstitialClosed(object sender, EventArgs args) {
        print("Admob interstitial ad closed=" + currentAdPlacement);
        if (onAdFinished != null) {
            AdEndedEventArgs finishEvent = new AdEndedEventArgs {
                IsCompletedView = true,
                IsFailedToLoad = false,
                TimeWatched = 0,
                WasCallToActionClicked = false
            };
            onAdFinished(currentAdPlacement, finishEvent);
        }
    }
}
