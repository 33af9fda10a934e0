using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The map scene's screens as a scene holds them: each made inactive, its unassigned object references given blank
// placeholders below it (theirs too, a few levels deep; the scene's one instance of a singleton is shared), then activated.
public static class ShopScene
{
	// A pointer click; an inactive object is not under any pointer.
	public static void Click(Component button)
	{
		if (button.gameObject.activeInHierarchy) ExecuteEvents.Execute(button.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
	}

	// What a nav button does with a screen's internal entry (e.g. UIGemCrafting2.instance.Activate()).
	public static void Call(object screen, string method)
	{
		screen.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(screen, null);
	}

	// A new program whose save knows these heroes; the character switcher and the achievements are in the scene.
	public static void NewMap(params PlayerType[] known)
	{
		Play.NewProgram();
		foreach (PlayerType p in known) SaveControl.instance.SetPlayerIsKnownToUser(p, true, false);
		Play.Make<RCAchievements>();
		Play.Make<UITransitionCharacterSwitcher>(s => s.breadCrumbs = Play.Make<UICharacterSwitcherBreadCrumbs>(b =>
			b.indicators = Enumerable.Range(0, 4).Select(i => new GameObject("dot", typeof(RectTransform)).transform).ToArray(), s.transform));
	}
}

public class ShopTests
{
	static UIWeaponShop OpenArmoury(int money, bool statLimits = false)
	{
		ShopScene.NewMap(PlayerType.Rose, PlayerType.Wolf);
		SaveControl.instance.SetMoney(money);
		WeaponResourceControl weapons = Play.Make<WeaponResourceControl>(w =>
		{
			w.roseWeapons = new[] { "RoseAntiqueDotanuki", "RoseHarmonyBlade" };
			w.wolfWeapons = new[] { "WolfChokeGun", "WolfVapourRifle" };
		});
		Play.Make<UIWeaponPurchased>();
		Play.Make<UIWeaponSell>();
		UIWeaponShop shop = Play.Make<UIWeaponShop>(s =>
		{
			s.weaponResources = weapons;
			s.usingWeaponStatLimitations = statLimits;
			s.shopWeaponTemplate = Play.Make<UIShopWeapon>(r =>
			{
				r.purchaseButton = Play.Make<UIButtonSimpleTintSwap>(null, r.transform);
				r.buttonAppearance = Play.Make<UIPowerPurchaseButtonAppearance>(a => a.uiButtonTintSwap = r.purchaseButton, r.transform);
			}, s.transform);
		});
		Play.Frames(2);
		shop.Activate(null);
		Play.Frames(30);
		return shop;
	}

	static UIShopWeapon Row(string weapon)
	{
		return UnityEngine.Object.FindObjectsOfType<UIShopWeapon>().Single(r => r.gameObject.activeSelf && r.weaponRefName == weapon);
	}

	static bool Owns(PlayerType player, string weapon)
	{
		return SaveControl.instance.GetWeapons(player).Any(w => w.weaponName == weapon);
	}

	[Fact]
	public void BuyingAWeaponAtTheArmouryTakesTheCreditsGivesTheWeaponAndEquipsItOnYes()
	{
		OpenArmoury(500);
		ShopScene.Click(Row("RoseHarmonyBlade").purchaseButton);
		Play.Frames(30);
		Assert.Equal(200, SaveControl.instance.GetMoney());
		Assert.True(Owns(PlayerType.Rose, "RoseHarmonyBlade"));
		Assert.True(UIWeaponPurchased.instance.isActivated);

		ShopScene.Click(UIWeaponPurchased.instance.yesButton);
		Play.Frames(30);
		Assert.Equal("RoseHarmonyBlade", SaveControl.instance.GetEquippedWeapon(PlayerType.Rose));
		Assert.False(Row("RoseHarmonyBlade").purchaseButton.interactable);
	}

	[Fact]
	public void TheArmouryRefusesAPurchaseTheCreditsOrTheStatsDoNotCover()
	{
		OpenArmoury(299, statLimits: true);
		ShopScene.Click(Row("RoseHarmonyBlade").purchaseButton);
		Play.Frames(30);
		Assert.Equal(299, SaveControl.instance.GetMoney());
		Assert.False(Owns(PlayerType.Rose, "RoseHarmonyBlade"));
		Assert.False(UIWeaponPurchased.instance.isActivated);

		// Wolf's rifle needs agility 6 (he has 4): credits enough, the button still refuses.
		SaveControl.instance.SetMoney(1000);
		ShopScene.Click(UITransitionCharacterSwitcher.instance.nextButton);
		Play.Frames(5);
		Assert.Equal(PlayerType.Wolf, UITransitionCharacterSwitcher.instance.currentPlayerType);
		ShopScene.Click(Row("WolfVapourRifle").purchaseButton);
		Play.Frames(30);
		Assert.Equal(1000, SaveControl.instance.GetMoney());
		Assert.False(Owns(PlayerType.Wolf, "WolfVapourRifle"));
	}

	[Fact]
	public void SellingTheEquippedWeaponRefundsItsCostAndEquipsTheDefaultAgain()
	{
		OpenArmoury(300);
		ShopScene.Click(Row("RoseHarmonyBlade").purchaseButton);
		Play.Frames(30);
		ShopScene.Click(UIWeaponPurchased.instance.yesButton);
		Play.Frames(30);
		Assert.False(Row("RoseAntiqueDotanuki").GetSellButtonEnabled());

		ShopScene.Click(Row("RoseHarmonyBlade").sellButton);
		Play.Frames(30);
		ShopScene.Click(UIWeaponSell.instance.yesButton);
		Play.Frames(30);
		Assert.Equal(300, SaveControl.instance.GetMoney());
		Assert.False(Owns(PlayerType.Rose, "RoseHarmonyBlade"));
		Assert.Equal("RoseAntiqueDotanuki", SaveControl.instance.GetEquippedWeapon(PlayerType.Rose));
	}

	static UISelectPowers OpenJusticeStation(int money)
	{
		ShopScene.NewMap(PlayerType.Rose);
		SaveControl.instance.SetMoney(money);
		SaveControl.instance.SetPowerUnlocked(PlayerType.Rose, "SpecialFireBlade");
		Play.Make<UIJusticeTerminal>();
		UISelectPowers powers = Play.Make<UISelectPowers>(s =>
		{
			s.schoolButtons = new[] { SpecialPower.SpecialType.Melee, SpecialPower.SpecialType.Ranged, SpecialPower.SpecialType.Health, SpecialPower.SpecialType.Will }
				.Select(t => Play.Make<UIPowerSchoolButton>(b => b.powerType = t, s.transform)).ToArray();
			s.powerSlots = Enumerable.Range(0, 3).Select(i => Play.Make<UIPower>(p =>
			{
				p.index = i;
				p.button = Play.Make<UIButtonSimpleTintSwap>(null, p.transform);
			}, s.transform)).ToArray();
			s.purchaseButtonAppearance = Play.Make<UIPowerPurchaseButtonAppearance>(a => a.uiButtonTintSwap = Play.Make<UIButtonSimpleTintSwap>(null, a.transform), s.transform);
		});
		UIJusticeTerminal.instance.Activate(null);
		Play.Frames(30);
		return powers;
	}

	static void ClickPower(UISelectPowers powers, string power)
	{
		ShopScene.Click(powers.powerSlots.Single(p => p.powerRef != null && p.powerRef.resourceName == power).button);
		ShopScene.Click(powers.purchaseButtonAppearance.uiButtonTintSwap);
		Play.Frames(10);
	}

	[Fact]
	public void AtTheJusticeStationAnUnlockedPowerIsBoughtWithCreditsThenEquippedInItsSchoolSlot()
	{
		UISelectPowers powers = OpenJusticeStation(600);
		Assert.Equal("SpecialWaveBlade", SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 0));
		ClickPower(powers, "SpecialFireBlade");
		Assert.Equal(100, SaveControl.instance.GetMoney());
		Assert.Contains("SpecialFireBlade", SaveControl.instance.GetPurchasedSpecialPowers(PlayerType.Rose));

		ClickPower(powers, "SpecialFireBlade");
		Assert.Equal("SpecialFireBlade", SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 0));
		Assert.Equal("SpecialFireBlade", powers.roseCurrentPowers.melee);
		Assert.Equal(100, SaveControl.instance.GetMoney());
	}

	[Fact]
	public void APowerIsRefusedWhenTheCreditsDoNotCoverItOrTheStoryHasNotUnlockedIt()
	{
		UISelectPowers powers = OpenJusticeStation(499);
		ClickPower(powers, "SpecialFireBlade");
		Assert.Equal(499, SaveControl.instance.GetMoney());
		Assert.DoesNotContain("SpecialFireBlade", SaveControl.instance.GetPurchasedSpecialPowers(PlayerType.Rose));

		SaveControl.instance.SetMoney(1000);
		powers.schoolButtons[1].Click();
		Play.Frames(10);
		Assert.True(powers.powerSlots[0].GetLockedState());
		ClickPower(powers, "SpecialShockDart");
		Assert.Equal(1000, SaveControl.instance.GetMoney());
		Assert.DoesNotContain("SpecialShockDart", SaveControl.instance.GetPurchasedSpecialPowers(PlayerType.Rose));
		Assert.Equal("", SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 1));
	}
}
