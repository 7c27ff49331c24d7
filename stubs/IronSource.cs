// Stand-in for the IronSource ad network SDK: after init a rewarded video and an interstitial are always ready (unless a test turns videos off).
using System;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedVideo";
    public const string INTERSTITIAL = "interstitial";
}

public class IronSourceError
{
    private readonly int _code;
    private readonly string _description;

    public IronSourceError(int aCode, string aDescription)
    {
        _code = aCode;
        _description = aDescription;
    }

    public int getCode()
    {
        return _code;
    }

    public string getDescription()
    {
        return _description;
    }
}

public class IronSourcePlacement
{
    private readonly string _placementName;
    private readonly string _rewardName;

    public IronSourcePlacement(string aPlacementName, string aRewardName)
    {
        _placementName = aPlacementName;
        _rewardName = aRewardName;
    }

    public string getPlacementName()
    {
        return _placementName;
    }

    public string getRewardName()
    {
        return _rewardName;
    }
}

public static class IronSourceEvents
{
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onRewardedVideoInitSuccessEvent;
    public static event Action<IronSourceError> onRewardedVideoInitFailEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void InterstitialShown()
    {
        onInterstitialAdOpenedEvent?.Invoke();
        onInterstitialAdShowSucceededEvent?.Invoke();
        onInterstitialAdClosedEvent?.Invoke();
    }

    internal static void InterstitialShowFailed(IronSourceError aError)
    {
        onInterstitialAdShowFailedEvent?.Invoke(aError);
    }

    internal static void VideoOpened()
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdStartedEvent?.Invoke();
    }

    internal static void VideoWatched(IronSourcePlacement aPlacement)
    {
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(aPlacement);
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void VideoShowFailed(IronSourceError aError)
    {
        onRewardedVideoAdShowFailedEvent?.Invoke(aError);
    }

    internal static void Clear()
    {
        onInterstitialAdReadyEvent = null;
        onInterstitialAdLoadFailedEvent = null;
        onInterstitialAdShowSucceededEvent = null;
        onInterstitialAdShowFailedEvent = null;
        onInterstitialAdClickedEvent = null;
        onInterstitialAdOpenedEvent = null;
        onInterstitialAdClosedEvent = null;
        onRewardedVideoInitSuccessEvent = null;
        onRewardedVideoInitFailEvent = null;
        onRewardedVideoAdOpenedEvent = null;
        onRewardedVideoAdClosedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null;
        onRewardedVideoAdStartedEvent = null;
        onRewardedVideoAdEndedEvent = null;
        onRewardedVideoAdRewardedEvent = null;
        onRewardedVideoAdShowFailedEvent = null;
    }
}

public class IronSource
{
    /// <summary>For tests: false makes every rewarded video unavailable. StandIn.Reset sets it back to true.</summary>
    public static bool VideosAvailable = true;

    private static bool _initialized;

    public static IronSource Agent { get; } = new IronSource();

    /// <summary>
    /// Empty here; the IronSource SDK records this id for the user.
    /// </summary>
    public void setUserId(string aUserId)
    {
    }

    /// <summary>
    /// Ignores the key and the ad-unit list and makes ads ready at once; the real SDK initializes
    /// the listed units asynchronously and reports availability through its events, which this stub
    /// never raises.
    /// </summary>
    public void init(string aAppKey, params string[] aAdUnits)
    {
        _initialized = true;
    }

    public void onApplicationPause(bool aPaused)
    {
    }

    /// <summary>
    /// True right after init; in the real SDK an interstitial is ready only after loadInterstitial
    /// has finished and raised the ready event.
    /// </summary>
    public bool isInterstitialReady()
    {
        return _initialized;
    }

    /// <summary>
    /// Empty here, so neither the ready nor the load-failed event ever fires, unlike the real SDK.
    /// </summary>
    public void loadInterstitial()
    {
    }

    /// <summary>
    /// Opened, show-succeeded and closed all fire inside this call; in the real SDK they arrive
    /// later as the ad plays and closes, and a new load is needed before the next show.
    /// </summary>
    public void showInterstitial()
    {
        if (isInterstitialReady())
        {
            IronSourceEvents.InterstitialShown();
        }
        else
        {
            IronSourceEvents.InterstitialShowFailed(new IronSourceError(509, "No ads to show"));
        }
    }

    public bool isRewardedVideoAvailable()
    {
        return _initialized && VideosAvailable;
    }

    /// <summary>
    /// The video "plays" until a later frame, then it rewards aPlacement and closes. The caller stops
    /// scaled time while an ad shows, so the wait is in frames (two zero-delay steps), not seconds.
    /// </summary>
    public void showRewardedVideo(string aPlacement)
    {
        if (!isRewardedVideoAvailable())
        {
            IronSourceEvents.VideoShowFailed(new IronSourceError(509, "No ads to show"));
            return;
        }
        IronSourceEvents.VideoOpened();
        StandIn.Schedule(0f, () => StandIn.Schedule(0f, () => IronSourceEvents.VideoWatched(new IronSourcePlacement(aPlacement, "Reward"))));
    }

    internal static void ResetState()
    {
        _initialized = false;
        VideosAvailable = true;
        IronSourceEvents.Clear();
    }
}
