/*
 * Drives the main menu scene. It switches between the main, level-select, loading and quit panels,
 * hides the lock overlays of unlocked levels, and repositions banner ads through AdsManager around
 * each switch. Start reads the unlocked count from PlayerPrefs and picks the first panel.
 * selectLevel stores the chosen index under "level", which PlayUI.Start reads once loadLevel has
 * brought up the gamePlay scene. The static isNext flag is set by PlayUI.onNextLevel, so coming
 * back from a finished level opens level selection directly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class MainMenuScript : MonoBehaviour
{
    public GameObject MainmenuPanel;
    public GameObject LevelSelecctionPanel;
    public GameObject LoadingPanel;
    public GameObject QuitPanel;
    public GameObject ModePanel;
    public GameObject[] locks;
    /// <summary>
    /// Static, so it survives the scene load from gameplay back to this menu; openFirstPanel clears
    /// it after one use, so later visits open the main panel.
    /// </summary>
    public static bool isNext;
    private int levelNum;
    void Start()
    {
        // levelNum counts unlocked levels and defaults to 1, so level 0 is open. For example, with
        // levelNum 3 the locks 0, 1 and 2 are hidden. The last pass (i == levelNum) never unlocks,
        // and locks must hold at least levelNum entries.
        levelNum = PlayerPrefs.GetInt("levelNum", 1);
        openFirstPanel();
        for (int i = 0; i <= levelNum; i++)
        {
            if (levelNum > i)
            {
                locks[i].SetActive(false);

            }
        }
        AdsManager.Instance.HideBanner();
        AdsManager.Instance.ShowBannerAtBottomLeft();
        AdsManager.Instance.ShowInterstitial();
    }
    void Update()
    {
    }

    private void openFirstPanel()
    {
        if (isNext)
        {
            isNext = false;
            LevelSelecctionPanel.SetActive(true);
            MainmenuPanel.SetActive(false);
        }
        else
        {
            MainmenuPanel.SetActive(true);
        }

    }

    /// <summary>
    /// Indexes at or above levelNum belong to locked levels and the press is ignored. With levelNum
    /// 3, ids 0 to 2 start loading and id 3 does nothing.
    /// </summary>
    public void selectLevel(int id)
    {
        if (id < levelNum)
        {
            PlayerPrefs.SetInt("level", id);
            LevelSelecctionPanel.SetActive(false);
            LoadingPanel.SetActive(true);
            AdsManager.Instance.HideBanner();
            AdsManager.Instance.ShowInterstitial();
            StartCoroutine("loadLevel");
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so at timeScale 1 the loading panel stays up for eight
    /// seconds before the gamePlay scene replaces this one.
    /// </summary>
    IEnumerator loadLevel()
    {
        yield return new WaitForSeconds(8f);
        SceneManager.LoadScene("gamePlay");
    }

    public void backClick()
    {
        LevelSelecctionPanel.SetActive(false);
        MainmenuPanel.SetActive(true);
        AdsManager.Instance.HideBanner();
        AdsManager.Instance.ShowBannerAtBottomLeft();
    }

    public void onPlayClick()
    {
        MainmenuPanel.SetActive(false);
        LevelSelecctionPanel.SetActive(true);
        AdsManager.Instance.HideBanner();
        AdsManager.Instance.ShowBannerAtTop();
    }

    public void rateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.busparking");
    }
    public void more()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void onQuitClick()
    {
        MainmenuPanel.SetActive(false);
        QuitPanel.SetActive(true);
        AdsManager.Instance.HideBanner();
        AdsManager.Instance.ShowBannerAtBottomLeft();
    }

    public void onYesClick()
    {
        Application.Quit();
    }

    public void onNoClick()
    {
        QuitPanel.SetActive(false);
        MainmenuPanel.SetActive(true);
        AdsManager.Instance.HideBanner();
        AdsManager.Instance.ShowBannerAtBottomLeft();
    }
}
