/*
 * Stands in for an ad network using a prefab that carries an AdsTest component. Init instantiates
 * it and bridges AdsTest's static events into the base callbacks. Load calls report success at
 * once, while Show calls go to the instantiated AdsTest. A finished ad triggers another immediate
 * "loaded" report.
 */
using System;
using UnityEngine;

public class TestAds : AdsNetwork {
    public GameObject OpAds;

    private AdsTest opAds;

    protected override void Init() {
        if (onInitializeEvent != null) {
            onInitializeEvent();
        }

        // The prefab must carry an AdsTest component, and IsAdsLoaded and both Show methods use
        // this instance.
        opAds = Instantiate(OpAds).GetComponent<AdsTest>();
        AdsTest.onAdStartedEvent += OnAdStartedEventHandler;
        AdsTest.adPlayableEvent += OnAdPlayableEventHandler;
        AdsTest.onAdFinishedEvent += OnAdFinishedEventHandler;
    }

    private void OnAdStartedEventHandler(AdPlacement adPlacement) {
        if (onAdStarted != null) {
            onAdStarted(adPlacement, new EventArgs());
        }
    }

    /// <summary>
    /// The placement is ignored: one loaded state from AdsTest answers for every placement.
    /// </summary>
    public override bool IsAdsLoaded(AdPlacement adPlacement) {
        return opAds.AdLoaded();
    }

    /// <summary>
    /// A false playable value is reported as a load failure with IsFailedToLoad set.
    /// </summary>
    private void OnAdPlayableEventHandler(AdPlacement adPlacement, bool playable) {
        if (playable) {
            if (onAdLoaded != null) {
                onAdLoaded(adPlacement, new EventArgs());
            }
        }
        else {
            if (onAdFailedToLoad != null) {
                AdEndedEventArgs failEvent = new AdEndedEventArgs {
                    IsCompletedView = false,
                    IsFailedToLoad = true,
                    TimeWatched = 0,
                    WasCallToActionClicked = false
                };
                onAdFailedToLoad(adPlacement, failEvent);
            }
        }
    }

    private void OnAdFinishedEventHandler(AdPlacement adPlacement, AdEndedEventArgs adEndedEventArgs) {
        if (onAdFinished != null) {
            onAdFinished(adPlacement, adEndedEventArgs);
        }

        // After each finish the placement is reported as loaded again, since LoadRewardedVideo
        // only raises onAdLoaded.
        LoadRewardedVideo(adPlacement);
    }

    /// <summary>
    /// Nothing is actually loaded; listeners are simply told the placement is ready.
    /// </summary>
    protected override void LoadRewardedVideo(AdPlacement adPlacement) {
        if (onAdLoaded != null) {
            onAdLoaded(adPlacement, new EventArgs());
        }
    }

    protected override void ShowRewardedVideo(AdPlacement adPlacement, bool isShowDefault = true) {
        opAds.Show(adPlacement);
    }

    protected override void LoadInterstitial(AdPlacement adPlacement) {
        if (onAdLoaded != null) {
            onAdLoaded(adPlacement, new EventArgs());
        }
    }

    protected override void ShowInterstitial(AdPlacement adPlacement, bool isShowDefault = true) {
        opAds.Show(adPlacement);
    }


    /// <summary>
    /// The AdsTest events are static and outlive this component, so the handlers are removed here.
    /// </summary>
    private void OnDestroy() {
        AdsTest.onAdStartedEvent -= OnAdStartedEventHandler;
        AdsTest.adPlayableEvent -= OnAdPlayableEventHandler;
        AdsTest.onAdFinishedEvent -= OnAdFinishedEventHandler;
    }
}
