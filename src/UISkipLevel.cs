/*
 * Holds a yes/no prompt shown through UITransition. Activate wires each button so that it closes
 * the prompt before it runs the caller's callback. The singleton is registered while the object is
 * enabled and cleared on disable, so instance is null while the prompt is inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UISkipLevel : UITransition
{
    public static UISkipLevel pInstance;
    public static UISkipLevel instance
    {
        get
        {
            return pInstance;
        }
    }

    public UIButtonSimple yesButton;
    public UIButtonSimple noButton;

    private void OnEnable()
    {
        pInstance = this;
    }

    private void OnDisable()
    {
        pInstance = null;
    }

    public void Activate(Action clickedYes, Action clickedNo)
    {
        base.Activate();

        // Assignment replaces any handlers left from an earlier Activate, so only the latest pair
        // of callbacks ever runs. Deactivate runs before the callback, which can then open another
        // panel without this prompt closing it.
        yesButton.clickEvents = () =>
        {
            Deactivate();
            clickedYes();
        };

        noButton.clickEvents = () =>
        {
            Deactivate();
            clickedNo();
        };
    }
}
