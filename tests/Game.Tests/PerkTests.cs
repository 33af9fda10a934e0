/*
 * Drives the talents screen with the clicks a player makes and checks what the save holds
 * afterwards. Each test opens the screen with Rose holding a set number of tokens. Buying selects
 * a talent in her tree, then presses purchase, so the save's tokens, stats, boost levels and
 * bought-perk list show whether it went through. A reset passes through a dialog whose Yes shows
 * only once she has enough justice coins.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PerkTests
{
	[Fact]
	public void BuyingATalentSpendsTokensRaisesTheSavedStatAndUnlocksTheNextTalent()
	{
		UITransitionPerks screen = Play.OpenTalents(5);
		int strength = SaveControl.instance.LoadPlayerStats(PlayerType.Rose).str;
		Assert.True(screen.rosePerks.GetPerks()[1].locked);
		Play.BuyTalent(Perk.PerkType.BoostStrength);
		// Five tokens less the strength talent's price leaves one, so it costs four here.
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
		Play.OpenTalents(3);
		Play.BuyTalent(Perk.PerkType.BoostStrength);
		// Three tokens are short of that price, so count and level stay unchanged.
		Assert.Equal(3, SaveControl.instance.GetTokenCount(PlayerType.Rose));
		Assert.Equal(0, SaveControl.instance.LoadPlayerStats(PlayerType.Rose).strengthBoostLevel);

		SaveControl.instance.AddTokensForPlayer(PlayerType.Rose, 10);
		Play.BuyTalent(Perk.PerkType.HP);
		// With 13 tokens the health talent is still refused, as its parent was never bought;
		// nothing is spent or recorded.
		Assert.Equal(13, SaveControl.instance.GetTokenCount(PlayerType.Rose));
		Assert.Equal(0, SaveControl.instance.LoadPlayerStats(PlayerType.Rose).hpBoostLevel);
		Assert.Equal("", SaveControl.instance.GetPlayerPurchasedPerks(PlayerType.Rose));
	}

	[Fact]
	public void AResetNeedsFiveJusticeCoinsThenClearsTheTalentsAndTheTreeStillTakesClicks()
	{
		UITransitionPerks screen = Play.OpenTalents(5);
		int strength = SaveControl.instance.LoadPlayerStats(PlayerType.Rose).str;
		Play.BuyTalent(Perk.PerkType.BoostStrength);
		Play.Click(screen.resetButton, 30);
		Assert.True(UIResetPerks.instance.notEnoughJusticeGroup.activeSelf);
		Assert.Equal("Rose has only 0 justice coins.", UIResetPerks.instance.needMoreTalentsText.text);
		Assert.False(UIResetPerks.instance.buttonYes.gameObject.activeInHierarchy);
		Play.Click(UIResetPerks.instance.buttonOK, 30);
		// Dismissing the refusal leaves the bought talent in place.
		Assert.Equal(1, SaveControl.instance.LoadPlayerStats(PlayerType.Rose).strengthBoostLevel);

		SaveControl.instance.AddJusticeCoins(PlayerType.Rose, 5);
		Play.Click(screen.resetButton, 30);
		Play.Click(UIResetPerks.instance.buttonYes, 30);
		CharacterInfo info = SaveControl.instance.LoadPlayerStats(PlayerType.Rose);
		// The reset spends all five coins and returns strength to its value before the purchase.
		Assert.Equal(0, SaveControl.instance.GetJusticeCoins(PlayerType.Rose));
		Assert.Equal(0, info.strengthBoostLevel);
		Assert.Equal(strength, info.str);
		Assert.Equal("", SaveControl.instance.GetPlayerPurchasedPerks(PlayerType.Rose));
		Assert.False(screen.rosePerks.GetPerks()[0].purchased);

		Perk root = screen.rosePerks.GetPerks()[0];
		// After the reset the tree still selects a talent on click.
		Play.Click(root.buttonSimpleAnim, 5);
		Assert.Same(root, screen.rosePerks.currentActivePerk);
		Assert.True(root.imageBackgroundSelected.enabled);
		// Clicked again, it stays the active one.
		Play.Click(root.buttonSimpleAnim, 5);
		Assert.True(root.imageBackgroundSelected.enabled);
	}
}
