/*
 * Adapts the default Unity Ads placement to AAdProvider as a video source. Init initializes the
 * SDK in test mode when it is supported and not yet initialized. Fetch reports a received video or
 * a failure from current readiness, and Show plays the default zone with the game paused.
 * HandleShowResults maps the outcome to base-class events.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsVideoAdProvider : AAdProvider {

    string gameId = "YOUR_UNITY_ADS_GAME_ID";
    bool testMode = true;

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
        // A video already marked ready is reported at once, like the ready branch below.
        if (ReadyToShow){
            RaiseReceiveVideoAdEvent(string.Empty);
        } else {
            if (Advertisement.isReady()) 
            {
                RaiseReceiveVideoAdEvent(string.Empty);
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
		options.pause = true;
		options.resultCallback = HandleShowResults;

		if (Advertisement.isReady()) 
        {
			// A null zone shows the default placement. No show event is raised here, so
			// GameManager's music stop does not run for this provider.
			Advertisement.Show(null, options);
		}
    }

    void HandleShowResults(ShowResult result)
    {
        // Finished and skipped videos both raise the finished event with AdCore.VideoClosed. A
        // skip first raises dismiss with AdCore.VideoCompleted, and a failure raises fail-to-show.
        if (result == ShowResult.Finished)
        {
            RaiseFinishedVideoAdEvent(AdCore.VideoClosed);
        }
        else if (result == ShowResult.Failed)
        {
            RaiseFailToShowEvent(string.Empty); 
        }
        else if (result == ShowResult.Skipped)
        {
            RaiseDismissEvent(AdCore.VideoCompleted);
            RaiseFinishedVideoAdEvent(AdCore.VideoClosed);
        }
    }
}
