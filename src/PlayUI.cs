/*
 * Runs the in-level interface of the gameplay scene. Start reads the stored "level" index, shows
 * the matching entry of levels and starts the Timer coroutine from 120 seconds. The pause, resume,
 * restart, menu and next-level handlers then stop or restart that coroutine, set Time.timeScale
 * and AudioListener.volume, and load scenes. When the countdown reaches zero, videopanel appears,
 * and nobtn swaps it for the fail panel. ControlType and changeCamera each step through three
 * states kept in static counters, switching the steering settings on RCC_Settings and the three
 * camera objects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayUI : MonoBehaviour
{

    public GameObject[] levels;
    public GameObject levelPausePannel;
    public GameObject levelFailPannel;
    public GameObject levelCompletePannel;
    public GameObject videopanel;

    public Button TiltArrowSteer;
    public Sprite tilt;
    public Sprite button;
    public Sprite steering;
    /// <summary>
    /// ControlType's step in its cycle. This is static, so its value carries over scene reloads.
    /// </summary>
    static int controlStep;
    /// <summary>
    /// changeCamera's step in its own cycle, static like controlStep.
    /// </summary>
    static int cameraStep;
    public GameObject camera1;
    public GameObject camera2;
    public GameObject camera3;
    public Button Camera;
    public Text timeText;
    /// <summary>
    /// Seconds left in the level. Timer lowers it by one per tick, and onResumeClick checks it
    /// before restarting the countdown.
    /// </summary>
    private float startTime;
    public static bool stop;
    // Use this for initialization
    void Start()
    {
        // Time.timeScale is global and keeps its value across scene loads, so any slowed scale
        // left from a pause or a finished level is reset here.
        Time.timeScale = 1;
       

        // Indexes 0 to 14 all get the same 120-second limit and differ only in which levels entry
        // is shown. Any other stored value shows no level and starts no timer. Index 14 needs
        // levels to hold at least 15 entries.
        switch (PlayerPrefs.GetInt("level"))
        {
            case 0:
                levels[0].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 1:
                levels[1].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 2:
                levels[2].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 3:
                levels[3].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 4:
                levels[4].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 5:
                levels[5].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 6:
                levels[6].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 7:
                levels[7].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 8:
                levels[8].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 9:
                levels[9].SetActive(true);
                startTime = 120f;
       
                StartCoroutine("Timer");
                break;
            case 10:
                levels[10].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 11:
                levels[11].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 12:
                levels[12].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 13:
                levels[13].SetActive(true);
                startTime = 120f;
                StartCoroutine("Timer");
                break;
            case 14:
                levels[14].SetActive(true);
                startTime = 120f;
              
                StartCoroutine("Timer");
                break;
        }

    }
    void Update()
    {


    }

    public void onPauseClick()
    {
        // Slows the game to a thousandth of normal speed. The countdown is stopped outright and
        // the listener volume is muted; onResumeClick restores both.
        Time.timeScale = 0.001f;
        levelPausePannel.SetActive(true);
        StopCoroutine("Timer");
        AudioListener.volume = 0;

        AdsManager.Instance.HideBanner();
        AdsManager.Instance.ShowBannerAtBottom();
        AdsManager.Instance.PauseAd_Unity_Heyzapp_admob();
    }

    public void onResumeClick()
    {
        levelPausePannel.SetActive(false);
        AudioListener.volume = 1;
        // A new timer loop starts from the remaining startTime, if any is left, and the partly
        // waited second is discarded.
        if (startTime > 0)
        {
            StartCoroutine("Timer");
        }
        Time.timeScale = 1;
        AdsManager.Instance.HideBanner();
    }

    public void onRestartClick()
    {
       
        Time.timeScale = 1;
        AudioListener.volume = 1;
        // Reloading gamePlay runs Start again, which reads the same stored level and restarts the
        // timer from 120. The static control and camera counters keep their values.
        SceneManager.LoadScene("gamePlay");
        AdsManager.Instance.HideBanner();
    }

    public void onMenuClick()
    {
        AudioListener.volume = 1;
        Time.timeScale = 1;
        SceneManager.LoadScene("loading");
        Time.timeScale = 1;
        SceneManager.LoadScene("Main_Menu");
        AdsManager.Instance.HideBanner();
    }

    public void onNextLevel()
    {
        Time.timeScale = 1;
        // Makes the main menu open straight to level selection, where the lock count reflects any
        // level that gameplaycontrol.levelManager has just unlocked.
        MainMenuScript.isNext = true;
        AudioListener.volume = 1;
        SceneManager.LoadScene("Main_Menu");

       AdsManager.Instance.HideBanner();

    }
    /// <summary>
    /// Each press moves to the next of three steering settings on RCC_Settings. Step 0 turns the
    /// accelerometer on, step 1 turns both options off, and step 2 turns the steering wheel on,
    /// after which the cycle wraps to 0. Each time, the sprite set is the one named after the
    /// setting the following press will pick.
    /// </summary>
    public void ControlType()
    {
        if (controlStep == 0)
        {
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
            RCC_Settings.Instance.useAccelerometerForSteering = true;
            TiltArrowSteer.image.sprite = button;
            controlStep++;
        }
        else if (controlStep == 1)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
            TiltArrowSteer.image.sprite = steering;
            controlStep++;
        }
        else if (controlStep == 2)
        {
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            TiltArrowSteer.image.sprite = tilt;
            controlStep = 0;
        }
    }
    /// <summary>
    /// Cycles camera1, camera2, camera3, with a counter of its own.
    /// </summary>
    public void changeCamera()
    {
        if (cameraStep == 0)
        {
            camera1.SetActive(true);
            camera2.SetActive(false);
            camera3.SetActive(false);
            cameraStep++;
        }
        else if (cameraStep == 1)
        {
            camera1.SetActive(false);
            camera2.SetActive(true);
            camera3.SetActive(false);
            cameraStep++;
        }
        else if (cameraStep == 2)
        {
            camera1.SetActive(false);
            camera2.SetActive(false);
            camera3.SetActive(true);
            cameraStep = 0;
        }
    }

    /// <summary>
    /// Each tick subtracts one second and shows minutes:seconds. With 119 left, 119 / 60 gives 1
    /// and 119 % 60 gives 59, so the text reads "1:59". With 65 left, the "00" format makes it
    /// "1:05".
    /// </summary>
    IEnumerator Timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            startTime--;
            string minutes = ((int)startTime / 60).ToString();

            string seconds = (startTime % 60).ToString("00");

            timeText.text = minutes + ":" + seconds;
            // startTime begins at a whole 120 and drops by exactly one per tick, so it reaches 0
            // exactly. The coroutine then stops itself, leaving the next step to videopanel.
            if (startTime == 0)
            {
                videopanel.SetActive(true);
                StopCoroutine("Timer");
            }

        }
    }

    /// <summary>
    /// Swaps videopanel for levelFailPannel; time scale and the stopped timer are left as they are.
    /// </summary>
    public void nobtn() {
        videopanel.SetActive(false);
        levelFailPannel.SetActive(true);
    }
}
