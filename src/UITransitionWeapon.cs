/*
 * Weapon detail panel that opens itself and fills its name, damage, type, range and description
 * texts and its icon from the given player's weapon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITransitionWeapon : UITransition
{
    public Text weaponNameText;
    public Text weaponDamageText;
    public Text weaponTypeText;
    public Text weaponRangeText;
    public Text weaponInfoText;
    public Image weaponIcon;

    /// <summary>
    /// base.Activate runs first, so the panel is already opening when the texts are set;
    /// playerControl and its weapon must not be null.
    /// </summary>
    internal void Activate(PlayerStateControl playerControl)
    {
        base.Activate();

        //Populate data accordingly.
        weaponNameText.text = playerControl.weapon.weaponName;
        weaponDamageText.text = playerControl.weapon.GetWeaponAttackStrength().ToString();
        weaponIcon.sprite = playerControl.weapon.weaponSprite;
        weaponTypeText.text = playerControl.weapon.GetWeaponType();
        weaponRangeText.text = playerControl.weapon.GetWeaponRangeText();
        weaponInfoText.text = playerControl.weapon.GetWeaponDescription();
    }

}
