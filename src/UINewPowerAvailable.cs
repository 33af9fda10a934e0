/*
 * Shows a pop-up of the powers in SaveControl's new-powers list, each with the name and icon found
 * in SessionSettings' cached power info. Activate clears the save's pop-up flag, rebuilds the
 * cache, fills the label and the icon images, then opens the panel and hooks the gamepad. The OK
 * button, submit and cancel all call Deactivate, which unhooks the gamepad. The new-powers list is
 * only read here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up after the story grants powers: names and icons of the powers in the save's new-powers list; OK (or submit /
/// cancel on a pad) closes it.
/// </summary>
public class UINewPowerAvailable : UITransition
{
    static UINewPowerAvailable pInstance;
    public static UINewPowerAvailable instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<UINewPowerAvailable>();
            }
            return pInstance;
        }
    }

    void OnDisable()
    {
        pInstance = null;
    }

    public Text powerNamesLabel;
    public Image[] powerIcons;
    public UIButtonSimple okButton;

    protected override void Awake()
    {
        if (okButton)
        {
            // The OK button is hooked once, in Awake, before base.Awake runs.
            okButton.clickEvents += Deactivate;
        }
        base.Awake();
    }

    internal override void Activate()
    {
        // This pop-up is what the flag asks for.
        SaveControl.instance.GetPowerAvailPopupAndReset();
        // The cache is rebuilt before GetPower so that the names and icons come from current data.
        SessionSettings.instance.BuildCachedPowerInfo();

        List<string> names = new List<string>();
        List<Sprite> icons = new List<Sprite>();
        foreach (string power in SaveControl.instance.GetNewPowers())
        {
            // The first hero in characterOrder who has the power supplies it, and the break stops
            // any other hero from adding it a second time. A power that no hero has is skipped, so
            // there can be fewer names than entries in the list.
            foreach (PlayerType player in UITransitionCharacterSwitcher.characterOrder)
            {
                SessionSettings.CachedSpecialPowerInformation info = SessionSettings.instance.GetPower(player, power);
                if (info != null)
                {
                    names.Add(info.GetPowerName());
                    icons.Add(info.uiIcon);
                    break;
                }
            }
        }
        if (powerNamesLabel)
        {
            powerNamesLabel.text = string.Join("\n", names.ToArray());
        }
        // Icon images beyond the number of powers are hidden. With 3 powers and 2 images, all 3
        // names are listed but only 2 icons show.
        for (int i = 0; i < powerIcons.Length; i++)
        {
            powerIcons[i].gameObject.SetActive(i < icons.Count);
            if (i < icons.Count)
            {
                powerIcons[i].sprite = icons[i];
            }
        }

        base.Activate();
        TakeGamepadFocus();
    }

    public override void Deactivate()
    {
        LoseGamepadFocus();
        base.Deactivate();
    }

    public override void TakeGamepadFocus()
    {
        // Existing handlers are dropped before adding new ones, so taking focus twice does not
        // close the pop-up twice per press.
        LoseGamepadFocus();
        GamepadInputManagerMap.instance.submitEvent += Deactivate;
        GamepadInputManagerMap.instance.cancelEvent += Deactivate;
    }

    public override void LoseGamepadFocus()
    {
        GamepadInputManagerMap.instance.submitEvent -= Deactivate;
        GamepadInputManagerMap.instance.cancelEvent -= Deactivate;
    }
}
