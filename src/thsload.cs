/*
 * Shows a top-left banner while its object is enabled and hides the banner when it is disabled.
 */
using UnityEngine;

public class thsload : MonoBehaviour
{

    public void OnEnable()
    {
        AdsManager.Instance.ShowBannerAtTopLeft();
    }
    public void OnDisable()
    {
        AdsManager.Instance.HideBanner();
    }
}
