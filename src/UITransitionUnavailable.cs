/*
 * Popup singleton that can close at once or after a delay. The parameterless Deactivate sets the
 * inherited deactivateDelay to zero before closing, so a delay from an earlier Deactivate(float)
 * call does not carry over.
 */
using UnityEngine;

public class UITransitionUnavailable : UITransition
{
    //--singleton stuff

    static private UITransitionUnavailable pInstance;
    static public UITransitionUnavailable instance
    {
        get
        {
            if (pInstance)
            {
                return pInstance;
            }
            pInstance = GameObject.FindObjectOfType<UITransitionUnavailable>();
            return pInstance;
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }

    public override void Deactivate()
    {
        deactivateDelay = 0;
        base.Deactivate();
    }

    public void Deactivate(float delay)
    {
        deactivateDelay = delay;
        base.Deactivate();
    }


}
