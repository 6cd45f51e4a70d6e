/*
 * Wraps Google Mobile Ads for a rewarded video and an interstitial. InitAdmob must run before any
 * other call: it initialises the SDK, attaches handlers to the shared rewarded-video object and
 * starts loading one video. ShowRewardBasedVideo plays a loaded video and runs the caller's
 * callback from the reward event. If no video is loaded, it requests a new one and passes the
 * callback to UnityAdsHelper instead. ShowInterstitial only starts a load, and the ad is shown
 * from the loaded handler if game logic allows Google ads.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;



public class AdmobAds:MonoBehaviour
{
    /// <summary>
    /// 插屏广告
    /// </summary>
    InterstitialAd interstitial;

    /// <summary>
    /// 奖励广告
    /// </summary>
    RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// 单例
    /// </summary>
    public static AdmobAds Instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }
            // Searches the scene only while the cached reference is null, so the result is null
            // when no AdmobAds exists, and the search repeats on each access until one is found.
            _instance = (AdmobAds)FindObjectOfType(typeof(AdmobAds));
            return _instance;
        }
    }

    private static AdmobAds _instance;

    /// <summary>
    /// Static callback that is set only when a loaded rewarded video is shown and is run by the
    /// reward handler. It keeps its value after running.
    /// </summary>
    private static Action _handleFinished;

    public void Start()
    {

    }

    public void InitAdmob()
    {
        string appId = ServerManager.s_google_admob_app_id;
        MobileAds.SetiOSAppPauseOnBackground(true);
        MobileAds.Initialize(appId);

        /// <summary>
        /// 加载奖励广告
        /// </summary>
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        /// <summary>
        /// 广告加载成功
        /// </summary>
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;

        /// <summary>
        /// 广告加载失败
        /// </summary>
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;

        /// <summary>
        /// 广告显示开始
        /// </summary>
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;

        /// <summary>
        /// 广告播放开始
        /// </summary>
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;

        /// <summary>
        /// 广告奖励
        /// </summary>
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

        /// <summary>
        /// 广告关闭
        /// </summary>
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        /// <summary>
        /// 广告跳出
        /// </summary>
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;


        // Loading starts only after every handler is attached, so load results reach them.
        RequestRewardBasedVideo();
    }

    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    private void RequestInterstitial()
    {
        string adUnitId = ServerManager.s_gAdGameID;

        // Each request throws away the previous interstitial object along with its handlers before
        // creating a new one.
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }

        interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        // Load an interstitial ad.
        interstitial.LoadAd(CreateAdRequest());
    }

    private void RequestRewardBasedVideo()
    {
        string adUnitId = ServerManager.s_google_admob_gamereslut_video_id;
        // Create an empty ad request.
        rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitId);
    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void ShowInterstitial()
    {
        // Only requests the ad. It appears later from HandleInterstitialLoaded, and not at all if
        // loading fails.
        this.RequestInterstitial();
    }

    /// <summary>
    /// 显示奖励广告
    /// </summary>
    public void ShowRewardBasedVideo(Action handleFinished)
    {
        // rewardBasedVideo is null until InitAdmob has run. When a video is ready, the callback
        // waits for the reward event, so it does not run if the ad closes without a reward.
        if (rewardBasedVideo.IsLoaded())
        {
            _handleFinished = handleFinished;
            rewardBasedVideo.Show();
        }
        else
        {
            // Starts a load so a video may be ready next time, and gives the same callback to
            // UnityAdsHelper so the player still sees an ad now.
            this.RequestRewardBasedVideo();
            UnityAdsHelper.ShowAd(null, handleFinished);
            print("Reward based video ad is not ready yet");
        }
    }


    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        // isShowGoogleAD is checked when loading finishes, not when the request was made. An
        // interstitial that loads while the flag is false stays unshown until the next request
        // replaces it.
        if (this.interstitial.IsLoaded() && Singleton<GameLogicManager>.Instance.isShowGoogleAD)
        {
            interstitial.Show();
        }
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {

    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {

    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {

    }


    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
       
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
       
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
      
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
      
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
       
    }


    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        // Runs whichever callback ShowRewardBasedVideo stored last. It is null if no loaded video
        // has been shown yet.
        if (!ReferenceEquals(_handleFinished, null))
        {
            _handleFinished();
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        
    }

    #endregion
}
