/*
 * Drives the weapon info screen for the character picked in the character switcher. It builds one
 * UIWeapon entry per saved weapon, marks and equips the selected one, shows its stats, image and
 * gem effects, and lets the player put crafted gems into or take them out of the weapon's item
 * sockets. UpdatePlayer rebuilds the list and hands the matching entry to UIWeaponClicked, which
 * equips it and calls RefreshInfo to load labels and sockets. Clicking an empty socket enters gems
 * mode, where UIItemClicked fills the socket, ApplyWeapon writes the socket contents back through
 * SaveControl, and LeaveGemsMode closes the inventory and takes gamepad focus back. The selected
 * socket and weapon indices are shared by pointer clicks and gamepad handlers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using I2.Loc;
using DarkTonic.MasterAudio;

public class UIWeaponInfo : UITransition
{
    /// <summary>
    /// Cached singleton: OnEnable sets it, OnDisable clears it, and the instance getter refills it
    /// when it is null.
    /// </summary>
    static UIWeaponInfo pInstance;

    /// <summary>
    /// Pairs a gem colour with a label colour; GetTextCol searches it in order.
    /// </summary>
    public GemTextColour[] textColours;
    /// <summary>
    /// On-screen sockets; socket i shows gem slot i of the current weapon, and only the first
    /// numItemSlots of them count as slots for that weapon.
    /// </summary>
    public UIItemSocket[] itemSockets;
    public Text weaponNameLabel;
    public Text weaponDescriptionLabel;
    public Text weaponBaseDamageLabel;
    public Text weaponRangeLabel;
    public Text weaponMaxDamageLabel;
    public Image weaponImage;
    /// <summary>
    /// Effect labels and their backgrounds are indexed by socket index in PopulateGemEffectsSummary
    /// and UpdateEffectText.
    /// </summary>
    public Text[] weaponGemEffects;
    public Image[] weaponGemEffectBackgrounds;
    /// <summary>
    /// Entries built by UpdatePlayer from referenceWeapon in weapon-list order; KeyUp and KeyDown
    /// step through this list by currentSelectedWeaponIndex.
    /// </summary>
    public List<UIWeapon> uiWeapons;

    public TriggerStandard selectedSocketIndicator; // animated indicator used to show the currently selected item socket.
    public Text itemSocketsLabel;

    public TriggerStandard tutorialSocketsIndicator;
    public UITransitionElement tutorialItemSocketInfo;
    public TriggerStandard tutorialClickAGemInfo;
    public Transform weaponInventoryRoot;
    public GameObject referenceWeapon;

    /// <summary>
    /// Index into itemSockets of the socket under the indicator; it survives weapon changes and is
    /// clamped to the weapon's slots when gems mode starts.
    /// </summary>
    private int currentSelectedSocketIndex;
    /// <summary>
    /// Index into uiWeapons of the selected entry, set by UpdatePlayer and UIWeaponClicked and
    /// stepped by KeyUp and KeyDown.
    /// </summary>
    private int currentSelectedWeaponIndex;

    /// <summary>
    /// Socket that inserted gems go into and removed gems come from; only
    /// MoveSelectedSocketIndicator sets it to a socket, and EnterGemsMode resets it to null.
    /// </summary>
    private UIItemSocket currentSocket;
    /// <summary>
    /// Weapon whose sockets are shown; ApplyWeapon rewrites its item IDs from the sockets and
    /// stores it for the current character.
    /// </summary>
    private WeaponInfo currentWeapon;
    public UIButtonSimple invisibleButtonOnWeapon;

    /// <summary>
    /// Picks which inventory activation EnterGemsMode uses; set by the two activation methods and
    /// cleared by TutorialComplete.
    /// </summary>
    private bool isDoingCraftingTutorial;
    public TriggerStandard gemChangedOn;

    /// <summary>
    /// Falls back to a scene search when no enabled instance has registered itself, and returns
    /// null if the scene has none.
    /// </summary>
    public static UIWeaponInfo instance
    {
        get
        {
            if (!pInstance)
            {
                pInstance = FindObjectOfType<UIWeaponInfo>();
            }
            return pInstance;
        }

    }

    void OnDisable()
    {
        pInstance = null;
    }
    void OnEnable()
    {
        pInstance = this;
    }

    protected override void Awake()
    {
        base.Awake();
        // Subscribed once here and never removed in this class, so clicks on the weapon image and
        // on each socket keep reaching this screen.
        invisibleButtonOnWeapon.clickEvents += InvisibleButtonOnWeaponClicked;

        for (int a = 0; a < itemSockets.Length; a++)
        {
            itemSockets[a].onSocketClicked += SocketClicked;
        }
    }

    /// <summary>
    /// UpdatePlayer runs before base.Activate, so the list and labels are filled as the screen
    /// appears. The character-picked handler added here is removed in Deactivate.
    /// </summary>
    internal override void Activate()
    {
        isDoingCraftingTutorial = false;
        UpdatePlayer();
        base.Activate();
        UITransitionCharacterSwitcher.instance.onCharacterPicked += CharacterChanged;
        UIItemInventory.instance.GetCraftedItems();
        TakeGamepadFocus();
    }

    /// <summary>
    /// Same steps as Activate, but with the tutorial flag set so a later EnterGemsMode opens the
    /// inventory in its tutorial form. The switcher and nav bar are also put in their tutorial
    /// modes.
    /// </summary>
    public void ActivateForGemsTutorial()
    {
        isDoingCraftingTutorial = true;
        base.Activate();
        UITransitionCharacterSwitcher.instance.ActivateForGemTutorial();
        UITransitionCharacterSwitcher.instance.onCharacterPicked += CharacterChanged;
        UpdatePlayer();
        UIInfoNavBar.instance.ActivateForGemsTutorial();
        UIItemInventory.instance.GetCraftedItems();
        TakeGamepadFocus();
    }

    public void TutorialComplete()
    {
        isDoingCraftingTutorial = false;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        // if we're still showing the gems menu, leave it so the weapon does not acquire any gems while hidden
        if (UIItemInventory.instance.isActivated)
        {
            LeaveGemsMode();
        }
        else
        {
            // LeaveGemsMode saves crafted items itself, so either branch saves them once.
            UIItemInventory.instance.SaveWithCraftedItems();
        }
        UITransitionCharacterSwitcher.instance.onCharacterPicked -= CharacterChanged;
        LoseGamepadFocus();
    }

    private void CharacterChanged(PlayerType newPlayer)
    {
        UpdatePlayer();
    }

    /// <summary>
    /// Rebuilds the screen for the switcher's current character. When the character is unknown or
    /// has no saved stats, it hides the weapons view behind the unavailable panel and leaves gems
    /// mode. Otherwise it recreates the weapon entries, finds the one whose name matches the
    /// equipped weapon and selects it through UIWeaponClicked.
    /// </summary>
    public void UpdatePlayer()
    {
        // Get Weapons
        if (!UITransitionCharacterSwitcher.instance.characterIsKnown)
        {
            if (UIInfoNavBar.instance.isActivated)
            {
                UIInfoNavBar.instance.Deactivate();
            }
            if (!UITransitionUnavailable.instance.isActivated)
            {
                UITransitionUnavailable.instance.Activate();
            }
            // if we're still showing the gems menu, leave it so the weapon does not acquire any gems while hidden
            if (UIItemInventory.instance.isActivated)
            {
                LeaveGemsMode();
            }
            return;
        }

        // The nav bar is re-activated only when it is inactive and its disable flag is set.
        if ((!UIInfoNavBar.instance.isActivated) && UIInfoNavBar.instance.disable)
        {
            UIInfoNavBar.instance.Activate(UIInfoNavBar.Button.Weapons);
        }
        if (UITransitionUnavailable.instance.isActivated)
        {
            UITransitionUnavailable.instance.Deactivate();
        }

        PlayerType player = UITransitionCharacterSwitcher.instance.currentPlayerType;
        List<WeaponInfo> weapons = SaveControl.instance.GetWeapons(player);
        CharacterInfo playerInfo = SaveControl.instance.LoadPlayerStats(player);
        if (playerInfo == null)
        {
            Debug.LogWarning("No PlayerInfo for " + player);
            if (!UITransitionUnavailable.instance.isActivated)
            {
                UITransitionUnavailable.instance.Activate();
            }
            // if we're still showing the gems menu, leave it so the weapon does not acquire any gems while hidden
            if (UIItemInventory.instance.isActivated)
            {
                LeaveGemsMode();
            }
            return;
        }

        // Destroy Old Weapons
        if (uiWeapons.Count > 0)
        {
            // Every old entry is destroyed and the list replaced; Destroy is deferred to the end
            // of the frame, so the old objects still exist for the rest of this call.
            for (int a = uiWeapons.Count - 1; a >= 0; a--)
            {
                Destroy(uiWeapons[a].gameObject);
            }
        }
        uiWeapons = new List<UIWeapon>();

        // Create New UIWeapons from weapons prefab
        for (int i = 0; i < weapons.Count; i++)
        {
            GameObject referenceObj;
            // Copies are parented to weaponInventoryRoot in weapon order. Only copies carrying a
            // UIWeapon are kept, so uiWeapons index j lines up with weapons index j only while
            // every copy has one.
            referenceObj = Instantiate(referenceWeapon, weaponInventoryRoot);
            if (referenceObj)
            {
                UIWeapon uiWeapon = referenceObj.GetComponent<UIWeapon>();
                if (uiWeapon)
                {
                    uiWeapon.SetContent(weapons[i]);
                    uiWeapon.gameObject.SetActive(true);
                    uiWeapons.Add(uiWeapon);
                }
            }
        }

        // Get equipped weapon
        UIWeapon current = null;
        string equippedWeapon = playerInfo.weaponName;
        // The match is by weaponName. If the equipped name is not among the character's weapons,
        // weapon is null, and the loop logs at the first entry that has info and stops.
        WeaponInfo weapon = SaveControl.instance.GetWeaponInfoFor(player, equippedWeapon);
        this.currentWeapon = weapon;

        for (int j = 0; j < uiWeapons.Count; j++)
        {
            if (uiWeapons[j].weaponInfo != null)
            {
                if (weapon == null)
                {
                    Debug.LogError("Trying to load the equipped weapon: " + equippedWeapon + ", but it's not found in this Players list of weapons! Do you need to call SaveControll.SetEquippedWeapon() first? ");
                    break;
                }
                if (uiWeapons[j].weaponInfo.weaponName == weapon.weaponName)
                {
                    current = uiWeapons[j];
                    currentSelectedWeaponIndex = j;
                    break;
                }
            }
        }
        // With no match, the new entries stay but nothing is selected, and neither the labels nor
        // the analytics are updated.
        if(current == null)
        {
            Debug.LogError("Couldn't make link between player weapons and current weapon? This is a big problem, investigate.");
            return;
        }
        // UIWeaponClicked re-equips the same weapon, and its RefreshInfo reloads the sockets from
        // the saved gem IDs.
        UIWeaponClicked(current);
        // if we're still showing the gems menu, leave it so the weapon does not acquire any gems while hidden
        if (UIItemInventory.instance.isActivated)
        {
            LeaveGemsMode();
        }
        PlayerType character = UITransitionCharacterSwitcher.instance.currentPlayerType;
        bool characterIsKnown = UITransitionCharacterSwitcher.instance.characterIsKnown;
        var analyticsMapInfo = new Dictionary<string, object>
        {
            { "player", "" + character.ToString() },
            { "known", "" + characterIsKnown.ToString() }
        };
        Analytics.CustomEvent("mapInfoWeapons", analyticsMapInfo);
    }

    /// <summary>
    /// A pointer click on the weapon image is the way out of gems mode; outside gems mode the click
    /// does nothing.
    /// </summary>
    public void InvisibleButtonOnWeaponClicked()
    {
        if (UIItemInventory.instance.isActivated)
        {
            LeaveGemsMode();
        }
    }

    /// <summary>
    /// A ui-weapon is being seen as clicked, so select it and draw its info.
    /// </summary>
    /// <param name="clickedWeapon"></param>
    public void UIWeaponClicked(UIWeapon clickedWeapon)
    {
        MasterAudio.PlaySoundAndForget("Button Press Affirmative");
        // Set filter icons for all uiweapons
        for (int j = 0; j < uiWeapons.Count; j++)
        {
            // Compared by reference. The matching index becomes currentSelectedWeaponIndex, so
            // gamepad up and down continue from a weapon picked with the mouse.
            bool isSelected = (uiWeapons[j] == clickedWeapon);
            if (isSelected)
            {
                currentSelectedWeaponIndex = j;
            }
            uiWeapons[j].Select(isSelected);
        }

        // Equip weapon for Player
        SaveControl.instance.SetEquippedWeapon(UITransitionCharacterSwitcher.instance.currentPlayerType, clickedWeapon.weaponInfo.weaponName, true);

        // Update Labels
        RefreshInfo(clickedWeapon);

        // analytics
        PlayerType character = UITransitionCharacterSwitcher.instance.currentPlayerType;
        var analyticsMapInfo = new Dictionary<string, object>
        {
           { "player", "" + character.ToString() },
           { "weapon", "" + clickedWeapon.weaponInfo.weaponName },
        };
        Analytics.CustomEvent("mapInfoWeaponEquip", analyticsMapInfo);
    }

    /// <summary>
    /// Makes the entry's WeaponInfo the current weapon before the sockets are loaded.
    /// SelectSlotIfAppropriate at the end reads currentWeapon.numItemSlots.
    /// </summary>
    public void RefreshInfo(UIWeapon uiWeapon)
    {
        // Set Weapon Info
        currentWeapon = uiWeapon.weaponInfo;
        weaponNameLabel.text = uiWeapon.weaponName;
        weaponDescriptionLabel.text = uiWeapon.weaponDescription;
        weaponBaseDamageLabel.text = uiWeapon.weaponDamage.ToString();
        // Range is floored for display, e.g. 7.9 shows as 7.
        weaponRangeLabel.text = Mathf.FloorToInt(uiWeapon.weaponRange).ToString();
        weaponImage.sprite = uiWeapon.weaponSprite;
        PopulateGemEffectsSummary(uiWeapon.weaponInfo);

        // update the item socket icon based on whether sockets are active for this weapon
        // number of sockets matches the weapon info
        if (uiWeapon.weaponInfo.numItemSlots > 0 && SaveControl.instance.GetWeaponSocketsEnabled())
        {
            // Shown only when the weapon has at least one slot and weapon sockets are enabled in
            // the save.
            itemSocketsLabel.gameObject.SetActive(true);
        }
        else
        {
            itemSocketsLabel.gameObject.SetActive(false);
        }

        // This label is optional and is skipped when it is not assigned.
        if (weaponMaxDamageLabel)
        {
            weaponMaxDamageLabel.text = uiWeapon.weaponMaxDamage.ToString();
        }


        // select the first slot if appropriate for the type of control we are using
        SelectSlotIfAppropriate(0);
    }

    /// <summary>
    /// The first entry with a matching colour wins; white is returned when none matches or the
    /// array is empty.
    /// </summary>
    public Color GetTextCol(Gem.GemColour col)
    {
        foreach (GemTextColour c in textColours)
        {
            if (c.gemColour == col)
            {
                return c.textColour;
            }
        }

        return Color.white;
    }

    /// <summary>
    /// Resets every effect label to grey no-gem text and hides every background. Then, with sockets
    /// enabled, it walks each on-screen socket: slots below numItemSlots get a background, a slot
    /// whose saved ID loads a gem shows that gem unlocked, and the rest show as empty. It ends with
    /// UpdateEffectText, which rewrites the labels from what the sockets hold.
    /// </summary>
    private void PopulateGemEffectsSummary(WeaponInfo wInfo)
    {
        foreach (Text txt in weaponGemEffects)
        {
            txt.text = ScriptLocalization.UI.NoGemAssigned;
            txt.color = Color.gray;
        }

        foreach (Image img in weaponGemEffectBackgrounds)
        {
            img.gameObject.SetActive(false);
        }

        if (wInfo == null)
        {
            return;
        }

        if (SaveControl.instance.GetWeaponSocketsEnabled())
        {
            for (int i = 0; i < itemSockets.Length; i++)
            {
                // With numItemSlots 2 and four sockets, backgrounds 0 and 1 are shown, and sockets
                // 2 and 3 fall to the no-slot branch without a rim.
                if (wInfo.numItemSlots > i)
                {
                    weaponGemEffectBackgrounds[i].gameObject.SetActive(true);
                }
                // ApplyWeapon compacts itemIDs to filled sockets only, so saved gems reload into
                // the lowest sockets. A gem saved from socket 2, with sockets 0 and 1 empty, comes
                // back in socket 0.
                if (wInfo.numItemSlots > i && wInfo.itemIDs != null
                    && wInfo.itemIDs.Count > i)
                {
                    // item ID is not an empty string, and not a null
                    CraftedGem gemPrefab = CraftedGem.LoadCraftedGem(wInfo.itemIDs[i]);
                    if (gemPrefab)
                    {
                        itemSockets[i].SetItem(gemPrefab, true);
                        itemSockets[i].Lock(false);

                        // populate the textbox too
                        if (weaponGemEffects.Length > i)
                        {
                            weaponGemEffects[i].color = Color.white;
                            weaponGemEffects[i].text = gemPrefab.GetLocalizedDescription();
                        }
                    }
                    else
                    {
                        // there is a slot, but no gem
                        bool activateEmptyRim = (i < wInfo.numItemSlots);
                        // Here i is always below numItemSlots, so the empty rim is shown; the
                        // saved ID did not load a gem.
                        itemSockets[i].ShowAsEmptyOrNull(activateEmptyRim);
                    }
                }
                else
                {
                    // there is no slot here
                    bool activateEmptyRim = (i < wInfo.numItemSlots);
                    // Reached when i is past the slot count (no rim) or when the slot exists but
                    // has no saved ID (rim shown).
                    itemSockets[i].ShowAsEmptyOrNull(activateEmptyRim);
                }
            }
        }
        else // weapon sockets not enabled
        {
            // With sockets disabled, every socket shows without a rim, whatever the weapon's slot
            // count.
            for (int i = 0; i < itemSockets.Length; i++)
            {
                itemSockets[i].ShowAsEmptyOrNull(false);
            }
        }

        // The effect labels end up following the socket contents, which overwrites the per-gem
        // text set in the loop above.
        UpdateEffectText();
    }

    /// <summary>
    /// Hands input to the item inventory by dropping gamepad focus here and on the character
    /// switcher. It then opens the inventory and puts the indicator on a valid slot.
    /// </summary>
    public void EnterGemsMode()
    {
        LoseGamepadFocus();
        UITransitionCharacterSwitcher.instance.LoseGamepadFocus();
        // Cleared so that a socket from an earlier weapon is not reused;
        // UpdateGemsForCurrentWeapon sets it again only when the weapon has slots.
        currentSocket = null;
        if (isDoingCraftingTutorial)
        {
            UIItemInventory.instance.ActivateForGemsTutorial();
        }
        else
        {
            UIItemInventory.instance.ActivateForWeaponSockets();
        }
        UpdateGemsForCurrentWeapon();
    }

    private void UpdateGemsForCurrentWeapon()
    {
        if (currentWeapon.numItemSlots > 0)
        {
            // Keeps the remembered socket inside this weapon's slots; for example, index 3 becomes
            // 1 for a two-slot weapon.
            currentSelectedSocketIndex = Mathf.Clamp(currentSelectedSocketIndex, 0, currentWeapon.numItemSlots - 1);
            MoveSelectedSocketIndicator(currentSelectedSocketIndex);
        }
        else
        {
            // With no slots, the indicator is hidden and currentSocket stays null, so
            // UIItemClicked shows the no-slots message.
            if (selectedSocketIndicator.isActivated)
            {
                selectedSocketIndicator.Deactivate();
            }
        }
    }

    // @from UIItemSocket
    public void SocketClicked(UIItemSocket socket)
    {
        // The indicator is moved first because RemoveCurrentGem and UIItemClicked act on
        // currentSocket. A filled socket is emptied straight away, and an empty one opens the
        // inventory to choose a gem.
        MoveSelectedSocketIndicator(socket);
        if (socket.GetItem())
        {
            RemoveCurrentGem();
        }
        else  // no gem in socket
        {
            EnterGemsMode();
        }
    }

    /// <summary>
    /// Leaves the gem inventory and returns gamepad focus to the weapon info.
    /// </summary>
    public void LeaveGemsMode()
    {
        if (UIItemInventory.instance.isActivated)
        {
            UIItemInventory.instance.Deactivate();
        }

        if (selectedSocketIndicator.isActivated)
        {
            selectedSocketIndicator.Deactivate();
        }
        // Crafted-item counts are saved even when the inventory was already closed.
        UIItemInventory.instance.SaveWithCraftedItems();
        TakeGamepadFocus();
        // For gamepad users, the indicator goes back to the socket that was last selected.
        SelectSlotIfAppropriate(currentSelectedSocketIndex);
    }

    /// <summary>
    /// The loop recovers the socket's index so arrow moves continue from it. A socket that is not
    /// in itemSockets leaves the index unchanged.
    /// </summary>
    public void MoveSelectedSocketIndicator(UIItemSocket socket)
    {
        currentSocket = socket;
        selectedSocketIndicator.transform.position = socket.transform.position;
        selectedSocketIndicator.Activate();
        for (int a = 0; a < itemSockets.Length; a++)
        {
            if (itemSockets[a] == socket)
            {
                currentSelectedSocketIndex = a;
            }
        }
    }

    public void MoveSelectedSocketIndicator(int socketIndex)
    {
        // Clamped to the on-screen sockets, not to the weapon's slot count.
        socketIndex = Mathf.Clamp(socketIndex, 0, itemSockets.Length - 1);
        MoveSelectedSocketIndicator(itemSockets[socketIndex]);
    }

    /// <summary>
    /// Requires currentSocket to hold a gem. The gem's count goes back to the inventory by object
    /// name, the socket is cleared, and ApplyWeapon saves the weapon's shorter gem list.
    /// </summary>
    public void RemoveCurrentGem()
    {
        UIItemInventory.instance.IncrementCraftedItem(currentSocket.GetItem().gameObject.name);
        UIItemInventory.instance.GetUIItemFor(currentSocket.GetItem().gameObject.name);
        currentSocket.Clear(false);
        selectedSocketIndicator.Deactivate();
        ApplyWeapon(currentWeapon);

        SelectSlotIfAppropriate(currentSelectedSocketIndex);
    }

    /// <summary>
    /// Only hides the indicator; the socket contents and currentSocket are left as they are.
    /// </summary>
    public void CancelGemRemoval()
    {
        selectedSocketIndicator.Deactivate();
    }
    /// <summary>
    /// Register a click of an inventory item, and put it into the selected socket of the current weapon.
    /// </summary>
    /// <param name="uiItem"></param>
    public void UIItemClicked(UIItem uiItem)
    {
        // Send the item to the selected socket
        if (!currentSocket || currentSocket.GetIsLocked())
        {
            // Reached when no socket is selected, which happens for a weapon without slots, or
            // when the selected socket is locked.
            UIMapMessages.instance.ShowMessage("NO GEM SLOTS", "\nThis weapon doesn't contain slots for Nitrium Gems. Visit the armoury to purchase new weapons.", null);
            return;
        }
        
        if (uiItem.itemRef)
        {
            // A gem with a quantity of 0 skips everything below, including ApplyWeapon and
            // LeaveGemsMode, so gems mode stays open.
            if (UIItemInventory.instance.GetItemQuantity(uiItem.itemRef.gameObject.name) != 0)
            {
                if (currentSocket.IsEmpty())
                {
                    // On an empty socket, the gem is placed, one is taken off the item stack and
                    // the inventory count, and the move effect runs from the inventory icon to the
                    // socket. The socket and the effect are given the same 0.25 value.
                    currentSocket.SetItem(uiItem.itemRef, false, 0.25f);
                    uiItem.Decrement();
                    UIItemInventory.instance.RemoveCraftedItem(uiItem.itemRef.gameObject.name);
                    UIItemInventory.instance.DoGemMoveEffect(uiItem.itemRef.icon, uiItem.icon.transform.position, currentSocket.transform.position, 0.25f, false);
                    Dictionary<string, object> analyticsMapInfo = new Dictionary<string, object>
                    {
                        { "gem", uiItem.itemRef.itemID },
                        { "weapon", currentWeapon.weaponName }
                    };
                    Analytics.CustomEvent("gemInserted", analyticsMapInfo);
                    gemChangedOn.transform.position = currentSocket.transform.position;
                    gemChangedOn.Activate();
                }
                else if (uiItem.itemRef.gameObject.name != currentSocket.GetItem().gameObject.name)
                {
                    UIItemInventory.instance.IncrementCraftedItem(currentSocket.GetItem().gameObject.name);
                    UIItemInventory.instance.GetUIItemFor(currentSocket.GetItem().gameObject.name);
                    currentSocket.SetItem(uiItem.itemRef, false, 0.25f);
                    uiItem.Decrement();
                    UIItemInventory.instance.RemoveCraftedItem(uiItem.itemRef.gameObject.name);
                    UIItemInventory.instance.DoGemMoveEffect(uiItem.itemRef.icon, uiItem.icon.transform.position, currentSocket.transform.position, 0.25f, true);

                    // log gem added
			        Dictionary<string, object> analyticsMapInfo = new Dictionary<string, object>
			        {
			            { "gem", uiItem.itemRef.itemID },
			            { "weapon", currentWeapon.weaponName }
			        };
			        Analytics.CustomEvent("gemInserted", analyticsMapInfo);
                }

                // Runs after either branch, so the stored weapon reflects the sockets before the
                // inventory closes.
                ApplyWeapon(currentWeapon);
                LeaveGemsMode();
            }
        }
        else
        {
            Debug.LogWarning("Clicked UIItem with no itemRef set. this shouldn't happen.");
        }

    }

    /// <summary>
    /// Rebuilds itemIDs from scratch with the names of filled sockets only, in socket order.
    /// Sockets holding [empty, A, B] are stored as [A, B]. The weapon is then stored for the
    /// switcher's current character, and the effect labels are refreshed.
    /// </summary>
    private void ApplyWeapon(WeaponInfo weap)
    {
        // update the sockets into the currentweapon
        weap.itemIDs = new List<string>();
        for (int a = 0; a < itemSockets.Length; a++)
        {
            if (!itemSockets[a].IsEmpty())
            {
                weap.itemIDs.Add(itemSockets[a].GetItem().gameObject.name);
            }
        }
        currentWeapon = weap;

        // save the item to the gun
        SaveControl.instance.SetWeaponInfo(UITransitionCharacterSwitcher.instance.currentPlayerType, currentWeapon, false);
        UpdateEffectText();
    }

    private void UpdateEffectText()
    {
        // Collects the descriptions of filled sockets that have a label, then fills the labels in
        // order and greys out the rest. With gems in sockets 0 and 2, the labels read gem 0, gem
        // 2, then no gem.
        List<string> printedAlready = new List<string>();
        for (int a = 0; a < itemSockets.Length; a++)
        {
            if (weaponGemEffects.Length > a && !itemSockets[a].IsEmpty())
            {
                printedAlready.Add(itemSockets[a].GetItem().GetLocalizedDescription());
            }
        }

        for (int a = 0; a < weaponGemEffects.Length; a++)
        {
            if(printedAlready.Count > a)
            {
                weaponGemEffects[a].color = Color.white;
                weaponGemEffects[a].text = printedAlready[a];
            }
            else
            {
                weaponGemEffects[a].color = Color.grey;
                weaponGemEffects[a].text = ScriptLocalization.UI.NoGemAssigned;
            }
        }
    }





    /// <summary>
    /// Acts only when gamepad input is on. It puts the indicator on the given socket if the weapon
    /// has that slot and hides it otherwise, so mouse users see no indicator until they click a
    /// socket.
    /// </summary>
    private void SelectSlotIfAppropriate(int slotNum = 0)
    {
        if (GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            if (currentWeapon.numItemSlots > slotNum)
            {
                MoveSelectedSocketIndicator(itemSockets[slotNum]);
            }
            else
            {
                if (selectedSocketIndicator.isActivated)
                {
                    selectedSocketIndicator.Deactivate();
                }
            }
        }
    }

    /// <summary>
    /// Gamepad stuff.
    /// </summary>

    override public void TakeGamepadFocus()
    {
        // Unsubscribing first keeps each handler subscribed once, even when focus is taken
        // repeatedly; removing a handler that is not subscribed has no effect.
        LoseGamepadFocus();
        GamepadInputManagerMap.instance.leftEvent += KeyLeft;
        GamepadInputManagerMap.instance.rightEvent += KeyRight;
        GamepadInputManagerMap.instance.upEvent += KeyUp;
        GamepadInputManagerMap.instance.downEvent += KeyDown;
        GamepadInputManagerMap.instance.submitEvent += KeySubmit;
    }

    override public void LoseGamepadFocus()
    {
        GamepadInputManagerMap.instance.leftEvent -= KeyLeft;
        GamepadInputManagerMap.instance.rightEvent -= KeyRight;
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
    }

    /// <summary>
    /// The index can sit on positions past the weapon's slots, but the indicator and currentSocket
    /// follow only while the index is below numItemSlots.
    /// </summary>
    private void KeyLeft()
    {
        int sockets = currentWeapon.numItemSlots;
        if (currentSelectedSocketIndex > 0)
        {
            currentSelectedSocketIndex--;
            if (currentSelectedSocketIndex < sockets)
            {
                MoveSelectedSocketIndicator(itemSockets[currentSelectedSocketIndex]);
            }
        }
    }

    /// <summary>
    /// The index can run to the last on-screen socket even past the slot count. With 2 slots and 4
    /// sockets, going right from 1 reaches 2 and 3 without moving the indicator, and it moves again
    /// only when left brings the index back to 1.
    /// </summary>
    private void KeyRight()
    {
        int sockets = currentWeapon.numItemSlots;
        if (currentSelectedSocketIndex < itemSockets.Length - 1)
        {
            currentSelectedSocketIndex++;
            if (currentSelectedSocketIndex < sockets)
            {
                MoveSelectedSocketIndicator(itemSockets[currentSelectedSocketIndex]);
            }
        }
    }

    /// <summary>
    /// Each weapon passed over is equipped, because stepping goes through UIWeaponClicked.
    /// </summary>
    private void KeyUp()
    {
        if (currentSelectedWeaponIndex > 0)
        {
            currentSelectedWeaponIndex--;
            UIWeaponClicked(uiWeapons[currentSelectedWeaponIndex]);
        }
    }

    private void KeyDown()
    {
        if (currentSelectedWeaponIndex < uiWeapons.Count - 1)
        {
            currentSelectedWeaponIndex++;
            UIWeaponClicked(uiWeapons[currentSelectedWeaponIndex]);
        }
    }
    /// <summary>
    /// Ignored while a dialogue is playing. Otherwise it acts like clicking the selected socket,
    /// and it does nothing when no socket has been selected.
    /// </summary>
    private void KeySubmit()
    {
        if (DialogueController2.instance != null)
        {
            if (DialogueController2.instance.dialoguePlaying)
            {
                return;
            }
        }
        if (currentSocket != null)
        {
            SocketClicked(currentSocket);
        }
    }

    /// <summary>
    /// Serializable so that entries of textColours can be edited in the Unity inspector.
    /// </summary>
    [System.Serializable]
    public class GemTextColour
    {
        public Gem.GemColour gemColour;
        public Color textColour;

        public GemTextColour()
        {
        }
    }
}
