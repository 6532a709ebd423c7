// Stand-in for GoogleMobileAds.Api.InterstitialAd (AdMob): a load does nothing by itself; an interstitial is loaded only when a test calls SimulateLoaded.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityThreading;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Test-facing calls (static, since the game keeps its interstitials to itself):
    /// <see cref="SimulateLoaded"/> loads every live interstitial of an ad unit (raising
    /// OnAdLoaded), <see cref="SimulateFailedToLoad"/> raises OnAdFailedToLoad on them. Show() on a
    /// loaded one uses it up and raises OnAdOpening then OnAdClosed at the start of the next frame;
    /// on one that is not loaded it does nothing.
    /// </summary>
    public class InterstitialAd
    {
        private static readonly List<InterstitialAd> live = new List<InterstitialAd>();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly string adUnitId;
        private bool loaded;

        static InterstitialAd()
        {
            Engine.Resetting += () => live.Clear();
        }

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
            live.Add(this);
        }

        public void LoadAd(AdRequest request)
        {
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
            UnityThreadHelper.Dispatcher.Dispatch(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            loaded = false;
            live.Remove(this);
        }

        /// <summary>Test-facing: every live interstitial of this ad unit is loaded.</summary>
        public static void SimulateLoaded(string adUnitId)
        {
            foreach (InterstitialAd ad in live.ToArray())
            {
                if (ad.adUnitId == adUnitId)
                {
                    ad.loaded = true;
                    ad.OnAdLoaded?.Invoke(ad, EventArgs.Empty);
                }
            }
        }

        /// <summary>Test-facing: every live interstitial of this ad unit fails to load.</summary>
        public static void SimulateFailedToLoad(string adUnitId, string message = "No fill")
        {
            foreach (InterstitialAd ad in live.ToArray())
            {
                if (ad.adUnitId == adUnitId)
                {
                    ad.loaded = false;
                    ad.OnAdFailedToLoad?.Invoke(ad, new AdFailedToLoadEventArgs { Message = message });
                }
            }
        }
    }
}
