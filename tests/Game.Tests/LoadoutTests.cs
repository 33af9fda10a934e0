using System.Linq;
using UnityEngine;
using Xunit;

// What the map's loadout screens save takes effect in a mission: gems socketed in the hero's weapon, bought talents.
public class LoadoutTests
{
	// The party screen's launch button saves what the map screens left.
	static void Launch()
	{
		ShopScene.Call(SaveControl.instance, "Save");
	}

	// The gems go into Rose's weapon the way the weapons tab saves its sockets; a weapon named is bought and equipped first.
	static void Socket(string weapon, params string[] gems)
	{
		Play.NewProgram();
		if (weapon != null)
		{
			SaveControl.instance.AddWeapon(new WeaponInfo(Resources.Load<Weapon>("Prefabs/WeaponObjects/" + weapon)), PlayerType.Rose);
			SaveControl.instance.SetEquippedWeapon(PlayerType.Rose, weapon);
		}
		WeaponInfo info = SaveControl.instance.GetWeaponInfoFor(PlayerType.Rose, SaveControl.instance.GetEquippedWeapon(PlayerType.Rose));
		info.itemIDs.AddRange(gems);
		SaveControl.instance.SetWeaponInfo(PlayerType.Rose, info);
		Launch();
	}

	[Fact]
	public void ARedGemInTheEquippedBladeAddsItsDamageToEveryStrike()
	{
		Socket(null, "RedDamageGem");
		MasterControl mc = Play.StartMission(MissionTests.Level, true);
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Assert.Equal("RedDamageGem", rose.weapon.craftedItems.Single().itemID);
		// Her blade's +1 for her strength 4, and the gem's +1.
		Assert.Equal(2, rose.attackScore);
		// Rose walks two melee tiles to the enemy's side.
		Play.Walk(rose, 1f, 0f, 2);
		Assert.Equal(4, rose.attackScore);
		// The strike (4 with her strength bonus) fells the 4-HP enemy: count what it dealt.
		int dealt = 0;
		enemy.receiveDamageEvents += (c, source, damage) => dealt += damage;
		rose.selectionControlRef.ForceClickOn(enemy.characterFieldElement);
		Play.Until(() => !enemy.IsAlive());
		Assert.Equal(4, dealt);
	}

	[Fact]
	public void BoughtTalentsRaiseTheHerosStrengthAndWhatEachMeleeTileAddsToHerAttack()
	{
		Play.OpenTalents(8);
		Play.BuyTalent(Perk.PerkType.BoostStrength);
		Play.BuyTalent(Perk.PerkType.ChannelStrength);
		Assert.Equal(0, SaveControl.instance.GetTokenCount(PlayerType.Rose));
		Launch();

		MasterControl mc = Play.StartMission(MissionTests.Level, true);
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		Assert.Equal(4 + 3, rose.GetStrength());
		Assert.Equal(1, rose.meleeTileAffinity);
		// Her blade counts strength: 7 gives +2 where 4 gave +1.
		Assert.Equal(2, rose.attackScore);
		Play.Walk(rose, 1f, 0f, 2);
		Assert.Equal(2 + 2 * 2, rose.attackScore);
	}

	// Gems that guard: the ward takes off a share of a strike by its race's entry (at most half), the vitality gem adds
	// its hit points; both fit the two sockets of the blade bought at the armoury.
	[Fact]
	public void AWardGemTakesAtMostHalfOfAStrikeAndAVitalityGemAddsHitPoints()
	{
		Socket("RoseHarmonyBlade", "GreenWardGem", "BlueVitalityGem");
		MasterControl mc = Play.StartMission(MissionTests.Level, true);
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		// Her 20 hit points and the gem's 2.
		Assert.Equal(20 + 2, rose.currHealth);
		Play.Walk(rose, 1f, 0f, 2);
		int strike = 0, taken = 0;
		rose.receiveDamageEvents += (c, source, damage) => { strike = enemy.attackScore; taken += damage; };
		Play.Click(mc.uiTransitionGame.uiTurnList.buttonEndTurn, 1);
		Play.Until(() => mc.currCharacter == rose && mc.roundCount == 2);
		Assert.Equal(strike - strike / 2, taken);
		Assert.Equal(20 + 2 - taken, rose.currHealth);
	}

	// A revival gem: the hero who falls with it gets up again with half her health and the mission goes on; the gem is
	// spent and revives no more.
	[Fact]
	public void AHeroWhoFallsWithARevivalGemGetsUpOnceWithHalfHerHealth()
	{
		Socket(null, "WhiteRevivalGem");
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Training-LastStand", true);
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Play.Walk(rose, 1f, 0f, 2);
		bool fell = false;
		rose.receiveDamageEvents += (c, source, damage) => fell |= c.currHealth == 0;
		rose.selectionControlRef.ForceClickOn(enemy.characterFieldElement);
		Play.Until(() => mc.currCharacter == rose && mc.roundCount == 2);
		Assert.True(fell);
		Assert.True(rose.IsAlive());
		Assert.Equal(rose.maxHealth / 2, rose.currHealth);
		Assert.Contains(rose, mc.characterTurnList);
		Assert.False(mc.uiTransitionGameFailed.isActivated);
		Assert.True(rose.weapon.craftedItems[0].shouldDestroy);
		Assert.Null(rose.weapon.GetRevivalGem());
	}
}
