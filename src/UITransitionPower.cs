/*
 * Shows a paused info panel for a single special power, with its texts, icon and readiness, and
 * lets the player use it if it is ready. Activate(SpecialPower) stores the power, pauses play,
 * hides the game UI, fills the texts and icon, and sets the activate button from the power's ready
 * status. ClickedActivate and SetImageFillColor then work on the stored power. Close undoes the
 * pause and restores the game UI. It runs from the close button, and from ClickedActivate after
 * the button is pressed. The close button is hidden in Awake and is shown only while a power is
 * displayed.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class UITransitionPower : UITransition
{
    /// <summary>
    /// Cached panel used by the instance getter; OnDisable clears it so the next lookup searches
    /// the scene again rather than returning a disabled object.
    /// </summary>
    static UITransitionPower pInstance;
    public Text powerCostText;
    public Text powerTitleText;
    public Text powerDescription;
    public Text powerDamageText;
    public Text powerRangeText;
    public Text powerDurationText;
    public Image iconBackground;
    public Image iconFill;
    public Image powerIconImage;
    public Text uiButtonTextReady;
    public Text uiButtonTextNotReady;
    public GameObject uiButtonCostGroup;
    public Text uiButtonTextCollected;
    public Text uiButtonTextCost;

    /// <summary>
    /// Power currently shown. It is set only by Activate(SpecialPower) and read by ClickedActivate
    /// and SetImageFillColor, so it is null until the first Activate call.
    /// </summary>
    SpecialPower specialPower;

    public UIButtonSimpleRaw closeButtonQuad;
    public UIButtonRectAnim uiActivateButton;

    public static UITransitionPower instance
    {
        get
        {
            if (pInstance != null)
                return pInstance;

            // Runs only while nothing is cached. FindObjectOfType returns null when no active
            // panel exists, and in that case the search repeats on the next access.
            pInstance = GameObject.FindObjectOfType<UITransitionPower>();
            return pInstance;
        }
    }

    void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();

        // The handlers are added once here and reused for every power the panel shows.
        closeButtonQuad.clickEvents += Close;
        uiActivateButton.clickEvents += ClickedActivate;

        // The close button starts hidden and unclickable. Activate(SpecialPower) turns it on and
        // Close turns it off again.
        closeButtonQuad.interactable = false;
        closeButtonQuad.gameObject.SetActive(false);
    }

    public void Activate(UISpecialPower uiSpecialPower)
    {
        // Convenience overload for a UI power widget; it shows the power that widget holds.
        Activate(uiSpecialPower.specialPower);
    }

    public void Activate(SpecialPower specialPower)
    {
        // Clears a pending selection only when the current character is a player, because only
        // PlayerStateControl exposes a selection control here.
        if (MasterControl.instance.currCharacter is PlayerStateControl)
            (MasterControl.instance.currCharacter as PlayerStateControl).selectionControlRef.ClearSelectionIfSafe();

        MasterAudio.PlaySound("UIAttractAttention");
        // Pauses play and hides the game UI before the panel appears; Close reverses both.
        MasterControl.instance.Pause();
        UITransitionGame.instance.Deactivate();

        this.specialPower = specialPower;

        powerIconImage.sprite = specialPower.uiIcon;
        powerIconImage.SetNativeSize();
        powerCostText.text = specialPower.CreateTileCostText();
        powerTitleText.text = specialPower.GetPowerName();
        powerDescription.text = specialPower.GetDescription();
        powerRangeText.text = specialPower.GetRangeString();
        powerDurationText.text = specialPower.GetDurationString();
        powerDamageText.text = specialPower.GetDetailedDamageString();

        // A ready power shows only the ready label, and the button is clickable.
        if (specialPower.IsReady())
        {
            uiButtonTextReady.gameObject.SetActive(true);
            uiButtonTextNotReady.gameObject.SetActive(false);
            uiButtonCostGroup.SetActive(false);

            uiActivateButton.interactable = true;
        }
        else
        {
            // Every label is hidden first, and each branch below turns on exactly one of the
            // not-ready label or the cost group. This way the button area never shows two states
            // at once, including in the final else.
            uiButtonTextReady.gameObject.SetActive(false);
            uiButtonTextNotReady.gameObject.SetActive(false);
            uiButtonCostGroup.SetActive(false);

            uiActivateButton.interactable = false;

            SpecialPower.ReadyStatusInfo status;
            // Fills status with the reason the power is not ready. For resource shortfalls it also
            // fills haveResource and costResource.
            specialPower.GetReadyStatus(out status);

            if (status.status == SpecialPower.ReadyStatus.BlockedByEffect)
            {
                uiButtonTextNotReady.text = ScriptLocalization.UI.NotAvailable.ToUpper();
                uiButtonTextNotReady.gameObject.SetActive(true);
            }
            else if (status.status == SpecialPower.ReadyStatus.NoTarget)
            {
                uiButtonTextNotReady.text = ScriptLocalization.UI.NoTargets.ToUpper();
                uiButtonTextNotReady.gameObject.SetActive(true);
            }
            else if (status.status == SpecialPower.ReadyStatus.AlreadyActive)
            {
                uiButtonTextNotReady.text = ScriptLocalization.UI.AlreadyActive.ToUpper();
                uiButtonTextNotReady.gameObject.SetActive(true);
            }
            else if (status.status == SpecialPower.ReadyStatus.Revoked)
            {
                uiButtonTextNotReady.text = ScriptLocalization.UI.Revoked.ToUpper();
                uiButtonTextNotReady.gameObject.SetActive(true);
            }
            else if (status.status == SpecialPower.ReadyStatus.NeedAction)
            {
                uiButtonTextNotReady.text = ScriptLocalization.UI.NoActions.ToUpper();
                uiButtonTextNotReady.gameObject.SetActive(true);
            }
            else if (status.status == SpecialPower.ReadyStatus.NeedJustice)
            {
                // For a resource shortfall the held amount and the cost are shown side by side.
                // For example, with haveResource 2 and costResource 5 the collected text reads 2,
                // and the <COST> token in the upper-cased localized string becomes 5.
                uiButtonTextCollected.text = status.haveResource.ToString();
                uiButtonTextCost.text = ScriptLocalization.UI.CostJustice.ToUpper().Replace("<COST>", status.costResource.ToString());
                uiButtonCostGroup.SetActive(true);
            }
            else if (status.status == SpecialPower.ReadyStatus.NeedHand)
            {
                uiButtonTextCollected.text = status.haveResource.ToString();
                uiButtonTextCost.text = ScriptLocalization.UI.CostHand.ToUpper().Replace("<COST>", status.costResource.ToString());
                uiButtonCostGroup.SetActive(true);
            }
            else if (status.status == SpecialPower.ReadyStatus.NeedEye)
            {
                uiButtonTextCollected.text = status.haveResource.ToString();
                uiButtonTextCost.text = ScriptLocalization.UI.CostEye.ToUpper().Replace("<COST>", status.costResource.ToString());
                uiButtonCostGroup.SetActive(true);
            }
            else if (status.status == SpecialPower.ReadyStatus.NeedHeart)
            {
                uiButtonTextCollected.text = status.haveResource.ToString();
                uiButtonTextCost.text = ScriptLocalization.UI.CostHeart.ToUpper().Replace("<COST>", status.costResource.ToString());
                uiButtonCostGroup.SetActive(true);
            }
            else if (status.status == SpecialPower.ReadyStatus.NeedMind)
            {
                uiButtonTextCollected.text = status.haveResource.ToString();
                uiButtonTextCost.text = ScriptLocalization.UI.CostMind.ToUpper().Replace("<COST>", status.costResource.ToString());
                uiButtonCostGroup.SetActive(true);
            }
            else if (status.status == SpecialPower.ReadyStatus.MaxHealth)
            {
                uiButtonTextNotReady.text = ScriptLocalization.UI.FullHealth.ToUpper();
                uiButtonTextNotReady.gameObject.SetActive(true);
            }
            else
            {
                // The catch all response
                uiButtonTextNotReady.text = ScriptLocalization.UI.NotAvailable.ToUpper();
                uiButtonTextNotReady.gameObject.SetActive(true);
            }
        }

        // The close button is shown in both the ready and the not-ready case, so the panel can
        // always be dismissed.
        closeButtonQuad.gameObject.SetActive(true);
        closeButtonQuad.interactable = true;

        SetImageFillColor();
        // Image.fillAmount is clamped by Unity to 0..1, so percentReadyToActivate is used as a
        // fraction; for example, 0.4 fills 40% of the icon.
        iconFill.fillAmount = specialPower.percentReadyToActivate;

        // The base transition runs last, after all content has been set.
        Activate();
    }

    /// <summary>
    /// Entry point for external callers. It logs, then goes through the same interactable check as
    /// a button press.
    /// </summary>
    public void ClickActivatePowerButton()
    {
        Debug.Log("UITransitionPower.ClickActivatePowerButton");
        ClickedActivate();
    }

    void ClickedActivate()
    {
        // Presses are ignored while the button is not interactable, so a power shown as not ready
        // is never used, logged or closed from here.
        if (uiActivateButton.interactable)
        {
            // Readiness is checked again at click time. If it no longer holds, the power is not
            // fired, but the analytics event is still sent and the panel still closes.
            if (specialPower.IsReady())
            {
                specialPower.SpecialActivated();
                MasterAudio.PlaySound("UIChirp");
            }

            Dictionary<string, object> _evt = new Dictionary<string, object>();
            // The analytics event carries the power's ID under the key "name".
            _evt["name"] = specialPower.GetPowerID();
            Analytics.CustomEvent("gamePowerActivate", _evt);

            Close();
        }
    }

    public void Close()
    {
        // Unpauses first, then re-shows the game UI and rebuilds the player character UI for the
        // current character. Only after that does it hide the close button and run this panel's
        // off transition.
        MasterControl.instance.UnPause();
        UITransitionGame.instance.Activate();
        UITransitionGame.instance.ActivatePlayerCharacterUI(MasterControl.instance.currCharacter);

        closeButtonQuad.interactable = false;
        closeButtonQuad.gameObject.SetActive(false);

        Deactivate();
    }

    void SetImageFillColor()
    {
        // Only five power types set colours. Any other type keeps the colours left from the
        // previously shown power.
        switch(specialPower.GetPowerType())
        {
            case SpecialPower.SpecialType.Melee:
                iconFill.color = TTEColors.instance.MeleeColor;
                iconBackground.color = TTEColors.instance.MeleeColorDark;
                break;
            case SpecialPower.SpecialType.Ranged:
                iconFill.color = TTEColors.instance.RangedColor;
                iconBackground.color = TTEColors.instance.RangedColorDark;
                break;
            case SpecialPower.SpecialType.Health:
                iconFill.color = TTEColors.instance.VitalityColor;
                iconBackground.color = TTEColors.instance.VitalityColorDark;
                break;
            case SpecialPower.SpecialType.Will:
                iconFill.color = TTEColors.instance.WillColor;
                iconBackground.color = TTEColors.instance.WillColorDark;
                break;
            case SpecialPower.SpecialType.Justice:
                iconFill.color = TTEColors.instance.JusticeColor;
                iconBackground.color = TTEColors.instance.JusticeColorDark;
                break;
        }
    }
}
