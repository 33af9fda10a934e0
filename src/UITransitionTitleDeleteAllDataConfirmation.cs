/*
 * Title-screen confirmation that erases saved progress. Confirm deletes through SaveControl,
 * resets SessionSettings, then calls Save so the emptied state is written. Only after that does it
 * close the panel and show the localized completion message. Cancel only closes the panel.
 */
using UnityEngine;

public class UITransitionTitleDeleteAllDataConfirmation : UITransition
{
    private static UITransitionTitleDeleteAllDataConfirmation pInstance;
    public UIButtonSimple ConfirmButton;
    public UIButtonSimple CancelButton;

    public static UITransitionTitleDeleteAllDataConfirmation instance
    {
        get
        {
            if ( pInstance == null )
            {
                pInstance = FindObjectOfType<UITransitionTitleDeleteAllDataConfirmation>();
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

        this.ConfirmButton.clickEvents += HandleConfirm;
        this.CancelButton.clickEvents += HandleCancel;
    }

    internal override void Activate()
    {
        base.Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    private void HandleCancel()
    {
        Deactivate();
    }

    private void HandleConfirm()
    {
        SaveControl.instance.DeleteAll();
        SessionSettings.instance.ResetAll();
        SaveControl.instance.Save();
        Deactivate();

        UITransitionTitleMessageDialog.instance.Activate( I2.Loc.ScriptLocalization.Start_Settings.DeleteDone );
    }
}
