/*
 * Defines a Unity component whose enable and disable callbacks currently do nothing.
 */
using UnityEngine;

using UnityEngine.UI;

public class vidpnlad : MonoBehaviour
{
    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }
}
