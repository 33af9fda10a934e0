/*
 * Deactivates its GameObject on Awake when the current render mode (mobile or desktop) matches
 * disableForPlatform; any other value leaves it active.
 */
using UnityEngine;

public class DisablePerPlatform : PlatformUtility
{
    public Platform disableForPlatform;

    void Awake()
    {
        if(isMobileRender && disableForPlatform == Platform.Mobile)
        {
            gameObject.SetActive(false);
        }
        else if(!isMobileRender && disableForPlatform == Platform.Desktop)
        {
            gameObject.SetActive(false);
        }
    }
}
