/*
 * Drives the perk-tree screen: it shows one of four character perk trees, fills an info panel for
 * the clicked perk, and spends that character's tokens when the purchase button or gamepad submit
 * is used. Activation subscribes to the character switcher, so picking a character runs
 * UpdateCharacterDetails, which reloads saved stats, swaps the visible tree and resets the info
 * panel; Deactivate removes that subscription. Perk clicks from every PerkControl land in
 * PerkClicked, which fills the panel and sets the purchase button through EvaluatePurchaseButton.
 * UpgradeClicked later acts on the active control's currentActivePerk. Gamepad handlers move focus
 * between perks through each perk's ButtonNavigationHelper and scroll the tree until the focused
 * perk is visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.Analytics;


// UI transition file that controls the perk buttons at the top of the menu screen
// These include buttons for each character, the reset button, the reset button, and the perk tree display
public class UITransitionPerks : UITransition
{
    /// <summary>
    /// One perk tree controller per character. Awake initializes all four and subscribes
    /// PerkClicked to each, so every tree reports its clicks here.
    /// </summary>
    public PerkControl rosePerks;
    public PerkControl wolfPerks;
    public PerkControl sevenPerks;
    public PerkControl docPerks;

    public Scrollbar scrollbar;

    /// <summary>
    /// Tree chosen by the last UpdateCharacterDetails call that matched a PlayerType case.
    /// UpgradeClicked, BuyPerkChain and the gamepad starting perk read from it, and it stays null
    /// until such a call has run.
    /// </summary>
    private PerkControl                     activePerkControl;
    /// <summary>
    /// Root objects of the four trees. UpdateCharacterDetails leaves at most one of them active,
    /// the one matching the selected character.
    /// </summary>
    public GameObject                       rosePerkRoot;
    public GameObject                       wolfPerkRoot;
    public GameObject                       sevenPerkRoot;
    public GameObject                       docPerkRoot;

    /// <summary>
    /// Highlight placed on the clicked perk and parented under that perk's tree, so it moves with
    /// that tree's transform. UpdateCharacterDetails hides it and parents it back to this object.
    /// </summary>
    public TriggerStandard                  selectedPerkFX;
    /// <summary>
    /// Moved to the bought perk's position and played after each successful purchase.
    /// </summary>
    public TriggerStandard                  purchasedPerkFX;

    /// <summary>
    /// Filled from Perk.GetPerkDescription when a perk is clicked, and again after a purchase,
    /// because the text is built from currentPlayerInfo and that is reloaded once the purchase is
    /// saved.
    /// </summary>
    public Text                             perkNameText;
    public Text                             perkDescriptionText;
    public Text                             perkDetailsText;

    //Show one of these depending on perk state
    public UITransitionElement              infoElementIntro;
    /// <summary>
    /// UpdateCharacterDetails shows the intro element and hides this one; PerkClicked swaps them
    /// the other way.
    /// </summary>
    public UITransitionElement              infoElementPurchase;

    /// <summary>
    /// Made interactable only when the selected perk is unlocked, unpurchased and affordable (see
    /// EvaluatePurchaseButton). UpgradeClicked repeats all three checks itself.
    /// </summary>
    public UIButtonSimpleTintSwap           purchaseButton;
    public Text                             purchaseCostText;
    public Text                             purchaseButtonText;
    /// <summary>
    /// Played when UpgradeClicked finds the perk unaffordable. KeySubmit and BuyPerkChain also
    /// reach that path, and neither of them checks the button's interactable state.
    /// </summary>
    public TriggerStandard notEnoughTalentsFX;

    /// <summary>
    /// Hidden by ActivateForTutorial and shown again, with its transition, by TutorialComplete.
    /// </summary>
    public UIButtonSimpleTintSwap           resetButton;

    public UITransitionElement              leftArrowTip;
    public UITransitionElement              rightArrowTip;

    /// <summary>
    /// Raised with no arguments after a successful purchase, once the tokens, the display and the
    /// description have been updated.
    /// </summary>
    public System.Action                    perkPurchasedEvents;

    // this variable controls how many times a player can click the upgrade button with insufficient funds before the explanation text bumps into view
    // to guide the player is purchasing the initial skill point with tokens
    private const int clicksOnPurchaseBeforeInfo = 3; 

    /// <summary>
    /// Counts down on each unaffordable purchase attempt. PerkClicked resets it to
    /// clicksOnPurchaseBeforeInfo, so choosing another perk restarts the count. Example: three
    /// failed attempts take it 3, 2, 1, 0, and the message appears on the third.
    /// </summary>
    private int clicksOnPurchaseCounter;

    /// <summary>
    /// Character whose stats are loaded. It is set by UpdateCharacterDetails and used to reload
    /// stats after a purchase.
    /// </summary>
    private PlayerType                      currentlySelectedPlayer;
    /// <summary>
    /// Saved stats of the selected character, passed to every cost and description lookup. It is
    /// null until UpdateCharacterDetails first runs.
    /// </summary>
    private CharacterInfo                   currentPlayerInfo;

    /// <summary>
    /// Shows the token count of the character switcher's current character, written by
    /// RefereshTokensDisplayed.
    /// </summary>
    public Text                             tokensText;


    // UI Transition Perks is a singleton
    private static UITransitionPerks pInstance = null;
    /// <summary>
    /// Finds the active scene instance on first access and caches it. OnDisable clears the cache,
    /// so the next access searches again, and the result is null when no active instance exists.
    /// </summary>
    public static UITransitionPerks instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionPerks>();
            }
            
            return pInstance;
        }
    }

    void OnDisable()
    {
        pInstance = null;
    }

    /// <summary>
    /// Selection starts as Undefined with no stats loaded. The trees are initialized and their
    /// click events hooked, together with the two buttons, before the base Awake runs.
    /// </summary>
    protected override void Awake()
    {
        currentlySelectedPlayer = PlayerType.Undefined;
        currentPlayerInfo = null;

        rosePerks.Init();
        wolfPerks.Init();
        sevenPerks.Init();
        docPerks.Init();

        rosePerks.perkClickedEvents += PerkClicked;
        wolfPerks.perkClickedEvents += PerkClicked;
        sevenPerks.perkClickedEvents += PerkClicked;
        docPerks.perkClickedEvents += PerkClicked;

        purchaseButton.clickEvents += UpgradeClicked;
        resetButton.clickEvents += ResetClicked;

        base.Awake();
    }

    /// <summary>
    /// Tutorial variant of Activate. It hides the reset button and always opens on Rose's tree
    /// instead of the switcher's current character; TutorialComplete brings the reset button back.
    /// </summary>
    public void ActivateForTutorial()
    {
        base.Activate();

        resetButton.gameObject.SetActive(false);

        RefereshTokensDisplayed();

        // Subscribed here and removed in Deactivate. Activating twice without a Deactivate in
        // between adds the handler twice, so each pick would run UpdateCharacterDetails twice.
        UITransitionCharacterSwitcher.instance.onCharacterPicked += CharacterSwitched;
        UITransitionCharacterSwitcher.instance.SetBackButtonAction(Deactivate);

        UpdateCharacterDetails(PlayerType.Rose);

        TakeGamepadFocus();
    }

    internal override void Activate()
    {
        base.Activate();
        RefereshTokensDisplayed();
		// Same subscription as in the tutorial path, so that character picks made in the switcher
		// reach this screen while it is open.
		UITransitionCharacterSwitcher.instance.onCharacterPicked += CharacterSwitched;
		UpdateCharacterDetails(UITransitionCharacterSwitcher.instance.currentPlayerType);

        // The switcher's back button closes this screen through Deactivate.
        UITransitionCharacterSwitcher.instance.SetBackButtonAction(Deactivate);

        TakeGamepadFocus();
    }

    /// <summary>
    /// Ends the tutorial flow by opening the character switcher on Rose with the solar background,
    /// then showing the reset button again and playing its transition.
    /// </summary>
    public void TutorialComplete()
    {
        UITransitionCharacterSwitcher.instance.backButtonTransition.skipActivate = false;
        UITransitionCharacterSwitcher.instance.Activate(PlayerType.Rose, UITransitionCharacterSwitcher.CharacterBackground.Solar);

        resetButton.gameObject.SetActive(true);
        resetButton.GetComponent<UITransitionElement>().Activate();
    }

    /// <summary>
    /// Closes the character switcher together with this screen, stops listening for character picks
    /// and releases the gamepad handlers.
    /// </summary>
    public override void Deactivate()
    {
        base.Deactivate();
		UITransitionCharacterSwitcher.instance.Deactivate();
		UITransitionCharacterSwitcher.instance.onCharacterPicked -= CharacterSwitched;

        LoseGamepadFocus();
    }

    void CharacterSwitched(PlayerType newType)
    {
        UpdateCharacterDetails(newType);
    }

    /// <summary>
    /// Resets the screen for a character. It clears focus and the highlight, reloads that
    /// character's saved stats, shows only its tree, returns the info panel to the intro and
    /// refreshes the token count. When gamepad input is on and the user knows the character, focus
    /// moves to the tree's first perk.
    /// </summary>
    public void UpdateCharacterDetails(PlayerType currentPlayerType)
    {
        rosePerks.DeFocus();
        wolfPerks.DeFocus();
        sevenPerks.DeFocus();
        docPerks.DeFocus();

        selectedPerkFX.Deactivate();
        // The highlight is parented back to this object because its current parent may be a tree
        // root that gets deactivated below.
        selectedPerkFX.transform.SetParent(transform);
        
        currentlySelectedPlayer = currentPlayerType;

        SaveControl.instance.SetupDefaultCharacterStatsIfNecessary();
        currentPlayerInfo = SaveControl.instance.LoadPlayerStats(currentPlayerType);

        // Activate the correct perk tree and give it focus

        switch(currentPlayerType)
        {
            case PlayerType.Rose:
                rosePerkRoot.SetActive(true);
                rosePerks.Focus();
                activePerkControl = rosePerks;
                break;

            case PlayerType.Wolf:
                wolfPerkRoot.SetActive(true);
                wolfPerks.Focus();
				activePerkControl = wolfPerks;
                break;

            case PlayerType.Seven:
                sevenPerkRoot.SetActive(true);
                sevenPerks.Focus();
                activePerkControl = sevenPerks;
                break;

            case PlayerType.Doc:
                docPerkRoot.SetActive(true);
                docPerks.Focus();
				activePerkControl = docPerks;
                break;
        }

        // The switch activates the chosen root, and these lines turn off the other three. An
        // Undefined type matches no case: it leaves activePerkControl unchanged and hides all four
        // roots.
        rosePerkRoot.SetActive(currentPlayerType == PlayerType.Rose);
        wolfPerkRoot.SetActive(currentPlayerType == PlayerType.Wolf);
        sevenPerkRoot.SetActive(currentPlayerType == PlayerType.Seven);
        docPerkRoot.SetActive(currentPlayerType == PlayerType.Doc);

        infoElementIntro.Activate();
        infoElementPurchase.Deactivate();

        RefereshTokensDisplayed();

        // The first entry of GetPerks is used as the starting perk. GamepadPerkTakeFocus also
        // calls that perk's Clicked.
        if((GamepadInputManagerMap.instance.gamepadInputEnabled) && SaveControl.instance.GetIsPlayerKnownToUser(currentlySelectedPlayer))
        {
            var startingPerk = activePerkControl.GetPerks()[0];

            if(startingPerk)
            {
                GamepadPerkTakeFocus(startingPerk);
            }
        }
    }

    // Show a particular perk's info
    public void PerkClicked(Perk perk)
    {
        // Swaps the intro for the purchase panel, puts the highlight on the perk and fills the
        // texts from the loaded stats. It then sets the button, resets the failed-click count and
        // logs mapTalentView. Status is checked as locked first and purchased second, so a perk
        // with both flags reports locked.
        infoElementIntro.Deactivate();
        infoElementPurchase.Activate();

        selectedPerkFX.transform.SetParent(perk.perkControl.transform);
        selectedPerkFX.transform.position = perk.transform.position;
        selectedPerkFX.Activate();
        
        string name = "";
        string desc = "";
        string detail = "";
        Perk.GetPerkDescription(perk, currentPlayerInfo, out name, out desc, out detail);
        perkNameText.text = name;
        perkDescriptionText.text = desc;
        perkDetailsText.text = detail;
    
        EvaluatePurchaseButton(perk);

        clicksOnPurchaseCounter = clicksOnPurchaseBeforeInfo; // don't need the tip until they've clicked a few times
        MasterAudio.PlaySoundAndForget("Button Press Neutral");

        Dictionary<string, object> e = new Dictionary<string, object>();
        e["player"] = currentPlayerInfo.playerType.ToString();
        e["perk"] = perk.perkType.ToString();
        if (perk.locked)
        {
            e["status"] = "locked";
        }
        else
        {
            if (perk.purchased)
            {
                e["status"] = "purchased";
            }
            else // not locked, not purchased, available
            {
                e["status"] = "available";
            }
        }
        Analytics.CustomEvent("mapTalentView", e);

    }

    /// <summary>
    /// Sets the cost text, label and interactable state. A locked perk shows its cost with the
    /// Locked label, a purchased one shows "-" with Purchased, and any other shows its cost with
    /// Upgrade or NeedTokens. Only the Upgrade case enables the button. Example: cost 5 with 3
    /// tokens gives NeedTokens and a disabled button.
    /// </summary>
    public void EvaluatePurchaseButton(Perk selectedPerk)
    {
        if(selectedPerk.locked || selectedPerk.purchased)
        {
            purchaseButton.interactable = false;

            if(selectedPerk.locked)
            {
                purchaseCostText.text = selectedPerk.GetPurchaseCost(currentPlayerInfo).ToString();
                purchaseButtonText.text = I2.Loc.ScriptLocalization.Perk.Locked;
            }
            else
            {
                purchaseCostText.text = "-";
                purchaseButtonText.text = I2.Loc.ScriptLocalization.Perk.Purchased;
            }
        }
        else
        {
            purchaseCostText.text = selectedPerk.GetPurchaseCost(currentPlayerInfo).ToString();
            if (CanAffordPerk(selectedPerk))
            {
                purchaseButtonText.text = I2.Loc.ScriptLocalization.Perk.Upgrade;
                purchaseButton.interactable = true;
            }
            else
            {
                purchaseButtonText.text = I2.Loc.ScriptLocalization.Perk.NeedTokens;
                purchaseButton.interactable = false;
            }
        }
    }

    /// <summary>
    /// Buys the active tree's current perk only if it is unlocked, unpurchased and affordable; a
    /// locked or purchased perk does nothing. The steps run in this order: mark purchased, refresh
    /// the button, reload stats, deduct tokens, refresh the display and description, play the
    /// effect, notify listeners, log mapTalentPurchase, inform achievements.
    /// </summary>
    public void UpgradeClicked()
    {
        if (activePerkControl && activePerkControl.currentActivePerk)
        {
            if (!activePerkControl.currentActivePerk.locked && !activePerkControl.currentActivePerk.purchased)
            {
                if(CanAffordPerk(activePerkControl.currentActivePerk))
                {
                    // Captured before SetCurrentPerkPurchased, so the deduction and the analytics
                    // use the price that was checked for affordability.
                    int tPurchaseCost = activePerkControl.currentActivePerk.GetPurchaseCost(currentPlayerInfo);
                    activePerkControl.SetCurrentPerkPurchased(); // unlocks adjoining perks and marks as purchased

                    EvaluatePurchaseButton(activePerkControl.currentActivePerk);

                    SaveControl.instance.SetupDefaultCharacterStatsIfNecessary();
                    // Reloaded so that the description rebuilt below is built from the stats saved
                    // after the purchase.
                    currentPlayerInfo = SaveControl.instance.LoadPlayerStats(currentlySelectedPlayer);


                    // Remove the tokens used on the perk
                    SaveControl.instance.AddTokensForPlayer(UITransitionCharacterSwitcher.instance.currentPlayerType, -1 * tPurchaseCost, true);

                    // Tokens were taken from the switcher's current character, the same character
                    // whose count CanAffordPerk checked.
                    RefereshTokensDisplayed();

                    string name = "";
                    string desc = "";
                    string detail = "";
                    Perk.GetPerkDescription(activePerkControl.currentActivePerk, currentPlayerInfo, out name, out desc, out detail);
                    perkNameText.text = name;
                    perkDescriptionText.text = desc;
                    perkDetailsText.text = detail;
                    
                    purchasedPerkFX.transform.position = activePerkControl.currentActivePerk.transform.position;
                    purchasedPerkFX.Activate();

                    if(perkPurchasedEvents != null)
                    {
                        perkPurchasedEvents();
                    }

                    Dictionary<string, object> e = new Dictionary<string, object>();
                    e["player"] = currentPlayerInfo.playerType.ToString();
                    e["perk"] = activePerkControl.currentActivePerk.perkType.ToString();
                    e["cost"] = tPurchaseCost.ToString();
                    Analytics.CustomEvent("mapTalentPurchase", e);

                    RCAchievements.instance.TalentPurchased(activePerkControl.currentActivePerk);
                }
                else
                {
                    notEnoughTalentsFX.Activate();
                    // Example: after PerkClicked sets this to 3, failures take it to 2, 1 and 0.
                    // The third failure shows the not-enough-tokens message and starts a new cycle
                    // of three.
                    clicksOnPurchaseCounter--;

                    if(clicksOnPurchaseCounter <= 0)
                    {
                        clicksOnPurchaseCounter = 3;
                        UIMapMessages.instance.ShowMessage(I2.Loc.ScriptLocalization.Perk.NotEnoughTokens, I2.Loc.ScriptLocalization.Perk.NotEnoughTokensMessage);
                    }
                }
            }
        }
        else
        {
            Debug.Log("No current active perk.");
        }
    }

    public void RefereshTokensDisplayed()
    {
        // Reads the count for the character switcher's current character.
        tokensText.text = SaveControl.instance.GetTokenCount(UITransitionCharacterSwitcher.instance.currentPlayerType).ToString();
    }

    bool CanAffordPerk(Perk perk)
    {
        // Equality counts as affordable, so 5 tokens buy a perk that costs 5. The cost is computed
        // from the loaded stats.
        return (SaveControl.instance.GetTokenCount(UITransitionCharacterSwitcher.instance.currentPlayerType) >= perk.GetPurchaseCost(currentPlayerInfo));
    }

    void ResetClicked()
    {
        // Releases gamepad input on this screen and on the switcher before opening the reset
        // dialog, and passes ResetCompleted as its callback.
        LoseGamepadFocus();
        UITransitionCharacterSwitcher.instance.LoseGamepadFocus();
        UIResetPerks.instance.Activate(ResetCompleted);
    }

    void ResetCompleted()
    {
    }

    /// <summary>
    /// Iterates through all available and enabled talent trees and determines if the player has enough tokens to afford any available perk (0 COST PERKS DO NOT COUNT!)
    /// </summary>
    /// <returns></returns>
    public bool PlayerCanAffordToBuyAPerk()
    {
        // Checks the characters known to the user in the order Rose, Wolf, Doc, Seven and returns
        // true at the first whose tokens reach its cheapest available perk. Example: Rose with 2
        // tokens against a cheapest cost of 3 fails, then Wolf with 4 tokens against 4 returns
        // true.
        if(SaveControl.instance.GetIsPlayerKnownToUser(PlayerType.Rose))
        {
            int tokenCount = SaveControl.instance.GetTokenCount(PlayerType.Rose);
            int cheapest = rosePerks.GetCostOfCheapestAvailablePerk();        
            if (tokenCount >= cheapest) return true;
        }

        if(SaveControl.instance.GetIsPlayerKnownToUser(PlayerType.Wolf))
        {
            int tokenCount = SaveControl.instance.GetTokenCount(PlayerType.Wolf);
            int cheapest = wolfPerks.GetCostOfCheapestAvailablePerk();
            if (tokenCount >= cheapest) return true;
        }

        if (SaveControl.instance.GetIsPlayerKnownToUser(PlayerType.Doc))
        {
            int tokenCount = SaveControl.instance.GetTokenCount(PlayerType.Doc);
            int cheapest = docPerks.GetCostOfCheapestAvailablePerk();
            if (tokenCount >= cheapest) return true;
        }

        if (SaveControl.instance.GetIsPlayerKnownToUser(PlayerType.Seven))
        {
            int tokenCount = SaveControl.instance.GetTokenCount(PlayerType.Seven);
            int cheapest = sevenPerks.GetCostOfCheapestAvailablePerk();
            if (tokenCount >= cheapest) return true;
        }

        return false;
    }

    #region Gamepad

    public override void TakeGamepadFocus()
    {
        // Each handler is removed before it is added, so repeated calls leave one subscription per
        // event. Removing a handler that is not subscribed does nothing.
        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.leftEvent -= KeyLeft;
        GamepadInputManagerMap.instance.rightEvent -= KeyRight;
        GamepadInputManagerMap.instance.yEvent -= KeyY;
        GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
        GamepadInputManagerMap.instance.submitEvent += KeySubmit;
        GamepadInputManagerMap.instance.upEvent += KeyUp;
        GamepadInputManagerMap.instance.downEvent += KeyDown;
        GamepadInputManagerMap.instance.leftEvent += KeyLeft;
        GamepadInputManagerMap.instance.rightEvent += KeyRight;
        GamepadInputManagerMap.instance.yEvent += KeyY;

        // The perk indicator is shown only while gamepad input is enabled.
        if (GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            if (currentPerkIndicator)
            {
                currentPerkIndicator.SetActive(true);
            }
        }
        else
        {
            if (currentPerkIndicator)
            {
                currentPerkIndicator.SetActive(false);
            }
        }
    }

    public override void LoseGamepadFocus()
    {
        // Unsubscribes every gamepad handler. The indicator is hidden only when gamepad input is
        // enabled and is otherwise left as it is.
        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.leftEvent -= KeyLeft;
        GamepadInputManagerMap.instance.rightEvent -= KeyRight;
        GamepadInputManagerMap.instance.yEvent -= KeyY;

        if (GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            if (currentPerkIndicator)
            {
                currentPerkIndicator.SetActive(false);
            }
        }
    }

    public void KeySubmit()
    {
        // Submit, the arrows and Y do nothing while the switcher's character is unknown to the
        // user, so that tree can't be navigated or bought from. Cancel still closes the screen.
        if (!UITransitionCharacterSwitcher.instance.characterIsKnown) return;

        UpgradeClicked();
    }

    public void KeyCancel()
    {
        Deactivate();
    }

    public void KeyLeft()
    {
        if (!UITransitionCharacterSwitcher.instance.characterIsKnown) return;

        // Moves to the perk linked on that side by the focused perk's navigation helper. Nothing
        // happens before any perk has taken focus or when there is no link.
        if (currentPerkNavHelper && currentPerkNavHelper.left)
        {
            GamepadPerkTakeFocus(currentPerkNavHelper.left.GetComponent<Perk>());
        }
    }

    public void KeyRight()
    {
        if (!UITransitionCharacterSwitcher.instance.characterIsKnown) return;

        if (currentPerkNavHelper && currentPerkNavHelper.right)
        {
            GamepadPerkTakeFocus(currentPerkNavHelper.right.GetComponent<Perk>());
        }
    }

    public void KeyUp()
    {
        if (!UITransitionCharacterSwitcher.instance.characterIsKnown) return;

        if (currentPerkNavHelper && currentPerkNavHelper.up)
        {
            GamepadPerkTakeFocus(currentPerkNavHelper.up.GetComponent<Perk>());
        }
    }

    public void KeyDown()
    {
        if (!UITransitionCharacterSwitcher.instance.characterIsKnown) return;

        if (currentPerkNavHelper && currentPerkNavHelper.down)
        {
            GamepadPerkTakeFocus(currentPerkNavHelper.down.GetComponent<Perk>());
        }
    }

    public void KeyY()
    {
        if (!UITransitionCharacterSwitcher.instance.characterIsKnown) return;

        ResetClicked();
    }

    public void GamepadPerkTakeFocus(Perk perk)
    {
        // Records the perk's navigation helper for the arrow handlers, moves the indicator onto it
        // and calls its Clicked. If the perk lies outside visibilityCheckRect and no scroll is
        // running, a scroll is started. A perk without a helper is not focused; the method only
        // logs.
        var navHelper = perk.GetComponent<ButtonNavigationHelper>();

        if(navHelper != null)
        {
            currentPerkNavHelper = navHelper;

            if(currentPerkIndicator)
            {
                currentPerkIndicator.transform.position = perk.transform.position;
            }

            perk.Clicked();

            var visibleScrollRect = GetScrollRectForCharacter(UITransitionCharacterSwitcher.instance.currentPlayerType);
            if ((visibilityCheckRect != null) && (visibleScrollRect != null))
            {
                if (!Utilities.IsObjectInRect(perk.gameObject, visibilityCheckRect) && !currentlyScrolling)
                {
                    StartCoroutine(ScrollTillVisibleRoutine(perk.gameObject, visibilityCheckRect, visibleScrollRect));
                }
            }
        }
        else
        {
            Debug.Log("No NavHelper found for perk. Do you need to add some to this perk tree?");
        }
    }

    /// <summary>
    /// Stays true while ScrollTillVisibleRoutine runs, so a focus change during a scroll does not
    /// start a second scroll.
    /// </summary>
    bool currentlyScrolling = false;
    /// <summary>
    /// Normalized scroll distance per second; each frame multiplies it by Time.deltaTime. At 1.0,
    /// the full scroll range takes about one second.
    /// </summary>
    public float gamepadScrollSpeed = 1.0f;
    /// <summary>
    /// Viewport area a focused perk must fall inside. Its position also decides the scroll
    /// direction.
    /// </summary>
    public RectTransform visibilityCheckRect;

    /// <summary>
    /// Picks the direction once: -1, toward the bottom of the ScrollRect, when the object sits
    /// below the mask's position, otherwise +1. Each frame it shifts verticalNormalizedPosition,
    /// clamped to 0..1. Example: speed 1 at 60 fps moves about 0.0167 per frame.
    /// </summary>
    IEnumerator ScrollTillVisibleRoutine(GameObject obj, RectTransform rectMask, ScrollRect scrollRect)
    {
        currentlyScrolling = true;
        float scrollSpeed = gamepadScrollSpeed;

        float scrollDirection = 1.0f;

        if (obj.transform.position.y < rectMask.transform.position.y)
        {
            scrollDirection = -1.0f;
        }

        int iterationCount = 0;
        
        // The 100-frame cap ends the loop when clamping at 0 or 1 still leaves the object outside
        // the rect.
        while ((!Utilities.IsObjectInRect(obj.gameObject, rectMask)) && (iterationCount < 100))
        {
            iterationCount++;

            scrollRect.verticalNormalizedPosition = Mathf.Clamp01(scrollRect.verticalNormalizedPosition + (scrollDirection * scrollSpeed * Time.deltaTime));
            yield return new WaitForEndOfFrame();            
        }

        currentlyScrolling = false;
    }
    #endregion

    [ContextMenu("Buy Perk Chain")]
    /// <summary>
    /// Buy the chain of perks required to buy the current active perk
    /// </summary>
    public void BuyPerkChain()
    {
        // Each perk is selected through the tree's PerkClicked before UpgradeClicked runs, so the
        // usual lock, purchase and token checks apply at every step. A failed step does not stop
        // the loop, and the later perks are still attempted.
        if(activePerkControl.currentActivePerk != null)
        {
            var perkPath = activePerkControl.BuildPerkPathToTopFromPerk(activePerkControl.currentActivePerk);

            foreach(var path in perkPath)
            {
                path.Reverse(); // lists were compiled bottom to top, but we want to go top to bottom

                foreach(var perk in path)
                {
                    activePerkControl.PerkClicked(perk);
                    UpgradeClicked();
                }
            }
        }
    }

    /// <summary>
    /// Maps a character to its tree's scroll view. Any other type gives null, and
    /// GamepadPerkTakeFocus then skips scrolling.
    /// </summary>
    ScrollRect GetScrollRectForCharacter(PlayerType player)
    {
        switch(player)
        {
            case PlayerType.Rose:
                return scrollRectRose;
            case PlayerType.Wolf:
                return scrollRectWolf;
            case PlayerType.Doc:
                return scrollRectDoc;
            case PlayerType.Seven:
                return scrollRectSeven;
            default:
                return null;
        }
    }

    #region Gamepad navigation
    /// <summary>
    /// Marker moved onto the gamepad-focused perk. TakeGamepadFocus shows or hides it according to
    /// gamepadInputEnabled.
    /// </summary>
    public GameObject                       currentPerkIndicator;

    /// <summary>
    /// Navigation links of the focused perk. It is null until GamepadPerkTakeFocus first succeeds.
    /// </summary>
    ButtonNavigationHelper currentPerkNavHelper;

    public ScrollRect scrollRectRose;
    public ScrollRect scrollRectWolf;
    public ScrollRect scrollRectDoc;
    public ScrollRect scrollRectSeven;
    #endregion
}
