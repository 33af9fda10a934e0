using System;
using UnityEngine;

/// <summary>
/// Hero picker shared by the shops, the talents and the info hub: portrait, background, gradient colours, progress
/// dots, previous/next arrows (bumpers on a pad) and a back button whose action the open screen sets. A special case
/// shows a non-player character (shopkeeper, tutorial guide) instead of a hero and cannot be switched.
/// </summary>
public class UITransitionCharacterSwitcher : UITransition
{
	public enum SpecialCaseCharacter { Crystal, Servitor, ServitorRefinery, JusticeTutorial, TalentTutorial, ReplayTutorial, GemCraftingTutorial, ArmouryTutorial }
	public enum CharacterBackground { General, Solar, Justice, None }

	// Switching order; the progress dots show how many of them the story has reached so far.
	internal static readonly PlayerType[] characterOrder = { PlayerType.Rose, PlayerType.Wolf, PlayerType.Doc, PlayerType.Seven };

	static UITransitionCharacterSwitcher pInstance;
	public static UITransitionCharacterSwitcher instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<UITransitionCharacterSwitcher>();
			}
			return pInstance;
		}
	}

	void OnDisable()
	{
		pInstance = null;
	}

	public UIButtonSimple backButton;
	public UITransitionElement backButtonTransition;
	public UIButtonSimple previousButton;
	public UIButtonSimple nextButton;
	public UICharacterSwitcherPortrait portrait;
	public UICharacterSwitcherGradientFader gradientFader;
	public UICharacterSwitcherBreadCrumbs breadCrumbs;
	public GameObject backgroundGeneral;
	public GameObject backgroundSolar;
	public GameObject backgroundJustice;
	// One per SpecialCaseCharacter, in enum order.
	public GameObject[] specialCasePortraits;

	public Action<PlayerType> onCharacterPicked;

	public PlayerType currentPlayerType { get; private set; }
	public bool inSpecialCaseMode { get; private set; }
	public bool characterIsKnown
	{
		get
		{
			return SaveControl.instance.GetIsPlayerKnownToUser(currentPlayerType);
		}
	}

	bool switchingLocked;
	Action backAction;

	protected override void Awake()
	{
		if (backButton)
		{
			backButton.clickEvents += BackClicked;
		}
		if (previousButton)
		{
			previousButton.clickEvents += SelectPrevious;
		}
		if (nextButton)
		{
			nextButton.clickEvents += SelectNext;
		}
		base.Awake();
	}

	public static string GetPlayerNameFromType(PlayerType type)
	{
		return PlayerTypeText.GetPlayerName(type);
	}

	internal override void Activate()
	{
		Activate(PlayerType.Undefined, true, CharacterBackground.General);
	}

	public void Activate(PlayerType type, CharacterBackground background)
	{
		Activate(type, false, background, false);
	}

	// Undefined keeps the hero shown last (Rose the first time). firstTimeSetup sets the colours at once and delays the
	// portrait; lockToCharacter hides switching (a mission's power swap belongs to one hero).
	public void Activate(PlayerType type, bool firstTimeSetup, CharacterBackground background, bool lockToCharacter = false)
	{
		if (type == PlayerType.Undefined)
		{
			type = IndexOf(currentPlayerType) >= 0 ? currentPlayerType : PlayerType.Rose;
		}
		bool changed = type != currentPlayerType || inSpecialCaseMode;
		switchingLocked = lockToCharacter;
		SetBackground(background);
		ShowCharacter(type, firstTimeSetup);
		Open();
		if (changed && onCharacterPicked != null)
		{
			onCharacterPicked(currentPlayerType);
		}
	}

	// A shopkeeper or guide instead of a hero; a given player type becomes the hero the screens underneath work on.
	// Undefined keeps the hero shown last (Rose the first time), as Activate does.
	public void ActivateSpecialCase(SpecialCaseCharacter specialCase, CharacterBackground background, PlayerType type = PlayerType.Undefined)
	{
		if (type == PlayerType.Undefined)
		{
			type = IndexOf(currentPlayerType) >= 0 ? currentPlayerType : PlayerType.Rose;
		}
		bool changed = type != currentPlayerType;
		currentPlayerType = type;
		inSpecialCaseMode = true;
		SetBackground(background);
		if (portrait)
		{
			portrait.SetNewCharacter(PlayerType.Undefined, !isActivated, true);
		}
		ShowSpecialPortrait((int)specialCase);
		if (gradientFader)
		{
			gradientFader.SetColor(specialCase, !isActivated);
		}
		Open();
		if (changed && onCharacterPicked != null)
		{
			onCharacterPicked(currentPlayerType);
		}
	}

	// The gem tutorial works on Doc with the back button hidden until ShowBackButton.
	public void ActivateForGemTutorial()
	{
		backButtonTransition.skipActivate = true;
		backButtonTransition.Deactivate();
		bool changed = currentPlayerType != PlayerType.Doc || inSpecialCaseMode;
		switchingLocked = true;
		SetBackground(CharacterBackground.General);
		currentPlayerType = PlayerType.Doc;
		inSpecialCaseMode = false;
		ShowSpecialPortrait(-1);
		if (portrait)
		{
			portrait.SetNewCharacter(PlayerType.Doc, !isActivated, characterIsKnown);
		}
		if (breadCrumbs)
		{
			breadCrumbs.SetIndex(IndexOf(PlayerType.Doc));
		}
		Open();
		if (changed && onCharacterPicked != null)
		{
			onCharacterPicked(currentPlayerType);
		}
	}

	public override void Deactivate()
	{
		LoseGamepadFocus();
		backAction = null;
		base.Deactivate();
	}

	public void SetBackButtonAction(Action action)
	{
		backAction = action;
	}

	// From now on the back button also comes in with the switcher.
	public void ShowBackButton()
	{
		backButtonTransition.skipActivate = false;
		backButtonTransition.Activate();
	}

	public void HideBackButton()
	{
		backButtonTransition.Deactivate();
	}

	public void SwitchToPlayerColor(PlayerType type)
	{
		if (gradientFader)
		{
			gradientFader.SetColor(type, false);
		}
	}

	// The back button (or a screen's cancel key) runs the open screen's action, or just closes the switcher.
	internal void BackClicked()
	{
		if (!isActivated)
		{
			return;
		}
		Action action = backAction;
		if (action != null)
		{
			action();
		}
		else
		{
			Deactivate();
		}
	}

	void Open()
	{
		UpdateArrows();
		if (!isActivated)
		{
			base.Activate();
		}
		TakeGamepadFocus();
	}

	void ShowCharacter(PlayerType type, bool instant)
	{
		currentPlayerType = type;
		inSpecialCaseMode = false;
		ShowSpecialPortrait(-1);
		if (portrait)
		{
			portrait.SetNewCharacter(type, instant, characterIsKnown);
		}
		if (gradientFader)
		{
			gradientFader.SetColor(type, instant);
		}
		if (breadCrumbs)
		{
			breadCrumbs.SetIndex(IndexOf(type));
		}
	}

	void SetBackground(CharacterBackground background)
	{
		if (backgroundGeneral)
		{
			backgroundGeneral.SetActive(background == CharacterBackground.General);
		}
		if (backgroundSolar)
		{
			backgroundSolar.SetActive(background == CharacterBackground.Solar);
		}
		if (backgroundJustice)
		{
			backgroundJustice.SetActive(background == CharacterBackground.Justice);
		}
	}

	void ShowSpecialPortrait(int index)
	{
		for (int i = 0; i < specialCasePortraits.Length; i++)
		{
			if (specialCasePortraits[i])
			{
				specialCasePortraits[i].SetActive(i == index);
			}
		}
	}

	void UpdateArrows()
	{
		bool canSwitch = !inSpecialCaseMode && !switchingLocked && CharacterCount() > 1;
		if (previousButton)
		{
			previousButton.gameObject.SetActive(canSwitch);
		}
		if (nextButton)
		{
			nextButton.gameObject.SetActive(canSwitch);
		}
	}

	// Heroes reachable by switching: as many as the progress dots show (all four without dots).
	int CharacterCount()
	{
		int count = 0;
		if (breadCrumbs)
		{
			for (int i = 0; i < breadCrumbs.indicators.Length && i < characterOrder.Length; i++)
			{
				if (breadCrumbs.indicators[i] && breadCrumbs.indicators[i].gameObject.activeSelf)
				{
					count++;
				}
			}
		}
		return count > 0 ? count : characterOrder.Length;
	}

	static int IndexOf(PlayerType type)
	{
		return Array.IndexOf(characterOrder, type);
	}

	void SelectPrevious()
	{
		Step(-1);
	}

	void SelectNext()
	{
		Step(1);
	}

	// Unknown heroes are not skipped: the screens show them as unavailable.
	void Step(int direction)
	{
		if (!isActivated || inSpecialCaseMode || switchingLocked)
		{
			return;
		}
		int count = CharacterCount();
		int index = Mathf.Max(IndexOf(currentPlayerType), 0);
		index = ((index + direction) % count + count) % count;
		ShowCharacter(characterOrder[index], false);
		if (onCharacterPicked != null)
		{
			onCharacterPicked(currentPlayerType);
		}
	}

	public override void TakeGamepadFocus()
	{
		LoseGamepadFocus();
		GamepadInputManagerMap.instance.bumperLeftEvent += SelectPrevious;
		GamepadInputManagerMap.instance.bumperRightEvent += SelectNext;
	}

	public override void LoseGamepadFocus()
	{
		GamepadInputManagerMap.instance.bumperLeftEvent -= SelectPrevious;
		GamepadInputManagerMap.instance.bumperRightEvent -= SelectNext;
	}
}
