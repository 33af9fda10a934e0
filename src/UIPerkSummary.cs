/*
 * Lists the purchased perks of the character currently chosen in UITransitionCharacterSwitcher,
 * one perk category at a time, chosen by tab buttons or by gamepad left and right. UpdatePerks
 * picks that character's PerkControl, drops unpurchased perks and repeated perk types, grows a
 * pool of entries cloned from a template and fills one entry per perk. Activate subscribes to
 * character changes and, when the character is not known, shows UITransitionUnavailable instead of
 * the list. Deactivate removes that subscription and hides the entries. Gamepad up and down set a
 * scroll direction that Update applies each frame until no input is reported.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class UIPerkSummary : UITransition {
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable; if still null on access, the scene is searched.
    /// </summary>
    private static UIPerkSummary pInstance;
    public static UIPerkSummary instance {
        get {
            if(pInstance == null) {
                pInstance = FindObjectOfType<UIPerkSummary>();
            }

            return pInstance;
        }
    }

    /// <summary>
    /// The tab of the current category is made non-interactable and the others are made
    /// interactable.
    /// </summary>
    public UIButtonPerkTypeTab[] tabButtons;
    /// <summary>
    /// Starts at the enum's default value until a tab is chosen.
    /// </summary>
    private PerkCategory currentCategory;

    /// <summary>
    /// Four characters have perk controls; GetPerkControl returns null for any other player type.
    /// </summary>
    public PerkControl rosePerks;
    public PerkControl wolfPerks;
    public PerkControl sevenPerks;
    public PerkControl docPerks;

    public UIPerkSummaryEntry uiPerkSummaryTemplate;
    /// <summary>
    /// Pool of entries whose index 0 is the template itself, so the template is filled like any
    /// clone.
    /// </summary>
    public List<UIPerkSummaryEntry> perkSummaries;

    public GameObject noPerksInfo;

    public ScrollRect scrollRect;
    /// <summary>
    /// Normalized units per second: holding up or down for one second moves across the whole scroll
    /// range.
    /// </summary>
    private const float SCROLL_SPEED = 1;

    public UITransition unavailableScreen;

    void OnDisable() {
        pInstance = null;
    }

    void OnEnable() {
        pInstance = this;
    }

    protected override void Awake() {
        base.Awake();

        perkSummaries = new List<UIPerkSummaryEntry>();
        perkSummaries.Add(uiPerkSummaryTemplate);
        // The template stays hidden until UpdatePerks fills it.
        this.uiPerkSummaryTemplate.gameObject.SetActive(false);
    }

    /// <summary>
    /// Disables only the clicked tab so the active category cannot be pressed again, then rebuilds
    /// the list for that category.
    /// </summary>
    public void ClickedButton(UIButtonPerkTypeTab button) {
        //set the tab buttons on/off
        for(int i = 0; i < this.tabButtons.Length; i++) {
            this.tabButtons[i].interactable = (this.tabButtons[i] != button);
        }

        this.currentCategory = button.perkCategory;

        this.UpdatePerks();
    }

    /// <summary>
    /// Does nothing when no tab has the requested category.
    /// </summary>
    private void ClickButton(PerkCategory perkCat) {
        for(int i = 0; i < this.tabButtons.Length; i++) {
            if(this.tabButtons[i].perkCategory == perkCat) {
                this.ClickedButton(this.tabButtons[i]);
                return;
            }
        }
    }

    private void UpdatePerks() {
        bool anyPerksPresent = false;

        // Setup 
        PlayerType selectedPlayerType;
        selectedPlayerType = UITransitionCharacterSwitcher.instance.currentPlayerType;

        // Get current pool of perks
        PerkControl playerPerkControl = GetPerkControl(selectedPlayerType);

        // A player type with no PerkControl skips the list and only shows the no-perks message.
        if (playerPerkControl != null) {
            List<Perk> perks = playerPerkControl.GetPerksForCategory(this.currentCategory);
            Dictionary<Perk.PerkType, bool> encounteredList = new Dictionary<Perk.PerkType, bool>();
            List<Perk> finalList = new List<Perk>();

            // Remove duplicates
            for (int i = 0; i < perks.Count; i++) {
                // Keeps the first purchased perk of each type; for example, purchased types [A, B,
                // A] plus an unpurchased C give [A, B].
                if (perks[i].purchased && !encounteredList.ContainsKey(perks[i].perkType)) {
                    finalList.Add(perks[i]);
                    encounteredList[perks[i].perkType] = true;
                }
            }

            perks = finalList;
            // Ensures the pool holds at least one entry per remaining perk before it is indexed
            // below.
            CheckSummaryCount(perks.Count);

			SaveControl.instance.SetupDefaultCharacterStatsIfNecessary();


            CharacterInfo characterInfo = SaveControl.instance.LoadPlayerStats(selectedPlayerType);

            // Hides every entry first, so entries left over from a longer earlier list do not stay
            // visible.
            for(int i = 0; i < perkSummaries.Count; i++) {
                perkSummaries[i].gameObject.SetActive(false);
            }

            for(int i = 0; i < perks.Count; i++) {
                if(perks[i].purchased) {
                    // Entry i is used for perk i. The category is tested again from the perk type,
                    // so a perk returned for another category leaves its entry hidden.
                    if(this.currentCategory == Perk.GetCategory(perks[i].perkType)) {
                        anyPerksPresent = true;


                        perkSummaries[i].gameObject.SetActive(true);
                        perkSummaries[i].SetupPerk(perks[i], characterInfo);
                    }
                }
            }
        }

		// Shown when no entry was filled, including when the player has no perk control.
		noPerksInfo.SetActive(!anyPerksPresent);
	}

    //this just checks how many we have, if it doesn't have enough it will add more
    private void CheckSummaryCount(int perkCount) {
        // For example, 3 entries and 5 perks give 2 new clones; the pool never shrinks.
        if(perkCount > this.perkSummaries.Count) {
            int newCount = perkCount - this.perkSummaries.Count;

            for(int i = 0; i < newCount; i++) {
                UIPerkSummaryEntry newSummary = (UIPerkSummaryEntry)Instantiate(this.uiPerkSummaryTemplate);
                // Parented next to the template and given its position, rotation and scale so it
                // joins the same layout.
                newSummary.transform.SetParent(this.uiPerkSummaryTemplate.transform.parent, true);
                newSummary.transform.position = this.uiPerkSummaryTemplate.transform.position;
                newSummary.transform.rotation = this.uiPerkSummaryTemplate.transform.rotation;
                newSummary.transform.localScale = this.uiPerkSummaryTemplate.transform.localScale;

                this.perkSummaries.Add(newSummary);
            }
        }
    }

    private PerkControl GetPerkControl(PlayerType player) {
        if (player == PlayerType.Rose) {
            return rosePerks;
        } else if (player == PlayerType.Wolf) {
            return wolfPerks;
        } else if (player == PlayerType.Doc) {
            return docPerks;
        } else if (player == PlayerType.Seven) {
            return sevenPerks;
        }


        return null;
    }

    internal override void Activate() {
        base.Activate();

        // Paired with the removal in Deactivate, so CharacterChanged runs only while this screen
        // is active.
        UITransitionCharacterSwitcher.instance.onCharacterPicked += CharacterChanged;

        if (!UITransitionCharacterSwitcher.instance.characterIsKnown) {
            if (!UITransitionUnavailable.instance.isActivated) {
                UITransitionUnavailable.instance.Activate();
            }
        } else {
            if (UITransitionUnavailable.instance.isActivated) {
                UITransitionUnavailable.instance.Deactivate();
            }

        }

        // Re-clicks the tab for the remembered category, which rebuilds the list for the current
        // character.
        for (int i = 0; i < tabButtons.Length; i++) {
            if (tabButtons[i].perkCategory == currentCategory) {
                ClickedButton(tabButtons[i]);
            }
        }
        //analytics info
        PlayerType selectedPlayerType = UITransitionCharacterSwitcher.instance.currentPlayerType;
        bool active = UITransitionCharacterSwitcher.instance.characterIsKnown;

        Dictionary<string, object> data = new Dictionary<string, object>();
        data["player"] = selectedPlayerType.ToString();
        data["known"] = active.ToString();
        Analytics.CustomEvent("mapInfoTalents", data);

        this.TakeGamepadFocus();
    }

    public override void Deactivate() {
        base.Deactivate();

        this.LoseGamepadFocus();

        UITransitionCharacterSwitcher.instance.onCharacterPicked -= CharacterChanged;

        // Entries are hidden, not destroyed, so the pool is reused on the next UpdatePerks.
        for(int i = 0; i < perkSummaries.Count; i++) {
            perkSummaries[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A known character rebuilds the list and brings up the info nav bar on its Perks button; an
    /// unknown one hides the nav bar and shows the unavailable screen.
    /// </summary>
    void CharacterChanged(PlayerType playerType) {
        if(UITransitionCharacterSwitcher.instance.characterIsKnown) {
            this.UpdatePerks();
            if(!UIInfoNavBar.instance.isActivated)
                UIInfoNavBar.instance.Activate(UIInfoNavBar.Button.Perks);

            if(UITransitionUnavailable.instance.isActivated)
                UITransitionUnavailable.instance.Deactivate();
        } else {
            if(UIInfoNavBar.instance.isActivated)
                UIInfoNavBar.instance.Deactivate();

            if(!UITransitionUnavailable.instance.isActivated)
                UITransitionUnavailable.instance.Activate();
        }
    }

    public override void TakeGamepadFocus() {
        //called multiple times, but we want to be sure it's just the once
        this.LoseGamepadFocus();

        //get events
        GamepadInputManagerMap.instance.leftEvent += KeyLeft;
        GamepadInputManagerMap.instance.rightEvent += KeyRight;
        GamepadInputManagerMap.instance.upEvent += KeyUp;
        GamepadInputManagerMap.instance.downEvent += KeyDown;
        // Any frame with no input stops scrolling through UpDownReleased.
        GamepadInputManagerMap.instance.noInputEvent += UpDownReleased;
    }

    public override void LoseGamepadFocus() {
        //remove the events
        GamepadInputManagerMap.instance.leftEvent -= KeyLeft;
        GamepadInputManagerMap.instance.rightEvent -= KeyRight;
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.noInputEvent -= UpDownReleased;
    }

    /// <summary>
    /// Steps through Stats, Health, Combat and Grid. Any other current category, Grid included,
    /// goes to Grid, so stepping stops at the last tab.
    /// </summary>
    private void NextPerkButton() {
        PerkCategory newCat = PerkCategory.Stats;

        if(this.currentCategory == PerkCategory.Stats) {
            newCat = PerkCategory.Health;
        } else if(this.currentCategory == PerkCategory.Health) {
            newCat = PerkCategory.Combat;
        } else {
            newCat = PerkCategory.Grid;
        }

        this.ClickButton(newCat);
    }

    /// <summary>
    /// Steps back through Grid, Combat, Health and Stats, stopping at Stats.
    /// </summary>
    private void PrevPerkButton() {
        PerkCategory newCat = PerkCategory.Stats;

        if(this.currentCategory == PerkCategory.Grid) {
            newCat = PerkCategory.Combat;
        } else if(this.currentCategory == PerkCategory.Combat) {
            newCat = PerkCategory.Health;
        } else {
            newCat = PerkCategory.Stats;
        }

        this.ClickButton(newCat);
    }

    public void KeyLeft() {
        this.PrevPerkButton();
    }

    public void KeyRight() {
        this.NextPerkButton();
    }

    /// <summary>
    /// +1 scrolls up, -1 scrolls down and 0 stops; Update reads it each frame.
    /// </summary>
    private int scrollDirection;
    public void KeyUp() {
        // Set only when a ScrollRect is assigned, so Update never scrolls without one.
        if (scrollRect) {
            scrollDirection = 1;
        }
    }

    public void KeyDown() {
        if (scrollRect) {
            scrollDirection = -1;
        }
    }

    public void UpDownReleased() {
        // Reset the scroll state if the player is not pressing up or down
        if (scrollDirection != 0) {
            scrollDirection = 0;
        }
    }
    /// <summary>
    /// Uses unscaled time, so scroll speed does not depend on Time.timeScale. For example, position
    /// 0.5, direction +1 and a 0.02 s frame give 0.5 + 1 × 0.02 × 1 = 0.52, always clamped to 0..1.
    /// </summary>
    void Update() {
        if (scrollRect && scrollDirection != 0f) {
            // Increment the scroll position by a fixed amount using the time between frames
            float scrollPosition = scrollRect.verticalNormalizedPosition;
            scrollPosition = Mathf.Clamp01(scrollPosition + scrollDirection * Time.unscaledDeltaTime * SCROLL_SPEED);

            scrollRect.verticalNormalizedPosition = scrollPosition;
        }
    }
    public void KeySubmit() {
    }
}
