using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class gameplaycontrol : MonoBehaviour
{
    public GameObject levelCompletePanel;
    public GameObject levelFailPanel;
    public GameObject videopanel;

    void Update()
    {

    }

    void Start()
    {

    }
    void OnCollisionEnter(Collision obj)
    {
        if (obj.gameObject.CompareTag("collide"))
        {
            // Near-zero timeScale freezes play while the video offer shows. RewHHND.rewhandl sets
            // it back to 1.
            Time.timeScale = 0.0001f;
            videopanel.SetActive(true);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "finish")
        {
            // Completion follows after a 0.1 s delay.
            StartCoroutine("levelComplete");

        }
    }
    IEnumerator levelComplete()
    {
        // Runs once; yield break ends it after the first pass.
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            Time.timeScale = 0.001f;
            StopCoroutine("gamePlay");
            levelCompletePanel.SetActive(true);
            levelManager();
            yield break;
        }
    }

    public void levelManager()
    {
        // Unlocks the next level only when the finished level is the highest unlocked one, and
        // stops unlocking once levelNum reaches 15. For example, levelNum 3 with level 2 finished
        // gives 4, while replaying level 0 unlocks nothing.
        int levelNum = PlayerPrefs.GetInt("levelNum", 1);
        if (levelNum < 15)
        {
            if (PlayerPrefs.GetInt("level") + 1 == levelNum)
            {
                levelNum = levelNum + 1;
                PlayerPrefs.SetInt("levelNum", levelNum);
            }
        }
    }
}
