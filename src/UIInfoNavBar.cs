using UnityEngine;

/// <summary>
/// Tabs of the info hub (general, weapons, talents) under the character switcher. A tab click opens its screen and
/// closes the one shown; Y on a pad moves to the next tab; the switcher's back button (or Cancel) closes the whole hub.
/// </summary>
public class UIInfoNavBar : UITransition
{
	public enum Button { General, Weapons, Perks }

	static UIInfoNavBar pInstance;
	public static UIInfoNavBar instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<UIInfoNavBar>();
			}
			return pInstance;
		}
	}

	void OnDisable()
	{
		pInstance = null;
	}

	public UIButtonSimpleTintSwap generalButton;
	public UIButtonSimpleTintSwap weaponsButton;
	public UIButtonSimpleTintSwap perksButton;

	// Set while the bar is hidden during a visit (an unknown hero was picked); the weapon screen brings it back then.
	public bool disable;

	Button currentButton;
	bool tutorialLocked;

	protected override void Awake()
	{
		generalButton.clickEvents += ClickedGeneral;
		weaponsButton.clickEvents += ClickedWeapons;
		perksButton.clickEvents += ClickedPerks;
		base.Awake();
	}

	internal override void Activate()
	{
		Activate(Button.General);
	}

	// Shows the bar with a tab marked; the screen itself is opened by the caller.
	public void Activate(Button button)
	{
		disable = false;
		base.Activate();
		SwitchToButton(button, false);
		UITransitionCharacterSwitcher.instance.SetBackButtonAction(CloseInfo);
		TakeGamepadFocus();
	}

	// The crafting tutorial keeps the player on the weapons tab until ResetTutorialGemTutorial.
	public void ActivateForGemsTutorial()
	{
		tutorialLocked = true;
		Activate(Button.Weapons);
	}

	public void ResetTutorialGemTutorial()
	{
		tutorialLocked = false;
		SwitchToButton(currentButton, false);
	}

	public override void Deactivate()
	{
		disable = true;
		LoseGamepadFocus();
		base.Deactivate();
	}

	// The current tab is the one that cannot be clicked; openScreen swaps the shown screen for the tab's.
	public void SwitchToButton(Button button, bool openScreen)
	{
		if (openScreen && button != currentButton)
		{
			CloseScreen(currentButton);
			OpenScreen(button);
		}
		currentButton = button;
		generalButton.interactable = !tutorialLocked && button != Button.General;
		weaponsButton.interactable = !tutorialLocked && button != Button.Weapons;
		perksButton.interactable = !tutorialLocked && button != Button.Perks;
	}

	void ClickedGeneral()
	{
		SwitchToButton(Button.General, true);
	}

	void ClickedWeapons()
	{
		SwitchToButton(Button.Weapons, true);
	}

	void ClickedPerks()
	{
		SwitchToButton(Button.Perks, true);
	}

	static UITransition ScreenFor(Button button)
	{
		switch (button)
		{
			case Button.Weapons: return UIWeaponInfo.instance;
			case Button.Perks: return UIPerkSummary.instance;
			default: return UIGeneralInfo.instance;
		}
	}

	static void OpenScreen(Button button)
	{
		UITransition screen = ScreenFor(button);
		if (screen && !screen.isActivated)
		{
			screen.Activate();
		}
	}

	static void CloseScreen(Button button)
	{
		UITransition screen = ScreenFor(button);
		if (screen && screen.isActivated)
		{
			screen.Deactivate();
		}
	}

	// Back: every hub screen, the unavailable panel, the bar and the switcher go.
	void CloseInfo()
	{
		CloseScreen(Button.General);
		CloseScreen(Button.Weapons);
		CloseScreen(Button.Perks);
		if (UITransitionUnavailable.instance && UITransitionUnavailable.instance.isActivated)
		{
			UITransitionUnavailable.instance.Deactivate();
		}
		if (isActivated)
		{
			Deactivate();
		}
		UITransitionCharacterSwitcher.instance.Deactivate();
	}

	void KeyY()
	{
		if (tutorialLocked)
		{
			return;
		}
		SwitchToButton((Button)(((int)currentButton + 1) % 3), true);
	}

	// Cancel in the gem inventory is the inventory's own (it leaves the sockets).
	void KeyCancel()
	{
		if (!UIItemInventory.instance.isActivated && UITransitionCharacterSwitcher.instance.backButtonTransition.isActive)
		{
			UITransitionCharacterSwitcher.instance.BackClicked();
		}
	}

	public override void TakeGamepadFocus()
	{
		LoseGamepadFocus();
		GamepadInputManagerMap.instance.yEvent += KeyY;
		GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
	}

	public override void LoseGamepadFocus()
	{
		GamepadInputManagerMap.instance.yEvent -= KeyY;
		GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
	}
}
