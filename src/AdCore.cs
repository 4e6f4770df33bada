/*
 * Chooses and shows interstitial and video ads from two ordered provider lists kept by a
 * scene-persistent AdCore singleton. Each provider's list position becomes its priority, where 0
 * is best. Providers report through static events, and AdCore tracks the lowest priority that
 * currently has an ad. A show call uses that provider, clears the choice and fetches again. Awake
 * must run before any other call, because Instance stays null until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a zone id and its zone type, both set by the constructor.
/// </summary>
public class ADCVideoZone
{
    public ADCVideoZoneType zoneType;
    public string zoneId = string.Empty;

    public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType)
    {
        zoneId = newZoneId;
        zoneType = newVideoZoneType;
    }
}

/// <summary>
/// Base for every provider: the events are static, so one subscription in AdCore hears every
/// provider instance, and the receive events carry the raising provider's _priority.
/// </summary>
public abstract class AAdProvider
{
    public static event System.Action<string> DismissEvent;
    public static event System.Action<string> CloseEvent;
    public static event System.Action<string> WillLeaveApplicationEvent;
    public static event System.Action<Hashtable> RewardEvent;
    public static event System.Action<string> ClickEvent;
    public static event System.Action<string> FailToShowEvent;
    public static event System.Action<string> FailToShowVideoEvent;
    public static event System.Action<string> ShowVideoEvent;
    public static event System.Action<string> FailToReceiveAdEvent;
    public static event System.Action<string, int> ReceiveAdEvent;
    public static event System.Action<string, int> ReceiveVideoAdEvent;
    public static event System.Action<string, int> FinishedVideoAdEvent;

    /// <summary>
    /// Each Raise method checks for subscribers first, so raising with none attached does nothing.
    /// </summary>
    public void RaiseDismissEvent(string obj)
    {
        if (DismissEvent != null)
        {
            DismissEvent(obj);
        }
    }

    public void RaiseCloseEvent(string obj)
    {
        if (CloseEvent != null)
        {
            CloseEvent(obj);
        }
    }

    public void RaiseWillLeaveApplicationEvent(string obj)
    {
        if (WillLeaveApplicationEvent != null)
        {
            WillLeaveApplicationEvent(obj);
        }
    }

    public void RaiseRewardEvent(Hashtable obj)
    {
        if (RewardEvent != null)
        {
            RewardEvent(obj);
        }
    }

    public void RaiseClickEvent(string obj)
    {
        if (ClickEvent != null)
        {
            ClickEvent(obj);
        }
    }

    public void RaiseFailToShowEvent(string obj)
    {
        if (FailToShowEvent != null)
        {
            FailToShowEvent(obj);
        }
    }

    public void RaiseFailToShowVideoEvent(string obj)
    {
        if (FailToShowVideoEvent != null)
        {
            FailToShowVideoEvent(obj);
        }
    }

    public void RaiseShowVideoEvent(string obj)
    {
        if (ShowVideoEvent != null)
        {
            ShowVideoEvent(obj);
        }
    }

    public void RaiseFailToReceiveAdEvent(string obj)
    {
        Debug.Log("RaiseFailToReceiveAdEvent : " + obj);
        if (FailToReceiveAdEvent != null)
        {
            FailToReceiveAdEvent(obj);
        }
    }

    /// <summary>
    /// The priority sent here is 0 until Init sets it.
    /// </summary>
    public void RaiseReceiveAdEvent(string obj)
    {
        Debug.Log("RaiseReceiveAdEvent : " + obj);
        if (ReceiveAdEvent != null)
        {
            ReceiveAdEvent(obj, _priority);
        }
    }

    public void RaiseReceiveVideoAdEvent(string obj)
    {
        Debug.Log("RaiseReceiveVideoAdEvent : " + obj);
        if (ReceiveVideoAdEvent != null)
        {
            ReceiveVideoAdEvent(obj, _priority);
        }
    }

    public void RaiseFinishedVideoAdEvent(string obj)
    {
        Debug.Log("RaiseFinishedVideoAdEvent : " + obj);
        if (FinishedVideoAdEvent != null)
        {
            FinishedVideoAdEvent(obj, _priority);
        }
    }

    /// <summary>
    /// Receives the provider's index in its AdCore list; implementations store it in _priority for
    /// the receive events.
    /// </summary>
    public abstract void Init(int priority);

    public abstract void Fetch();

    public abstract void Show();

    /// <summary>
    /// The AdColony Fetch reads ReadyToShow to report an ad at once without asking the SDK.
    /// </summary>
    protected bool ReadyToShow;
    protected int _priority;
}

public class AdColonyVideoAdProvider : AAdProvider
{
    /// <summary>
    /// The same zone id is used for Configure, the availability check and ShowVideoAd.
    /// </summary>
    string zoneId = "YOUR_ADCOLONY_ZONE_ID";

    public override void Init(int priority)
    {
        _priority = priority;
        // Each Init call adds these handlers again, so calling Init twice would run
        // OnVideoFinished twice per video.
        AdColony.OnVideoFinished += OnVideoFinished;
        AdColony.OnVideoStarted += OnVideoStarted;

        AdColony.Configure("1.0", "YOUR_ADCOLONY_APP_ID", zoneId);
    }

    /// <summary>
    /// Loads nothing itself; it only reports. It raises the receive event at once during the call
    /// when a video is ready, or the failure event otherwise.
    /// </summary>
    public override void Fetch()
    {
        if (ReadyToShow) { RaiseReceiveVideoAdEvent(string.Empty); return; }
        if (AdColony.IsVideoAvailable(zoneId)) RaiseReceiveVideoAdEvent(string.Empty);
        else RaiseFailToReceiveAdEvent(string.Empty);
    }

    public override void Show()
    {
        // A failed show raises FailToShowEvent, not FailToShowVideoEvent.
        if (!AdColony.ShowVideoAd(zoneId))
        {
            RaiseFailToShowEvent(string.Empty);
        }
        else
        {
            RaiseShowVideoEvent(string.Empty);
        }


    }

    private void OnVideoStarted()
    {

    }

    /// <summary>
    /// isFinished is not read, so a video stopped early reports VideoClosed too, and AdCore
    /// continues the game either way.
    /// </summary>
    private void OnVideoFinished(bool isFinished)
    {
        RaiseFinishedVideoAdEvent(AdCore.VideoClosed);
    }
}

public class AdCore : MonoBehaviour
{
    public const string VideoCompleted = "videoCompleted";
    public const string VideoDismissed = "videoDismissed";
    public const string VideoClosed = "videoClosed";

    /// <summary>
    /// Set in Awake; null before it runs.
    /// </summary>
    private static AdCore _instance;
    public static AdCore Instance
    {
        get
        {
            return _instance;
        }
    }

    private List<AAdProvider> _interstitialProviders;
    private List<AAdProvider> _videoProviders;

    /// <summary>
    /// -1 means no provider has reported an ad; otherwise this is the list index of the best
    /// provider that reported.
    /// </summary>
    private int _fetchedInterstitialIndex = -1;
    private int _fetchedVideoIndex = -1;

    private void Awake()
    {
        _interstitialProviders = new List<AAdProvider>();
        _videoProviders = new List<AAdProvider>();
        DontDestroyOnLoad(this);
        _instance = this;
        // Init reaches the lists through Instance, so _instance must be assigned first.
        _instance.Init();


        AAdProvider.ClickEvent += AAdProvider_ClickEvent;
        AAdProvider.CloseEvent += AAdProvider_CloseEvent;
        AAdProvider.DismissEvent += AAdProvider_DismissEvent;
        AAdProvider.FailToReceiveAdEvent += AAdProvider_FailToReceiveAdEvent;
        AAdProvider.FailToShowEvent += AAdProvider_FailToShowEvent;
        AAdProvider.ReceiveAdEvent += AAdProvider_ReceiveAdEvent;
        AAdProvider.ReceiveVideoAdEvent += AAdProvider_ReceivedVideoAdEvent;
        AAdProvider.FailToShowVideoEvent += AAdProvider_FailToShowVideoEvent;
        AAdProvider.RewardEvent += AAdProvider_RewardEvent;
        AAdProvider.WillLeaveApplicationEvent += AAdProvider_WillLeaveApplicationEvent;
        AAdProvider.FinishedVideoAdEvent += AAdProvider_FinishedVideoAdEvent;
        AAdProvider.ShowVideoEvent += AAdProvider_ShowVideoEvent;
    }

    void AAdProvider_WillLeaveApplicationEvent(string obj)
    {

    }

    void AAdProvider_RewardEvent(Hashtable obj)
    {

    }

    #region EventHandler
    /// <summary>
    /// Keeps the lowest reported priority. If providers report in the order 1 then 0, the index
    /// goes from -1 to 1 to 0. If 0 reports first, a later report from 1 changes nothing.
    /// </summary>
    void AAdProvider_ReceiveAdEvent(string arg1, int arg2)
    {
        if (_fetchedInterstitialIndex == -1) _fetchedInterstitialIndex = arg2;
        else
        {
            if (arg2 < _fetchedInterstitialIndex)
                _fetchedInterstitialIndex = arg2;
        }

        // Only provider 0 triggers an immediate show. A lower-priority report waits for Update's
        // timeout.
        if (_fetchAndShow && _fetchedInterstitialIndex == 0)
        {
            _fetchAndShow = false;
            Instance.ShowInterstitial();
        }
    }

    void AAdProvider_ReceivedVideoAdEvent(string arg1, int arg2)
    {
        if (_fetchedVideoIndex == -1) _fetchedVideoIndex = arg2;
        else
        {
            if (arg2 < _fetchedVideoIndex)
                _fetchedVideoIndex = arg2;
        }
    }

    void AAdProvider_ShowVideoEvent(string obj)
    {

    }

    /// <summary>
    /// arg2, the reporting priority, is not used; only the VideoClosed message continues the game.
    /// </summary>
    void AAdProvider_FinishedVideoAdEvent(string arg1, int arg2)
    {
        if (arg1 == VideoClosed)
        {
            GameManager.Instance.ContinueGame();
            GameManager.Instance.NumberOfContinue++;
        }

    }

    void AAdProvider_FailToShowEvent(string obj)
    {

    }

    void AAdProvider_FailToShowVideoEvent(string obj)
    {

    }

    void AAdProvider_FailToReceiveAdEvent(string obj)
    {

    }

    /// <summary>
    /// Only the VideoDismissed message leads to the game-over screen.
    /// </summary>
    void AAdProvider_DismissEvent(string obj)
    {
        if (obj == VideoDismissed)
        {
            Screens.Instance.ShowGameOverScreen();
        }
    }

    /// <summary>
    /// A close with VideoClosed unpauses the game and counts it as a continue.
    /// </summary>
    void AAdProvider_CloseEvent(string obj)
    {
        if (obj == VideoClosed)
        {

            GameManager.Instance.UnpauseGame();
            GameManager.Instance.NumberOfContinue++;
        }
    }


    void AAdProvider_ClickEvent(string obj)
    {

    }
    #endregion

    /// <summary>
    /// The order of Add sets each provider's priority. Interstitials: the Chartboost provider is 0
    /// and Unity Ads is 1. Videos: AdColony is 0, Chartboost is 1 and Unity Ads is 2.
    /// </summary>
    public void Init()
    {
        Instance._interstitialProviders.Add(new ChartBoostInterstitialAndroidAdProvider());
        Instance._interstitialProviders.Add(new UnityAdsInterstitialAdProvider());

        Instance._videoProviders.Add(new AdColonyVideoAdProvider());
        Instance._videoProviders.Add(new ChartBoostVideoAdProvider());
        Instance._videoProviders.Add(new UnityAdsVideoAdProvider());


        int index = 0;
        foreach (AAdProvider provider in Instance._interstitialProviders)
        {
            provider.Init(index);
            index++;
        }

        index = 0;
        foreach (AAdProvider provider in Instance._videoProviders)
        {
            provider.Init(index);
            index++;
        }
    }

    /// <summary>
    /// Results come back through the events, some of them synchronously from inside Fetch.
    /// </summary>
    public void FetchInterstitial()
    {
        foreach (AAdProvider provider in Instance._interstitialProviders)
        {
            provider.Fetch();
        }
    }

    public void FetchVideo()
    {
        foreach (AAdProvider provider in Instance._videoProviders)
        {
            provider.Fetch();
        }
    }

    /// <summary>
    /// The index is reset before the refetch. A provider that reports synchronously during
    /// FetchInterstitial therefore sets a fresh index rather than having it wiped afterwards.
    /// </summary>
    public bool ShowInterstitial()
    {
        if (_fetchedInterstitialIndex == -1) return false;

        _interstitialProviders[_fetchedInterstitialIndex].Show();
        _fetchedInterstitialIndex = -1;
        FetchInterstitial();
        return true;

    }

    /// <summary>
    /// This follows the same order as ShowInterstitial, which matters for AdColony: its Fetch
    /// reports during the call.
    /// </summary>
    public bool ShowVideo()
    {
        if (_fetchedVideoIndex == -1) return false;

        _videoProviders[_fetchedVideoIndex].Show();
        _fetchedVideoIndex = -1;
        FetchVideo();
        return true;
    }

    private bool _fetchAndShow = false;
    private float _timer = 0;
    /// <summary>
    /// The time in seconds that FetchAndShowInterstitial waits for provider 0 before settling for
    /// the best lower-priority ad.
    /// </summary>
    private float _waitingForBestProviderDelay = 20.0f;

    public void FetchAndShowInterstitial()
    {
        // Each call restarts the waiting window.
        _timer = 0;
        // Any index other than 0, including -1, means the best provider has not reported, so a
        // fetch starts and the request waits.
        if (_fetchedInterstitialIndex != 0)
        {
            _fetchAndShow = true;
            FetchInterstitial();
        }
        else
        {
            // Provider 0 already has an ad: ShowInterstitial shows it, clears the index and fetches
            // the next one.
            ShowInterstitial();
        }
    }

    public bool IsVideoAvailable()
    {
        return !(_fetchedVideoIndex == -1);
    }

    public bool IsInterstitialAvailable()
    {
        return !(_fetchedInterstitialIndex == -1);
    }

    /// <summary>
    /// Counts time only while a fetch-and-show request is pending.
    /// </summary>
    void Update()
    {
        if (_fetchAndShow)
        {
            if (_timer < _waitingForBestProviderDelay)
            {
                _timer += Time.deltaTime;
            }
            else
            {
                // If no provider reported during the window, nothing is shown. The request is
                // dropped either way, first, so that a report during the show's refetch shows no
                // second ad.
                _fetchAndShow = false;
                if (_fetchedInterstitialIndex != -1)
                    ShowInterstitial();
            }
        }
    }
}
