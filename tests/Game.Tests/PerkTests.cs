using System.Linq;
using UnityEngine;
using Xunit;

public class PerkTests
{
	// The talents screen as the map's talent button opens it; Rose's tree has her strength boost at the root and a
	// health perk below it.
	static UITransitionPerks OpenTalents(int tokens)
	{
		ShopScene.NewMap(PlayerType.Rose);
		SaveControl.instance.AddTokensForPlayer(PlayerType.Rose, tokens);
		ShopScene.Open(UITransitionMapNavigation.instance.talentButton);
		return UITransitionPerks.instance;
	}

	static void Buy(UITransitionPerks screen, Perk.PerkType type)
	{
		ShopScene.Click(screen.rosePerks.GetPerks().Single(p => p.perkType == type).buttonSimpleAnim);
		Play.Frames(5);
		ShopScene.Click(screen.purchaseButton);
		Play.Frames(30);
	}

	[Fact]
	public void BuyingATalentSpendsTokensRaisesTheSavedStatAndUnlocksTheNextTalent()
	{
		UITransitionPerks screen = OpenTalents(5);
		int strength = SaveControl.instance.LoadPlayerStats(PlayerType.Rose).str;
		Assert.True(screen.rosePerks.GetPerks()[1].locked);
		Buy(screen, Perk.PerkType.BoostStrength);
		Assert.Equal(1, SaveControl.instance.GetTokenCount(PlayerType.Rose));
		CharacterInfo info = SaveControl.instance.LoadPlayerStats(PlayerType.Rose);
		Assert.True(info.str > strength);
		Assert.Equal(1, info.strengthBoostLevel);
		Assert.Contains(screen.rosePerks.GetPerks()[0].PerkName, SaveControl.instance.GetPlayerPurchasedPerks(PlayerType.Rose));
		Assert.False(screen.rosePerks.GetPerks()[1].locked);
	}

	[Fact]
	public void ATalentIsRefusedWithoutTheTokensOrWhileItsParentIsNotBought()
	{
		UITransitionPerks screen = OpenTalents(3);
		Buy(screen, Perk.PerkType.BoostStrength);
		Assert.Equal(3, SaveControl.instance.GetTokenCount(PlayerType.Rose));
		Assert.Equal(0, SaveControl.instance.LoadPlayerStats(PlayerType.Rose).strengthBoostLevel);

		SaveControl.instance.AddTokensForPlayer(PlayerType.Rose, 10);
		Buy(screen, Perk.PerkType.HP);
		Assert.Equal(13, SaveControl.instance.GetTokenCount(PlayerType.Rose));
		Assert.Equal(0, SaveControl.instance.LoadPlayerStats(PlayerType.Rose).hpBoostLevel);
		Assert.Equal("", SaveControl.instance.GetPlayerPurchasedPerks(PlayerType.Rose));
	}

	[Fact]
	public void AResetNeedsFiveJusticeCoinsThenClearsTheTalentsAndTheTreeStillTakesClicks()
	{
		UITransitionPerks screen = OpenTalents(5);
		int strength = SaveControl.instance.LoadPlayerStats(PlayerType.Rose).str;
		Buy(screen, Perk.PerkType.BoostStrength);
		ShopScene.Click(screen.resetButton);
		Play.Frames(30);
		Assert.True(UIResetPerks.instance.notEnoughJusticeGroup.activeSelf);
		ShopScene.Click(UIResetPerks.instance.buttonYes);
		ShopScene.Click(UIResetPerks.instance.buttonOK);
		Play.Frames(30);
		Assert.Equal(1, SaveControl.instance.LoadPlayerStats(PlayerType.Rose).strengthBoostLevel);

		SaveControl.instance.AddJusticeCoins(PlayerType.Rose, 5);
		ShopScene.Click(screen.resetButton);
		Play.Frames(30);
		ShopScene.Click(UIResetPerks.instance.buttonYes);
		Play.Frames(30);
		CharacterInfo info = SaveControl.instance.LoadPlayerStats(PlayerType.Rose);
		Assert.Equal(0, SaveControl.instance.GetJusticeCoins(PlayerType.Rose));
		Assert.Equal(0, info.strengthBoostLevel);
		Assert.Equal(strength, info.str);
		Assert.Equal("", SaveControl.instance.GetPlayerPurchasedPerks(PlayerType.Rose));
		Assert.False(screen.rosePerks.GetPerks()[0].purchased);

		Perk root = screen.rosePerks.GetPerks()[0];
		ShopScene.Click(root.buttonSimpleAnim);
		Play.Frames(5);
		Assert.Same(root, screen.rosePerks.currentActivePerk);
		Assert.True(root.imageBackgroundSelected.enabled);
	}
}
