/*
 * Keeps the sound on/off choice in PlayerPrefs under "SoundOnOrOff" and mirrors it in
 * AudioListener.pause and the button sprite.
 */
using UnityEngine;
using UnityEngine.UI;


public class Sound : MonoBehaviour
{

    public Sprite soundOn, SoundOf;
    public Button soundButton;
    // Use this for initialization
    void Awake()
    {

        // A missing key reads as 0, so on a first run sound starts paused until the button is
        // pressed.
        if (PlayerPrefs.GetInt("SoundOnOrOff", 0) == 0)
        {
            AudioListener.pause = true;
            soundButton.GetComponent<Image>().sprite = SoundOf;
        }
        else
        {
            AudioListener.pause = false;
            soundButton.GetComponent<Image>().sprite = soundOn;
        }
    }

    /// <summary>
    /// Flips the current pause state and stores 1 for on or 0 for off, so Awake restores the same
    /// state next time.
    /// </summary>
    public void SoundOnOffSprite()
    {
        if (AudioListener.pause)
        {
            AudioListener.pause = false;
            PlayerPrefs.SetInt("SoundOnOrOff", 1);
            soundButton.GetComponent<Image>().sprite = soundOn;
        }
        else
        {
            PlayerPrefs.SetInt("SoundOnOrOff", 0);
            AudioListener.pause = true;
            soundButton.GetComponent<Image>().sprite = SoundOf;
        }
    }
}
