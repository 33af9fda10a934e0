using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The map's shops as the player opens them: the Map scene started by the host, then the nav bar's buttons.
public static class ShopScene
{
	// Calls a method the game keeps to itself (e.g. SaveControl's Save).
	public static void Call(object target, string method)
	{
		target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(target, null);
	}

	// A new program whose save knows these heroes and has every shop opened (as the story opens them), on the Chapter 1
	// map once it is idle.
	public static void NewMap(params PlayerType[] known)
	{
		Play.NewProgram();
		foreach (PlayerType p in known) SaveControl.instance.SetPlayerIsKnownToUser(p, true, false);
		foreach (ShopType shop in Enum.GetValues(typeof(ShopType))) SaveControl.instance.UnlockShopLocation(shop, false);
		SessionSettings.instance.currentChapter = Chapter.Chapter1;
		UITransitionLevelLoad.instance.Activate("Map");
		MapScene.Start();
	}
}

public class ShopTests
{
	static void OpenArmoury(int money)
	{
		ShopScene.NewMap(PlayerType.Rose, PlayerType.Wolf);
		SaveControl.instance.SetMoney(money);
		Play.Click(UITransitionMapNavigation.instance.armouryButton, 30);
	}

	static UIShopWeapon Row(string weapon)
	{
		return UnityEngine.Object.FindObjectsOfType<UIShopWeapon>().Single(r => r.gameObject.activeSelf && r.weaponRefName == weapon);
	}

	static bool Owns(PlayerType player, string weapon)
	{
		return SaveControl.instance.GetWeapons(player).Any(w => w.weaponName == weapon);
	}

	// Clicks the weapon's buy button: the hero owns it and the purchase screen is up only if bought, and the credits
	// left are those given.
	static void Buy(PlayerType player, string weapon, int moneyLeft, bool bought)
	{
		Play.Click(Row(weapon).purchaseButton, 30);
		Assert.Equal(moneyLeft, SaveControl.instance.GetMoney());
		Assert.Equal(bought, Owns(player, weapon));
		Assert.Equal(bought, UIWeaponPurchased.instance.isActivated);
	}

	[Fact]
	public void BuyingAWeaponAtTheArmouryTakesTheCreditsGivesTheWeaponAndEquipsItOnYes()
	{
		OpenArmoury(500);
		Buy(PlayerType.Rose, "RoseHarmonyBlade", 200, true);

		Play.Click(UIWeaponPurchased.instance.yesButton, 30);
		Assert.Equal("RoseHarmonyBlade", SaveControl.instance.GetEquippedWeapon(PlayerType.Rose));
		Assert.False(Row("RoseHarmonyBlade").purchaseButton.interactable);
	}

	[Fact]
	public void TheArmouryRefusesAPurchaseTheCreditsOrTheStatsDoNotCover()
	{
		OpenArmoury(299);
		Buy(PlayerType.Rose, "RoseHarmonyBlade", 299, false);

		// Wolf's rifle needs agility 6 (he has 4): credits enough, the button still refuses.
		SaveControl.instance.SetMoney(1000);
		Play.Click(UITransitionCharacterSwitcher.instance.nextButton, 5);
		Assert.Equal(PlayerType.Wolf, UITransitionCharacterSwitcher.instance.currentPlayerType);
		Buy(PlayerType.Wolf, "WolfVapourRifle", 1000, false);
	}

	[Fact]
	public void SellingTheEquippedWeaponRefundsItsCostAndEquipsTheDefaultAgain()
	{
		OpenArmoury(300);
		Play.Click(Row("RoseHarmonyBlade").purchaseButton, 30);
		// Both dialogs name the weapon as its row does.
		Assert.Equal("Harmony Blade", Row("RoseHarmonyBlade").weaponName.text);
		Assert.Equal("Harmony Blade", UIWeaponPurchased.instance.weaponNameLabel.text);
		Play.Click(UIWeaponPurchased.instance.yesButton, 30);
		Assert.False(Row("RoseAntiqueDotanuki").GetSellButtonEnabled());

		Play.Click(Row("RoseHarmonyBlade").sellButton, 30);
		Assert.Equal("Harmony Blade", UIWeaponSell.instance.weaponNameLabel.text);
		Play.Click(UIWeaponSell.instance.yesButton, 30);
		Assert.Equal(300, SaveControl.instance.GetMoney());
		Assert.False(Owns(PlayerType.Rose, "RoseHarmonyBlade"));
		Assert.Equal("RoseAntiqueDotanuki", SaveControl.instance.GetEquippedWeapon(PlayerType.Rose));
	}

	static UISelectPowers OpenJusticeStation(int money)
	{
		ShopScene.NewMap(PlayerType.Rose);
		SaveControl.instance.SetMoney(money);
		SaveControl.instance.SetPowerUnlocked(PlayerType.Rose, "SpecialFireBlade");
		Play.Click(UITransitionMapNavigation.instance.justiceButton, 30);
		return UISelectPowers.instance;
	}

	[Fact]
	public void AtTheJusticeStationAnUnlockedPowerIsBoughtWithCreditsThenEquippedInItsSchoolSlot()
	{
		UISelectPowers powers = OpenJusticeStation(600);
		Assert.Equal("SpecialWaveBlade", SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 0));
		Play.PickPower("SpecialFireBlade");
		Assert.Equal(100, SaveControl.instance.GetMoney());
		Assert.Contains("SpecialFireBlade", SaveControl.instance.GetPurchasedSpecialPowers(PlayerType.Rose));

		Play.PickPower("SpecialFireBlade");
		Assert.Equal("SpecialFireBlade", SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 0));
		Assert.Equal("SpecialFireBlade", powers.roseCurrentPowers.melee);
		Assert.Equal(100, SaveControl.instance.GetMoney());
	}

	[Fact]
	public void APowerIsRefusedWhenTheCreditsDoNotCoverItOrTheStoryHasNotUnlockedIt()
	{
		UISelectPowers powers = OpenJusticeStation(499);
		Play.PickPower("SpecialFireBlade");
		Assert.Equal(499, SaveControl.instance.GetMoney());
		Assert.DoesNotContain("SpecialFireBlade", SaveControl.instance.GetPurchasedSpecialPowers(PlayerType.Rose));

		SaveControl.instance.SetMoney(1000);
		Play.Click(powers.schoolButtons[1], 10);
		Assert.True(powers.powerSlots[0].GetLockedState());
		Play.PickPower("SpecialShockDart");
		Assert.Equal(1000, SaveControl.instance.GetMoney());
		Assert.DoesNotContain("SpecialShockDart", SaveControl.instance.GetPurchasedSpecialPowers(PlayerType.Rose));
		Assert.Equal("", SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 1));
	}
}
