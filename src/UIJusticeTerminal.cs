using UnityEngine;

/// <summary>
/// The justice station on the map: the power screen (UISelectPowers) with the character switcher on the justice
/// background. The power tutorial opens it on Rose with a guide, school buttons and back button locked until it is
/// done.
/// </summary>
public class UIJusticeTerminal : UITransition
{
	static UIJusticeTerminal pInstance;
	public static UIJusticeTerminal instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<UIJusticeTerminal>();
			}
			return pInstance;
		}
	}

	void OnDisable()
	{
		pInstance = null;
	}

	System.Action closedCallback;

	internal override void Activate()
	{
		Activate(null);
	}

	public void Activate(System.Action closed)
	{
		closedCallback = closed;
		UITransitionCharacterSwitcher switcher = UITransitionCharacterSwitcher.instance;
		if (!switcher.isActivated)
		{
			switcher.Activate(PlayerType.Undefined, true, UITransitionCharacterSwitcher.CharacterBackground.Justice);
		}
		Open();
	}

	public void ActivateForTutorial()
	{
		closedCallback = null;
		UITransitionCharacterSwitcher switcher = UITransitionCharacterSwitcher.instance;
		switcher.backButtonTransition.skipActivate = true;
		switcher.ActivateSpecialCase(UITransitionCharacterSwitcher.SpecialCaseCharacter.JusticeTutorial, UITransitionCharacterSwitcher.CharacterBackground.Justice, PlayerType.Rose);
		Open();
		UISelectPowers.instance.SetCatergoriesEnabled(false);
	}

	// Hands the screen to the player: Rose shown as herself, all schools and the back button available.
	public void TutorialComplete()
	{
		UITransitionCharacterSwitcher switcher = UITransitionCharacterSwitcher.instance;
		switcher.Activate(PlayerType.Rose, UITransitionCharacterSwitcher.CharacterBackground.Justice);
		switcher.ShowBackButton();
		UISelectPowers.instance.SetCatergoriesEnabled(true);
	}

	void Open()
	{
		UISelectPowers.instance.Activate(SpecialPower.SpecialType.Melee);
		UITransitionCharacterSwitcher.instance.SetBackButtonAction(Deactivate);
		base.Activate();
	}

	public override void Deactivate()
	{
		base.Deactivate();
		UIPowerShop.CloseScreens();
		System.Action callback = closedCallback;
		closedCallback = null;
		if (callback != null)
		{
			callback();
		}
	}
}
