/*
 * Base class for each ad network component. It holds the callback delegates that AdsController
 * assigns, and its public Load and Show pick the interstitial or the rewarded-video hook from the
 * placement's AdTypeAttribute. Start runs Init only after a short wait.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class AdsNetwork : MonoBehaviour {
    public Action onInitializeEvent;
    public OnAdLoaded onAdLoaded;
    public OnAdFailedToLoad onAdFailedToLoad;
    public OnAdStarted onAdStarted;
    public OnAdFinished onAdFinished;


    /// <summary>
    /// An interstitial placement goes to LoadInterstitial; every other ad type is treated as a
    /// rewarded video.
    /// </summary>
    public void Load(AdPlacement adPlacement) {
        if (adPlacement.GetAdType() == AdType.Interstitial) {
            LoadInterstitial(adPlacement);
        }
        else {
            LoadRewardedVideo(adPlacement);
        }
    }

    /// <summary>
    /// isShowDefault passes through unchanged; each subclass decides what to do with it.
    /// </summary>
    public void Show(AdPlacement adPlacement, bool isShowDefault = true) {
        if (adPlacement.GetAdType() == AdType.Interstitial) {
            ShowInterstitial(adPlacement, isShowDefault);
        }
        else {
            ShowRewardedVideo(adPlacement, isShowDefault);
        }
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so Init happens after the 0.01-second wait
    /// rather than during Start.
    /// </summary>
    protected virtual IEnumerator Start() {
        yield return new WaitForSeconds(0.01f);
        Init();
    }

    protected abstract void Init();
    public abstract bool IsAdsLoaded(AdPlacement adPlacement);
    protected abstract void LoadRewardedVideo(AdPlacement adPlacement);
    protected abstract void ShowRewardedVideo(AdPlacement adPlacement, bool isShowDefault = true);
    protected abstract void LoadInterstitial(AdPlacement adPlacement);
    protected abstract void ShowInterstitial(AdPlacement adPlacement, bool isShowDefault = true);

    /// <summary>
    /// The failure and finish delegates take AdEndedEventArgs, while the load and start delegates
    /// take plain EventArgs.
    /// </summary>
    public delegate void OnAdFailedToLoad(AdPlacement adPlacement, AdEndedEventArgs adEndedEventArgs);

    public delegate void OnAdFinished(AdPlacement adPlacement, AdEndedEventArgs adEndedEventArgs);

    public delegate void OnAdLoaded(AdPlacement adPlacement, EventArgs eventArgs);

    public delegate void OnAdStarted(AdPlacement adPlacement, EventArgs eventArgs);
}
