/*
 * Shows a "+value" bonus label on a path line and passes overcharge on and off to every
 * PathElementFX child. Activate updates the text and colour on each call, but runs the base
 * activation only when not yet active or when forced. Deactivate turns overcharge off before the
 * base deactivation.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriggerPathLineNumbers : TriggerStandard
{
    public Text bonusText;
    TargetFadeToggle bonusTextColorFader;
    public Color overchargeTextColor;
    public Color normalTextColor;

    public int value { get; private set; }

    PathElementFX[] pathElementFX;

    protected override void Awake()
    {
        base.Awake();

        // The children are gathered once; each effect keeps its own overcharge flag, so repeated
        // calls are ignored by effects that are already on.
        pathElementFX = GetComponentsInChildren<PathElementFX>();

        if(bonusText)
        {
            // bonusTextColorFader is set only when bonusText is assigned and has a
            // TargetFadeToggle.
            bonusTextColorFader = bonusText.GetComponent<TargetFadeToggle>();
        }
    }

    public void Activate(int value, bool overChargeText, bool forceActivate)
    {
        this.value = value;

        bonusText.text = "+" + value.ToString();

        if (overChargeText)
        {
            bonusTextColorFader.SetColor(overchargeTextColor);
        }
        else
        {
            bonusTextColorFader.SetColor(normalTextColor);
        }

        // An already active trigger only updates its text and colour; forceActivate runs the base
        // activation again.
        if(!isActivated || forceActivate)
            base.Activate();
    }

    public override void Deactivate()
    {
        DeactivateOvercharge();
        base.Deactivate();
    }

    public void ActivateOvercharge(Color lineColor)
    {
        for (int i = 0; i < pathElementFX.Length; i++)
        {
            pathElementFX[i].ActivateOvercharge(lineColor);
        }
    }

    public void DeactivateOvercharge()
    {
        for (int i = 0; i < pathElementFX.Length; i++)
        {
            pathElementFX[i].DeactivateOvercharge();
        }
    }


}
