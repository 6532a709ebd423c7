// Stand-in for GoogleMobileAds.Api.RewardBasedVideoAd (AdMob): loads are only recorded; the video is loaded only when a test calls SimulateLoaded.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityThreading;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Test-facing calls: <see cref="SimulateLoaded"/> loads the video (raising OnAdLoaded) and
    /// chooses whether showing it rewards the viewer; <see cref="SimulateFailedToLoad"/> raises
    /// OnAdFailedToLoad. Show() on a loaded video uses it up and, at the start of the next frame,
    /// raises OnAdOpening, OnAdStarted, OnAdRewarded (if rewarded; a skipped view is not) and
    /// OnAdClosed. Show() on a video that is not loaded does nothing.
    /// </summary>
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>The ad unit ids of every LoadAd call, in order.</summary>
        public List<string> LoadRequests { get; } = new List<string>();

        private bool loaded;
        private bool rewardOnShow;

        static RewardBasedVideoAd()
        {
            Engine.Resetting += () => Instance.Clear();
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            LoadRequests.Add(adUnitId);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }

            loaded = false;
            bool rewarded = rewardOnShow;
            UnityThreadHelper.Dispatcher.Dispatch(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                if (rewarded)
                {
                    OnAdRewarded?.Invoke(this, new Reward());
                }
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>Test-facing: the video is loaded; showing it rewards the viewer unless rewarded is false (a skipped view).</summary>
        public void SimulateLoaded(bool rewarded = true)
        {
            loaded = true;
            rewardOnShow = rewarded;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Test-facing: the network answers a load with a failure.</summary>
        public void SimulateFailedToLoad(string message = "No fill")
        {
            loaded = false;
            OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message });
        }

        private void Clear()
        {
            loaded = false;
            rewardOnShow = false;
            LoadRequests.Clear();
            OnAdLoaded = null;
            OnAdFailedToLoad = null;
            OnAdOpening = null;
            OnAdStarted = null;
            OnAdRewarded = null;
            OnAdClosed = null;
            OnAdLeavingApplication = null;
        }
    }
}
