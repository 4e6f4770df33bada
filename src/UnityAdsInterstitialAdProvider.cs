/*
 * Adapts the Unity Ads "pictureZone" placement to AAdProvider. Init initializes the SDK only when
 * it is supported and not yet initialized. Fetch reports received or failed from the zone's
 * current readiness and never requests an ad. Show plays the ad, and of its results only a failure
 * is reported back.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsInterstitialAdProvider : AAdProvider {

    string gameId = "YOUR_UNITY_ADS_GAME_ID";

    bool testMode = false;

    public override void Init(int priority)
    {
        _priority = priority;
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.allowPrecache = true;
            Advertisement.Initialize(gameId, testMode);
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
            if (Advertisement.isReady("pictureZone"))
            {
                RaiseReceiveAdEvent(string.Empty);
            }
            else
            {
                RaiseFailToReceiveAdEvent(string.Empty);
            }
        }
    }

    public override void Show()
    {
        ShowOptions options = new ShowOptions();
        // ShowOptions.pause pauses the game while the ad is on screen.
        options.pause = true;
        options.resultCallback = HandleShowResults;

        if (Advertisement.isReady("pictureZone"))
        {
            // The show event fires only when the zone is ready; otherwise Show does nothing.
            RaiseShowVideoEvent(string.Empty);
            Advertisement.Show("pictureZone", options);
        }
    }

    void HandleShowResults(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
        }
        else if (result == ShowResult.Failed)
        {
            RaiseFailToShowEvent(string.Empty);
        }
        else if (result == ShowResult.Skipped)
        {
        }
    }
}
