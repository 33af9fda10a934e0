using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Bosses and the enemies that shoot from afar: their data where ManageEnemies.EnemyResourceString looks, and their
// turns in a mission.
public class BossTests
{
	const string Levels = "Prefabs/LevelData/";

	[Theory]
	[InlineData(CharacterType.ArenaChampion, typeof(ArenaChampionControl))]
	[InlineData(CharacterType.Kurtz, typeof(EnemyKurtzStateControl))]
	[InlineData(CharacterType.Kurtz_Boss, typeof(EnemyKurtzStateControl))]
	[InlineData(CharacterType.MadDog, typeof(EnemyMadDogBossControl))]
	[InlineData(CharacterType.MadDog_Easy, typeof(EnemyMadDogControl))]
	[InlineData(CharacterType.Malady, typeof(EnemyMaladyStateControl))]
	[InlineData(CharacterType.MaladyBoss, typeof(EnemyMaladyStateControl))]
	[InlineData(CharacterType.Malady_Decoy, typeof(EnemyMaladyDecoyStateControl))]
	[InlineData(CharacterType.Seven_Hostile, typeof(EnemySevenStateControl))]
	[InlineData(CharacterType.ZeroBoss, typeof(ZeroBossControl))]
	[InlineData(CharacterType.ZeroBossFinalLevel, typeof(ZeroBossFinalLevelControl))]
	[InlineData(CharacterType.ZeroChapter1, typeof(ZeroChapter1Control))]
	[InlineData(CharacterType.JackalThug_Boss, typeof(JackalThugBossStateControl))]
	[InlineData(CharacterType.JackalThug_Boss_Despawns, typeof(JackalThugBossStateControl))]
	[InlineData(CharacterType.Five, typeof(FiveStateControl))]
	[InlineData(CharacterType.Six_Boss, typeof(InitiateConfessorControl))]
	[InlineData(CharacterType.Engine_Avatar, typeof(EnemyEngineAvatarStateControl))]
	[InlineData(CharacterType.Justice_Servitor, typeof(EnemyJusticeServitorStateControl))]
	[InlineData(CharacterType.ZombieRanged, typeof(ZombieRangedStateControl))]
	[InlineData(CharacterType.Zombot_Ranged_Adv, typeof(ZombotRangedAdvancedStateControl))]
	[InlineData(CharacterType.GhostGunner, typeof(GhostGunnerStateControl))]
	[InlineData(CharacterType.GhostGunner_Despawns, typeof(GhostGunnerStateControl))]
	[InlineData(CharacterType.Ghost_Sniper, typeof(EnemyGhostSniperStateControl))]
	[InlineData(CharacterType.GhostHammer, typeof(GhostHammerStateControl))]
	[InlineData(CharacterType.JackalBomber, typeof(JackalBomberStateControl))]
	[InlineData(CharacterType.Ghost_Flamer, typeof(EnemyGhostFlamerStateControl))]
	[InlineData(CharacterType.Turret_Flamer, typeof(TurretFlamerStateControl))]
	public void EachEnemyLoadsWhereItsTypeSaysWithItsClassAndThePowersItLoadsByPath(CharacterType type, Type control)
	{
		GameObject prefab = (GameObject)Resources.Load(ManageEnemies.EnemyResourceString(type));
		Assert.NotNull(prefab);
		EnemyStateControl enemy = prefab.GetComponent<EnemyStateControl>();
		Assert.Equal(control, enemy.GetType());
		Assert.Equal(type, enemy.characterType);
		Assert.NotNull(enemy.GetComponentInChildren<CharacterVision>().meshReference);
		// Powers and decoys the boss instantiates by path (knockbackBlastPath, overwatchPowerPath, decoyResourcePath, ...).
		foreach (FieldInfo path in control.GetFields().Where(f => f.FieldType == typeof(string) && f.Name.EndsWith("Path")))
			Assert.NotNull(Resources.Load((string)path.GetValue(enemy)));
	}

	[Fact]
	public void ZeroGroundPoundsTheHeroOnHisTurnAndFallsWhenSheStrikesHimDown()
	{
		// "P.E", Zero facing her; the level sets Rose to 40 HP. She waits: his pound (first turn) hits everyone within
		// two tiles for 20 and stuns them, then he walks up beside her.
		MasterControl mc = Play.StartMission(Levels + "Boss-Zero");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		ZeroBossControl zero = (ZeroBossControl)mc.GetActiveEnemyControllers()[0];
		FieldElement tile = rose.characterFieldElement;
		int offered = 0;
		EnemyTests.PassTurn(mc);
		rose.waitingForInputEvents += c => offered++;
		Play.Until(() => rose.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Stun));
		Assert.Equal(20, rose.currHealth);
		// Stunned ("misses a turn"), she misses the rest of her turn: offered no input, she stays put and the stun passes
		// with it. In round two (the fight worn him down to his last point) her blow fells him and the mission is won.
		EnemyTests.NextTurn(mc);
		EnemyTests.PassTurn(mc);
		Assert.Equal(2, mc.roundCount);
		Assert.Equal(1, Play.Col(zero));
		Assert.Equal(0, offered);
		Assert.Same(tile, rose.characterFieldElement);
		Assert.False(rose.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Stun));
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		zero.SetHealth(1);
		rose.selectionControlRef.ForceClickOn(zero.characterFieldElement);
		Play.Until(() => mc.uiTransitionGameCompleteTokens.isActivated);
		Assert.False(zero.IsAlive());
	}

	[Fact]
	public void AGhostSniperStepsUpAndTakesAimThenShootsTheHeroOnItsNextTurn()
	{
		// "P....S", the sniper facing her: it walks one tile (into its range of 5) and aims, which ends its turn.
		MasterControl mc = EnemyTests.EnemyTurn(Levels + "Enemy-Sniper");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		EnemyGhostSniperStateControl sniper = (EnemyGhostSniperStateControl)mc.GetActiveEnemyControllers()[0];
		Assert.Equal(4, Play.Col(sniper));
		Assert.Equal(EnemyGhostSniperStateControl.SniperState.AIMED, sniper.sniperState);
		Assert.Equal(rose.currMaxHealth, rose.currHealth);
		// Round two: aimed, it fires at her for its weapon's 5.
		EnemyTests.EnemyTurnNextRound(mc);
		Assert.Equal(rose.currMaxHealth - 5, rose.currHealth);
		Assert.Equal(4, Play.Col(sniper));
	}

	[Fact]
	public void TheArenaChampionDrainsTheChargedPowerOfTheHeroItWounds()
	{
		// Rose and the champion side by side, the level charging Rose's powers: she waits, the champion strikes her and drains her one power, showing the
		// drain at her from the environment's tile-drain pool.
		MasterControl mc = Play.StartMission(Levels + "Boss-Arena");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		SpecialPower power = rose.specialPowers.Single(p => p != null);
		Assert.Equal(1f, power.percentReadyToActivate);
		EnemyTests.PassTurn(mc);
		EnemyTests.NextTurn(mc);
		Assert.True(rose.currHealth < rose.currMaxHealth);
		Assert.Equal(0f, power.percentReadyToActivate);
		// The drain shows all its flares (Activate turns off the per-type ones).
		Assert.Contains(EnvironmentControl.instance.tileDrainPool.GetComponentsInChildren<TriggerTileDrainFX>(), fx => !fx.healthFX.gameObject.activeSelf);
	}
}
