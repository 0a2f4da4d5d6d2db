/*
 * Shows a top-right banner ad at start, then after twelve seconds loads scene index 1 and shows an
 * interstitial ad.
 */
using UnityEngine;
using System.Collections;

public class Lod : MonoBehaviour {

    void Start () {
        StartCoroutine(loadMenu());

        AdsManager.Instance.ShowBannerAtTopRight();
	}

    void Update()
    {
    
    }

    IEnumerator loadMenu()
    {
        yield return new WaitForSeconds(12);
        Application.LoadLevel(1);

        AdsManager.Instance.ShowInterstitial();

    }

}
