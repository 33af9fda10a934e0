/*
 * Runs the map screen's navigation menu, a UITransition panel whose buttons open the info,
 * justice, armoury, talent, refinery, conversation and replay screens, and which also drives
 * gamepad navigation, reminder pop-ups, the money counter and the ambience volume. Each shop
 * button closes this menu, opens its target panel, then starts a coroutine that polls each frame
 * until every overlay panel is closed and then calls Activate again. Activate refreshes the
 * notification badges and starts the reminder, money and replay coroutines. Shared state is a
 * click cooldown, an interaction lock, and a showingInfo flag that cuts reminder timers short.
 * Gamepad handlers are attached in TakeGamepadFocus and detached in LoseGamepadFocus, which
 * Deactivate also calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.SceneManagement;

public class UITransitionMapNavigation : UITransition
{
	/// <summary>
	/// Cached instance, set in OnEnable, cleared in OnDisable and found lazily by the instance
	/// getter.
	/// </summary>
	private static UITransitionMapNavigation pInstance;

	public static UITransitionMapNavigation instance
	{
		get
		{
			// Unity's overloaded bool test, so a destroyed component also counts as missing and
			// triggers a new scene search.
			if(pInstance)
			{
				return pInstance;
			}

			// Can still yield null when no enabled instance exists in the scene, so callers
			// receive null.
			pInstance = FindObjectOfType<UITransitionMapNavigation>();
			return pInstance;
		}
	}

	public UIButtonSimple backButton = null;
	public UIButtonOutlineColor infoButton = null;
	/// <summary>
	/// Each FX field is fetched from the matching button in Awake and is null if that button has no
	/// ShopIconFX component.
	/// </summary>
	private ShopIconFX infoButtonFX = null;
    public UIButtonOutlineColor justiceButton = null;
    private ShopIconFX justiceButtonFX = null;
    public UIButtonOutlineColor armouryButton = null;
    private ShopIconFX armouryButtonFX = null;
	public UIButtonOutlineColor talentButton = null;
	private ShopIconFX talentButtonFX = null;
    public UIButtonOutlineColor refineryButton = null;
    private ShopIconFX refineryButtonFX = null;
    public UIButtonOutlineColor conversationButton = null;
	private ShopIconFX conversationButtonFX = null;
    public UIButtonOutlineColor replayButton = null;
    private ShopIconFX replayButtonFX = null;
    public UIButtonSimple mapInfoButton = null;

	public TriggerStandard hasNewConversation = null;
	public TriggerStandard hasUnreadConversations = null;
	public TriggerStandard hasNewPowers = null;
	public TriggerStandard hasTalentsToBuy = null;

	[Space(10)]
	public int showReminderAfterMinutes = 30;
	public int showReminderMoney = 1000;
	public int showReminderStars = 6;
	public UITransitionElement shopLocationButtons = null;

	public UnityEngine.UI.Text locationText = null;

	public UnityEngine.UI.Text moneyText = null;
	public TriggerStandard moneyChangedFX = null;
	/// <summary>
	/// Text colour captured in Awake so the money count-up can tint the text and then restore it.
	/// </summary>
	Color moneyChangedTextColorDefault;
	public Color moneyChangedTextColor;

	public UITransitionElement powerReminder = null;
	public UITransitionElement weaponReminder = null;
	public UITransitionElement talentsReminder = null;
    public UITransitionElement replayReminder = null;
    public UITransitionElement gemsReminder = null;

	public UITransitionElement areaNameGroup;

	public GameObject currentButtonIndicator;

	/// <summary>
	/// Set only through ButtonsLockedInteraction; when true every shop click handler returns
	/// without doing anything.
	/// </summary>
	bool buttonInteractionLocked = false;

	//SHOW OR HIDE UI STUFF
	[SerializeField]
	UITransitionElement[] closeDownDuringInfo;
	/// <summary>
	/// While true, DismissNotificationRoutine stops counting down and dismisses at once.
	/// </summary>
	bool showingInfo = false;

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
		// Handlers are added with += in Awake and never removed, so each button fires them for the
		// life of this component.
		backButton.clickEvents += BackClicked;
		infoButton.clickEvents += InfoButtonClicked;
        justiceButton.clickEvents += JusticeButtonClicked;
        armouryButton.clickEvents += ArmouryClicked;
		talentButton.clickEvents += TalentTerminalClicked;
        refineryButton.clickEvents += RefineryButtonClicked;
        conversationButton.clickEvents += ConversationButtonClicked;
        replayButton.clickEvents += ReplayButtonClicked;

        infoButtonFX = infoButton.GetComponent<ShopIconFX>();
        justiceButtonFX = justiceButton.GetComponent<ShopIconFX>();
        armouryButtonFX = armouryButton.GetComponent<ShopIconFX>();
		talentButtonFX = talentButton.GetComponent<ShopIconFX>();
        refineryButtonFX = refineryButton.GetComponent<ShopIconFX>();
        conversationButtonFX = conversationButton.GetComponent<ShopIconFX>();
        replayButtonFX = replayButton.GetComponent<ShopIconFX>();

        // Read here, before any count-up can change the colour, so the default really is the
        // scene's colour.
        moneyChangedTextColorDefault = moneyText.color;
	}

    /// <summary>
    /// Debounce window in seconds shared by every shop button.
    /// </summary>
    float clickInterval = 0.25f;
    float clickTimer = 0f;
    /// <summary>
    /// Returns the debounce length, stretched on slow frames so it spans about three frames. At 60
    /// fps deltaTime is about 0.016, which is under 0.25, so 0.25 is returned; with a 0.5 s frame
    /// it returns 1.5.
    /// </summary>
    float GetClickInterval()
    {
        if(Time.deltaTime <= clickInterval)
        {
            return clickInterval;
        }
        return Time.deltaTime * 3f;
    }

    void Start()
    {
        // Buttons for features the save has not unlocked are hidden; the reveal coroutine can turn
        // one on later.
        conversationButton.gameObject.SetActive(SaveControl.instance.GetMapConversationsUnlocked());

        justiceButton.gameObject.SetActive(SaveControl.instance.GetJusticeStationUnlocked());
        talentButton.gameObject.SetActive(SaveControl.instance.GetTalentTerminalUnlocked());
        replayButton.gameObject.SetActive(SaveControl.instance.GetReplayUnlocked());
        armouryButton.gameObject.SetActive(SaveControl.instance.GetArmouryUnlocked());
        refineryButton.gameObject.SetActive(SaveControl.instance.GetRefineryUnlocked());

        locationText.text = MapMasterControl.instance.chapterSequence.GetLocalizedName();
    }

    private void Update()
    {
        if(clickTimer > 0f)
        {
            // Counts the cooldown down and clamps it to 0..1, so a stretched interval over 1
            // second is cut to at most 1 after the first tick and never goes negative.
            clickTimer = Mathf.Clamp01(clickTimer -= Time.deltaTime);
        }
    }

	void LateUpdate()
	{
		//if we haven't initialized the ability to ues ambience volume then let's do that now
		if(!hasInitAmbienceVolume)
		{
			hasInitAmbienceVolume = true;
			originalAmbienceBusVolume = MasterAudio.GrabBusByName("Ambience").volume;
		}
	}

	//SHOW OR HIDE UI STUFF
	public void SetupForInfo()
	{
		showingInfo = true;
		// Hides the listed elements while an info screen is up; ResetFromInfo brings back the same
		// list.
		for(int i = 0; i < closeDownDuringInfo.Length; ++i)
		{
			closeDownDuringInfo[i].Deactivate();
		}
	}

	//SHOW OR HIDE UI STUFF
	public void ResetFromInfo()
	{
		showingInfo = false;
		for(int i = 0; i < closeDownDuringInfo.Length; ++i)
		{
			closeDownDuringInfo[i].Activate();
		}
	}

    internal override void Activate()
    {
        base.Activate();

        // For the AR and retail demo chapters the shop buttons and area name are hidden and the
        // method returns early, so no badges, reminders, money refresh or gamepad focus are set
        // up.
        if (MapMasterControl.instance)
        {
            if(MapMasterControl.instance.CurrentChapter == Chapter.AR || MapMasterControl.instance.CurrentChapter == Chapter.iOSRetailDemo)
            {
                shopLocationButtons.gameObject.SetActive(false);

                if(areaNameGroup != null)
                {
                    areaNameGroup.gameObject.SetActive(false);
                }

                return;
            }
        }

		// Refreshes the unread conversation badge on every activation, both on and off.
		if(UIPartyConversation.instance.AnyPlayerHasNewConversations())
		{
			hasUnreadConversations.Activate();
		}
		else
		{
			hasUnreadConversations.Deactivate();
		}

		// The talent badge is only updated when the terminal is unlocked; otherwise it keeps
		// whatever state it had.
		if(SaveControl.instance.GetTalentTerminalUnlocked())
		{
			if(UITransitionPerks.instance.PlayerCanAffordToBuyAPerk())
			{
				hasTalentsToBuy.Activate();
			}
			else
			{
				hasTalentsToBuy.Deactivate();
			}
		}

		// The "new" flags are read and cleared in the same save call, so these badges light once
		// per flag and are never switched off here.
		if(SaveControl.instance.GetMapConversationsUnlocked() && SaveControl.instance.GetNewConvoIconInMapMenuAndReset())
		{
			hasNewConversation.Activate();
		}

		if(SaveControl.instance.GetNewPowersIconInMapMenuAndReset())
		{
			hasNewPowers.Activate();
		}

		// Each activation starts fresh reminder, count-up and replay coroutines, so returning from
		// a shop re-runs all three.
		StartCoroutine(CheckForReminderNotifications());

		RefreshMoneyCounter();

		StartCoroutine(RemindReplayIfChapterFinished());

		ResetAmbienceVolume();

        // Focus is not taken while the map icon picker owns the gamepad; KeyLeft hands focus over
        // to it.
        if (!UITransitionMapIconPickerGamepad.instance.isActivated)
        {
            TakeGamepadFocus();
        }
    }

	float originalAmbienceBusVolume = 0f;
	bool hasInitAmbienceVolume = false;

	/// <summary>
	/// Fades the ambience bus back over 1 second to the volume captured in LateUpdate; Deactivate
	/// fades it down to 0.1.
	/// </summary>
	public void ResetAmbienceVolume()
	{
		//fade ambience back in
		if(hasInitAmbienceVolume)
		{
			MasterAudio.FadeBusToVolume("Ambience", originalAmbienceBusVolume, 1f);
		}
	}

    UIButtonSimple currentButtonForGamepad = null;

    /// <summary>
    /// Makes a button the gamepad selection, fires its hover events as if pointed at, and slides
    /// the indicator onto it.
    /// </summary>
    public void ButtonTakeFocusGamepad(UIButtonSimple newButton)
    {
        currentButtonForGamepad = newButton;

        if(currentButtonForGamepad.enterEvents != null)
        {
            currentButtonForGamepad.enterEvents();
        }

        if(newButton != null)
        {
            if(currentButtonIndicator != null)
            {
                StartCoroutine(MoveIndicatorTo(newButton.transform.position));          
            }
        }
    }

    /// <summary>
    /// Eases the indicator from its current spot to newPos over 0.1 s with an in-out circular
    /// curve, one step per end of frame. With instant set the timer starts at the full duration, so
    /// t is 1 on the first pass and it jumps straight there.
    /// </summary>
    IEnumerator MoveIndicatorTo(Vector3 newPos, bool instant = false)
    {
        float timer = 0f;
        float t = 0f;
        float duration = 0.1f;

        if(instant)
        {
            timer = duration;
        }

        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        Vector3 originalPos = currentButtonIndicator.transform.position;

        while(t < 1f)
        {
            timer += Time.deltaTime;
            t = Mathf.Clamp01(timer / duration);
            float eT = EaseHelper.GetTweenValue(0f, 1f, t, EaseHelper.EaseType.easeInOutCirc);
            Vector3 pos = Vector3.Lerp(originalPos, newPos, eT);
            currentButtonIndicator.transform.position = pos;
            yield return wait;
        }

        yield return null;
    }

    public override void TakeGamepadFocus()
    {
        // Removing the handlers first keeps each from being attached twice, which would make one
        // key press run it twice; removing a handler that is not attached does nothing.
        LoseGamepadFocus();

        GamepadInputManagerMap.instance.upEvent += KeyUp;
        GamepadInputManagerMap.instance.downEvent += KeyDown;
        GamepadInputManagerMap.instance.submitEvent += KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
        GamepadInputManagerMap.instance.leftEvent += KeyLeft;
        GamepadInputManagerMap.instance.yEvent += KeyY;

        // With gamepad input off, the handlers are still attached but the indicator stays hidden.
        if (GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            currentButtonIndicator.gameObject.SetActive(true);

            //set to first button
            currentButtonForGamepad = infoButton;
            StartCoroutine(MoveIndicatorTo(currentButtonForGamepad.transform.position, true));
        }
        else
        {
            currentButtonIndicator.gameObject.SetActive(false);
        }
    }

    public override void LoseGamepadFocus()
    {
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
        GamepadInputManagerMap.instance.leftEvent -= KeyLeft;
        GamepadInputManagerMap.instance.yEvent -= KeyY;

        currentButtonIndicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves focus to the button the ButtonNavigationHelper marks as above; with no helper, no
    /// neighbour, or a neighbour without UIButtonSimple, focus stays put. KeyDown does the same for
    /// the button below.
    /// </summary>
    public void KeyUp()
    {
        if(currentButtonForGamepad)
        {
            ButtonNavigationHelper navHelper = currentButtonForGamepad.GetComponent<ButtonNavigationHelper>();

            if(navHelper)
            {
                GameObject next = navHelper.GetButton(Position.TOP_CENTRE);
                if(next)
                {
                    UIButtonSimple simpleButton = next.GetComponent<UIButtonSimple>();
                    if(simpleButton)
                    {
                        ButtonTakeFocusGamepad(simpleButton);
                    }
                }
            }
        }
    }

    public void KeyDown()
    {
        if (currentButtonForGamepad)
        {
            ButtonNavigationHelper navHelper = currentButtonForGamepad.GetComponent<ButtonNavigationHelper>();

            if (navHelper)
            {
                GameObject next = navHelper.GetButton(Position.BOTTOM_CENTRE);
                if (next)
                {
                    UIButtonSimple simpleButton = next.GetComponent<UIButtonSimple>();
                    if (simpleButton)
                    {
                        ButtonTakeFocusGamepad(simpleButton);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Left hands control to the map icon picker, which is the reason Activate skips taking focus
    /// while that picker is active.
    /// </summary>
    public void KeyLeft()
    {
        LoseGamepadFocus();

        UITransitionMapIconPickerGamepad.instance.Activate();
    }

    /// <summary>
    /// Runs the focused button's click delegate, so gamepad presses pass through the same cooldown
    /// and lock checks as mouse clicks.
    /// </summary>
    public void KeySubmit()
    {
        if (currentButtonForGamepad != null)
        {
            if (currentButtonForGamepad.clickEvents != null)
            {
                currentButtonForGamepad.clickEvents();
            }
        }
    }

    public void KeyCancel()
    {
        BackClicked();
    }

    /// <summary>
    /// Y releases gamepad focus before toggling the map info overlay.
    /// </summary>
    public void KeyY()
    {
        LoseGamepadFocus();

        ClickedMapInfoButton();
    }

    public override void Deactivate()
    {
        LoseGamepadFocus();

        base.Deactivate();

		// Dims rather than mutes the ambience while another panel covers the map.
		if(hasInitAmbienceVolume)
		{
			MasterAudio.FadeBusToVolume("Ambience", 0.1f, 1f);
		}
    }

	void BackClicked()
	{
		// Ignored while the menu is inactive, which also covers KeyCancel. Demo builds go to their
		// own start scene, and the level-load transition is used when one exists, with a direct
		// scene load as the fallback.
		if(isActivated)
		{
			string sceneName = "Start";
			if(SessionSettings.instance.demoBuild)
			{
				sceneName = SessionSettings.instance.demoBuildStartScene;
			}

			if (UITransitionLevelLoad.instance)
			{
				UITransitionLevelLoad.instance.Activate(sceneName);	
			}
			else
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
			}
		}
	}

    /// <summary>
    /// The shop handlers share one pattern: bail out if locked or still in cooldown, start the
    /// cooldown, close this menu, open the target panels, then wait to come back.
    /// </summary>
    void InfoButtonClicked()
    {
        if(buttonInteractionLocked)
        {
            return;
        }

        if(clickTimer > 0f)
        {
            return;
        }

        clickTimer = GetClickInterval();

        // Deactivate runs before the target panels open, so gamepad handlers are detached and the
        // ambience fade starts first.
        Deactivate();

        // The character switcher and info panels are only activated if not already up, so a second
        // entry does not restart them.
        if (!UITransitionCharacterSwitcher.instance.isActivated)
        {
            UITransitionCharacterSwitcher.instance.Activate(PlayerType.Undefined, true, UITransitionCharacterSwitcher.CharacterBackground.General);
        }

        if(!UIInfoNavBar.instance.isActivated)
        {
            UIInfoNavBar.instance.Activate();
        }

        if(!UIGeneralInfo.instance.isActivated)
        {
            UIGeneralInfo.instance.Activate();
        }

        StartCoroutine(WaitAndReactivateUI());
    }

    void JusticeButtonClicked()
    {
        if (buttonInteractionLocked)
        {
            return;
        }

        if (clickTimer > 0f)
        {
            return;
        }

        clickTimer = GetClickInterval();

        Deactivate();

        // Stores the visit time that the power reminder later compares with
        // showReminderAfterMinutes.
        SaveControl.instance.SaveTimeDateVisitedPowerShop();

        UIPowerShop.instance.Activate();

        StartCoroutine(WaitAndReactivateUI());
    }

    void TalentTerminalClicked()
    {
        // Checks the cooldown before the lock, unlike the other handlers; the outcome is the same
        // since both just return.
        if(clickTimer > 0f)
        {
            return;
        }

        if (buttonInteractionLocked)
		{
			return;
		}

        clickTimer = GetClickInterval();

        Deactivate();

        // Stores the visit time that the talents reminder reads.
        SaveControl.instance.SaveTimeDateVisitedUpgrades();

        if (!UITransitionCharacterSwitcher.instance.isActivated)
        {
            UITransitionCharacterSwitcher.instance.Activate(PlayerType.Undefined, true, UITransitionCharacterSwitcher.CharacterBackground.Solar);
        }

        UITransitionPerks.instance.Activate();

        StartCoroutine(WaitAndReactivateUI());
    }

    void ArmouryClicked()
    {
        if (buttonInteractionLocked)
        {
            return;
        }

        if (clickTimer > 0f)
        {
            return;
        }

        clickTimer = GetClickInterval();

        Deactivate();

        // Stores the visit time that the weapon reminder reads.
        SaveControl.instance.SaveTimeDateVisitedArmoury();

        UIWeaponShop.instance.Activate();

        StartCoroutine(WaitAndReactivateUI());
    }

    void RefineryButtonClicked()
    {
        if (buttonInteractionLocked)
        {
            return;
        }

        if (clickTimer > 0f)
        {
            return;
        }

        clickTimer = GetClickInterval();

        Deactivate();

        UITransitionCharacterSwitcher.instance.ActivateSpecialCase(UITransitionCharacterSwitcher.SpecialCaseCharacter.ServitorRefinery, UITransitionCharacterSwitcher.CharacterBackground.Justice);

        UIGemCrafting2.instance.Activate();

        StartCoroutine(WaitAndReactivateUI());
    }

    void ConversationButtonClicked()
    {
        if (buttonInteractionLocked)
        {
            return;
        }

        if (clickTimer > 0f)
        {
            return;
        }

        clickTimer = GetClickInterval();

        Deactivate();

        UIPartyConversation.instance.Activate();

        StartCoroutine(WaitAndReactivateUI());
    }

    void ReplayButtonClicked()
    {
        if (buttonInteractionLocked)
        {
            return;
        }

        if (clickTimer > 0f)
        {
            return;
        }

        clickTimer = GetClickInterval();

        Deactivate();

        if (!UITransitionCharacterSwitcher.instance.isActivated)
        {
            UITransitionCharacterSwitcher.instance.ActivateSpecialCase(UITransitionCharacterSwitcher.SpecialCaseCharacter.Crystal, UITransitionCharacterSwitcher.CharacterBackground.Solar);
        }

        UIReplayMissions.instance.Activate();

        StartCoroutine(WaitAndReactivateUI());
    }

    /// <summary>
    /// Polls once per frame and reactivates the menu only when no shop, dialogue, mission, party,
    /// refund or map overlay panel is still open; the map overlay is only tested when one exists.
    /// </summary>
    IEnumerator WaitAndReactivateUI()
    {
        //while the talent terminal or weapons shop ui is showing, don't continue
        while (UITransitionCharacterSwitcher.instance.isActivated || UIPartyConversation.instance.isActivated || DialogueController2.instance.dialoguePlaying || UITransitionMapMissionSummary.instance.isActivated || UITransitionMapSelectParty.instance.isActivated || UITransitionGemRefund.instance.isActivated || (MapInfoOverlay.instance != null && MapInfoOverlay.instance.IsOverlayEnabled()))
        {
            yield return null;
        }

        Activate();
    }

    

    /// <summary>
    /// Prepares a shop button to be revealed: nav buttons are made non-interactive, the four FX
    /// renderers are turned on, and the given button is shown and set up for its reveal. The
    /// coroutine ends when the shop button group's transition finishes, with the buttons still
    /// non-interactive.
    /// </summary>
    public IEnumerator SetupIconForReveal(ShopType shopType)
    {
        SetNavButtonsInteractive(false);

        infoButtonFX.SetRendersEnabled(true);
        justiceButtonFX.SetRendersEnabled(true);
        armouryButtonFX.SetRendersEnabled(true);
        conversationButtonFX.SetRendersEnabled(true);

        GetButtonUI(shopType).gameObject.SetActive(true);
        GetShopButtonFX(shopType).SetupForReveal();
        shopLocationButtons.Activate();

        while (shopLocationButtons.inTransition)
        {
            yield return null;
        }
    }

    public void SetNavButtonsInteractive(bool isInteractive)
    {
        infoButton.interactable = isInteractive;
        justiceButton.interactable = isInteractive;
        talentButton.interactable = isInteractive;
        armouryButton.interactable = isInteractive;
        refineryButton.interactable = isInteractive;
        replayButton.interactable = isInteractive;
        conversationButton.interactable = isInteractive;
    }

    /// <summary>
    /// Maps a shop type to its button; a type with no case logs an error and returns null.
    /// </summary>
    public UIButtonSimple GetButtonUI(ShopType shopType)
    {
        switch (shopType)
        {
            case ShopType.Info:
                return infoButton;
            case ShopType.Armoury:
                return armouryButton;
            case ShopType.Justice:
                return justiceButton;
            case ShopType.Talents:
                return talentButton;
            case ShopType.Refinery:
                return refineryButton;
            case ShopType.Conversation:
                return conversationButton;
            case ShopType.Replay:
                return replayButton;
        }

        Debug.LogError("Unhandled shopType - new type defined?");
        return null;
    }

    /// <summary>
    /// Same mapping as GetButtonUI but for the cached FX components, which may themselves be null.
    /// </summary>
    public ShopIconFX GetShopButtonFX(ShopType shopType)
    {
        switch (shopType)
        {
            case ShopType.Info:
                return infoButtonFX;
            case ShopType.Armoury:
                return armouryButtonFX;
            case ShopType.Justice:
                return justiceButtonFX;
            case ShopType.Talents:
                return talentButtonFX;
            case ShopType.Refinery:
                return refineryButtonFX;
            case ShopType.Conversation:
                return conversationButtonFX;
            case ShopType.Replay:
                return replayButtonFX;
        }

        Debug.LogError("Unhandled shopType - new type defined?");
        return null;
    }

	IEnumerator RemindReplayIfChapterFinished()
	{
		// Waits 2 s, then shows the replay reminder if the current chapter's story is complete and
		// schedules its dismissal after 3 s.
		yield return new WaitForSeconds(2f);

		if(SaveControl.instance.GetChapterCompletedStory(MapMasterControl.instance.CurrentChapter))
		{
			replayReminder.Activate();
			StartCoroutine(DismissNotificationRoutine("ReplayReminder", 3f));
		}
	}

    /// <summary>
    /// Shows shop reminders one after another with a 1 s pause after each. Runs only when the
    /// minutes since the last nag are negative or above 20; a value of 0 or 1 to 20 skips
    /// everything.
    /// </summary>
    IEnumerator CheckForReminderNotifications()
    {
        bool showedAReminder = false;

        //don't show reminders in the first X minutes
        int minsSinceLastNag = SaveControl.instance.GetMinutesSinceLastNaggedShops();

        if (minsSinceLastNag != 0 && !(minsSinceLastNag > 0 && minsSinceLastNag <= 20))
        {
            int howManyRemindersShows = 0;

            // The power, talent and weapon reminders are only considered while Chapter 1 is
            // unlocked and Chapter 2 is not; the gems reminder is checked in any chapter.
            if (SaveControl.instance.GetChapterUnlocked(Chapter.Chapter1) && !SaveControl.instance.GetChapterUnlocked(Chapter.Chapter2))
            {
                // Money is read before the 2 s wait, so the power reminder test uses the amount at
                // activation time.
                int playerMoney = SaveControl.instance.GetMoney();

                yield return new WaitForSeconds(2f);

                //CHECK POWERS REMINDER
                if (SaveControl.instance.GetJusticeStationUnlocked())
                {
                    int minutesSinceJusticeVisit = SaveControl.instance.GetMinutesSinceLastVisitedPowerShop();

                    // Needs both enough money and a long enough gap since the last visit; e.g.
                    // with the defaults, 1000 money and 30 minutes.
                    if (playerMoney >= showReminderMoney && minutesSinceJusticeVisit >= showReminderAfterMinutes)
                    {
                        powerReminder.Activate();

                        ShopIconFX fx = GetShopButtonFX(ShopType.Justice);

                        if (fx)
                        {
                            fx.RevealButton();
                        }

                        showedAReminder = true;
                        howManyRemindersShows++;
                        yield return new WaitForSeconds(1f);
                    }
                }

                //SHOULD WE SHOW TALENTS REMINDER?
                if (SaveControl.instance.GetTalentTerminalUnlocked())
                {
                    int minutesSinceUpgradeVisit = SaveControl.instance.GetMinutesSinceLastVisitedUpgrades();

                    if (UITransitionPerks.instance.PlayerCanAffordToBuyAPerk() && minutesSinceUpgradeVisit >= showReminderAfterMinutes)
                    {
                        talentsReminder.Activate();

                        ShopIconFX fx = GetShopButtonFX(ShopType.Talents);

                        if (fx)
                        {
                            fx.RevealButton();
                        }

                        showedAReminder = true;
                        howManyRemindersShows++;
                        yield return new WaitForSeconds(1f);
                    }
                }

                //CHECK WEAPONS REMINDER
                if (SaveControl.instance.GetArmouryUnlocked())
                {
                    int minutesSinceArmouryVisit = SaveControl.instance.GetMinutesSinceLastVisitedArmoury();
                    bool playerCanAfford = UIWeaponShop.instance.PlayerCanAffordAWeapon();

                    if (minutesSinceArmouryVisit >= showReminderAfterMinutes && playerCanAfford)
                    {
                        weaponReminder.Activate();

                        ShopIconFX fx = GetShopButtonFX(ShopType.Armoury);

                        if (fx)
                        {
                            fx.RevealButton();
                        }

                        showedAReminder = true;
                        howManyRemindersShows++;
                        yield return new WaitForSeconds(1f);
                    }
                }
            }

            //GEMS REMINDER?
            if (SaveControl.instance.GetRefineryUnlocked())
            {
                bool playerCanAfford = UIGemCrafting2.instance.CanAffordAGem();
                if (playerCanAfford)
                {
                    yield return new WaitForSeconds(1f);

                    gemsReminder.Activate();

                    ShopIconFX fx = GetShopButtonFX(ShopType.Refinery);

                    if (fx)
                    {
                        fx.RevealButton();
                    }

                    showedAReminder = true;
                    howManyRemindersShows++;
                    yield return new WaitForSeconds(1f);
                }
            }

            // The nag time is only saved when something was shown, which restarts the window
            // tested at the top.
            if (showedAReminder)
            {
                SaveControl.instance.SaveTimeDateNaggedshops();

                // Each reminder shown adds 5 s to the shared display time, so three reminders stay
                // up for 15 s; all four names are dismissed, including ones never shown, since the
                // dismiss routine only acts on elements that are active.
                float timeOnScreen = (float)howManyRemindersShows * 5f;
                StartCoroutine(DismissNotificationRoutine("PowersReminder", timeOnScreen));
                StartCoroutine(DismissNotificationRoutine("UpgradesReminder", timeOnScreen));
                StartCoroutine(DismissNotificationRoutine("WeaponsReminder", timeOnScreen));
                StartCoroutine(DismissNotificationRoutine("GemsReminder", timeOnScreen));
            }

            yield return null;
        }
    }

    /// <summary>
    /// Dismisses at once, since the delay defaults to 0.
    /// </summary>
    public void DismissNotification(string name)
    {
        StartCoroutine(DismissNotificationRoutine(name));
    }

    /// <summary>
    /// Counts delay down each frame and stops early on a left mouse click, when this menu is
    /// deactivated, or while info is showing. It then deactivates the reminder whose name matches,
    /// if active; unmatched names do nothing.
    /// </summary>
    public IEnumerator DismissNotificationRoutine(string name, float delay = 0f)
    {
        float timer = delay;

        while(timer > 0f && isActivated && !showingInfo)
        {
            if(Input.GetMouseButtonDown(0))
            {
                timer = 0f;
            }

            timer -= Time.deltaTime;
            yield return null;
        }

        if(name == "PowersReminder" && powerReminder.isActiveAndEnabled)
        {
            powerReminder.Deactivate();
        }

        if (name == "WeaponsReminder" && weaponReminder.isActiveAndEnabled)
        {
            weaponReminder.Deactivate();
        }

        if (name == "UpgradesReminder" &&  talentsReminder.isActiveAndEnabled)
        {
            talentsReminder.Deactivate();
        }

        if (name == "ReplayReminder" && replayReminder.isActiveAndEnabled)
        {
            replayReminder.Deactivate();
        }

        if (name == "GemsReminder" && gemsReminder.isActiveAndEnabled)
        {
            gemsReminder.Deactivate();
        }
    }

	public void ButtonsLockedInteraction(bool locked)
	{
		buttonInteractionLocked = locked;
	}

	//ON MAP OVERLAY INFO BUTTON
	public void ClickedMapInfoButton()
	{
		// Toggles on the overlay's own showing state, keeping the transition panel and overlay in
		// step.
		if(!MapInfoOverlay.instance.isShowing)
		{
			UITransitionMapInfoOverlay.instance.Activate();
			MapInfoOverlay.instance.Show();
		}
		else
		{
			UITransitionMapInfoOverlay.instance.Deactivate();
			MapInfoOverlay.instance.Hide();
		}
	}

	/// <summary>
	/// Marks that the money count-up has already run for this component, so later activations just
	/// print the total.
	/// </summary>
	bool didDisplayMoneyUpdate = false;

	/// <summary>
	/// On the first activation this animates from the amount last displayed on the map up to
	/// current money. E.g. displayed 400 and money 1000 counts 400 to 1000 over 1 s; if money did
	/// not rise, the total is printed straight away.
	/// </summary>
	void RefreshMoneyCounter()
	{
		if(!didDisplayMoneyUpdate)
		{
			didDisplayMoneyUpdate = true;

			int moneyDisplayedOnMap = SaveControl.instance.GetMoneyDisplayedInMap();
			int finalMoneyAmount = SaveControl.instance.GetMoney();

			// The new total is stored as displayed before the animation starts, so the same gain
			// is not animated again next time.
			SaveControl.instance.SetMoneyDisplayedInMap(finalMoneyAmount, true);

			if(finalMoneyAmount > moneyDisplayedOnMap)
			{
				StartCoroutine(RefreshMoneyCounterRoutine(moneyDisplayedOnMap, finalMoneyAmount, 1f));
			}
			else
			{
				moneyText.text = SaveControl.instance.GetMoney().ToString();
			}		
		}
		else
		{
			moneyText.text = SaveControl.instance.GetMoney().ToString();
		}
	}

	/// <summary>
	/// Shows the start value, waits 0.2 s, then tints the text and lerps toward the final value for
	/// duration seconds. CeilToInt rounds each step up, so the last frame shows exactly finalVal.
	/// </summary>
	IEnumerator RefreshMoneyCounterRoutine(int startingVal, int finalVal, float duration)
	{
		moneyText.text = startingVal.ToString();	
		
		yield return new WaitForSeconds(0.2f);

		float timer = 0f;
		float t = 0f;

		float fStart = (float)startingVal;
		float fEnd = (float)finalVal;

		moneyText.color = moneyChangedTextColor;

		moneyChangedFX.Activate();

		while(timer < duration)
		{
			timer += Time.deltaTime;
			t = Mathf.Clamp01(timer / duration);

			int displayVal = Mathf.CeilToInt(Mathf.Lerp(fStart, fEnd, t));
			string txt = displayVal.ToString();
			moneyText.text = txt;
			yield return null;
		}

		moneyChangedFX.Deactivate();

		moneyText.color = moneyChangedTextColorDefault;

		yield return null;
	}

	//ON PAUSE OVERLAY INFO BUTTON
	public void MapInfoOverlayButtonEnabled(bool enabled)
	{
		if(MapInfoOverlay.instance)
		{
			if(enabled)
			{
				mapInfoButton.clickEvents = ClickedMapInfoButton;		
			}

			mapInfoButton.gameObject.SetActive(enabled);
		}
		else
		{
			mapInfoButton.gameObject.SetActive(false);		
		}		
	}
}
