/*
 * Puts the player back after a rewarded video. rewhandl is called from
 * RewardedVideo_Admob.HandleOnAdRewarded; it restores normal time, hides videopanel, and copies
 * the respawn point's position and rotation onto Player.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class RewHHND : MonoBehaviour {

    public GameObject videopanel;

    [SerializeField]
    private Transform Player;
    [SerializeField]
    private Transform Respawnpoint;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void rewhandl() {
        Time.timeScale = 1;
        videopanel.SetActive (false);
        Player.transform.position = Respawnpoint.transform.position;
        Player.transform.rotation = Respawnpoint.transform.rotation;
    }
}
