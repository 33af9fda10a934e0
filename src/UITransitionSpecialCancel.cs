/*
 * Cancel button panel bound to one callback at a time. Activate sets the button's handler to the
 * callback and Deactivate clears it. While the panel is active, a cancel input in LateUpdate
 * invokes the same callback, and Click invokes it whenever it is set.
 */
using System;
using UnityEngine;

public class UITransitionSpecialCancel : UITransition
{
    static UITransitionSpecialCancel pInstance;
    public UIButtonSimple uiButton;

    public static UITransitionSpecialCancel instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionSpecialCancel>();
            }
            return pInstance;
        }
    }

    void OnDisable()
    {
        pInstance = null;
    }

    public void Activate(Action callback)
    {
        // Plain assignment replaces any earlier handlers, so only the latest callback runs.
        uiButton.clickEvents = callback;
        Activate();
    }

    public override void Deactivate()
    {
        // Cleared before the off transition, so neither a click nor cancel input fires the old
        // callback afterwards.
        uiButton.clickEvents = null;
        base.Deactivate();
    }

    public void LateUpdate()
    {
        // Cancel input is acted on only while the panel is activated.
        if (isActivated)
        {
            if (RCInput.GetButtonDown_Cancel())
                if (uiButton.clickEvents != null)
                    uiButton.clickEvents();
        }
    }

    public void Click()
    {
        if (uiButton.clickEvents != null)
            uiButton.clickEvents();
    }
}
