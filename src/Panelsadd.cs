/*
 * Each time its object is enabled, moves the banner to the bottom and requests AdsManager's fail
 * ad.
 */
using UnityEngine;

public class Panelsadd : MonoBehaviour
{
    void OnEnable()
    {
        AdsManager.Instance.HideBanner();
        AdsManager.Instance.ShowBannerAtBottom();
        AdsManager.Instance.FailAd_Heyzapp_Admob_Unity();

    }
    void OnDisable()
    {
    }
}
