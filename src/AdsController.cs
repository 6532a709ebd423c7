/*
 * Sits between game code and the ad networks. Start assigns each network's callbacks to handlers
 * here; these tag the event with its AdNetwork and forward it to the public Action events. The
 * Unity, Vungle and Admob handlers pass this through UnityThreadHelper.Dispatcher, while the Test
 * callbacks invoke listeners directly. ShowAd builds a fallback order that starts with a preferred
 * network and shows the ad on the first network that reports it loaded. The Admob and Vungle
 * handlers request a fresh load for the placement after each finish or load failure; the Unity
 * handlers do not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityThreading;

public class AdsController : MonoBehaviour {
    /// <summary>
    /// Listeners receive the reporting network and placement; OnAdCompleted also gets the view
    /// result, which can include an incomplete view.
    /// </summary>
    public Action<AdNetwork, AdPlacement, AdEndedEventArgs> OnAdCompleted;
    public Action<AdNetwork, AdPlacement> OnAdStarted;
    public Action<AdNetwork, AdPlacement> OnAdFailedToLoad;
    public Action<AdNetwork, AdPlacement> OnAdLoaded;

    public UnityAds unityAds;
    public VungleAds vungleAds;
    public AdmobAds admobAds;
    public TestAds testAds;

    /// <summary>
    /// Rebuilt from scratch on every ShowAd call; its order is the order in which networks are
    /// tried.
    /// </summary>
    private readonly LinkedList<AdsNetwork> priorityAdsNetworks = new LinkedList<AdsNetwork>();

    /// <summary>
    /// Routes to a single network. Any value other than Vungle, Admob or UnityAds, Test included,
    /// loads nothing.
    /// </summary>
    public void Load(AdPlacement adPlacement, AdNetwork adNetwork = AdNetwork.UnityAds) {
        if (adNetwork == AdNetwork.Vungle) {
            vungleAds.Load(adPlacement);
        }

        if (adNetwork == AdNetwork.Admob) {
            admobAds.Load(adPlacement);
        }

        if (adNetwork == AdNetwork.UnityAds) {
            unityAds.Load(adPlacement);
        }
    }

    /// <summary>
    /// The remote setting is parsed case-insensitively, so "admob" selects Admob; a name that
    /// matches no member makes Enum.Parse throw.
    /// </summary>
    public void ShowAd(AdPlacement adPlacement) {
        string adNetworkString = RemoteSettingsConfig.PriorityAdNetwork;
        AdNetwork adNetwork = (AdNetwork) Enum.Parse(typeof(AdNetwork), adNetworkString, true);
        ShowAd(adPlacement, adNetwork);
    }

    /// <summary>
    /// Example: Admob gives the order Admob, UnityAds, Vungle. Any value without its own case, such
    /// as Test, gets the same order as UnityAds.
    /// </summary>
    public void ShowAd(AdPlacement adPlacement, AdNetwork adNetwork) {
        priorityAdsNetworks.Clear();
        switch (adNetwork) {
            case AdNetwork.Vungle:
                //Add priority
                priorityAdsNetworks.AddFirst(vungleAds);
                // AddAfter on First puts this network second, and AddLast then puts the remaining
                // one third.
                priorityAdsNetworks.AddAfter(priorityAdsNetworks.First, unityAds);
                priorityAdsNetworks.AddLast(admobAds);

                break;
            case AdNetwork.Admob:
                //Add priority
                priorityAdsNetworks.AddFirst(admobAds);
                priorityAdsNetworks.AddAfter(priorityAdsNetworks.First, unityAds);
                priorityAdsNetworks.AddLast(vungleAds);

                break;
            case AdNetwork.UnityAds:
                //Add priority
                priorityAdsNetworks.AddFirst(unityAds);
                priorityAdsNetworks.AddAfter(priorityAdsNetworks.First, admobAds);
                priorityAdsNetworks.AddLast(vungleAds);
                break;
            default:
                //Add priority
                priorityAdsNetworks.AddFirst(unityAds);
                priorityAdsNetworks.AddAfter(priorityAdsNetworks.First, admobAds);
                priorityAdsNetworks.AddLast(vungleAds);
                break;
        }

        // The do-while can read First without a null check because every branch above adds three
        // nodes. Show is called with isShowDefault left true.
        var showed = false;
        var current = priorityAdsNetworks.First;
        do {
            var value = current.Value;
            if (value.IsAdsLoaded(adPlacement)) {
                value.Show(adPlacement);
                showed = true;
                break;
            }

            current = current.Next;
        } while (current != null);

        // When no network shows an ad, the only result is this log; none of the public events
        // fire.
        if (!showed) {
            Debug.LogError("All ad network fail to show");
        }
    }

    /// <summary>
    /// Defaults to Vungle when no network is given; Test or any other value returns false.
    /// </summary>
    public bool IsAdsLoaded(AdPlacement adPlacement, AdNetwork adNetwork = AdNetwork.Vungle) {
        if (adNetwork == AdNetwork.Vungle) {
            return vungleAds.IsAdsLoaded(adPlacement);
        }

        if (adNetwork == AdNetwork.Admob) {
            return admobAds.IsAdsLoaded(adPlacement);
        }

        if (adNetwork == AdNetwork.UnityAds) {
            return unityAds.IsAdsLoaded(adPlacement);
        }

        return false;
    }

    /// <summary>
    /// AdsNetwork.Start waits briefly before Init, which gives this method a chance to assign
    /// onInitializeEvent and the other callbacks first. Plain assignment replaces any delegate
    /// already set on a network.
    /// </summary>
    private void Start() {
        // This starting order only lasts until the first ShowAd, which clears and rebuilds the
        // list.
        priorityAdsNetworks.AddFirst(vungleAds);
        priorityAdsNetworks.AddAfter(priorityAdsNetworks.First, unityAds);
        priorityAdsNetworks.AddLast(admobAds);

        unityAds.onInitializeEvent = UnityOnInitializeEvent;
        unityAds.onAdFinished = UnityOnAdFinished;
        unityAds.onAdStarted = UnityOnAdStarted;
        unityAds.onAdLoaded = UnityOnAdLoaded;
        unityAds.onAdFailedToLoad = UnityOnAdFailedToLoad;

        vungleAds.onInitializeEvent = VungleOnInitializeEvent;
        vungleAds.onAdFinished = VungleOnAdFinished;
        vungleAds.onAdStarted = VungleOnAdStarted;
        vungleAds.onAdLoaded = VungleOnAdLoaded;
        vungleAds.onAdFailedToLoad = VungleOnAdFailedToLoad;

        admobAds.onInitializeEvent = AdmobOnInitializeEvent;
        admobAds.onAdFailedToLoad = AdmobOnAdFailedToLoad;
        admobAds.onAdFinished = AdmobOnAdFinished;
        admobAds.onAdStarted = AdmobOnAdStarted;
        admobAds.onAdLoaded = AdmobOnAdLoaded;

      
        // The Test callbacks run listeners on the calling thread, without going through the
        // dispatcher.
        testAds.onAdStarted = (adPlacement, eventArgs) => {
            Debug.Log("Test ad started");
            if(OnAdStarted!=null)
                OnAdStarted(AdNetwork.Test, adPlacement);
        };
        testAds.onAdFinished = (adPlacement, finishEvent) => {
            Debug.Log("Test ad finished");
            Debug.Log("placement: " + adPlacement);
            Debug.Log("is complete view: " + finishEvent.IsCompletedView);
            Debug.Log("is failed to load: " + finishEvent.IsFailedToLoad);
            Debug.Log("time to watch: " + finishEvent.TimeWatched);
            if (OnAdCompleted != null)
                OnAdCompleted(AdNetwork.Test, adPlacement, finishEvent);
        };
        testAds.onAdFailedToLoad = (adPlacement, finishEvent) => {
            if (OnAdFailedToLoad != null)
                OnAdFailedToLoad(AdNetwork.Test, adPlacement);
        };

        testAds.onAdLoaded = (adPlacement, finishEvent) => {
            if (OnAdLoaded != null)
                OnAdLoaded(AdNetwork.Test, adPlacement);
        };

        var dispatcher = UnityThreadHelper.Dispatcher;
    }

    /// <summary>
    /// Only the started and completed listeners are dropped here; OnAdLoaded and OnAdFailedToLoad
    /// keep theirs.
    /// </summary>
    public void OnDestroy() {
        OnAdStarted = null;
        OnAdCompleted = null;
    }

    private void AdmobOnInitializeEvent() {
        Debug.Log("Admob is initialized!");
    }

    /// <summary>
    /// Like the other forwarding handlers, it checks for listeners now but invokes them later,
    /// inside the dispatched lambda.
    /// </summary>
    private void AdmobOnAdLoaded(AdPlacement adPlacement, EventArgs eventargs) {
        Debug.Log("Vungle ad loaded at placement: " + adPlacement);
        if (OnAdLoaded != null)
            UnityThreadHelper.Dispatcher.Dispatch(() => { OnAdLoaded(AdNetwork.Admob, adPlacement); });
    }

    private void AdmobOnAdFailedToLoad(AdPlacement adPlacement, AdEndedEventArgs finishEvent) {
        Debug.Log("Admob ad failed to load: " + adPlacement);
        if (OnAdFailedToLoad != null)
            UnityThreadHelper.Dispatcher.Dispatch(() => { OnAdFailedToLoad(AdNetwork.Admob, adPlacement); });

        // A failed load immediately requests another load for the same placement, so repeated
        // failures keep triggering new requests.
        admobAds.Load(adPlacement);
    }

    private void AdmobOnAdStarted(AdPlacement adPlacement, EventArgs eventargs) {
        Debug.Log("Admob ad started");
        if (OnAdStarted != null)
            UnityThreadHelper.Dispatcher.Dispatch(() => { OnAdStarted(AdNetwork.Admob, adPlacement); });
    }

    private void AdmobOnAdFinished(AdPlacement adPlacement, AdEndedEventArgs finishEvent) {
        Debug.Log("Admob ad finished");
        Debug.Log("placementID: " + adPlacement);
        Debug.Log("is complete view: " + finishEvent.IsCompletedView);
        Debug.Log("time to watch: " + finishEvent.TimeWatched);
        if (OnAdCompleted != null)
            UnityThreadHelper.Dispatcher.Dispatch(() => { OnAdCompleted(AdNetwork.Admob, adPlacement, finishEvent); });

        // Reloads straight after a finish so that the placement has an ad ready for its next show.
        admobAds.Load(adPlacement);
    }

    private void VungleOnInitializeEvent() {
        Debug.Log("Vungle is initialized!");
    }

    private void VungleOnAdLoaded(AdPlacement adPlacement, EventArgs eventargs) {
        Debug.Log("Vungle ad loaded at placement: " + adPlacement);
        if (OnAdLoaded != null)
            UnityThreadHelper.Dispatcher.Dispatch(() => { OnAdLoaded(AdNetwork.Vungle, adPlacement); });
    }

    private void VungleOnAdFailedToLoad(AdPlacement adPlacement, AdEndedEventArgs finishEvent) {
        Debug.Log("Vungle failed to load ad at placement: " + adPlacement);
        if (OnAdFailedToLoad != null)
            UnityThreadHelper.Dispatcher.Dispatch(() => { OnAdFailedToLoad(AdNetwork.Vungle, adPlacement); });

        // Same reload-on-failure rule as for Admob.
        vungleAds.Load(adPlacement);
    }

    private void VungleOnAdStarted(AdPlacement adPlacement, EventArgs eventargs) {
        Debug.Log("Vungle ad started");
        if (OnAdStarted != null)
            UnityThreadHelper.Dispatcher.Dispatch(() => { OnAdStarted(AdNetwork.Vungle, adPlacement); });
    }

    private void VungleOnAdFinished(AdPlacement adPlacement, AdEndedEventArgs finishEvent) {
        Debug.Log("Vungle ad finished");
        Debug.Log("placement: " + adPlacement);
        Debug.Log("is complete view: " + finishEvent.IsCompletedView);
        Debug.Log("is failed to load: " + finishEvent.IsFailedToLoad);
        Debug.Log("time to watch: " + finishEvent.TimeWatched);
        if (OnAdCompleted != null)
            UnityThreadHelper.Dispatcher.Dispatch(() => { OnAdCompleted(AdNetwork.Vungle, adPlacement, finishEvent); }
            );

        // Same reload-after-finish rule as for Admob.
        vungleAds.Load(adPlacement);
    }

    private void UnityOnInitializeEvent() {
        Debug.Log("Unity ads is initialized!");
    }

    private void UnityOnAdLoaded(AdPlacement adPlacement, EventArgs eventargs) {
        Debug.Log("Unity ad loaded at placement: " + adPlacement);
        if (OnAdLoaded != null)
            UnityThreadHelper.Dispatcher.Dispatch(() => { OnAdLoaded(AdNetwork.UnityAds, adPlacement); });
    }

    /// <summary>
    /// Unlike the Admob and Vungle handlers, nothing is reloaded after a Unity failure.
    /// </summary>
    private void UnityOnAdFailedToLoad(AdPlacement adPlacement, AdEndedEventArgs finishEvent) {
        Debug.Log("Unity failed to load ad at placement: " + adPlacement);
        if (OnAdFailedToLoad != null)
            UnityThreadHelper.Dispatcher.Dispatch(() => { OnAdFailedToLoad(AdNetwork.UnityAds, adPlacement); });
    }

    private void UnityOnAdStarted(AdPlacement adPlacement, EventArgs eventargs) {
        Debug.Log("Unity ad started");
        if (OnAdStarted != null)
            UnityThreadHelper.Dispatcher.Dispatch(() => { OnAdStarted(AdNetwork.UnityAds, adPlacement); });
    }

    /// <summary>
    /// Nothing is reloaded after a Unity finish either.
    /// </summary>
    private void UnityOnAdFinished(AdPlacement adPlacement, AdEndedEventArgs finishEvent) {
        Debug.Log("Unity ad finished");
        Debug.Log("placement: " + adPlacement);
        Debug.Log("is complete view: " + finishEvent.IsCompletedView);
        Debug.Log("is failed to load: " + finishEvent.IsFailedToLoad);
        Debug.Log("time to watch: " + finishEvent.TimeWatched);
        if (OnAdCompleted != null)
            UnityThreadHelper.Dispatcher.Dispatch(() => { OnAdCompleted(AdNetwork.UnityAds, adPlacement, finishEvent); }
            );
    }
}
