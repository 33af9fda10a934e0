/*
 * Confirms selling one of a character's weapons. The panel shows the weapon, its full cost as the
 * refund, and a message that depends on whether that weapon is the equipped one. On Yes, the cost
 * is added to the money and the weapon is removed from the character's list; if it was equipped, a
 * fixed default weapon for that character is equipped. The shop's purchase status and cash display
 * are then refreshed. Like the purchase panel, it takes gamepad focus from the shop and the
 * character switcher while open and returns it on Deactivate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using DarkTonic.MasterAudio;

public class UIWeaponSell : UITransition
{
    static UIWeaponSell pInstance;
    public Text weaponNameLabel;
    public Text refundAmountLabel;
    public Image weaponIcon;
    public UIButtonSimple yesButton;
    public UIButtonSimple noButton;
    public Text descriptionText;
    Weapon weaponRef;
    /// <summary>
    /// Save name of the weapon to remove, compared with the equipped weapon's name; weaponRef
    /// supplies the display data and the cost.
    /// </summary>
    string weaponRefName;
    PlayerType playerRef;
    /// <summary>
    /// Set in Activate, before any removal, and read by ClickYesButton to choose between equipping
    /// the default weapon and a plain save.
    /// </summary>
    bool sellingEquippedWeapon;

    public static UIWeaponSell instance
    {
        get
        {
            if (pInstance)
            {
                return pInstance;
            }
            pInstance = FindObjectOfType<UIWeaponSell>();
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

    public void Activate(Weapon weapon, PlayerType player, string a_weaponRefName)
    {
        UIWeaponShop.instance.LoseGamepadFocus();
        UITransitionCharacterSwitcher.instance.LoseGamepadFocus();
        TakeGamepadFocus();
        sellingEquippedWeapon = (a_weaponRefName == SaveControl.instance.GetEquippedWeapon(player));
        weaponRef = weapon;
        weaponRefName = a_weaponRefName;
        playerRef = player;
        weaponNameLabel.text = weapon.weaponName;
        weaponIcon.sprite = weapon.weaponSprite;
        // The refund is the full purchase cost, and ClickYesButton adds the same value; a weapon
        // costing 500 returns 500.
        refundAmountLabel.text = weapon.cost.ToString();
        if (sellingEquippedWeapon)
        {
            descriptionText.text = I2.Loc.ScriptLocalization.UI.SellWeaponRefundGemsEquipDefault;
        }
        else
        {
            descriptionText.text = I2.Loc.ScriptLocalization.UI.SellWeaponRefundGems;
        }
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
            var analyticsMapInfo = new Dictionary<string, object>
            {
                { "player", "" + playerRef.ToString() },
                { "weapon", "" + weaponRef.weaponName }
            };
            Analytics.CustomEvent("mapArmouryPurchaseSell", analyticsMapInfo);
            int refund = weaponRef.cost;
            SaveControl.instance.AddMoney(refund);
            SaveControl.instance.RemoveWeapon(weaponRefName, playerRef, false, true);
            // Save is called here only when the sold weapon was not equipped; the equipped case
            // goes through SetEquippedWeapon in EquipDefaultWeapon instead.
            if (sellingEquippedWeapon)
            {
                EquipDefaultWeapon(playerRef);
            }
            else
            {
                SaveControl.instance.Save();
            }
            UIWeaponShop.instance.UpdateWeaponPurchaseStatus();
            UIWeaponShop.instance.RefreshPlayerCash();
            MasterAudio.PlaySoundAndForget("Credits Awarded");
            Deactivate();
    }

    public void ClickNoButton()
    {
        Debug.Log("UIWeaponSell NO");
            Deactivate();
    }
    /// <summary>
    /// Maps each handled character to a fixed weapon name. Any other character type only logs a
    /// warning, and nothing is equipped.
    /// </summary>
    private void EquipDefaultWeapon(PlayerType player)
    {
        switch (player)
        {
        case PlayerType.Rose:
            SaveControl.instance.SetEquippedWeapon(PlayerType.Rose, "RoseAntiqueDotanuki", true);
            break;
        case PlayerType.Wolf:
            SaveControl.instance.SetEquippedWeapon(PlayerType.Wolf, "WolfChokeGun", true);
            break;
        case PlayerType.Doc:
            SaveControl.instance.SetEquippedWeapon(PlayerType.Doc, "DocTuffGloves", true);
            break;
        case PlayerType.Seven:
            SaveControl.instance.SetEquippedWeapon(PlayerType.Seven, "SevenIronCrown", true);
            break;
        default:
            Debug.LogWarning("unhandled player type: " + player);
            break;
        }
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

    private void KeySubmit()
    {
        ClickYesButton();
    }
    private void KeyCancel()
    {
        ClickNoButton();
    }
}
