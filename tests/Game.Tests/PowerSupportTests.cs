using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The heal and support, self buff, defensive and tile powers: their data, and one of each kind at work in a mission.
// Rose carries them all (a power works for any hero); the level charges them before her first turn. Reflect2 rides
// along: a hero who carries it begins her turns before it has been cast on anyone.
public class PowerSupportTests : PowerMission
{
	static readonly string[] Loadout = { "SpecialCoreStrike", "SpecialMeleeDodge", "SpecialFullHeal", "SpecialMeleeRush", "SpecialReflect2" };
	const int Strike = 0, Dodge = 1, Heal = 2, Rush = 3;

	static readonly System.Type[] Classes = {
		typeof(SpecialFullHeal), typeof(SpecialRegen), typeof(SpecialStabilise), typeof(SpecialTransfusion), typeof(SpecialTransferEnergy),
		typeof(SpecialHaste), typeof(SpecialAwaken), typeof(SpecialMeleeFocus), typeof(SpecialClearMind), typeof(SpecialClearVision),
		typeof(SpecialStrengthOfBody), typeof(SpecialStrengthOfMind), typeof(SpecialDetox), typeof(SpecialDispel), typeof(SpecialExtinguish),
		typeof(SpecialReflect2), typeof(SpecialBladeFocus), typeof(SpecialCriticalFocus), typeof(SpecialDeadlyAim), typeof(SpecialBleedAttack),
		typeof(SpecialKnifeHand), typeof(SpecialNerveStrike), typeof(SpecialPointBlankShot), typeof(SpecialShockStrike),
		typeof(SpecialTranquiliserDart), typeof(SpecialVenomBlade), typeof(SpecialExecution), typeof(SpecialAccuracyBoost),
		typeof(SpecialStrengthBoost), typeof(SpecialRampage), typeof(SpecialBloodLust), typeof(SpecialAbsorbEnergy),
		typeof(SpecialBallisticShield), typeof(SpecialBarrier), typeof(SpecialBulletCatch), typeof(SpecialBurningSoul), typeof(SpecialDodge),
		typeof(SpecialDodgeABullet), typeof(SpecialIronShirt), typeof(SpecialMeleeDodge), typeof(SpecialReflect), typeof(SpecialReflectShot),
		typeof(SpecialReflectiveBarrier), typeof(SpecialOverwatch), typeof(SpecialShockPath), typeof(SpecialTeleport), typeof(SpecialTelekenesis),
		typeof(SpecialPsychicWard), typeof(SpecialVoidRift), typeof(SpecialDetonateTiles), typeof(SpecialDetoxGrid),
		typeof(SpecialImposeNeutrality), typeof(SpecialTacticalScramble), typeof(SpecialPathOfWar) };

	// The names the code gives powers whose class is named otherwise (the map's first chapter, the debug loadouts).
	static readonly Dictionary<string, System.Type> Named = new Dictionary<string, System.Type> {
		{ "SpecialCoreStrike", typeof(SpecialPowerStrike) }, { "SpecialPathOfPeace", typeof(SpecialPathOfWar) },
		{ "SpecialMeleeRush", typeof(SpecialPowerTileBomb) }, { "SpecialAccuracyRush", typeof(SpecialPowerTileBomb) },
		{ "SpecialRangedRush", typeof(SpecialPowerTileBomb) }, { "SpecialMindRush", typeof(SpecialPowerTileBomb) },
		{ "SpecialHealthRush", typeof(SpecialPowerTileBomb) } };

	[Fact]
	public void EveryPowerOfTheseKindsHasItsPrefabWithItsClassAndAHeroWhoseShopOffersIt()
	{
		Play.NewProgram();
		SpecialPowerResourceControl powers = SpecialPowerResourceControl.instance;
		List<string> offered = new[] { PlayerType.Rose, PlayerType.Wolf, PlayerType.Doc, PlayerType.Seven }
			.SelectMany(h => powers.GetPowerResourcePaths(h, false)).ToList();
		Assert.All(offered, name => Assert.NotNull(powers.GetSpecialPowerResource(name)));
		foreach (KeyValuePair<string, System.Type> power in Classes.ToDictionary(c => c.Name, c => c).Concat(Named))
		{
			Assert.IsType(power.Value, powers.GetSpecialPowerResource(power.Key));
			Assert.Contains(power.Key, offered);
		}
		// Malady's shield, which only her model can show, is no hero's.
		Assert.IsType<SpecialChaosShield>(powers.GetSpecialPowerResource("SpecialChaosShield"));
	}

	[Fact]
	public void FullHealRestoresRoseToHerMaximum()
	{
		Start("Prefabs/LevelData/Training-Powers", PlayerType.Rose, Loadout);
		Use(Heal);
		Tap(caster);
		UntilDone();
		Assert.Equal(caster.currMaxHealth, caster.currHealth);
		Assert.Equal(0f, Power(Heal).percentReadyToActivate);
	}

	[Fact]
	public void CoreStrikeMakesRosesNextBlowOnACyberUnitHalfAgainAsStrongThenIsSpent()
	{
		Start("Prefabs/LevelData/Training-Powers", PlayerType.Rose, Loadout);
		EnemyStateControl near = Enemy(true);
		int blow = caster.CalculateFinalAttackValue(near);
		Use(Strike);
		UntilDone();
		int strike = caster.CalculateFinalAttackValue(near);
		Assert.Equal(Mathf.RoundToInt(blow * 1.5f), strike);
		Assert.True(strike > blow);

		Tap(near);
		UntilDone();
		Assert.Equal(10 - strike, near.currHealth);
		Assert.False(Power(Strike).IsActive());
	}

	// Where criticals are allowed, Rose strikes the zombot; in her next turn Critical Focus (readied at once, as Surge
	// readies powers) makes her next blow a critical, which the zombot shows as such with its own number.
	[Fact]
	public void AfterABlowCriticalFocusMakesRosesNextBlowACriticalThatShowsOverTheZombot()
	{
		Start("Prefabs/LevelData/Story-Gang", PlayerType.Rose, new[] { "SpecialCriticalFocus" });
		caster.specialPowerControl.ChargeAllPowers();
		EnemyStateControl zombot = mc.GetActiveEnemyControllers()[0];
		Play.Walk(caster, 1f, 0f, 2);
		Tap(zombot);
		Play.Until(() => mc.currCharacter == caster && mc.roundCount == 2 && caster.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Use(0);
		UntilDone();
		int blow = 0;
		zombot.receiveDamageEvents += (c, source, damage) => blow = damage;
		Tap(zombot);
		Play.Until(() => blow > 0, 300);
		Play.Until(() => zombot.characterModelRef.uiCharacterInfoText.text.text == "Critical! -" + blow + " HP!", 120);
	}

	[Fact]
	public void MeleeDodgeLetsRoseTakeTheZombotsBlowUnhurtAndIsSpentByIt()
	{
		Start("Prefabs/LevelData/Training-Defence", PlayerType.Rose, Loadout);
		Use(Dodge);
		UntilDone();
		Assert.True(Power(Dodge).IsActive());
		EnemyTests.PassTurn(mc);
		EnemyStateControl zombot = mc.GetActiveEnemyControllers()[0];
		Assert.Same(zombot, mc.currCharacter);
		EnemyTests.NextTurn(mc);
		// It walked up and struck (its actions are spent), and the blow did nothing.
		Assert.Equal(0, zombot.numActionsRemainThisTurn);
		Assert.Equal(caster.currMaxHealth, caster.currHealth);
		Assert.False(Power(Dodge).IsActive());
	}

	[Fact]
	public void MeleeRushTurnsEveryTileAroundRoseIntoAMeleeTile()
	{
		Start("Prefabs/LevelData/Training-Powers", PlayerType.Rose, Loadout);
		List<Collectible> around = GameField.instance.GetCustomGridAsList(caster.characterFieldElement, 1)
			.Where(t => t != null).Select(t => t.GetCollectible()).Where(c => c != null).ToList();
		Assert.Contains(around, c => c.type != CollectibleType.Melee);
		Use(Rush);
		UntilDone();
		Assert.All(around, c => Assert.Equal(CollectibleType.Melee, c.type));
		Assert.Equal(0f, Power(Rush).percentReadyToActivate);
	}

	// Barrier, Surge (a justice power: five coins charge it) and Reflect on Rose, each with the buffs its code names (the
	// HUD's status icon goes round them and the nitrium immunity Barrier adds); then Teleport: she points at a tile and
	// confirms on the panel, and stands there.
	[Fact]
	public void BarrierSurgeAndReflectBuffRoseAndTeleportTakesHerToThePointedTileOnConfirm()
	{
		Start("Prefabs/LevelData/Training-Powers", PlayerType.Rose, new[] { "SpecialBarrier", "SpecialSurge", "SpecialReflect", "SpecialTeleport" }, 5);
		Use(0);
		UntilDone();
		Image status = mc.uiTransitionGame.uiActiveCharacter.statusImage;
		Play.Until(() => status.sprite == ImmunityIconHelper.instance.defaultIcon, 600);
		Use(1);
		UntilDone();
		Use(2);
		UntilDone();
		Assert.All(new[] { PersistentStateControl.PersistentEffectType.Invulnerable, PersistentStateControl.PersistentEffectType.Strengthened,
			PersistentStateControl.PersistentEffectType.Focus, PersistentStateControl.PersistentEffectType.Regen, PersistentStateControl.PersistentEffectType.Reflect },
			e => Assert.True(caster.persistentStateControl.HasEffect(e), e.ToString()));

		FieldElement tile = GameField.instance.GetElement(2, 1);
		Use(3);
		Play.Until(() => UITransitionSpecialConfirm.instance.isActivated, 200);
		MouseTests.Point(tile);
		MouseTests.Button(true);
		MouseTests.Button(false);
		Play.Click(UITransitionSpecialConfirm.instance.uiButton, 2);
		UntilDone();
		Assert.Same(tile, caster.characterFieldElement);
		Assert.Equal(0f, Power(3).percentReadyToActivate);
	}
}
