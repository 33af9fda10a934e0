/*
 * Runs one weapon row in the armoury shop: it shows a weapon's stats and socket slots, and sets
 * the buy button's state from the current player's owned weapons, equipped weapon, money and
 * stats. A click on the buy button either equips an owned weapon or buys an unowned one. A
 * purchase takes the money, adds the weapon to the save, reports analytics and opens the purchase
 * popup. The sell button hands the weapon to the sell popup. The owning shop must call Init before
 * any purchase, and SetContent before any click, so that weaponShopRef and weaponRef are set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using DarkTonic.MasterAudio;

public class UIShopWeapon : MonoBehaviour
{
    public UIButtonSimpleTintSwap purchaseButton;
    public UIButtonSimpleTintSwap sellButton;
    public Text weaponName;

    public Text baseDamage;
    public Text range;
    public Text cost;
    public Text maxDamage;

    public Image weaponImage;

    public string weaponRefName;

    public Sprite spriteOffensive;
    public Sprite spriteDefensive;
    public Sprite spriteUnused;
    public Image[] offenseSlots;
    public Image[] defenseSlots;
    public Image[] itemSlots;

    public Image backgroundImage;
    /// <summary>
    /// Taken from the inspector colour in Awake, so UpdatePurchaseButton can put back the normal
    /// background after a row showed the equipped colour.
    /// </summary>
    Color backgroundColorNormal;
    public Color backgroundColorEquipped;
    public Text socketsTitle;

    public UIPowerPurchaseButtonAppearance buttonAppearance;

    public GameObject gamepadSelectedGroup;

    /// <summary>
    /// Set by Init. The purchase path calls UpdateWeaponPurchaseStatus on this reference, and the
    /// equip path calls it on the UIWeaponShop singleton.
    /// </summary>
    UIWeaponShop weaponShopRef;

    Weapon weaponRef;

    /// <summary>
    /// Mirrors the last value passed to ShowSellButton, so GetSellButtonEnabled answers without
    /// reading the button's state.
    /// </summary>
    bool sellButtonEnabled = false;

    public Image equippedTick;
    /// <summary>
    /// The tick's inspector colour, kept so UpdatePurchaseButton can hide the tick with Color.clear
    /// and show it again later.
    /// </summary>
    Color equippedTickColor;

    void Awake()
    {
        // The click handlers are joined once here, so the same row can be filled with different
        // weapons and still use the same handlers.
        purchaseButton.clickEvents += ClickPurchaseButton;
        sellButton.clickEvents += ClickSellButton;
        backgroundColorNormal = backgroundImage.color;
        equippedTickColor = equippedTick.color;
    }

    public void Init(UIWeaponShop weaponShop)
    {
        weaponShopRef = weaponShop;
    }

    public void SetContent(Weapon weapon, bool alreadyPurchased, string a_weaponRefName)
    {
        // A null weapon leaves the row showing whatever weapon it held before.
        if (weapon == null)
        {
            Debug.LogWarning("Tried to set weapon content with null ref weapon");
            return;
        }

        weaponRef = weapon;
        weaponRefName = a_weaponRefName;

        weaponName.text = weapon.GetLocalizedName();
        cost.text = weapon.cost.ToString();
        baseDamage.text = weapon.GetWeaponAttackStrength().ToString();
        range.text = weapon.GetWeaponRangeText();
        weaponImage.sprite = weapon.weaponSprite;

        maxDamage.text = weapon.maxDamage.ToString();

        // The button state and the slots are drawn only after weaponRef is set, because
        // UpdatePurchaseButton reads weaponRef.
        UpdatePurchaseButton();
        DrawSlots(weapon);
    }

    public void ShowSellButton(bool on)
    {
        sellButton.interactable = on;
        sellButtonEnabled = on;

        if (sellButton != null)
            sellButton.gameObject.SetActive(on);
    }

    public bool GetSellButtonEnabled()
    {
        return sellButtonEnabled;
    }

    public void ClickSellButton()
    {
        // With no weapon assigned the click does nothing. The popup gets the weapon, the player
        // type chosen in the shop and the weapon's ref name.
        if (weaponRef)
        {
            if (weaponRef.isSellable)
            {
                UIWeaponSell.instance.Activate(weaponRef, UIWeaponShop.instance.characterSelect.currentPlayerType, weaponRefName);
            }
            else
            {
                Debug.LogError("Somehow clicked SELL on a non-sellable weapon. How can this be?");
            }
        }
    }

    public void ClickPurchaseButton()
    {
        Debug.Log("click purchase button");

        // Ownership is decided only by matching weaponName against the current player's saved
        // weapons.
        bool hasIt = false;
        WeaponInfo clickedOnWeapon = new WeaponInfo(weaponRef);

        List<WeaponInfo> ownedWeapons = SaveControl.instance.GetWeapons(UIWeaponShop.instance.characterSelect.currentPlayerType);
        for (int i = 0; i < ownedWeapons.Count; i++)
        {
            if (ownedWeapons[i].weaponName == clickedOnWeapon.weaponName)
            {
                hasIt = true;
            }
        }

        // An owned weapon is equipped rather than bought again, and the whole shop is then
        // refreshed so the equipped markers move to this row.
        if (hasIt == true)
        {
            Debug.Log("You already have this weapon! Equipping...");

            PlayerType wepPlayerType = UIWeaponShop.instance.characterSelect.currentPlayerType;
            SaveControl.instance.SetEquippedWeapon(wepPlayerType, clickedOnWeapon.weaponName, true);

            UIWeaponShop.instance.UpdateWeaponPurchaseStatus();

            //Analytics
            Dictionary<string, object> eventParameters = new Dictionary<string, object>();
            eventParameters["player"] = wepPlayerType.ToString();
            eventParameters["weapon"] = clickedOnWeapon.weaponName;
            Analytics.CustomEvent("mapArmouryEquip", eventParameters);
        }
        else
        {
            int currentMoney = SaveControl.instance.GetMoney();

            if (weaponRef != null)
            {
                int cost = weaponRef.cost;

                // When money is short nothing happens, with no sound and no message. For example,
                // with 500 money and a cost of 300, 300 is taken and the cash display counts
                // toward 200, a figure worked out from the money read before the deduction.
                if (currentMoney >= cost)
                {
                    MasterAudio.PlaySoundAndForget("Purchase");
                    SaveControl.instance.AddMoney(-cost);

                    weaponShopRef.UpdateWeaponPurchaseStatus();

                    StartCoroutine(UIWeaponShop.instance.LerpCash(currentMoney - cost));

                    if (!string.IsNullOrEmpty(weaponRefName))
                    {
                        WeaponInfo weaponPurchased = new WeaponInfo(weaponRef);

                        if (weaponPurchased != null)
                        {
                            PlayerType wepPlayerType = UIWeaponShop.instance.characterSelect.currentPlayerType;
                            SaveControl.instance.AddWeapon(weaponPurchased, wepPlayerType);

                            // Runs after AddWeapon, so this row's ownership check now finds the
                            // weapon and switches the button to the equip state.
                            UpdatePurchaseButton();

                            //Analytics
                            Dictionary<string, object> eventParameters = new Dictionary<string, object>();
                            eventParameters["player"] = wepPlayerType.ToString();
                            eventParameters["weapon"] = weaponPurchased.weaponName;
                            Analytics.CustomEvent("mapArmouryPurchase", eventParameters);

                            RCAchievements.instance.WeaponPurchased(weaponPurchased);
                        }

                        UIWeaponPurchased.instance.Activate(weaponRef, UIWeaponShop.instance.characterSelect.currentPlayerType);
                    }
                }
            }
        }
    }

    public void Clear()
    {
        weaponRef = null;
        weaponName.text = "";
        cost.text = "";
        baseDamage.text = "";
        range.text = "";
        gameObject.SetActive(false);
    }

    public void UpdatePurchaseButton()
    {
        // The background is reset first, because a reused row could still hold the equipped
        // colour. When weaponRef is null this reset is the only change.
        backgroundImage.color = backgroundColorNormal;

        if (weaponRef)
        {
            bool hasIt = false;
            bool isEquipped = false;
            bool currentMoney = false;
            bool meetsRequirements = false;

            WeaponInfo clickedOnWeapon = new WeaponInfo(weaponRef);

            List<WeaponInfo> ownedWeapons = SaveControl.instance.GetWeapons(UIWeaponShop.instance.characterSelect.currentPlayerType);
            for (int i = 0; i < ownedWeapons.Count; i++)
            {
                if (ownedWeapons[i].weaponName == clickedOnWeapon.weaponName)
                {
                    hasIt = true;
                }
            }

            string equippedWeapon = SaveControl.instance.GetEquippedWeapon(UIWeaponShop.instance.characterSelect.currentPlayerType);
            if (clickedOnWeapon.weaponName == equippedWeapon)
            {
                isEquipped = true;
            }

            // Color.clear hides the tick without turning off its GameObject.
            equippedTick.color = isEquipped? equippedTickColor : Color.clear;

            PlayerType player = UITransitionCharacterSwitcher.instance.currentPlayerType;
            meetsRequirements = MeetsRequiredStats(player, weaponRef.requiredStatType, weaponRef.requiredStatValue);

            if (SaveControl.instance.GetMoney() >= weaponRef.cost)
            {
                currentMoney = true;
            }

            // Priority runs in this order: owned (equipped or can equip), then unmet stats, then
            // affordable, then too expensive. Unmet stats block the button only when the shop has
            // usingWeaponStatLimitations set. Once the weapon is owned, stats and money are no
            // longer checked.
            if (hasIt == true)
            {
                if (isEquipped)
                {
                    backgroundImage.color = backgroundColorEquipped;
                    buttonAppearance.SetState(UIPowerPurchaseButtonAppearance.State.IsEquipped);
                }
                else
                {
                    buttonAppearance.SetState(UIPowerPurchaseButtonAppearance.State.CanEquip);
                }
            }
            else if (!meetsRequirements && UIWeaponShop.instance.usingWeaponStatLimitations == true)
            {
                buttonAppearance.SetStateStatsNotMet(weaponRef.requiredStatType, weaponRef.requiredStatValue);
            }
            else if (currentMoney == true)
            {
                // Player has all the things to purchase
                buttonAppearance.SetState(UIPowerPurchaseButtonAppearance.State.Purchase);
            }
            else
            {
                // Player does not have enough cash
                buttonAppearance.SetState(UIPowerPurchaseButtonAppearance.State.TooExpensive);
            }

            // Selling is offered only for a weapon that is both sellable and owned.
            bool sellable = weaponRef.isSellable && hasIt;
            ShowSellButton(sellable);
        }
    }

    /// <summary>
    /// Returns true when the weapon has no requirement, meaning the stat is None or the value is 0.
    /// Otherwise it returns true only when the player's saved value for that stat is at least
    /// statValue. For example, a Strength requirement of 5 with str 4 gives false. A stat type
    /// other than the four checked here also gives false.
    /// </summary>
    public bool MeetsRequiredStats(PlayerType player, CharacterStat stat, int statValue)
    {
        if (stat == CharacterStat.None || statValue == 0)
        {
            return true;
        }

        CharacterInfo characterStats = SaveControl.instance.LoadPlayerStats(player);

        if (stat == CharacterStat.Strength && characterStats.str >= statValue)
        {
            return true;
        }
        else if (stat == CharacterStat.Agility && characterStats.agi >= statValue)
        {
            return true;
        }
        else if (stat == CharacterStat.Vitality && characterStats.vit >= statValue)
        {
            return true;
        }
        else if (stat == CharacterStat.Willpower && characterStats.wil >= statValue)
        {
            return true;
        }

        return false;
    }

    void DrawSlots(Weapon weapon)
    {
        // When weapon sockets are turned off in the save, the title is hidden and every slot shows
        // the unused sprite.
        socketsTitle.gameObject.SetActive(weapon.numItemSlots > 0 && SaveControl.instance.GetWeaponSocketsEnabled());

        // Every slot image gets a sprite on each call, so sprites left by the previous weapon are
        // overwritten. For example, with 2 item slots and 4 images, images 0 and 1 get the
        // defensive sprite and images 2 and 3 get the unused sprite.
        for (int i = 0; i < itemSlots.Length; i++)
        {
            if (i < weapon.numItemSlots && SaveControl.instance.GetWeaponSocketsEnabled())
            {
                itemSlots[i].sprite = spriteDefensive;
            }
            else
            {
                itemSlots[i].sprite = spriteUnused;
            }
        }
    }

    public Weapon GetWeaponRef()
    {
        return weaponRef;
    }

    public void SetGamepadSelected(bool selected)
    {
        gamepadSelectedGroup.SetActive(selected);
    }
}
