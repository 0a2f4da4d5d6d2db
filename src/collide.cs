/*
 * Prints a console message when this object collides with one tagged "collide"; it does nothing
 * else.
 */
using UnityEngine;

public class collide : MonoBehaviour
{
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
            print("ssssssss");
        }
    }
}
