/*
 * Drives the power screen for the hero chosen in UITransitionCharacterSwitcher. Activate rebuilds
 * SessionSettings' power cache, reloads Rose's saved loadout, enables the school buttons and
 * listens for hero changes. It then fills the slots through ShowCurrentPlayersPowers, which
 * selects a slot through SelectPower; SelectPower fills the detail labels and lets
 * RefreshPurchaseState set the action button. PurchaseClicked equips or buys through SaveControl,
 * then refreshes the slots and the button. currentPowerType and selectedPower are the state that
 * every step reads. On a pad, left and right step through the filled slots, up and down step
 * through the interactable school buttons, submit presses the action button and cancel goes back
 * through the switcher.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

/// <summary>
/// Power screen for the switcher's hero: the powers of one school (melee, ranged, health, will, justice) as slots. A
/// power the story has unlocked is bought with credits (its goldCost); a bought one is equipped into the school's
/// loadout slot (0 melee, 1 ranged, 2 health, 3 will, 4 justice), which the missions read.
/// </summary>
public class UISelectPowers : UITransition
{
	// Tutorial pointer that sits on a school's button.
	[System.Serializable]
	public class PowerTip
	{
		public UITransitionElement element;
		internal UISelectPowers owner;

		/// <summary>
		/// The tip moves onto the button of this school when one exists and otherwise stays where
		/// it was; it is activated either way.
		/// </summary>
		public void Activate(SpecialPower.SpecialType type)
		{
			UIPowerSchoolButton button = owner.GetSchoolButton(type);
			if (button)
			{
				element.transform.position = button.transform.position;
			}
			element.Activate();
		}

		public void Deactivate()
		{
			element.Deactivate();
		}
	}

	/// <summary>
	/// The instance is found lazily and cleared in OnDisable, so the next access after a disable
	/// searches the scene again.
	/// </summary>
	static UISelectPowers pInstance;
	public static UISelectPowers instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<UISelectPowers>();
			}
			return pInstance;
		}
	}

	void OnDisable()
	{
		pInstance = null;
	}

	public UIPowerSchoolButton[] schoolButtons;
	public UIPower[] powerSlots;
	public GameObject selectedButtonGraphic;
	public UITransitionElement selectCategoryTip;
	public PowerTip selectPowerTip;
	public Text powerNameLabel;
	public Text powerDescriptionLabel;
	public Text damageLabel;
	public Text rangeLabel;
	public Text durationLabel;
	public Text costLabel;
	public Text playerCashLabel;
	public UIPowerShopEffectiveIcon effectivenessOrganic;
	public UIPowerShopEffectiveIcon effectivenessCyber;
	public UIPowerShopEffectiveIcon effectivenessMutant;
	public UIPowerPurchaseButtonAppearance purchaseButtonAppearance;

	// Rose's loadout as saved; the power tutorial waits on it.
	public PowerSelection roseCurrentPowers = new PowerSelection();
	/// <summary>
	/// The school shown now; only ShowCurrentPlayersPowers sets it, and a hero change keeps it.
	/// </summary>
	public SpecialPower.SpecialType currentPowerType { get; private set; }

	/// <summary>
	/// The slot whose details are shown; it is null when the school has no powers for this hero or
	/// the hero is unknown.
	/// </summary>
	UIPower selectedPower;

	protected override void Awake()
	{
		// PowerTip.Activate calls GetSchoolButton through owner, so owner must be set before any
		// tip is shown.
		selectPowerTip.owner = this;
		for (int i = 0; i < powerSlots.Length; i++)
		{
			// Slot and purchase handlers are attached once per object lifetime, here rather than
			// in Activate.
			powerSlots[i].onPowerClicked += PowerClicked;
		}
		purchaseButtonAppearance.uiButtonTintSwap.clickEvents += PurchaseClicked;
		base.Awake();
	}

	internal override void Activate()
	{
		// A plain activation always opens the Melee school.
		Activate(SpecialPower.SpecialType.Melee);
	}

	public void Activate(SpecialPower.SpecialType type)
	{
		// The cache is rebuilt before any power list is read, and Rose's loadout is reloaded so it
		// matches the save on each opening.
		SessionSettings.instance.BuildCachedPowerInfo();
		roseCurrentPowers = LoadSelection(PlayerType.Rose);
		SetCatergoriesEnabled(true);
		// The handler is removed before it is added, so repeated activations keep one
		// subscription.
		UITransitionCharacterSwitcher.instance.onCharacterPicked -= CharacterPicked;
		UITransitionCharacterSwitcher.instance.onCharacterPicked += CharacterPicked;
		base.Activate();
		ShowCurrentPlayersPowers(type);
		TakeGamepadFocus();
	}

	public override void Deactivate()
	{
		LoseGamepadFocus();
		UITransitionCharacterSwitcher.instance.onCharacterPicked -= CharacterPicked;
		base.Deactivate();
	}

	void CharacterPicked(PlayerType player)
	{
		ShowCurrentPlayersPowers(currentPowerType);
	}

	public void SetCatergoriesEnabled(bool enabled)
	{
		for (int i = 0; i < schoolButtons.Length; i++)
		{
			schoolButtons[i].interactable = enabled;
		}
	}

	public void ShowTips(bool show)
	{
		if (show)
		{
			selectCategoryTip.Activate();
			selectPowerTip.Activate(currentPowerType);
		}
		else
		{
			selectCategoryTip.Deactivate();
			selectPowerTip.Deactivate();
		}
	}

	internal UIPowerSchoolButton GetSchoolButton(SpecialPower.SpecialType type)
	{
		for (int i = 0; i < schoolButtons.Length; i++)
		{
			if (schoolButtons[i].powerType == type)
			{
				return schoolButtons[i];
			}
		}
		return null;
	}

	// Fills the slots with the hero's powers of this school and selects the equipped one (else the first).
	public void ShowCurrentPlayersPowers(SpecialPower.SpecialType type)
	{
		currentPowerType = type;
		UIPowerSchoolButton button = GetSchoolButton(type);
		if (button && selectedButtonGraphic)
		{
			selectedButtonGraphic.transform.position = button.transform.position;
		}

		UITransitionCharacterSwitcher switcher = UITransitionCharacterSwitcher.instance;
		PlayerType player = switcher.currentPlayerType;
		List<SessionSettings.CachedSpecialPowerInformation> powers = new List<SessionSettings.CachedSpecialPowerInformation>();
		// For an unknown hero the list stays empty, every slot is cleared and nothing is selected.
		if (switcher.characterIsKnown)
		{
			foreach (SessionSettings.CachedSpecialPowerInformation info in GetPowerList(player))
			{
				if (info.powerType == type)
				{
					powers.Add(info);
				}
			}
		}
		// The equipped name for this school's loadout slot; Will, for example, reads slot 3.
		string equipped = SaveControl.instance.GetPlayerSpecialPower(player, SlotOf(type));
		List<string> newPowers = SaveControl.instance.GetNewPowers();

		selectedPower = null;
		UIPower first = null;
		UIPower equippedSlot = null;
		for (int i = 0; i < powerSlots.Length; i++)
		{
			UIPower slot = powerSlots[i];
			// Slots past the powers found are reset. With 2 powers and 5 slots, slots 2 to 4 are
			// cleared.
			if (i >= powers.Count)
			{
				slot.Clear();
				slot.EquippedTick(false);
				slot.SetLockedState(false);
				slot.SetNewState(false);
				continue;
			}
			SessionSettings.CachedSpecialPowerInformation info = powers[i];
			bool isEquipped = info.resourceName == equipped;
			slot.isPurchased = IsPurchased(player, info.resourceName);
			slot.isSelected = false;
			slot.SetContent(info, isEquipped);
			// A slot is shown locked only when the power is neither bought nor unlocked for this
			// hero.
			slot.SetLockedState(!slot.isPurchased && !SaveControl.instance.GetPowerUnlocked(player, info.resourceName));
			// The new badge follows the save's new-powers list; PowerClicked removes a power from
			// that list.
			slot.SetNewState(newPowers.Contains(info.resourceName));
			if (first == null)
			{
				first = slot;
			}
			if (isEquipped)
			{
				equippedSlot = slot;
			}
		}
		// The equipped power is preferred, then the first filled slot; with no powers this passes
		// null.
		SelectPower(equippedSlot ? equippedSlot : first);
	}

	void PowerClicked(UIPower power)
	{
		if (power.powerRef == null)
		{
			return;
		}
		List<string> newPowers = SaveControl.instance.GetNewPowers();
		// Remove is true only when the name was in the list, so the save is written only when it
		// changes.
		if (newPowers.Remove(power.powerRef.resourceName))
		{
			SaveControl.instance.SetNewPowers(newPowers);
		}
		SelectPower(power);
	}

	void SelectPower(UIPower power)
	{
		selectedPower = power;
		for (int i = 0; i < powerSlots.Length; i++)
		{
			// Only filled slots are told about the selection.
			if (powerSlots[i].powerRef != null)
			{
				powerSlots[i].Select(powerSlots[i] == power);
			}
		}
		// With no selection, every label becomes empty and the effectiveness icons reset.
		SessionSettings.CachedSpecialPowerInformation info = power ? power.powerRef : null;
		SetText(powerNameLabel, info != null ? info.GetPowerName() : "");
		SetText(powerDescriptionLabel, info != null ? info.GetDescription() : "");
		SetText(damageLabel, info != null ? info.GetDamageString() : "");
		SetText(rangeLabel, info != null ? info.GetRangeString() : "");
		SetText(durationLabel, info != null ? info.GetDurationString() : "");
		// The cost shows even for a power that is already bought.
		SetText(costLabel, info != null ? info.goldCost.ToString() : "");
		if (info != null)
		{
			if (effectivenessOrganic)
			{
				effectivenessOrganic.SetStatus(info.GetEffectivenessOrganic());
			}
			if (effectivenessCyber)
			{
				effectivenessCyber.SetStatus(info.GetEffectivenessCyber());
			}
			if (effectivenessMutant)
			{
				effectivenessMutant.SetStatus(info.GetEffectivenessMutant());
			}
		}
		else
		{
			if (effectivenessOrganic)
			{
				effectivenessOrganic.ResetIcons();
			}
			if (effectivenessCyber)
			{
				effectivenessCyber.ResetIcons();
			}
			if (effectivenessMutant)
			{
				effectivenessMutant.ResetIcons();
			}
		}
		RefreshPurchaseState();
	}

	// Equipped / equip / buy / too expensive; locked powers and unknown heroes get no action.
	void RefreshPurchaseState()
	{
		// The credit label is refreshed on every call, including after a purchase.
		SetText(playerCashLabel, SaveControl.instance.GetMoney().ToString());
		UITransitionCharacterSwitcher switcher = UITransitionCharacterSwitcher.instance;
		if (!switcher.characterIsKnown || selectedPower == null || selectedPower.powerRef == null)
		{
			purchaseButtonAppearance.SetState(UIPowerPurchaseButtonAppearance.State.UnknownCharacter);
			return;
		}
		PlayerType player = switcher.currentPlayerType;
		SessionSettings.CachedSpecialPowerInformation info = selectedPower.powerRef;
		// Bought powers are checked first, so they show Equip or Equipped whatever their unlock
		// state. A power that is neither bought nor unlocked shows the same no-action state as an
		// unknown hero. An unlocked one shows Purchase when credits cover the cost: 500 credits
		// against a cost of 500 gives Purchase, while 499 gives TooExpensive.
		if (IsPurchased(player, info.resourceName))
		{
			bool equipped = SaveControl.instance.GetPlayerSpecialPower(player, SlotOf(info.powerType)) == info.resourceName;
			purchaseButtonAppearance.SetState(equipped ? UIPowerPurchaseButtonAppearance.State.IsEquipped : UIPowerPurchaseButtonAppearance.State.CanEquip);
		}
		else if (!SaveControl.instance.GetPowerUnlocked(player, info.resourceName))
		{
			purchaseButtonAppearance.SetState(UIPowerPurchaseButtonAppearance.State.UnknownCharacter);
		}
		else
		{
			purchaseButtonAppearance.SetState(SaveControl.instance.GetMoney() >= info.goldCost ? UIPowerPurchaseButtonAppearance.State.Purchase : UIPowerPurchaseButtonAppearance.State.TooExpensive);
		}
	}

	// Equips a bought power; buys an unlocked one when the credits cover its cost; anything else changes nothing.
	void PurchaseClicked()
	{
		UITransitionCharacterSwitcher switcher = UITransitionCharacterSwitcher.instance;
		if (selectedPower == null || selectedPower.powerRef == null || !switcher.characterIsKnown)
		{
			return;
		}
		PlayerType player = switcher.currentPlayerType;
		SessionSettings.CachedSpecialPowerInformation info = selectedPower.powerRef;
		if (IsPurchased(player, info.resourceName))
		{
			// Equipping writes this school's loadout slot. Rose's selection is reloaded whichever
			// hero was equipped, so it always matches the save.
			SaveControl.instance.SetPlayerSpecialPower(player, SlotOf(info.powerType), info.resourceName, true);
			roseCurrentPowers = LoadSelection(PlayerType.Rose);
		}
		else if (SaveControl.instance.GetPowerUnlocked(player, info.resourceName) && SaveControl.instance.GetMoney() >= info.goldCost)
		{
			MasterAudio.PlaySoundAndForget("Purchase");
			// The cost is taken by adding its negative; the check above ensures the balance covers
			// it.
			SaveControl.instance.AddMoney(-info.goldCost);
			// Buying does not equip; a second press on the now-bought power equips it.
			SaveControl.instance.PurchaseSpecialPower(player, info.resourceName, true);
		}
		else
		{
			// Nothing changed, so no refresh is needed.
			return;
		}
		RefreshSlots(player);
		RefreshPurchaseState();
	}

	/// <summary>
	/// Only the bought sprite and the equipped tick are updated; the locked and new states keep
	/// what ShowCurrentPlayersPowers set.
	/// </summary>
	void RefreshSlots(PlayerType player)
	{
		for (int i = 0; i < powerSlots.Length; i++)
		{
			SessionSettings.CachedSpecialPowerInformation info = powerSlots[i].powerRef;
			if (info == null)
			{
				continue;
			}
			powerSlots[i].isPurchased = IsPurchased(player, info.resourceName);
			powerSlots[i].UpdateSprite();
			powerSlots[i].EquippedTick(SaveControl.instance.GetPlayerSpecialPower(player, SlotOf(info.powerType)) == info.resourceName);
		}
	}

	static bool IsPurchased(PlayerType player, string powerName)
	{
		List<string> purchased = SaveControl.instance.GetPurchasedSpecialPowers(player);
		// A null purchase list counts as nothing bought.
		return purchased != null && purchased.Contains(powerName);
	}

	/// <summary>
	/// Maps a school to its loadout slot index; Justice and any other type fall to slot 4.
	/// </summary>
	static int SlotOf(SpecialPower.SpecialType type)
	{
		switch (type)
		{
			case SpecialPower.SpecialType.Melee: return 0;
			case SpecialPower.SpecialType.Ranged: return 1;
			case SpecialPower.SpecialType.Health: return 2;
			case SpecialPower.SpecialType.Will: return 3;
			default: return 4;
		}
	}

	static PowerSelection LoadSelection(PlayerType player)
	{
		PowerSelection selection = new PowerSelection();
		selection.melee = SaveControl.instance.GetPlayerSpecialPower(player, 0);
		selection.ranged = SaveControl.instance.GetPlayerSpecialPower(player, 1);
		selection.heart = SaveControl.instance.GetPlayerSpecialPower(player, 2);
		selection.will = SaveControl.instance.GetPlayerSpecialPower(player, 3);
		selection.justice = SaveControl.instance.GetPlayerSpecialPower(player, 4);
		return selection;
	}

	static List<SessionSettings.CachedSpecialPowerInformation> GetPowerList(PlayerType player)
	{
		SessionSettings settings = SessionSettings.instance;
		List<SessionSettings.CachedSpecialPowerInformation> list = null;
		switch (player)
		{
			case PlayerType.Rose: list = settings.rosePowers; break;
			case PlayerType.Wolf: list = settings.wolfPowers; break;
			case PlayerType.Doc: list = settings.docPowers; break;
			case PlayerType.Seven: list = settings.sevenPowers; break;
		}
		// An unlisted hero or a missing list gives an empty list, so callers can loop without
		// checks.
		return list ?? new List<SessionSettings.CachedSpecialPowerInformation>();
	}

	static void SetText(Text label, string text)
	{
		if (label)
		{
			label.text = text;
		}
	}

	public override void TakeGamepadFocus()
	{
		// Existing handlers are dropped first, so taking focus twice does not double each step.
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

	void KeyLeft()
	{
		StepPower(-1);
	}

	void KeyRight()
	{
		StepPower(1);
	}

	void StepPower(int direction)
	{
		// IndexOf gives -1 when nothing is selected, so right then selects slot 0 and left asks
		// for index -2, which is ignored.
		int index = System.Array.IndexOf(powerSlots, selectedPower) + direction;
		// Stepping stops at either end and at empty slots; it never wraps.
		if (index >= 0 && index < powerSlots.Length && powerSlots[index].powerRef != null)
		{
			PowerClicked(powerSlots[index]);
		}
	}

	void KeyUp()
	{
		StepSchool(-1);
	}

	void KeyDown()
	{
		StepSchool(1);
	}

	// Moves to the next school button that is interactable (the power tutorial disables them).
	void StepSchool(int direction)
	{
		UIPowerSchoolButton current = GetSchoolButton(currentPowerType);
		// Without a current button the index starts from -1, so down goes to the first button and
		// up does nothing; disabled buttons block the step.
		int index = System.Array.IndexOf(schoolButtons, current) + direction;
		if (index >= 0 && index < schoolButtons.Length && schoolButtons[index].interactable)
		{
			schoolButtons[index].Click();
		}
	}

	void KeySubmit()
	{
		UIButtonSimpleTintSwap button = purchaseButtonAppearance.uiButtonTintSwap;
		// The press is passed on only when the button is interactable and has handlers, the same
		// as a click would do.
		if (button.interactable && button.clickEvents != null)
		{
			button.clickEvents();
		}
	}

	void KeyCancel()
	{
		UITransitionCharacterSwitcher switcher = UITransitionCharacterSwitcher.instance;
		// Cancel goes back only while the switcher's back transition is active; otherwise it is
		// ignored.
		if (switcher.backButtonTransition.isActive)
		{
			switcher.BackClicked();
		}
	}
}
