/*
 * Adapts Chartboost rewarded video to AAdProvider. Init records the priority and subscribes to the
 * static rewarded-video callbacks, which it forwards as base-class events. The cache callback sets
 * ReadyToShow and reports a received video, and Fetch reports at once when a video is already
 * ready. The close and completion callbacks pass AdCore.VideoClosed and AdCore.VideoCompleted
 * instead of the location.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartBoostVideoAdProvider : AAdProvider {


    public override void Init(int priority)
    {
        _priority = priority;

        Chartboost.didFailToLoadRewardedVideo += Chartboost_didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo += Chartboost_didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += Chartboost_didCloseRewardedVideo;
        Chartboost.didCacheRewardedVideo += Chartboost_didCacheRewardedVideo;
        Chartboost.didClickRewardedVideo += Chartboost_didClickRewardedVideo;
        Chartboost.didCompleteRewardedVideo += Chartboost_didCompleteRewardedVideo;
    }

    public override void Show()
    {
        if (ReadyToShow)
        {
            // The show event is raised before the SDK call, so listeners such as GameManager's
            // music stop act before playback begins.
            RaiseShowVideoEvent(string.Empty);
            Chartboost.showRewardedVideo(CBLocation.Default);
        }
    }

    public override void Fetch()
    {
        if (ReadyToShow)
        {
            RaiseReceiveVideoAdEvent(string.Empty);
        }
        else
        {
            Chartboost.cacheRewardedVideo(CBLocation.Default);
        }
    }

    void Chartboost_didFailToLoadRewardedVideo(CBLocation arg1, CBImpressionError arg2)
    {
        RaiseFailToReceiveAdEvent(arg1.ToString() + " | " + arg2.ToString());
    }

    void Chartboost_didDismissRewardedVideo(CBLocation obj)
    {
        RaiseDismissEvent(obj.ToString());
    }

    void Chartboost_didCloseRewardedVideo(CBLocation obj)
    {
        RaiseCloseEvent(AdCore.VideoClosed);
    }

    void Chartboost_didCacheRewardedVideo(CBLocation obj)
    {
        ReadyToShow = true;
        RaiseReceiveVideoAdEvent(obj.ToString());
    }

    void Chartboost_didClickRewardedVideo(CBLocation obj)
    {
        RaiseClickEvent(obj.ToString());
    }

    /// <summary>
    /// The integer from the callback is not passed on; only the completion value is.
    /// </summary>
    void Chartboost_didCompleteRewardedVideo(CBLocation obj, int obj2)
    {
        RaiseFinishedVideoAdEvent(AdCore.VideoCompleted);
    }
}
