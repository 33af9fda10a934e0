/*
 * Shared yes/no dialog. Callers pass a message and optional OK and cancel callbacks, and the
 * buttons or gamepad submit/cancel close the dialog, then run the matching callback. While open it
 * holds gamepad focus by subscribing to GamepadInputManagerMap events, and it unsubscribes on
 * Deactivate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UITransitionTitleConfirmationDialog : UITransition
{
    private static UITransitionTitleConfirmationDialog pInstance;
    public Text MessageText;
    public UIButtonSimple OkButton;
    public UIButtonSimple CancelButton;

    public static UITransitionTitleConfirmationDialog instance
    {
        get
        {
            if ( pInstance == null )
            {
                pInstance = FindObjectOfType<UITransitionTitleConfirmationDialog>();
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
        this.CancelButton.clickEvents += HandleCancel;
    }

    /// <summary>
    /// Clears the text and the OK callback, so OK then only closes the dialog.
    /// </summary>
    internal override void Activate()
    {
        this.MessageText.text = "";
        OkHandlerRef = null;
        base.Activate();
        TakeGamepadFocus();
    }

    private Action OkHandlerRef;
    private Action cancelHandlerRef;

    /// <summary>
    /// The callbacks belong to this showing; a later Activate replaces them, so when two callers
    /// open the dialog in turn, only the second caller's handlers remain.
    /// </summary>
    internal void Activate(string message, Action OkHandler = null, Action cancelHandler = null )
    {
        this.MessageText.text = message;
        OkHandlerRef = OkHandler;
        cancelHandlerRef = cancelHandler;
        base.Activate();
        TakeGamepadFocus();
    }

    public override void Deactivate()
    {
        base.Deactivate();
        LoseGamepadFocus();
    }

    /// <summary>
    /// Deactivate runs before the callback, so a callback that reopens this dialog with a new
    /// message is not closed straight after.
    /// </summary>
    private void HandleOK()
    {
        Deactivate();
        if ( OkHandlerRef != null )
        {
            OkHandlerRef();
        }
    }

    private void HandleCancel()
    {
        Deactivate();
        if ( cancelHandlerRef != null )
        {
            cancelHandlerRef();
        }
    }

    public override void TakeGamepadFocus()
    {
        // Removing a delegate that is not subscribed does nothing, so this
        // unsubscribe-then-subscribe keeps exactly one subscription per event.
        LoseGamepadFocus(); // safety - only allow to be in focus once.

        GamepadInputManagerMap.instance.submitEvent += HandleOK;
        GamepadInputManagerMap.instance.cancelEvent += HandleCancel;
    }

    public override void LoseGamepadFocus()
    {
        GamepadInputManagerMap.instance.submitEvent -= HandleOK;
        GamepadInputManagerMap.instance.cancelEvent -= HandleCancel;
    }
}
