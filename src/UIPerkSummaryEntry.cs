/*
 * Fills one row of the perk summary with a perk's localized name, long description and icon
 * colours. For the Harvester perk it also shows a toggle bound to the player's saved harvest
 * setting. SetupPerk stores the perk type and player type so that a later HandleToggle call can
 * save the toggle's new value to SaveControl and send an analytics event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class UIPerkSummaryEntry : MonoBehaviour {
    public Image iconBackground;
    public Image iconSprite;

    public Text description;
    public Text details;

    // HACK: This is a bit of a hack to get harvester status working quickly
    public GameObject toggleGroup;
    public Toggle toggleRef;
    public Text toggleText;

    /// <summary>
    /// Set by SetupPerk and read by HandleToggle.
    /// </summary>
    private Perk.PerkType perkType;
    private PlayerType playerType;

    public void SetupPerk(Perk perk, CharacterInfo characterInfo) {
        string header, shortDescription, longDescription;
        Perk.GetPerkDescription(perk, characterInfo, out header, out shortDescription, out longDescription);

        // The level from characterInfo selects which localized name is shown.
        int level = Perk.GetPerkLevel(perk, characterInfo);
        string name = Perk.GetPerkLocalisedName(perk.perkType, level, false);

        this.description.text = name;
        this.details.text = longDescription;

        // Called before the icon sprite and background colour are copied from the perk.
        perk.SetSprite();
        this.iconSprite.sprite = perk.imageIcon.sprite;
        this.iconBackground.color = perk.imageBackground.color;

        perkType = perk.perkType;
        playerType = characterInfo.playerType;

        // Handle harvester case
        if (perkType == Perk.PerkType.Harvester) {
            SetToggleVisible(true);
            // The toggle starts from the saved per-player harvest setting.
            bool toggleValue = SaveControl.instance.GetPlayerHarvestEnabled(playerType);
            SetToggleState(toggleValue);
        } else {
            SetToggleVisible(false);
        }
    }

    /// <summary>
    /// Re-applies the toggle's own value to refresh its Enabled or Disabled label; the setting is
    /// saved and reported only for Harvester.
    /// </summary>
    public void HandleToggle() {
        SetToggleState(toggleRef.isOn);

        if (perkType == Perk.PerkType.Harvester) {
            SaveControl.instance.SetPlayerHarvestEnabled(playerType, toggleRef.isOn);

            Dictionary<string, object> data = new Dictionary<string, object>();
            data["player"] = playerType.ToString();
            data["on"] = toggleRef.isOn.ToString();
            Analytics.CustomEvent("mapInfoTalentHarvest", data);
        }
    }

    private void SetToggleState(bool isOn) {
        if (isOn) {
            toggleRef.isOn = true;
            toggleText.text = I2.Loc.ScriptLocalization.UI.ENABLED;
        } else {
            toggleRef.isOn = false;
            toggleText.text = I2.Loc.ScriptLocalization.UI.DISABLED;
        }
    }

    /// <summary>
    /// Showing also re-enables each Image and Text component under the group that is active once
    /// the group is turned on.
    /// </summary>
    private void SetToggleVisible(bool visible) {
        if (visible) {
            toggleGroup.SetActive(true);
            Image[] imgs = toggleGroup.GetComponentsInChildren<Image>();
            foreach (Image img in imgs) {
                img.enabled = true;
            }

            Text[] texts = toggleGroup.GetComponentsInChildren<Text>();
            foreach (Text text in texts) {
                text.enabled = true;
            }
        } else {
            toggleGroup.SetActive(false);
        }
    }
}
