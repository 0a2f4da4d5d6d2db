// Stand-in for the game's ad mediation (AdMob, Heyzap, Unity Ads, AppLovin): only the ten calls that
// src/ makes. No network: it keeps where the banner is and the full-screen ads asked for, for the
// host to show.
using System.Collections.Generic;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();
    /// <summary>
    /// Where the banner shows, or null while it is hidden.
    /// </summary>
    public string banner;
    /// <summary>
    /// The full-screen ads asked for, oldest first.
    /// </summary>
    public List<string> asked = new List<string>();

    public void ShowBannerAtTop() { banner = "top"; }
    public void ShowBannerAtTopLeft() { banner = "top-left"; }
    public void ShowBannerAtTopRight() { banner = "top-right"; }
    public void ShowBannerAtBottom() { banner = "bottom"; }
    public void ShowBannerAtBottomLeft() { banner = "bottom-left"; }
    public void HideBanner() { banner = null; }
    public void ShowInterstitial() { asked.Add("interstitial"); }
    public void PauseAd_Unity_Heyzapp_admob() { asked.Add("pause ad"); }
    public void FailAd_Heyzapp_Admob_Unity() { asked.Add("fail ad"); }
    public void ShowRewardedUnityAppLovin() { asked.Add("rewarded video"); }
}
