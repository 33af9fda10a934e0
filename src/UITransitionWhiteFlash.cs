/*
 * Singleton lookup for a white-flash transition; all showing and hiding comes from UITransition,
 * and the cached instance is cleared on disable so the next access searches the scene again.
 */
using UnityEngine;

public class UITransitionWhiteFlash : UITransition
{
    //--singleton stuff
    static private UITransitionWhiteFlash pInstance;
    static public UITransitionWhiteFlash instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionWhiteFlash>();
            }
            return pInstance;
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }
}
