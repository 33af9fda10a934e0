/*
 * Tab button for one perk category: its description text color follows interactable, and each
 * click reaches the single UIPerkSummary instance after the base click handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonPerkTypeTab : UIButtonSimpleTintSwap 
{
    public PerkCategory perkCategory;

    public Color offColor = Color.white;
    public Color onColor = Color.yellow;

    public Text descriptionText;

    public override bool interactable
    {
        get
        {
            return base.interactable;
        }

        set
        {
            // Interactable tabs get offColor text and non-interactable ones get onColor.
            if (value)
            {
                descriptionText.color = offColor;
            }
            else
            {
                descriptionText.color = onColor;
            }

            base.interactable = value;
        }
    }

    protected override void ButtonClicked()
    {
        base.ButtonClicked();

        UIPerkSummary.instance.ClickedButton(this);
    }
}
