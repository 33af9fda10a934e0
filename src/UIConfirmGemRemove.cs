/*
 * A confirmation dialog whose yes and no buttons tell UIWeaponInfo either to remove the current
 * gem or to cancel the removal, and then close the dialog.
 */
using UnityEngine;

public class UIConfirmGemRemove : UITransition
{
    private static UIConfirmGemRemove pInstance;
    /// <summary>
    /// The lazy lookup only finds an active instance. OnEnable and OnDisable keep the cached
    /// reference in step with whether the dialog object is enabled.
    /// </summary>
    public static UIConfirmGemRemove instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UIConfirmGemRemove>();
            }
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

    protected override void Awake()
    {
        base.Awake();
        yesButton.clickEvents += ClickedYes;
        noButton.clickEvents += ClickedNo;
    }

    private void ClickedYes()
    {
        UIWeaponInfo.instance.RemoveCurrentGem();
        Deactivate();
    }

    private void ClickedNo()
    {
        UIWeaponInfo.instance.CancelGemRemoval();
        Deactivate();
    }
} // class
