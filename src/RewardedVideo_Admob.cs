using UnityEngine;
using System;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RewardedVideo_Admob : MonoBehaviour
{

    private RewardBasedVideoAd rewardBasedVideoAd;
    /// <summary>
    /// This is static, so handlers are attached and an ad is requested only by the first Start in a
    /// run, and again after the instance that attached them is destroyed, such as on a scene reload.
    /// </summary>
    public static bool rewardBasedEventHandlersSet = false;
    public Text infoText;
    public string rewardedVideoID;
    void Start()
    {

        rewardBasedVideoAd = RewardBasedVideoAd.Instance;

        if (rewardBasedEventHandlersSet == false)
        {

            // Called when the user should be rewarded for watching a video.
            rewardBasedVideoAd.OnAdRewarded += HandleOnAdRewarded;
            // Called when the ad is closed.
            rewardBasedVideoAd.OnAdClosed += HandleOnAdClosed;
            // Called when an ad request failed to load.
            rewardBasedVideoAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            // Called when the ad click caused the user to leave the application.
            rewardBasedVideoAd.OnAdLeavingApplication += HandleOnAdLeavingApplication;
            // Called when an ad request has successfully loaded.
            rewardBasedVideoAd.OnAdLoaded += HandleOnAdLoaded;
            // Called when an ad is shown.
            rewardBasedVideoAd.OnAdOpening += HandleOnAdOpening;
            // Called when the video starts playing.
            rewardBasedVideoAd.OnAdStarted += handleOnAdStarted;

            rewardBasedEventHandlersSet = true;
            loadRewardVideoAd();
        }
    }

    void OnDestroy()
    {
        // The ad outlives the scene, so this instance's handlers go with it and the next Start
        // attaches its own.
        rewardBasedVideoAd.OnAdRewarded -= HandleOnAdRewarded;
        rewardBasedVideoAd.OnAdClosed -= HandleOnAdClosed;
        rewardBasedVideoAd.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
        rewardBasedVideoAd.OnAdLeavingApplication -= HandleOnAdLeavingApplication;
        rewardBasedVideoAd.OnAdLoaded -= HandleOnAdLoaded;
        rewardBasedVideoAd.OnAdOpening -= HandleOnAdOpening;
        rewardBasedVideoAd.OnAdStarted -= handleOnAdStarted;
        rewardBasedEventHandlersSet = false;
    }

    public void Reward_Video_Load()
    {
        //load rewarded video
        loadRewardVideoAd();
    }
    public void Reward_Video_Show()
    {
        //Show rewarded Video
        showRewardVideoAd();
    }
    /// <summary>
    /// Unlike Reward_Video_Show, there is no fallback to other networks here. When nothing is
    /// loaded it only starts a load, and the player has to tap again.
    /// </summary>
    public void Reward_Video_Show_Only_Admob() {
        //check if admob rewarded video is loaded then show it
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
        }
        else
        {
            //if not loaded then load it
            loadRewardVideoAd();
        }
    }
    private void loadRewardVideoAd()
    {
        //Request Rewarded video from admob
        rewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), rewardedVideoID);
        // This status text stays until HandleOnAdFailedToLoad overwrites it with the failure
        // reason.
        infoText.text = "Loading...";
    }

    private void showRewardVideoAd()
    {
        //check if admob rewarded video is loaded then show it
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
        }

        else
        {
            //if not loaded then load and show other loaded video
            AdsManager.Instance.ShowRewardedUnityAppLovin();
            loadRewardVideoAd();
        }
    }

    /// <summary>
    /// Assumes exactly one RewHHND is in the scene to respawn the player. Requests the next video
    /// for the following show.
    /// </summary>
    public void HandleOnAdRewarded(object sender, EventArgs args)
    {
        RewHHND RH = FindObjectOfType(typeof(RewHHND)) as RewHHND;
        RH.rewhandl();
        loadRewardVideoAd();
    }
    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
    }
    public void HandleOnAdOpening(object sender, EventArgs args)
    {

    }
    public void handleOnAdStarted(object sender, EventArgs args)
    {

    }
    public void HandleOnAdClosed(object sender, EventArgs args)
    {
    }
    /// <summary>
    /// There is no retry here. Loading happens again only when a show is attempted while nothing is
    /// loaded.
    /// </summary>
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        infoText.text = "Video Load Failed " + args.Message;
    }
    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
    }
    public void ResetScene()
    {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }
}
