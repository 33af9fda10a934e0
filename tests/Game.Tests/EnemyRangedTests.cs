using System.Linq;
using UnityEngine;
using Xunit;

// Enemies that shoot: the ranged zombot's straight-ahead shot (WeaponRanged fired with no target) and turrets.
public class EnemyRangedTests
{
	const string Levels = "Prefabs/LevelData/";

	// A turret's aim as TurretStateControl builds it from a heading (north is 270).
	static Quaternion Aim(float heading) { return Quaternion.Euler(-90f, heading, 0f); }

	[Fact]
	public void ARangedZombotShootsTheHeroInFrontOfItThenWalksUp()
	{
		// "P..E", the zombot facing west: the hero waits, the zombot fires its bullet along its line, then moves.
		MasterControl mc = EnemyTests.EnemyTurn(Levels + "Enemy-Ranged");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		ZombotRangedStateControl zombot = (ZombotRangedStateControl)mc.GetActiveEnemyControllers()[0];
		Assert.Equal(rose.currMaxHealth - 3, rose.currHealth);
		Assert.True(Play.Col(zombot) < 3);
		Assert.False(((WeaponRanged)zombot.weapon).GetProjectile().isActive);
	}

	[Fact]
	public void ARangedZombotNeverShootsThroughAnAllyAndFacingAwayItTurnsToTheHeroForItsNextShot()
	{
		// "P.EE", both facing west: the back one has its ally in its line and holds fire; only the front one hits.
		MasterControl mc = Play.StartMission(Levels + "Enemy-RangedPair");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		EnemyTests.PassTurn(mc);
		EnemyTests.NextTurn(mc);
		EnemyTests.NextTurn(mc);
		Assert.Equal(rose.currMaxHealth - 3, rose.currHealth);

		// "P..E" facing east: the shot goes nowhere, it walks west and ends its turn facing her; next round it hits.
		mc = EnemyTests.EnemyTurn(Levels + "Enemy-RangedAway");
		rose = mc.GetActivePlayerControllers()[0];
		EnemyStateControl zombot = mc.GetActiveEnemyControllers()[0];
		Assert.Equal(rose.currMaxHealth, rose.currHealth);
		Assert.True(Play.Col(zombot) < 3);
		Assert.True(Vector3.Dot(zombot.characterModelRef.transform.forward, Vector3.left) > 0.9f);
		// She ends her turn; in round two she waits again and it fires.
		EnemyTests.EnemyTurnNextRound(mc);
		Assert.Equal(rose.currMaxHealth - 3, rose.currHealth);
	}

	[Fact]
	public void ATurretShootsTheHeroInItsConeOfFire()
	{
		// "P..T", the turret pointing west at her, three tiles away.
		MasterControl mc = EnemyTests.EnemyTurn(Levels + "Enemy-Turret");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		Assert.Equal(rose.currMaxHealth - 4, rose.currHealth);
		Assert.Equal(3, Play.Col(mc.GetActiveEnemyControllers().Cast<TurretStateControl>().Single()));
	}

	[Fact]
	public void ATurretWithNobodyInItsConeTurnsInsteadAndALockedOneKeepsItsAim()
	{
		// Both point north, away from her: the free one turns by its rotation per turn, the static one stays.
		MasterControl mc = Play.StartMission(Levels + "Enemy-TurretAway");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		TurretStateControl[] turrets = mc.GetActiveEnemyControllers().Cast<TurretStateControl>().ToArray();
		TurretStateControl free = turrets.Single(t => !t.isRotationLocked), locked = turrets.Single(t => t.isRotationLocked);
		EnemyTests.PassTurn(mc);
		EnemyTests.NextTurn(mc);
		EnemyTests.NextTurn(mc);
		Assert.Same(rose, mc.currCharacter);
		Assert.Equal(rose.currMaxHealth, rose.currHealth);
		Assert.Equal(45f, Quaternion.Angle(Aim(270f), ((Turret)free.characterModelRef).turretRotationQuaternion), 1);
		Assert.Equal(0f, Quaternion.Angle(Aim(270f), ((Turret)locked.characterModelRef).turretRotationQuaternion), 1);
		Assert.Equal(0, free.numActionsRemainThisTurn);
	}
}
