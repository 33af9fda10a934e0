/*
 * While enabled, this object publishes itself through the static instance so other code can read
 * its difficulty; disabling it clears the reference.
 */
using UnityEngine;

public class DebugDifficulty : MonoBehaviour
{
    public SaveControl.Difficulty difficulty;

    public static DebugDifficulty pInstance;
    public static DebugDifficulty instance
    {
        get
        {
            return pInstance;
        }
    }

    void OnEnable ()
    {
        pInstance = this;
    }

    void OnDisable ()
    {
        pInstance = null;
    }
}
