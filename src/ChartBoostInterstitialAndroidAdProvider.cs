/*
 * Adapts Chartboost interstitials to AAdProvider. Init stores the priority and subscribes to
 * Chartboost's static interstitial callbacks. Each callback becomes the matching base-class event,
 * carrying the location (and the error, joined with " | ") as text. Only the cache callback sets
 * ReadyToShow, and Fetch then reports the ad at once instead of caching again.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartBoostInterstitialAndroidAdProvider : AAdProvider {

    public override void Init(int priority)
    {
        _priority = priority;

        // These are += subscriptions to static events, so every extra Init call would deliver each
        // callback once more.
        Chartboost.didFailToLoadInterstitial += Chartboost_didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial += Chartboost_didDismissInterstitial;
        Chartboost.didCloseInterstitial += Chartboost_didCloseInterstitial;
        Chartboost.didCacheInterstitial += Chartboost_didCacheInterstitial;
        Chartboost.didClickInterstitial += Chartboost_didClickInterstitial;
    }

    public override void Show()
    {
        // Show does nothing until a cache callback has set ReadyToShow.
        if (ReadyToShow)
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
    }

    public override void Fetch()
    {
        if (ReadyToShow)
        {
            RaiseReceiveAdEvent(string.Empty);
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
    }

    void Chartboost_didFailToLoadInterstitial(CBLocation arg1, CBImpressionError arg2)
    {
        RaiseFailToReceiveAdEvent(arg1.ToString() + " | " + arg2.ToString());
    }

    void Chartboost_didDismissInterstitial(CBLocation obj)
    {
        RaiseDismissEvent(obj.ToString());
    }

    void Chartboost_didCloseInterstitial(CBLocation obj)
    {
        RaiseCloseEvent(obj.ToString());
    }

    void Chartboost_didCacheInterstitial(CBLocation obj)
    {
        ReadyToShow = true;
        RaiseReceiveAdEvent(obj.ToString());
    }

    void Chartboost_didClickInterstitial(CBLocation obj)
    {
        RaiseClickEvent(obj.ToString());
    }
}
