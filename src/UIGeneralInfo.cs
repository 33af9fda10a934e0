/*
 * Fills the general info tab for the hero that UITransitionCharacterSwitcher currently shows. The
 * tab refreshes on activation and again whenever the switcher raises onCharacterPicked, and it
 * stays subscribed only while active. Refresh loads stats from SaveControl only for a known hero.
 * A null result swaps the info nav bar for the unavailable panel. Otherwise it brings the nav bar
 * back on its General button, hides that panel and writes the name, level, health, the four stats,
 * the weapon and the victory count.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The info hub's general tab: the switcher's hero's name, level, health, the four stats, equipped weapon and victories.
/// An unknown hero shows the unavailable panel instead, and the tab bar steps aside as on the other tabs.
/// </summary>
public class UIGeneralInfo : UITransition
{
    /// <summary>
    /// The instance is found lazily and cleared in OnDisable, so the next access after a disable
    /// searches the scene again.
    /// </summary>
    static UIGeneralInfo pInstance;
    public static UIGeneralInfo instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<UIGeneralInfo>();
            }
            return pInstance;
        }
    }

    void OnDisable()
    {
        pInstance = null;
    }

    public Text nameLabel;
    public Text levelLabel;
    public Text healthLabel;
    public Text strengthLabel;
    public Text agilityLabel;
    public Text vitalityLabel;
    public Text willpowerLabel;
    public Text weaponLabel;
    public Text victoriesLabel;

    internal override void Activate()
    {
        base.Activate();
        // The handler is removed before it is added, so calling Activate twice still leaves one
        // subscription; removing a handler that is absent does nothing in C#.
        UITransitionCharacterSwitcher.instance.onCharacterPicked -= CharacterChanged;
        UITransitionCharacterSwitcher.instance.onCharacterPicked += CharacterChanged;
        Refresh();
    }

    public override void Deactivate()
    {
        // Unsubscribing here stops hero picks made while the tab is closed from refreshing it.
        UITransitionCharacterSwitcher.instance.onCharacterPicked -= CharacterChanged;
        base.Deactivate();
    }

    void CharacterChanged(PlayerType player)
    {
        Refresh();
    }

    void Refresh()
    {
        UITransitionCharacterSwitcher switcher = UITransitionCharacterSwitcher.instance;
        PlayerType player = switcher.currentPlayerType;
        CharacterInfo info = null;
        if (switcher.characterIsKnown)
        {
            SaveControl.instance.SetupDefaultCharacterStatsIfNecessary();
            info = SaveControl.instance.LoadPlayerStats(player);
        }

        UITransitionUnavailable unavailable = UITransitionUnavailable.instance;
        // Info is null both for an unknown hero and when LoadPlayerStats returns nothing; both
        // cases show the unavailable panel.
        if (info == null)
        {
            // Each transition is toggled only when it is in the other state, so repeated refreshes
            // do not activate or deactivate the same panel twice.
            if (UIInfoNavBar.instance.isActivated)
            {
                UIInfoNavBar.instance.Deactivate();
            }
            // The unavailable panel may not exist in the scene, so it is checked before use; the
            // nav bar is not checked.
            if (unavailable && !unavailable.isActivated)
            {
                unavailable.Activate();
            }
            return;
        }
        if (!UIInfoNavBar.instance.isActivated)
        {
            UIInfoNavBar.instance.Activate(UIInfoNavBar.Button.General);
        }
        if (unavailable && unavailable.isActivated)
        {
            unavailable.Deactivate();
        }

        SetText(nameLabel, PlayerTypeText.GetPlayerName(player));
        SetText(levelLabel, info.currentLevel.ToString());
        SetText(healthLabel, info.maxHealth.ToString());
        SetText(strengthLabel, info.str.ToString());
        SetText(agilityLabel, info.agi.ToString());
        SetText(vitalityLabel, info.vit.ToString());
        SetText(willpowerLabel, info.wil.ToString());
        // The saved weapon name is used as a prefab path under Resources, for example
        // "Prefabs/WeaponObjects/" + weaponName. An empty name skips the load, and a failed load
        // falls back to showing the raw saved name.
        Weapon weapon = string.IsNullOrEmpty(info.weaponName) ? null : Resources.Load<Weapon>("Prefabs/WeaponObjects/" + info.weaponName);
        SetText(weaponLabel, weapon ? weapon.GetLocalizedName() : info.weaponName);
        SetText(victoriesLabel, SaveControl.instance.GetVictories(player).ToString());
    }

    static void SetText(Text label, string text)
    {
        // Labels left unassigned are skipped, so a tab layout may leave any of them out.
        if (label)
        {
            label.text = text;
        }
    }
}
