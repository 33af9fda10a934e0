/*
 * Drives the gem-crafting panel. It makes one on-screen row per recipe by cloning a single
 * template row, shows shard counts, and lets the player craft, including by gamepad. Awake builds
 * the rows once and Start fills them. Each Activate then refreshes the counters and the rows from
 * SaveControl data, where crafted items in the inventory and items fitted to every character's
 * weapons are merged into one name-to-count table. Activate takes gamepad focus, and the
 * Deactivate paths drop the gamepad handlers again. Panel buttons hand off to the weapon screens
 * or to the gem refund screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIGemCrafting2 : UITransition
{
    /// <summary>
    /// OnEnable caches this and OnDisable clears it; while it is null, the instance getter falls
    /// back to a scene search.
    /// </summary>
    private static UIGemCrafting2 pInstance;
    public Recipe[] recipes;
    public RectTransform contentRoot;
    public UIRecipe uiRecipeTemplate;
    private UIRecipe[] uiRecipes;
    public UIGemCraftingQuantity[] uiGemCraftingQuantities;
    public ScrollRect scroller;
    public int numItemsCraftedThisSession;
    public TriggerStandard tutorialTipNitriumShards;
    public UITransitionElement tutorialRecipeMask;
    public UIButtonSimple weaponShortcutButton;
    public UIButtonSimple gemMeltdownButton;
    private ShopIconFX meltdownAttractFX;
    public bool tutorialRefineEnabled;

    public static UIGemCrafting2 instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = (UIGemCrafting2)GameObject.FindObjectOfType(typeof(UIGemCrafting2));
            }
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
        // The template itself serves as the row for recipe 0, so only recipes 1 and up get a
        // clone; with three recipes the list ends up as the template plus two copies. With no
        // recipes it still holds the template, which BuildRecipes then hides.
        List<UIRecipe> uiList = new List<UIRecipe>();
        uiList.Add(uiRecipeTemplate);

        for (int i = 0; i < recipes.Length; i++)
        {
            recipes[i].Init();

            if (i > 0)
            {
                UIRecipe newRecipe = (UIRecipe)GameObject.Instantiate(uiRecipeTemplate);
                // Gives each clone the template's RectTransform layout values.
                Utilities.CopyValuesBetweenRectTransforms(uiRecipeTemplate.transform, newRecipe.transform, true);

                uiList.Add(newRecipe);
            }
        }

        uiRecipes = uiList.ToArray();

        if (weaponShortcutButton)
        {
            weaponShortcutButton.clickEvents += ClickWeaponShortcutButton;
        }

        if (gemMeltdownButton)
        {
            gemMeltdownButton.clickEvents += ClickGemMeltdownButton;
            meltdownAttractFX = gemMeltdownButton.GetComponentInChildren<ShopIconFX>();
        }

        // Starting true makes the first Activate play the tooltip routine; Deactivate sets it back
        // to true, so the tooltips replay on each full reopen.
        showToolTips = true;
        tutorialInProgress = false;

        base.Awake();
    }

    void Start()
    {
        // Rows created in Awake are filled here with the current item totals.
        BuildRecipes();

        for (int i = 0; i < uiGemCraftingQuantities.Length; i++)
        {
            uiGemCraftingQuantities[i].UpdateQuantity();
        }
    }

    internal override void Activate()
    {
        // Set to true on every open; ActivateForTutorial clears it again only after this call
        // returns.
        tutorialRefineEnabled = true;
        base.Activate();

        UITransitionCharacterSwitcher.instance.SetBackButtonAction(Deactivate);

        // Resets the content's vertical offset to 0, so scrolling from a previous visit is not
        // kept.
        Vector3 pos = contentRoot.localPosition;
        pos.y = 0;
        contentRoot.localPosition = pos;

        numItemsCraftedThisSession = 0;

        RefreshMenu();
        ShowHideWeaponShortcutButton(true);

        ShowGemMeltdownButtonIfUnlocked();
        TakeGamepadFocus();

        // Cleared before the coroutine starts, so a second Activate while the panel is still open
        // does not start a second tooltip run.
        if (showToolTips)
        {
            showToolTips = false;
            StartCoroutine(ShowToolTips());
        }

        meltdownAttractFX.SetupForReveal();
    }

    /// <summary>
    /// Waits one second, shows every button tooltip, keeps them up for five seconds, then hides
    /// them. Both waits end early if the panel closes: closing during the first second skips the
    /// tooltips entirely, and closing during the five seconds hides them at once.
    /// </summary>
    private IEnumerator ShowToolTips()
    {
        float delay = 1.0f;

        while(delay > 0.0f && isActivated) 
        {
            delay -= Time.deltaTime;
            yield return null;
        }
        if(isActivated)
        {
            //Do the tool tip
            for(int i=0; i < buttonToolTips.Length; ++i) 
            {
                buttonToolTips[i].Activate();
            }

            float timeAlive = 5.0f;
            //Wait around for a few seconds ready to fade out 
            while(timeAlive > 0.0f && isActivated) 
            {
                timeAlive -= Time.deltaTime;
                yield return null;
            }

            //Fade out
            for(int i=0; i < buttonToolTips.Length; ++i) 
            {
                buttonToolTips[i].Deactivate();
            }
        }
    }

    /// <summary>
    /// Pairs with DeactivateForReclaim, which hid the back button; it is shown again before the
    /// normal activation.
    /// </summary>
    public void ActivateFromReclaim()
    {
        UITransitionCharacterSwitcher.instance.ShowBackButton();
        Activate();
    }

    /// <summary>
    /// Order matters here: Activate sets tutorialRefineEnabled to true, so it is cleared only
    /// afterwards. Refine buttons stop taking raycasts until RefreshButtonRaycastAll turns them
    /// back on, and the list jumps to the first row the player can afford.
    /// </summary>
    internal void ActivateForTutorial()
    {
        Activate();
        tutorialInProgress = true;
        tutorialRecipeMask.Activate();
        StartCoroutine(ScrollGemsToFirstAffordableUIRecipe());
        tutorialRefineEnabled = false;
        for( int i=0; i<uiRecipes.Length; i++ ) 
        {
            uiRecipes[i].refineButton.SetToNoRaycast();
        }
        ShowHideWeaponShortcutButton(false);
    }

    /// <summary>
    /// Undoes the SetToNoRaycast that ActivateForTutorial applies to every refine button.
    /// </summary>
    public void RefreshButtonRaycastAll()
    {
        for( int i=0; i<uiRecipes.Length; i++ ) 
        {
            uiRecipes[i].refineButton.EnableRaycast();
        }
    }

    /// <summary>
    /// Clearing the flag first means KeyCancel no longer ignores input.
    /// </summary>
    internal void TutorialComplete()
    {
        tutorialInProgress = false;
        Deactivate();
    }

    /// <summary>
    /// Unlike Deactivate, this does not deactivate the character switcher or reset showToolTips, so
    /// the tooltips do not replay when ActivateFromReclaim reopens the panel.
    /// </summary>
    public void DeactivateForReclaim()
    {
        LoseGamepadFocus();
        UITransitionCharacterSwitcher.instance.HideBackButton();
        base.Deactivate();
    }

    /// <summary>
    /// Full close: drops the gamepad handlers, arms the tooltips for the next open and also closes
    /// the character switcher.
    /// </summary>
    public override void Deactivate()
    {
        LoseGamepadFocus();
        showToolTips = true;
        UITransitionCharacterSwitcher.instance.Deactivate();
        base.Deactivate();
    }


    /// <summary>
    /// Hides every row, then shows and fills one row per recipe with the merged item totals; rows
    /// without a matching recipe stay hidden.
    /// </summary>
    public void BuildRecipes(bool doEffect = false)
    {
        for( int i=0; i<uiRecipes.Length; i++ ) 
        {
            uiRecipes[i].gameObject.SetActive(false);
        }
        Dictionary<string, int> itemTotal = BuildDictionaryOfAllGemQuantities();
        for (int i = 0; i < recipes.Length; i++)
        {
            if(uiRecipes.Length > i) 
            {        
                uiRecipes[i].gameObject.SetActive(true);
                uiRecipes[i].Populate(recipes[i], itemTotal);
            }
        }
    }

    /// <summary>
    /// Lighter than BuildRecipes: rows keep their recipe and only re-read the totals, while the
    /// shard counters animate any change since their last update.
    /// </summary>
    public void RefreshMenu()
    {
        for (int i = 0; i < uiGemCraftingQuantities.Length; i++)
        {
            uiGemCraftingQuantities[i].UpdateQuantity();
        }

        Dictionary<string, int> itemTotal = BuildDictionaryOfAllGemQuantities();

        for (int i = 0; i < uiRecipes.Length; i++)
        {
            uiRecipes[i].Refresh(itemTotal);
        }
    }
    
    /// <summary>
    /// Returns the sprite of the first shard counter set to this colour, or null if there is none.
    /// </summary>
    public Sprite GetGemShardSprite(Gem.GemColour gemColor)
    {
        for (int i = 0; i < uiGemCraftingQuantities.Length; i++)
        {
            if (uiGemCraftingQuantities[i].gemColor == gemColor)
            {
                return uiGemCraftingQuantities[i].shardImage.sprite;
            }
        }

        return null;
    }

    /// <summary>
    /// Starts from the crafted items SaveControl reports in the inventory and adds one for each
    /// non-empty item ID fitted to any weapon of each PlayerType. For example, an inventory count
    /// of 2 for an ID plus two weapons each holding that ID gives 4. Characters whose weapon list
    /// is null are skipped.
    /// </summary>
    public Dictionary<string, int> BuildDictionaryOfAllGemQuantities()
    {
        Dictionary<string, int> itemTotals = SaveControl.instance.GetCraftedItemsInInventory();

        foreach (PlayerType pl in System.Enum.GetValues(typeof(PlayerType)))
        {
            List<WeaponInfo> weaponInfoForCharacter = SaveControl.instance.GetWeapons(pl);

            if (weaponInfoForCharacter != null)
            {
                for (int i = 0; i < weaponInfoForCharacter.Count; i++)
                {
                    for (int j = 0; j < weaponInfoForCharacter[i].itemIDs.Count; j++)
                    {
                        string itemName = weaponInfoForCharacter[i].itemIDs[j];
                        if (!string.IsNullOrEmpty(itemName))
                        {
                            if (itemTotals.ContainsKey(itemName))
                            {
                                itemTotals[itemName]++;
                            }
                            else
                            {
                                itemTotals[itemName] = 1;
                            }
                        }
                    }
                }
            }

        }
        return itemTotals;
    }

    /// <summary>
    /// Jumps without animation so that row i of n sits at normalized height 1 - i/n. With 10 rows
    /// and the first affordable one at index 3, the scroll goes to 0.7, and index 0 gives 1.
    /// Nothing moves if no row is affordable.
    /// </summary>
    public IEnumerator ScrollGemsToFirstAffordableUIRecipe()
    {
        UIRecipe firstFound = null;
        int index = 0;

        for (int i = 0; i < uiRecipes.Length; i++)
        {
            if (uiRecipes[i].CanAfford())
            {
                firstFound = uiRecipes[i];
                index = i;
                break;
            }
        }

        if (firstFound != null)
        {
            float v = Mathf.Clamp01(1 - ((float)index / (float)uiRecipes.Length));

            scroller.normalizedPosition = new Vector2(0.5f, v);
        }
        else
        {
            Debug.Log("no affordable recipes");
        }

        yield return null;
    }

    public void ClickWeaponShortcutButton()
    {
        StartCoroutine(ClickWeaponShortcutButtonRoutine());
    }

    public void ClickGemMeltdownButton()
    {
        StartCoroutine(ClickGemMeltdownButtonRoutine());
    }

    /// <summary>
    /// Closes this panel through the reclaim path, which leaves the character switcher open, then
    /// opens the gem refund screen.
    /// </summary>
    IEnumerator ClickGemMeltdownButtonRoutine()
    {
        DeactivateForReclaim();
        UITransitionGemRefund.instance.Activate();
        yield return null;
    }

    /// <summary>
    /// Full close, then opens the character switcher on Rose with the general background, the
    /// weapon info panel, and the nav bar on its Weapons tab.
    /// </summary>
    IEnumerator ClickWeaponShortcutButtonRoutine()
    {
        Deactivate();

        UITransitionCharacterSwitcher.instance.Activate(PlayerType.Rose, UITransitionCharacterSwitcher.CharacterBackground.General);
        UITransitionCharacterSwitcher.instance.SwitchToPlayerColor(PlayerType.Rose);

        UIWeaponInfo.instance.Activate();
        UIInfoNavBar.instance.Activate();

        UIInfoNavBar.instance.SwitchToButton(UIInfoNavBar.Button.Weapons, false);

        yield return null;
    }

    public void ShowHideWeaponShortcutButton(bool enabled)
    {
        weaponShortcutButton.gameObject.SetActive (enabled);
    }

    /// <summary>
    /// The button shows whenever meltdown is unlocked. The attract effect plays only the first
    /// time, because the saved HasFlashedMeltdownButton flag is set before the effect runs and is
    /// checked on every later call.
    /// </summary>
    public void ShowGemMeltdownButtonIfUnlocked()
    {
        // Local switch that, when true, shows the button even while meltdown is locked.
        bool shouldAlwaysShowGemMeltdownButton = false;

        bool showMeltdownButton = SaveControl.instance.GetGemMeltdownUnlocked() || shouldAlwaysShowGemMeltdownButton;

        gemMeltdownButton.gameObject.SetActive(showMeltdownButton);

        if (showMeltdownButton && !SaveControl.instance.GetBool ("HasFlashedMeltdownButton", false))
        {
            SaveControl.instance.SetBool ("HasFlashedMeltdownButton", true);
            if (meltdownAttractFX) 
            {
                meltdownAttractFX.SetRendersEnabled(true);
                meltdownAttractFX.RevealButton();
            }
        }
    }

    /// <summary>
    /// Checks the Recipe data rather than the UI rows; returns false when recipes is null or empty.
    /// </summary>
    public bool CanAffordAGem()
    {
        if (recipes != null && recipes.Length != 0)
        {
            for (int i = 0; i < recipes.Length; i++)
            {
                if (recipes[i].CanAfford() == true)
                    return true;
            }
        }
        return false;
    }

    /////// START GAMEPAD CODE ///////
    #region gamepad focus
    public override void TakeGamepadFocus()
    {
        // Unsubscribing first keeps repeated calls from attaching each handler twice.
        LoseGamepadFocus();
        GamepadInputManagerMap.instance.upEvent += KeyUp;
        GamepadInputManagerMap.instance.downEvent += KeyDown;
        GamepadInputManagerMap.instance.submitEvent += KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent += KeyCancel;

        currentRecipeIndex = 0;

        // Deselects whatever was selected before, though currentRecipe keeps its old reference;
        // the first row is selected only when gamepad input is enabled.
        GamepadSelectRecipe(null);

        if (GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            GamepadSelectRecipe(uiRecipes[currentRecipeIndex]);
        }
    }

    public override void LoseGamepadFocus()
    {
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
    }
    #endregion
    #region gamepad functions
    /// <summary>
    /// A null argument only deselects the current row.
    /// </summary>
    void GamepadSelectRecipe(UIRecipe newRecipe)
    {
        if (currentRecipe)
        {
            currentRecipe.Deselect();
        }

        if (newRecipe)
        {
            currentRecipe = newRecipe;
            currentRecipe.Select();
        }
    }

    /// <summary>
    /// Moves one row up and stops at index 0. Scrolling starts only if the row's top edge lies
    /// outside rectMask and no scroll is already running, so fast presses do not stack scroll
    /// routines.
    /// </summary>
    public void KeyUp()
    {
        if (currentRecipeIndex - 1 >= 0)
        {
            currentRecipeIndex--;
            GamepadSelectRecipe(uiRecipes[currentRecipeIndex]);

            if (!Utilities.IsObjectInRect(currentRecipe.top.gameObject, rectMask) && !currentlyScrolling)
            {
                StartCoroutine(ScrollTillVisibleRoutine(currentRecipe.top.gameObject));
            }
        }
        else
        {
            Debug.Log("no more recipes that way.");
        }
    }

    /// <summary>
    /// Mirror of KeyUp, bounded by the last row and testing the row's bottom edge.
    /// </summary>
    public void KeyDown()
    {
        if (currentRecipeIndex + 1 < uiRecipes.Length)
        {
            currentRecipeIndex++;
            GamepadSelectRecipe(uiRecipes[currentRecipeIndex]);

            if (!Utilities.IsObjectInRect(currentRecipe.bottom.gameObject, rectMask) && !currentlyScrolling)
            {
                StartCoroutine(ScrollTillVisibleRoutine(currentRecipe.bottom.gameObject));
            }
        }
        else
        {
            Debug.Log("no more recipes that way.");
        }
    }

    /// <summary>
    /// Crafts only when the selected row is affordable; other presses do nothing.
    /// </summary>
    public void KeySubmit()
    {
        if (currentRecipe != null && currentRecipe.CanAfford())
        {
            currentRecipe.CraftMe();
        }
    }

    /// <summary>
    /// Cancel is ignored while dialogue plays or the tutorial runs, so neither can be closed from
    /// under the player.
    /// </summary>
    public void KeyCancel()
    {
        if(DialogueController2.instance && DialogueController2.instance.dialoguePlaying) 
        {
            return;
        }
        if(tutorialInProgress) 
        {
            return;
        }
        Deactivate();
    }

    /// <summary>
    /// Scrolls toward the object at 0.2 normalized units per second, clamped to 0..1, until it is
    /// inside rectMask. An object below the mask's pivot lowers the position and one above raises
    /// it. The loop gives up after 100 frames even if the object never becomes visible; at 60 fps
    /// that is about 1.7 s and at most about 0.33 of the range.
    /// </summary>
    IEnumerator ScrollTillVisibleRoutine(GameObject obj)
    {
        currentlyScrolling = true;
        float scrollSpeed = 0.2f;
        float scrollDirection;

        if (obj.transform.position.y < rectMask.transform.position.y)
        {
            scrollDirection = -1f;
        }
        else
        {
            scrollDirection = 1f;
        }

        int iterationCount = 0;//this checks for infinite loops
        while (!Utilities.IsObjectInRect(obj.gameObject, rectMask) && iterationCount < 100)
        { 
            iterationCount++;
            scroller.verticalNormalizedPosition = Mathf.Clamp01(scroller.verticalNormalizedPosition + (scrollDirection * scrollSpeed * Time.deltaTime));
            yield return new WaitForEndOfFrame();
        }
        currentlyScrolling = false;
    }
    #endregion
    /////// END GAMEPAD CODE ///////
    
    public RectTransform rectMask;
    /// <summary>
    /// Row the gamepad has selected; KeySubmit crafts from it.
    /// </summary>
    public UIRecipe currentRecipe;
    private int currentRecipeIndex;
    /// <summary>
    /// Set while ScrollTillVisibleRoutine runs, so KeyUp and KeyDown do not start a second one.
    /// </summary>
    private bool currentlyScrolling;
    public TriggerStandard[] buttonToolTips;
    private bool showToolTips;
    /// <summary>
    /// Set by ActivateForTutorial and cleared by TutorialComplete; while it is true, KeyCancel is
    /// ignored.
    /// </summary>
    private bool tutorialInProgress;
}
