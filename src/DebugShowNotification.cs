/*
 * Start and Update are both empty, so this component does no work each frame.
 */
using UnityEngine;

public class DebugShowNotification : MonoBehaviour {

    void Start ()
    {
    }

    void Update ()
    {
    }
}
