/*
 * Runs the party-selection screen shown before a level launches, or skips it and launches directly
 * when the level leaves nothing to choose. EvaluateAndActivate reads the level's allowed,
 * mandatory and maximum party settings. It then either fills the party and calls LaunchGame, or
 * lays out a pool of selectable icons above a row of party slots and activates the screen.
 * IconClicked moves characters between the pool and the slots through the shared party list, then
 * refreshes the title and ready state. Gamepad input moves a highlight across three rows (pool,
 * party slots, begin button) using selectedRow and currentPartyIcon. Awake must have initialised
 * the icons, and EvaluateAndActivate must have set levelControl and party, before any click or key
 * handler runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using System;

public class UITransitionMapSelectParty : UITransition
{
    /// <summary>
    /// Cached singleton, filled lazily by the instance getter and cleared in OnDisable.
    /// </summary>
    private static UITransitionMapSelectParty pInstance;
    public UIButtonOutlineColor beginButton;

    /// <summary>
    /// Gamepad rows, ordered from the top of the screen down: character pool, party slots, then the
    /// begin button.
    /// </summary>
    private enum SelectedRow : int
    {
        AvailablePlayers = 0,
        PartyRoster,
        ReadyButton
    }

    private LevelControl levelControl;
    public UIMapSelectPartyIcon[] selectableCharacterIcons;
    public UIMapSelectPartyIcon[] finalPartyIcons;
    public GameObject[] layoutHelpers;
    /// <summary>
    /// Characters currently chosen, in the order they were added, including a mandatory character;
    /// its Count drives the title text and whether the party is full.
    /// </summary>
    List<PlayerType> party;
    public Text titleText;
    public Color titleTextColor;
    public TriggerStandard titlePartyChangedTrigger;
    string titleTextPrefix;
    string titleTextSuffix;
    string titleTextSuffixSingular;
    /// <summary>
    /// Party size last written into the title, so the title is rebuilt and its trigger fired only
    /// when the size changes.
    /// </summary>
    int titlePartyCountDelta;
    public UITransitionElement[] toggledByReadyState;
    System.Action missionCancelledCallback;

    public UIButtonSimpleRaw closeButton;

    UIMapSelectPartyIcon currentPartyIcon;
    public GameObject currentIconIndicator;
    /// <summary>
    /// Transform the gamepad indicator is moved onto each frame; null means the indicator stays
    /// where it is.
    /// </summary>
    Transform currentTargetTransform;

    SelectedRow selectedRow;

    /// <summary>
    /// True while the ready effects are shown; KeySubmit uses it to decide whether submit presses
    /// begin.
    /// </summary>
    bool showingReadyFX;

    public static UITransitionMapSelectParty instance
    {
        // Looks up the scene object only when nothing is cached, so after OnDisable clears the
        // cache the next access searches again.
        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<UITransitionMapSelectParty>();
            }
            return pInstance;
        }
    }

    void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();
        // The begin and close buttons are wired once here rather than on each activation.
        beginButton.clickEvents += BeginClicked;
        closeButton.clickEvents += MissionCancelled;
        for (int i = 0; i < selectableCharacterIcons.Length; i++)
        {
            selectableCharacterIcons[i].Init(this, UIMapSelectPartyIcon.Role.SelectableCharacter);
        }
        for (int i = 0; i < finalPartyIcons.Length; i++)
        {
            finalPartyIcons[i].Init(this, UIMapSelectPartyIcon.Role.FinalParty);
        }
        // The coloured title pieces are built once, so EvaluateTitleText only inserts the count
        // between prefix and suffix.
        string hexColor = Utilities.ColorToHex(titleTextColor);
        titleTextPrefix = "SELECT <color=#" + hexColor + ">";
        titleTextSuffix = "</color> TEAM MEMBERS";
        titleTextSuffixSingular = "</color> TEAM MEMBER";
    }

    /// <summary>
    /// Stores the cancel callback and level, then decides whether the player needs to choose. A
    /// series of checks may fix the party early by clearing takeTheLongWay; if any does, the level
    /// launches at once with that party. Otherwise the selection UI is built and activated.
    /// </summary>
    public void EvaluateAndActivate(LevelControl levelControl, System.Action missionCancelledCallback)
    {
        this.missionCancelledCallback = missionCancelledCallback;
        this.levelControl = levelControl;
        currentTargetTransform = null;

        if (levelControl)
        {
            bool takeTheLongWay = true;

            party = new List<PlayerType>();
            // A level that forbids changing characters always plays with exactly its allowed list,
            // after logging any clash with the mandatory character.
            if (!levelControl.canChangeCharacters)
            {
                CheckCharacterConsistency();
                party = levelControl.allowedCharacters;
                takeTheLongWay = false;
            }

            // A mandatory character with a maximum party of one leaves no choice, so the party is
            // just that character.
            if (takeTheLongWay && levelControl.mandatoryCharacter != PlayerType.Undefined && levelControl.partyMaxSize <= 1)
            {
                party.Add(levelControl.mandatoryCharacter);
                takeTheLongWay = false;
            }

            // With a mandatory character and one allowed character, the party is the mandatory one
            // plus that character if it differs: allowed [B], mandatory A gives [A, B]. With two
            // allowed characters that include the mandatory one, the allowed pair is used as is.
            if (takeTheLongWay && levelControl.mandatoryCharacter != PlayerType.Undefined)
            {
                // 1 or 2 characters allowed only; one must be the mandatory 
                if (levelControl.allowedCharacters.Count == 1)
                {
                    if (levelControl.allowedCharacters[0] == levelControl.mandatoryCharacter)
                    {
                        party.Add(levelControl.mandatoryCharacter);
                        takeTheLongWay = false;
                    }
                    else
                    {
                        party.Add(levelControl.mandatoryCharacter);
                        party.Add(levelControl.allowedCharacters[0]);
                        takeTheLongWay = false;
                    }
                }
                else if (levelControl.allowedCharacters.Count == 2)
                {
                    if (levelControl.allowedCharacters.Contains(levelControl.mandatoryCharacter))
                    {
                        takeTheLongWay = false;
                        party = levelControl.allowedCharacters;
                    }
                }
            }

            // Only as many allowed characters as party space
            if (takeTheLongWay)
            {
                // When every allowed character fits, for example three allowed with a maximum of
                // three, and any mandatory character is among them, the whole allowed list is the
                // party.
                if (levelControl.allowedCharacters.Count <= levelControl.partyMaxSize)
                {
                    if (levelControl.mandatoryCharacter == PlayerType.Undefined ||
                        levelControl.allowedCharacters.Contains(levelControl.mandatoryCharacter))
                    {
                        takeTheLongWay = false;
                        party = levelControl.allowedCharacters;
                    }
                }
            }

            if (takeTheLongWay)
            {
                // when the user HAS to select, there is more than one possibility in player parties
                List<PlayerType> playerCharacters;

                // Every slot and pool icon is re-enabled and reset first, so hiding and filling
                // below starts from a clean layout whatever an earlier activation left.
                for (int i = 0; i < finalPartyIcons.Length; i++)
                {
                    finalPartyIcons[i].gameObject.SetActive(true);
                    finalPartyIcons[i].Reset();
                }

                for (int i = 0; i < selectableCharacterIcons.Length; i++)
                {
                    selectableCharacterIcons[i].gameObject.SetActive(true);
                    // layoutHelpers is indexed in parallel with selectableCharacterIcons, so it
                    // needs at least as many entries.
                    layoutHelpers[i].gameObject.SetActive(true);
                    selectableCharacterIcons[i].Reset();
                }
                

                // With a gamepad the indicator starts on the first available pool icon; with
                // pointer input it stays hidden.
                if (GamepadInputManagerMap.instance.gamepadInputEnabled)
                {
                    currentIconIndicator.gameObject.SetActive(true);
                    GamepadSelectPartyIcon(GetFirstPartyIcon());
                    selectedRow = SelectedRow.AvailablePlayers;
                }
                else
                {
                    currentIconIndicator.gameObject.SetActive(false);
                }

                // Begin stays disabled until the party is full.
                beginButton.interactable = false;
                // Works on a copy so removing the mandatory character for display does not change
                // the level's own allowed list.
                playerCharacters = new List<PlayerType>(levelControl.allowedCharacters);
                if (levelControl.mandatoryCharacter != PlayerType.Undefined)
                {
                    if (playerCharacters.Contains(levelControl.mandatoryCharacter))
                    {
                        playerCharacters.Remove(levelControl.mandatoryCharacter);
                    }
                }
                // Pool icons are shown in ascending PlayerType order; pool icons past the number
                // of characters are hidden along with their layout helper.
                playerCharacters.Sort(SortPlayerTypes);
                for (int i = 0; i < selectableCharacterIcons.Length; i++)
                {
                    if (i < playerCharacters.Count)
                    {
                        selectableCharacterIcons[i].SetupAsPlayer(playerCharacters[i], false);
                    }
                    else
                    {
                        selectableCharacterIcons[i].gameObject.SetActive(false);
                        layoutHelpers[i].SetActive(false);
                    }
                }

                // Only the first partyMaxSize slots are shown, each empty to start; a maximum of 2
                // leaves slots 0 and 1 visible.
                for (int i = 0; i < finalPartyIcons.Length; i++)
                {
                    if (i < levelControl.partyMaxSize)
                    {
                        finalPartyIcons[i].SetupAsPlayer(PlayerType.Undefined, false);
                    }
                    else
                    {
                        finalPartyIcons[i].gameObject.SetActive(false);
                    }
                }

                // The mandatory character always takes slot 0, locked there, and is counted in
                // party while never appearing in the pool.
                if (levelControl.mandatoryCharacter != PlayerType.Undefined)
                {
                    finalPartyIcons[0].SetupAsPlayer(levelControl.mandatoryCharacter, false);
                    finalPartyIcons[0].LockIcon();
                    party.Add(levelControl.mandatoryCharacter);
                }

                // First-time setup writes the title without firing the change trigger.
                EvaluateTitleText(true);
                TakeGamepadFocus();

                Activate();
            }
            else
            {
                // just launch the level, since the user cannot select party roster anyways
                LaunchGame();
            }
        }
    }

    void LaunchGame()
    {
        // The launch mode is fixed to None here, so the standard branch is the one taken.
        MapMasterControl.DebugLaunchOptions debugLaunchOptions = MapMasterControl.DebugLaunchOptions.None;

        // Map state is saved before the scene changes.
        MapMasterControl.instance.chapterSequence.SaveMapState();

        if (debugLaunchOptions == MapMasterControl.DebugLaunchOptions.None)
        {
            // standard launch
            SaveControl.instance.currentLevelRoster = party;
            SaveControl.instance.Save();

            MasterAudio.FadePlaylistToVolume(0, 0.3f);
            if (!SessionSettings.instance.launchInARMode)
            {
                UITransitionLevelLoad.instance.Activate("Puzzle");
            }
            else
            {
                UITransitionLevelLoad.instance.Activate("Puzzle_AR");
            }
        }
        else if (debugLaunchOptions == MapMasterControl.DebugLaunchOptions.PretendSuccess)
        {
            // immediate return to the map (with additional record keeping)
            LevelControl currentLevelControl = Resources.Load<LevelControl>(SaveControl.instance.currentLevelControlResource);
            bool passed = currentLevelControl.missionType != LevelControl.MissionType.Justice;
            string levelName = currentLevelControl.name;
            SaveControl.instance.SetLevelComplete(levelName, true, true, passed);
            SaveControl.instance.SetLevelSkipped(levelName, false, false);
            UITransitionLevelLoad.instance.Activate("Map");
        }
        else
        {
            UITransitionLevelLoad.instance.Activate("Map");
        }
    }


    /// <summary>
    /// Only logs an error when the mandatory character is missing from the allowed list; execution
    /// continues either way.
    /// </summary>
    void CheckCharacterConsistency()
    {
        // do we have any conflicts in the level setup?
        if (levelControl.mandatoryCharacter != PlayerType.Undefined)
        {
            if (!levelControl.allowedCharacters.Contains(levelControl.mandatoryCharacter))
            {
                Debug.LogError("There is an inconsistency with the allowed characters and the mandatory character in level control: " + levelControl.name);
            }
        }
    }

    /// <summary>
    /// Orders by the underlying enum value: with p0 below p1 it returns -1, with equal values 0,
    /// otherwise 1.
    /// </summary>
    int SortPlayerTypes(PlayerType p0, PlayerType p1)
    {
        if ((int)p0 < (int)p1)
        {
            return -1;
        }
        else if (p0 == p1)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// A pool icon not yet in the party goes into the first visible empty slot; if no slot is free,
    /// every slot shows its no-free-spot feedback. A filled slot icon sends its character back to
    /// the pool and becomes empty. Both paths end by refreshing the title and, for pointer input,
    /// the ready state.
    /// </summary>
    public void IconClicked(UIMapSelectPartyIcon icon)
    {
        if (icon.role == UIMapSelectPartyIcon.Role.SelectableCharacter)
        {
            if (!party.Contains(icon.playerType))
            {
                bool addedToParty = false;
                for (int i = 0; i < finalPartyIcons.Length; i++)
                {
                    // activeInHierarchy skips slots hidden because they exceed partyMaxSize.
                    if (finalPartyIcons[i].gameObject.activeInHierarchy && finalPartyIcons[i].playerType == PlayerType.Undefined)
                    {
                        finalPartyIcons[i].SetupAsPlayer(icon.playerType, false);
                        party.Add(icon.playerType);
                        addedToParty = true;
                        icon.ScaleAndDeactivate();
                        MasterAudio.PlaySoundAndForget("PartyAdd");
                        break;
                    }
                }
                if (!addedToParty)
                {
                    for (int i = 0; i < finalPartyIcons.Length; i++)
                    {
                        finalPartyIcons[i].ShowNoFreeSpot();
                    }
                }
            }
        }
        else
        {
            // kicking a player out of the party?
            if (icon.role == UIMapSelectPartyIcon.Role.FinalParty)
            {
                if (icon.playerType != PlayerType.Undefined)
                {
                    // return this player to the selection pool
                    for (int i = 0; i < selectableCharacterIcons.Length; i++)
                    {
                        // The pool icon is found by matching character, and its layout helper at
                        // the same index is re-enabled so the layout spacing comes back.
                        if (selectableCharacterIcons[i].playerType == icon.playerType)
                        {
                            party.Remove(icon.playerType);

                            selectableCharacterIcons[i].gameObject.SetActive(true);
                            selectableCharacterIcons[i].ScaleUp();
                            layoutHelpers[i].gameObject.SetActive(true);
                            MasterAudio.PlaySoundAndForget("PartyRemove");
                            break;
                        }
                    }
                    icon.SetupAsPlayer(PlayerType.Undefined, false);
                    icon.ScaleUp();
                }
            }
        }
        EvaluateTitleText(false);
        // With pointer input the ready effects track fullness after each click; with a gamepad
        // they appear only when the player moves down to the begin row.
        if (!GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            if (party.Count >= levelControl.partyMaxSize)
            {
                ShowHideReadyFX(true);
            }
            else
            {
                ShowHideReadyFX(false);
            }
        }
    }

    /// <summary>
    /// Ties the begin button's interactable state to the ready effects, so hiding them also
    /// disables begin.
    /// </summary>
    void ShowHideReadyFX(bool show)
    {
        beginButton.interactable = show;
        showingReadyFX = show;
        for (int i = 0; i < toggledByReadyState.Length; i++)
        {
            if (show)
            {
                toggledByReadyState[i].Activate();
            }
            else
            {
                toggledByReadyState[i].Deactivate();
            }
        }
    }

    /// <summary>
    /// Returns the index of the pool icon showing playerType, or -1 when none does.
    /// </summary>
    int FindIndexOfIconInSelectionGroup(PlayerType playerType)
    {
        for (int i = 0; i < selectableCharacterIcons.Length; i++)
        {
            if (selectableCharacterIcons[i].playerType == playerType)
            {
                return i;
            }
        }
        return -1;
    }

    void EvaluateTitleText(bool firstTimeSetup)
    {
        if ((titlePartyCountDelta != party.Count) || firstTimeSetup)
        {
            if (!firstTimeSetup)
            {
                titlePartyChangedTrigger.Activate();
            }
            // Example: maximum 3 and party of 1 gives remaining 2 and a plural title; remaining 1
            // uses the singular suffix; 0 shows READY.
            int remaining = (levelControl.partyMaxSize) - party.Count;
            if (remaining == 0)
            {
                titleText.text = "READY";
            }
            else if (remaining == 1)
            {
                titleText.text = titleTextPrefix + remaining + titleTextSuffixSingular;
            }
            else
            {
                titleText.text = titleTextPrefix + remaining + titleTextSuffix;
            }
            titlePartyCountDelta = party.Count;
        }
    }

    /// <summary>
    /// Clears the tracked target and drops gamepad handlers before the base deactivation, so key
    /// presses no longer reach this screen.
    /// </summary>
    public override void Deactivate()
    {
        currentTargetTransform = null;
        LoseGamepadFocus();
        base.Deactivate();
    }

    /// <summary>
    /// Checks interactable because gamepad submit also calls this; deactivating before LaunchGame
    /// closes the screen as the level load begins.
    /// </summary>
    public void BeginClicked()
    {
        if (beginButton.interactable == true)
        {
            Deactivate();
            LaunchGame();
        }
    }

    /// <summary>
    /// The caller is notified before the screen deactivates.
    /// </summary>
    void MissionCancelled()
    {
        if (missionCancelledCallback != null)
        {
            this.missionCancelledCallback.Invoke();
        }
        Deactivate();
    }

    public override void TakeGamepadFocus()
    {
        // Unsubscribing first keeps each handler attached at most once, even if focus is taken
        // twice; removing a handler that is not attached does nothing.
        LoseGamepadFocus();
        GamepadInputManagerMap.instance.leftEvent += KeyLeft;
        GamepadInputManagerMap.instance.rightEvent += KeyRight;
        GamepadInputManagerMap.instance.upEvent += KeyUp;
        GamepadInputManagerMap.instance.downEvent += KeyDown;
        GamepadInputManagerMap.instance.submitEvent += KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
    }

    public override void LoseGamepadFocus()
    {
        GamepadInputManagerMap.instance.leftEvent -= KeyLeft;
        GamepadInputManagerMap.instance.rightEvent -= KeyRight;
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
    }

    /// <summary>
    /// Skips hidden icons and icons still playing their removal animation, returning null when the
    /// pool has none left.
    /// </summary>
    UIMapSelectPartyIcon GetFirstPartyIcon()
    {
        foreach(UIMapSelectPartyIcon icon in selectableCharacterIcons)
        {
            if (icon.gameObject.activeSelf && icon.isDeactivating == false)
            {
                return icon;
            }
        }
        return null;
    }

    UIMapSelectPartyIcon GetFirstMissionTeamIcon()
    {
        foreach (UIMapSelectPartyIcon icon in finalPartyIcons)
        {
            if (icon.gameObject.activeSelf && icon.isDeactivating == false)
            {
                return icon;
            }
        }
        return null;
    }

    /// <summary>
    /// Moves the indicator onto its target every frame, so it follows icons while they animate or
    /// move.
    /// </summary>
    void Update()
    {
        if (isActivated && GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            // track current object visually
            if (currentTargetTransform != null)
            {
                currentIconIndicator.transform.position = currentTargetTransform.position;
            }
        }
    }

    /// <summary>
    /// A null icon is ignored, leaving the current selection unchanged.
    /// </summary>
    public void GamepadSelectPartyIcon(UIMapSelectPartyIcon newIcon)
    {
        if (newIcon)
        {
            currentPartyIcon = newIcon;
            if (currentIconIndicator)
            {
                ShowHideCurrentIndicator(true);
                currentTargetTransform = newIcon.transform;
            }
        }
    }

    public void KeyLeft()
    {
        if (currentPartyIcon)
        {
            UIMapSelectPartyIcon newIcon = GetActiveIconToLeftOf(currentPartyIcon);
            if (newIcon)
            {
                GamepadSelectPartyIcon(newIcon);
            }
        }
    }
    public void KeyRight()
    {
        if (currentPartyIcon)
        {
            UIMapSelectPartyIcon newIcon = GetActiveIconToRightOf(currentPartyIcon);
            if (newIcon)
            {
                GamepadSelectPartyIcon(newIcon);
            }
        }
    }


    /// <summary>
    /// Follows the left links of each icon's ButtonNavigationHelper, stepping past inactive
    /// neighbours until an active icon is found. It returns null at the end of the chain, and the
    /// pass counter stops the loop after ten steps in any case.
    /// </summary>
    UIMapSelectPartyIcon GetActiveIconToLeftOf(UIMapSelectPartyIcon icon)
    {
        UIMapSelectPartyIcon result = null;
        bool searching = true;
        int catchCount = 0;
        while (searching)
        {
            catchCount++;
            if (catchCount >= 10)
            {
                searching = false;
            }
            ButtonNavigationHelper helper = icon.GetComponent<ButtonNavigationHelper>();
            if (helper && helper.left)
            {
                if (helper.left.activeInHierarchy)
                {
                    UIMapSelectPartyIcon leftIcon = helper.left.GetComponent<UIMapSelectPartyIcon>();
                    if (leftIcon)
                    {
                        searching = false;
                        result = leftIcon;
                    }
                }
                else
                {
                    icon = helper.left.GetComponent<UIMapSelectPartyIcon>();
                }
            }
            else
            {
                searching = false;
            }
        }
        return result;
    }
    /// <summary>
    /// Mirror of GetActiveIconToLeftOf using the right links, with the same ten-step cap and null
    /// result.
    /// </summary>
    UIMapSelectPartyIcon GetActiveIconToRightOf(UIMapSelectPartyIcon icon)
    {
        UIMapSelectPartyIcon result = null;
        bool searching = true;
        int catchCount = 0;
        while (searching)
        {
            catchCount++;
            if (catchCount >= 10)
            {
                searching = false;
            }
            ButtonNavigationHelper helper = icon.GetComponent<ButtonNavigationHelper>();
            if (helper && helper.right)
            {
                if (helper.right.activeInHierarchy)
                {
                    UIMapSelectPartyIcon rightIcon = helper.right.GetComponent<UIMapSelectPartyIcon>();
                    if (rightIcon)
                    {
                        searching = false;
                        result = rightIcon;
                    }
                }
                else
                {
                    icon = helper.right.GetComponent<UIMapSelectPartyIcon>();
                }
            }
            else
            {
                searching = false;
            }
        }
        return result;
    }

    /// <summary>
    /// From the begin row, moves up to the first party slot and hides the ready effects, which also
    /// disables begin. From the party row, moves to the first pool icon, staying put if the pool is
    /// empty.
    /// </summary>
    public void KeyUp()
    {
        // determine where the "ready" row is and head that way
        if (selectedRow == SelectedRow.ReadyButton)
        {
            if (party.Count >= levelControl.partyMaxSize)
            {
                ShowHideCurrentIndicator(true);
                ShowHideReadyFX(false);
                // look for a home in the top row
                UIMapSelectPartyIcon newIcon = GetFirstMissionTeamIcon();
                if (newIcon)
                {
                    GamepadSelectPartyIcon(newIcon);
                }
                selectedRow = SelectedRow.PartyRoster;

            }
        }
        else if (selectedRow == SelectedRow.PartyRoster)
        {
            UIMapSelectPartyIcon newIcon = GetFirstPartyIcon();
            if (newIcon)
            {
                GamepadSelectPartyIcon(newIcon);
                selectedRow = SelectedRow.AvailablePlayers;
            }
        }
    }
    /// <summary>
    /// Moves from the pool to the first party slot. From the party row it moves to begin only when
    /// the party is full, hiding the indicator and showing the ready effects.
    /// </summary>
    public void KeyDown()
    {
        if (selectedRow == SelectedRow.AvailablePlayers)
        {
            // look for a home in the top row
            UIMapSelectPartyIcon newIcon = GetFirstMissionTeamIcon();
            if (newIcon)
            {
                GamepadSelectPartyIcon(newIcon);
                selectedRow = SelectedRow.PartyRoster;
            }
        }
        else if (selectedRow == SelectedRow.PartyRoster)
        {
            if (party.Count >= levelControl.partyMaxSize)
            {
                ShowHideReadyFX(true);
                ShowHideCurrentIndicator(false);
                selectedRow = SelectedRow.ReadyButton;
            }
        }
    }
    /// <summary>
    /// On the begin row with the effects shown, submit launches; otherwise it clicks the
    /// highlighted icon. If the party is still not full afterwards, the highlight jumps back to the
    /// first pool icon so selection can continue.
    /// </summary>
    public void KeySubmit()
    {
        if (selectedRow == SelectedRow.ReadyButton && showingReadyFX)
        {
            BeginClicked();
        }
        else if (currentPartyIcon)
        {
            currentPartyIcon.Click();

            if (party.Count < levelControl.partyMaxSize)
            {
                // go back to selecting characters
                UIMapSelectPartyIcon newIcon = GetFirstPartyIcon();
                selectedRow = SelectedRow.AvailablePlayers;
                if (newIcon)
                {
                    GamepadSelectPartyIcon(newIcon);
                }
            }
        }
    }
    /// <summary>
    /// Gamepad cancel behaves exactly like the close button.
    /// </summary>
    public void KeyCancel()
    {
        MissionCancelled();
    }

    void ShowHideCurrentIndicator(bool show)
    {
        currentIconIndicator.gameObject.SetActive(show);
    }
}
