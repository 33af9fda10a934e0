/*
 * Shared one-button message dialog. Activate shows a text and remembers an optional callback; OK
 * closes the dialog and then runs that callback at most once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UITransitionTitleMessageDialog : UITransition
{
    private static UITransitionTitleMessageDialog pInstance;
    public Text MessageText;
    public UIButtonSimple OkButton;

    public static UITransitionTitleMessageDialog instance
    {
        get
        {
            if ( pInstance == null )
            {
                pInstance = FindObjectOfType<UITransitionTitleMessageDialog>();
            }
            return pInstance;
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();

        this.OkButton.clickEvents += HandleOK;
    }

    internal override void Activate()
    {
        this.MessageText.text = "";
        base.Activate();
    }

    private Action OkHandlerRef;

    /// <summary>
    /// Each call overwrites both message and callback, so opening the dialog again before OK drops
    /// the earlier callback without running it.
    /// </summary>
    internal void Activate(string message, Action OkHandler = null)
    {
        this.MessageText.text = message;
        OkHandlerRef = OkHandler;
        base.Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    private void HandleOK()
    {
        // The dialog closes first, so a callback that shows this dialog again with a new message
        // is not closed straight after.
        Deactivate();
        if ( OkHandlerRef != null )
        {
            Action handler = OkHandlerRef;
            // The callback is cleared before running so it fires once; a callback set during the
            // call is kept.
            OkHandlerRef = null;
            handler();
        }
    }
}
