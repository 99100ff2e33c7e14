/*
 * Wraps the Google Mobile Ads rewarded video and interstitial ads behind static calls. Start
 * initializes the SDK, takes the shared rewarded video instance, attaches its event handlers,
 * loads the first video and sets the earliest time an interstitial may be requested.
 * ShowVideoRewardedAds stores the caller's callbacks in static fields and shows the video. The
 * rewarded event marks the view as finished, and the close event defers OnSuccessOnClose, which
 * picks the finished or skipped callback and then loads the next video. Interstitials load only
 * once the delay has passed, and closing one restarts that delay.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using SYTENEX.Notification;

public class AdsManager : MonoBehaviour
{
    private const string APP_KEY = "YOUR_APP_KEY";
    private const string appId = "YOUR_ADMOB_APP_ID";
    private const string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
    private const string interAdId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    /// <summary>
    /// Seconds an interstitial request must wait, counted from Start and from each interstitial
    /// close.
    /// </summary>
    private static int DELAY_INTER_AD = 300;
    public const string REVIVAL_ADS = "revival";
    public const string VICTORY_ADS = "victory";
    public const string VIDEO_REWARD_ADS = "video_reward";
    public const string GAME_OVER = "game_over";

    /// <summary>
    /// These start as no-op lambdas; ShowVideoRewardedAds replaces them with the caller's
    /// arguments, which may be null, so OnSuccessOnClose checks each one before invoking it.
    /// </summary>
    public static Action onRewardVideoFinished = () => { };
    public static Action onRewardVideoSkipped = () => { };
    public static Action onRewardVideoFailed = () => { };
    public static Action onRewardVideoClosed = () => { };

    /// <summary>
    /// Set false when a video is shown and true by the rewarded event; read on close to tell a
    /// finished view from a skipped one.
    /// </summary>
    private static bool isVideoFinished;

    private static RewardBasedVideoAd rewardBasedVideo;
    private static AdRequest adRequest;
    private static InterstitialAd interstitial;

    /// <summary>
    /// Earliest time RequestInterstitialAd will load a new ad.
    /// </summary>
    private static DateTime nextRefreshInterAd;

    private void Start()
    {
        MobileAds.Initialize(appId);
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        InitAdsEvent();
        RequestRewardBasedVideo();
        nextRefreshInterAd = TimeHelper.Now.AddSeconds(DELAY_INTER_AD);
    }

    private static void RequestRewardBasedVideo()
    {
        adRequest = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(adRequest, adUnitId);
        // Removed first, as every request adds it to the one shared video ad.
        rewardBasedVideo.OnAdLoaded -= HandleOnRewardVideoAdLoaded;
        rewardBasedVideo.OnAdLoaded += HandleOnRewardVideoAdLoaded;
    }

    private static void HandleOnRewardVideoAdLoaded(object sender, EventArgs e)
    {
        Debug.Log("On Ad Loaded");
    }

    public static void RequestInterstitialAd()
    {
        // A negative difference means the wait is not over. For example, a request 100 seconds
        // after Start gives 100 - 300 = -200, so it returns without loading.
        if (TimeHelper.Now.Subtract(nextRefreshInterAd).TotalSeconds < 0)
        {
            return;
        }
        // Each call builds a new ad object and replaces the reference, so the handlers below
        // attach to that new object.
        interstitial = new InterstitialAd(interAdId);
        adRequest = new AdRequest.Builder().Build();
        interstitial.LoadAd(adRequest);
        interstitial.OnAdClosed += HandleOnInterstitialAdClosed;
        interstitial.OnAdLoaded += HandleOnInterstitialAdLoaded;
    }

    private static void HandleOnInterstitialAdLoaded(object sender, EventArgs e)
    {
        Debug.Log("Interstitial Ad Loaded");
    }

    private static void HandleOnInterstitialAdClosed(object sender, EventArgs e)
    {
        Debug.Log("Interstitial Ad Closed");
        nextRefreshInterAd = TimeHelper.Now.AddSeconds(DELAY_INTER_AD);
    }

    private void InitAdsEvent()
    {
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs e)
    {
        // Unity's Invoke calls OnSuccessOnClose by name after one frame's deltaTime, so the string
        // must match that method's name.
        Invoke("OnSuccessOnClose", Time.deltaTime);
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        isVideoFinished = true;
    }

    private void HandleRewardBasedVideoLoaded(object sender, EventArgs e)
    {
        // Tells listeners through the game's event dispatcher that a rewarded video is ready.
        GameEvent.EventDispatcher.Instance.Dispatch(new NotifyEvent(NotifyType.VideoReward));
    }

    /// <summary>
    /// When no video is loaded, this also starts a new load, so repeated checks keep retrying. The
    /// placement argument is not read.
    /// </summary>
    public static bool IsVideoRewardAvailable(string placement = "")
    {
        if (rewardBasedVideo == null)
        {
            Debug.Log("Videro Reward Fail By reward base null");
            return false;
        }
        bool isAvailable = rewardBasedVideo.IsLoaded();
        if (!isAvailable)
        {
            Debug.Log("Videro Reward Fail IsLoaded() = false");
            RequestRewardBasedVideo();
        }
        return isAvailable;
    }

    public static bool IsInterstitialAdAvailable()
    {
        if (interstitial == null)
            return false;
        return interstitial.IsLoaded();
    }

    /// <summary>
    /// When no video is loaded, only handleOnFailed runs, if it is not null, and
    /// IsVideoRewardAvailable has already started a reload.
    /// </summary>
    public static void ShowVideoRewardedAds(string adsID = "", Action handleOnFinished = null, Action handleOnSkiped = null, Action handleOnFailed = null)
    {
        if (IsVideoRewardAvailable(adsID))
        {
            isVideoFinished = false;
            rewardBasedVideo.Show();
            onRewardVideoFinished = handleOnFinished;
            onRewardVideoSkipped = handleOnSkiped;
            onRewardVideoFailed = handleOnFailed;
        }
        else
        {
            if (handleOnFailed != null)
                handleOnFailed();
        }
    }

    public static void ShowInterstitialIfAvailable()
    {
        if (IsInterstitialAdAvailable())
            interstitial.Show();
    }

    public static void DestroyInterstitialAd()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
            // With the reference cleared, IsInterstitialAdAvailable returns false until
            // RequestInterstitialAd creates a new ad.
            interstitial = null;
        }
    }

    private void OnSuccessOnClose()
    {
        if (isVideoFinished)
        {
            if (onRewardVideoFinished != null)
            {
                onRewardVideoFinished();
            }
        }
        else
        {
            if (onRewardVideoSkipped != null)
            {
                onRewardVideoSkipped();
            }
        }
        // Runs after both the finished and the skipped branch, so a fresh video is loading for the
        // next show.
        RequestRewardBasedVideo();
    }
}
