/*
 * Confirm button panel bound to one callback at a time. Activate sets the button's only handler,
 * Deactivate clears it before the base transition, and ClickOK invokes it if it is set.
 */
using System;
using UnityEngine;

public class UITransitionSpecialConfirm : UITransition
{
    static UITransitionSpecialConfirm pInstance;
    public UIButtonSimple uiButton;

    public static UITransitionSpecialConfirm instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionSpecialConfirm>();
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
        // Plain assignment drops any handler left from an earlier Activate.
        uiButton.clickEvents = callback;
        Activate();
    }

    public override void Deactivate()
    {
        // Clearing the handler first means a press during the off transition does nothing.
        uiButton.clickEvents = null;
        base.Deactivate();
    }

    public void ClickOK()
    {
        if (uiButton.clickEvents != null)
            uiButton.clickEvents();
    }
}
