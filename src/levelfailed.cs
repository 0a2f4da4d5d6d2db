/*
 * Shows levelfailedpanel and prints a console message on collision with anything tagged "collide".
 * This class never hides the panel again.
 */
using UnityEngine;

public class levelfailed : MonoBehaviour
{
    public GameObject levelfailedpanel;

    void Start()
    {
    }
    void Update()
    {
    }
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "collide")
        {
            levelfailedpanel.SetActive (true);
            print("ssssssss");
        }
    }
}
