using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Armoury: one row (UIShopWeapon: buy, equip, sell) per weapon of the hero picked in the character switcher that the
/// save has made available or that the hero owns. Credits and weapons go through SaveControl.
/// </summary>
public class UIWeaponShop : UITransition
{
	static UIWeaponShop pInstance;
	public static UIWeaponShop instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<UIWeaponShop>();
			}
			return pInstance;
		}
	}

	void OnDisable()
	{
		pInstance = null;
	}

	// The first row; more rows are copies of it under the same parent.
	public UIShopWeapon shopWeaponTemplate;
	public Text playerCashLabel;
	public WeaponResourceControl weaponResources;
	public bool usingWeaponStatLimitations;
	public float cashLerpTime = 0.5f;

	// The shop always lists the switcher's hero.
	public UITransitionCharacterSwitcher characterSelect
	{
		get
		{
			return UITransitionCharacterSwitcher.instance;
		}
	}

	List<UIShopWeapon> rows = new List<UIShopWeapon>();
	int shownRows;
	int gamepadIndex;
	int displayedCash;
	System.Action closedCallback;

	protected override void Awake()
	{
		rows.Add(shopWeaponTemplate);
		base.Awake();
	}

	internal override void Activate()
	{
		Activate(null);
	}

	public void Activate(System.Action closed)
	{
		closedCallback = closed;
		if (!characterSelect.isActivated)
		{
			characterSelect.Activate(PlayerType.Undefined, true, UITransitionCharacterSwitcher.CharacterBackground.General);
		}
		OpenShop();
	}

	// The armoury keeper talks the player through Rose's weapons; the back button stays hidden until TutorialComplete.
	public void ActivateForTutorial()
	{
		closedCallback = null;
		characterSelect.backButtonTransition.skipActivate = true;
		characterSelect.ActivateSpecialCase(UITransitionCharacterSwitcher.SpecialCaseCharacter.ArmouryTutorial, UITransitionCharacterSwitcher.CharacterBackground.General, PlayerType.Rose);
		OpenShop();
	}

	public void TutorialComplete()
	{
		characterSelect.Activate(PlayerType.Rose, UITransitionCharacterSwitcher.CharacterBackground.General);
		characterSelect.ShowBackButton();
	}

	void OpenShop()
	{
		characterSelect.SetBackButtonAction(Deactivate);
		characterSelect.onCharacterPicked -= CharacterPicked;
		characterSelect.onCharacterPicked += CharacterPicked;
		base.Activate();
		RefreshPlayerCash();
		gamepadIndex = 0;
		BuildWeaponList();
		TakeGamepadFocus();
	}

	public override void Deactivate()
	{
		LoseGamepadFocus();
		characterSelect.onCharacterPicked -= CharacterPicked;
		base.Deactivate();
		if (UITransitionUnavailable.instance && UITransitionUnavailable.instance.isActivated)
		{
			UITransitionUnavailable.instance.Deactivate();
		}
		if (characterSelect.isActivated)
		{
			characterSelect.Deactivate();
		}
		System.Action callback = closedCallback;
		closedCallback = null;
		if (callback != null)
		{
			callback();
		}
	}

	void CharacterPicked(PlayerType player)
	{
		gamepadIndex = 0;
		BuildWeaponList();
		SelectRow(gamepadIndex);
	}

	// An unknown hero, or one with no weapons saved yet, gets no rows and the unavailable panel.
	void BuildWeaponList()
	{
		PlayerType player = characterSelect.currentPlayerType;
		bool available = characterSelect.characterIsKnown && SaveControl.instance.GetWeapons(player) != null;
		List<KeyValuePair<string, Weapon>> weapons = available ? GetShopWeapons(player) : new List<KeyValuePair<string, Weapon>>();
		List<WeaponInfo> owned = SaveControl.instance.GetWeapons(player);

		bool added = false;
		while (rows.Count < weapons.Count)
		{
			UIShopWeapon row = Instantiate(shopWeaponTemplate, shopWeaponTemplate.transform.parent);
			rows.Add(row);
			added = true;
		}
		if (added)
		{
			// New rows join the graphics this transition switches on and off.
			RebuildRenderReferences();
		}

		for (int i = 0; i < rows.Count; i++)
		{
			if (i < weapons.Count)
			{
				rows[i].Init(this);
				rows[i].gameObject.SetActive(true);
				rows[i].SetContent(weapons[i].Value, Owns(owned, weapons[i].Key), weapons[i].Key);
			}
			else
			{
				rows[i].Clear();
			}
		}
		shownRows = weapons.Count;

		UITransitionUnavailable unavailable = UITransitionUnavailable.instance;
		if (unavailable && !available && !unavailable.isActivated)
		{
			unavailable.Activate();
		}
		if (unavailable && available && unavailable.isActivated)
		{
			unavailable.Deactivate();
		}
	}

	// The hero's weapons in the resource list's order: those the save made available, and any already owned.
	List<KeyValuePair<string, Weapon>> GetShopWeapons(PlayerType player)
	{
		List<KeyValuePair<string, Weapon>> result = new List<KeyValuePair<string, Weapon>>();
		WeaponResourceControl resources = weaponResources ? weaponResources : FindObjectOfType<WeaponResourceControl>();
		if (resources == null)
		{
			return result;
		}
		List<string> availableWeapons = SaveControl.instance.GetAllAvailableWeapons();
		List<WeaponInfo> owned = SaveControl.instance.GetWeapons(player);
		foreach (string weaponName in resources.GetWeapons(player, false))
		{
			if ((availableWeapons != null && availableWeapons.Contains(weaponName)) || Owns(owned, weaponName))
			{
				Weapon weapon = resources.GetWeaponResource(weaponName);
				if (weapon)
				{
					result.Add(new KeyValuePair<string, Weapon>(weaponName, weapon));
				}
			}
		}
		return result;
	}

	static bool Owns(List<WeaponInfo> owned, string weaponName)
	{
		if (owned == null)
		{
			return false;
		}
		for (int i = 0; i < owned.Count; i++)
		{
			if (owned[i].weaponName == weaponName)
			{
				return true;
			}
		}
		return false;
	}

	public void UpdateWeaponPurchaseStatus()
	{
		for (int i = 0; i < shownRows; i++)
		{
			rows[i].UpdatePurchaseButton();
		}
	}

	public void RefreshPlayerCash()
	{
		displayedCash = SaveControl.instance.GetMoney();
		if (playerCashLabel)
		{
			playerCashLabel.text = displayedCash.ToString();
		}
	}

	// Counts the cash display from its shown value to newCash.
	public IEnumerator LerpCash(int newCash)
	{
		int startCash = displayedCash;
		float timer = 0f;
		float t = 0f;
		while (t < 1f)
		{
			timer += Time.deltaTime;
			t = cashLerpTime > 0f ? Mathf.Clamp01(timer / cashLerpTime) : 1f;
			displayedCash = Mathf.RoundToInt(Mathf.Lerp(startCash, newCash, t));
			if (playerCashLabel)
			{
				playerCashLabel.text = displayedCash.ToString();
			}
			yield return null;
		}
	}

	// For the map's reminder: a known hero has an available weapon not yet owned that the credits cover (and whose stat
	// requirement is met where the shop enforces stats).
	public bool PlayerCanAffordAWeapon()
	{
		int money = SaveControl.instance.GetMoney();
		foreach (PlayerType player in UITransitionCharacterSwitcher.characterOrder)
		{
			if (!SaveControl.instance.GetIsPlayerKnownToUser(player))
			{
				continue;
			}
			List<WeaponInfo> owned = SaveControl.instance.GetWeapons(player);
			foreach (KeyValuePair<string, Weapon> weapon in GetShopWeapons(player))
			{
				if (Owns(owned, weapon.Key) || weapon.Value.cost > money)
				{
					continue;
				}
				if (usingWeaponStatLimitations && !shopWeaponTemplate.MeetsRequiredStats(player, weapon.Value.requiredStatType, weapon.Value.requiredStatValue))
				{
					continue;
				}
				return true;
			}
		}
		return false;
	}

	public override void TakeGamepadFocus()
	{
		LoseGamepadFocus();
		GamepadInputManagerMap.instance.upEvent += KeyUp;
		GamepadInputManagerMap.instance.downEvent += KeyDown;
		GamepadInputManagerMap.instance.submitEvent += KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
		GamepadInputManagerMap.instance.yEvent += KeyY;
		SelectRow(gamepadIndex);
	}

	public override void LoseGamepadFocus()
	{
		GamepadInputManagerMap.instance.upEvent -= KeyUp;
		GamepadInputManagerMap.instance.downEvent -= KeyDown;
		GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
		GamepadInputManagerMap.instance.yEvent -= KeyY;
	}

	void SelectRow(int index)
	{
		UIItemInventory.SelectRow(ref gamepadIndex, index, shownRows, (i, selected) => rows[i].SetGamepadSelected(selected));
	}

	void KeyUp()
	{
		SelectRow(gamepadIndex - 1);
	}

	void KeyDown()
	{
		SelectRow(gamepadIndex + 1);
	}

	// Goes through the row's button, so a button that is not interactable (too expensive, stats not met) refuses it.
	void KeySubmit()
	{
		if (gamepadIndex >= shownRows)
		{
			return;
		}
		UIButtonSimpleTintSwap button = rows[gamepadIndex].purchaseButton;
		if (button.interactable && button.clickEvents != null)
		{
			button.clickEvents();
		}
	}

	void KeyY()
	{
		if (gamepadIndex < shownRows && rows[gamepadIndex].GetSellButtonEnabled())
		{
			rows[gamepadIndex].ClickSellButton();
		}
	}

	void KeyCancel()
	{
		if (characterSelect.backButtonTransition.isActive)
		{
			characterSelect.BackClicked();
		}
	}
}
