/*
 * Shows a confirmation after a weapon purchase, with the weapon's name and icon; Yes equips the
 * bought weapon for the given character, and No closes the panel. Activate takes gamepad focus
 * from the weapon shop and the character switcher, and Deactivate hands it back, so submit and
 * cancel reach only this panel while it is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using DarkTonic.MasterAudio;

public class UIWeaponPurchased : UITransition
{

    static UIWeaponPurchased pInstance;
    public Text weaponNameLabel;
    public Image weaponIcon;
    public UIButtonSimple yesButton;
    public UIButtonSimple noButton;
    /// <summary>
    /// Set by Activate(weapon, player) and read by ClickYesButton, so that overload has to run
    /// before the buttons are used.
    /// </summary>
    Weapon weaponRef;
    PlayerType playerRef;

    public static UIWeaponPurchased instance
    {
        get
        {
            if (pInstance)
            {
                return pInstance;
            }
            pInstance = FindObjectOfType<UIWeaponPurchased>();
            return pInstance;
        }

    }

    void OnEnable()
    {
        pInstance = this;
    }

    void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();
        if (yesButton)
        {
            yesButton.clickEvents += ClickYesButton;
        }
        if (noButton)
        {
            noButton.clickEvents += ClickNoButton;
        }
    }

    public void Activate(Weapon weapon, PlayerType player)
    {
        UIWeaponShop.instance.LoseGamepadFocus();
        UITransitionCharacterSwitcher.instance.LoseGamepadFocus();
        TakeGamepadFocus();
        weaponRef = weapon;
        playerRef = player;
        weaponNameLabel.text = weapon.weaponName;
        weaponIcon.sprite = weapon.weaponSprite;
        Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
        LoseGamepadFocus();
        UIWeaponShop.instance.TakeGamepadFocus();
        UITransitionCharacterSwitcher.instance.TakeGamepadFocus();
    }

    public void ClickYesButton()
    {
        // The WeaponInfo supplies the weapon name used for equipping and for the analytics event.
        // The shop's purchase status is refreshed before the panel closes.
        WeaponInfo winfo = new WeaponInfo(weaponRef);
        if (winfo != null)
        {
            SaveControl.instance.SetEquippedWeapon(playerRef, winfo.weaponName, true);
        }
        UIWeaponShop.instance.UpdateWeaponPurchaseStatus();
        Deactivate();

        // analytics
        var analyticsMapInfo = new Dictionary<string, object>
        {
            { "player", "" + playerRef.ToString() },
            { "weapon", "" + winfo.weaponName }
        };
        Analytics.CustomEvent("mapArmouryPurchaseEquip", analyticsMapInfo);
    }

    public void ClickNoButton()
    {
        Deactivate();
    }

    /// <summary>
    /// Gamepad stuff.
    /// </summary>

    public override void TakeGamepadFocus()
    {
        // Unsubscribing first keeps one subscription per handler, however often focus is taken.
        LoseGamepadFocus();
        GamepadInputManagerMap.instance.submitEvent += KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
    }

    public override void LoseGamepadFocus()
    {
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
    }

    /// <summary>
    /// Submit and cancel map straight to the Yes and No buttons.
    /// </summary>
    private void KeySubmit()
    {
        ClickYesButton();
    }
    private void KeyCancel()
    {
        ClickNoButton();
    }
}
