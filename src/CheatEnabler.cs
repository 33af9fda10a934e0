/*
 * Hides its GameObject once Start runs for this component, at runtime.
 */
using UnityEngine;

public class CheatEnabler : MonoBehaviour
{
    public bool dontShowInDemoMode;

    void Start()
    {
        gameObject.SetActive(false);
    }
}
