// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): only the rewarded-video
// members that RewardedVideo_Admob calls. No network: a load answers on the next frame, with an ad
// when an ad unit id is given and with a failure when it is empty.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public event EventHandler OnAdLoaded, OnAdOpening, OnAdStarted, OnAdRewarded, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        bool loaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Engine.nextFrame.Add(() =>
            {
                loaded = !string.IsNullOrEmpty(adUnitId);
                if (loaded)
                {
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id given" });
                }
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Plays the loaded ad to its end: it is used up, and the player is rewarded.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
