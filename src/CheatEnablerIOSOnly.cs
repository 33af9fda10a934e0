/*
 * Deactivates its own GameObject when Start runs, hiding it at runtime.
 */
using UnityEngine;

public class CheatEnablerIOSOnly : MonoBehaviour
{
    public bool dontShowInDemoMode;
    public bool onlyShowIfArSupported;

    void Start()
    {
        gameObject.SetActive(false);
    }
}
