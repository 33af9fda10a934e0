using UnityEngine;

/// <summary>
/// Power shop opened from the map's nav bar: the character switcher on the justice background with the power screen
/// (UISelectPowers); the back button closes all three.
/// </summary>
public class UIPowerShop : UITransition
{
	static UIPowerShop pInstance;
	public static UIPowerShop instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<UIPowerShop>();
			}
			return pInstance;
		}
	}

	void OnDisable()
	{
		pInstance = null;
	}

	internal override void Activate()
	{
		UITransitionCharacterSwitcher switcher = UITransitionCharacterSwitcher.instance;
		if (!switcher.isActivated)
		{
			switcher.Activate(PlayerType.Undefined, true, UITransitionCharacterSwitcher.CharacterBackground.Justice);
		}
		UISelectPowers.instance.Activate(SpecialPower.SpecialType.Melee);
		switcher.SetBackButtonAction(Deactivate);
		base.Activate();
	}

	public override void Deactivate()
	{
		base.Deactivate();
		CloseScreens();
	}

	// Closes the power screen and the character switcher where they are open; UIJusticeTerminal closes them so too.
	internal static void CloseScreens()
	{
		if (UISelectPowers.instance.isActivated)
		{
			UISelectPowers.instance.Deactivate();
		}
		if (UITransitionCharacterSwitcher.instance.isActivated)
		{
			UITransitionCharacterSwitcher.instance.Deactivate();
		}
	}
}
