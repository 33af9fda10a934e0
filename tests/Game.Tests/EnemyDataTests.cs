using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The path-finding enemies' data: each resource ManageEnemies names for them, and a few of them at work in a mission.
public class EnemyDataTests
{
	const string Levels = "Prefabs/LevelData/";

	[Fact]
	public void EveryPathFindingEnemysResourceHoldsItsClassAndType()
	{
		(CharacterType, Type)[] enemies = {
			(CharacterType.JackalThug, typeof(JackalThugStateControl)), (CharacterType.JackalElite, typeof(JackalThugStateControl)),
			(CharacterType.JackalEnforcer, typeof(JackalEnforcerStateControl)), (CharacterType.JackalLieutenant, typeof(JackalLieutenantStateControl)),
			(CharacterType.JackalCollector, typeof(JackalCollectorStateControl)), (CharacterType.GhostThug, typeof(GhostThugStateControl)),
			(CharacterType.GhostLieutenant, typeof(GhostLieutenantStateControl)), (CharacterType.ZombieMelee, typeof(ZombieMeleeStateControl)),
			(CharacterType.ZombieSlicer, typeof(EnemyZombieSlicerStateControl)), (CharacterType.ZombieBomber, typeof(ZombieBombStateControl)),
			(CharacterType.ZealotBlade, typeof(ZealotBladeStateControl)), (CharacterType.ZealotFist, typeof(ZealotFistStateControl)),
			(CharacterType.ZealotFistChapter1, typeof(ZealotFistStateControl)), (CharacterType.ZealotAngel, typeof(ZealotAngelStateControl)),
			(CharacterType.ZealotScythe, typeof(ZealotScytheStateControl)), (CharacterType.KurtzOrderly, typeof(KurtzOrderlyStateControl)),
			(CharacterType.Gobbler, typeof(EnemyGobblerStateControl)), (CharacterType.Gobbler_MeleeOnly, typeof(EnemyGobblerStateControl)),
			(CharacterType.Gobbler_RangedOnly, typeof(EnemyGobblerStateControl)), (CharacterType.Gobbler_Toxic, typeof(EnemyGobblerStateControl)),
			(CharacterType.GobblerTutorial, typeof(EnemyGobblerTutorialStateControl)), (CharacterType.SpiderBot, typeof(EnemySpiderBotStateControl)),
			(CharacterType.ClawBot, typeof(EnemyClawBotStateControl)), (CharacterType.Elevated, typeof(EnemyElevatedHumanStateControl)),
			(CharacterType.FloatyFreak, typeof(EnemyFloatyFreakControl)), (CharacterType.InitiateConfessor, typeof(InitiateConfessorControl)),
			(CharacterType.ZombieLeech, typeof(MutantLeechStateControl)), (CharacterType.Malware_Spike, typeof(MalwareSpikeStateControl)),
			(CharacterType.BomBot_Dirty, typeof(BombBotDirtyStateControl)), (CharacterType.ZombotAdv, typeof(EnemyStateControl)) };
		foreach ((CharacterType type, Type control) in enemies)
		{
			GameObject prefab = Resources.Load<GameObject>(ManageEnemies.EnemyResourceString(type));
			Assert.True(prefab != null, type + " has no resource");
			EnemyStateControl enemy = prefab.GetComponent<EnemyStateControl>();
			Assert.True(enemy != null && enemy.GetType() == control && enemy.characterType == type, type + ": " + enemy);
			// Its vision draws a tile it cannot see through (a barrier, a mine) from this mesh.
			Assert.NotNull(enemy.GetComponentInChildren<CharacterVision>().meshReference);
		}
	}

	[Fact]
	public void AZealotChargesDownItsLineOfTilesAJackalAndAGobblerWalkUpAndEachStrikesTheHero()
	{
		// "...J / P..Z / ...G", all facing west: the hero waits, then each enemy takes its turn.
		MasterControl mc = Play.StartMission(Levels + "Enemy-PathFinders");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		EnemyTests.PassTurn(mc);
		// The zealot sees her at the end of a straight line of tiles: it slides to the tile beside her in one action
		// and hits for double its weapon's strength.
		EnemyStateControl blade = (ZealotBladeStateControl)mc.currCharacter;
		EnemyTests.NextTurn(mc);
		Assert.Equal(1, Play.Col(blade));
		Assert.Equal(rose.currMaxHealth - 2 * blade.weapon.baseAttackStength, rose.currHealth);
		// The jackal lieutenant and the gobbler walk up beside her and strike.
		foreach (Type type in new[] { typeof(JackalLieutenantStateControl), typeof(EnemyGobblerStateControl) })
		{
			EnemyStateControl enemy = (EnemyStateControl)mc.currCharacter;
			Assert.IsType(type, enemy);
			int health = rose.currHealth;
			EnemyTests.NextTurn(mc);
			Assert.Equal(1, Play.Col(enemy));
			Assert.True(rose.currHealth < health);
		}
		Assert.Same(rose, mc.currCharacter);
	}

	[Fact]
	public void OnItsSecondTurnAnElevatedHumanTurnsTheCommonestTilesToNitrium()
	{
		// "P.E": it walks up and strikes; on its next turn its first power blackens the tiles (a board of one row).
		MasterControl mc = EnemyTests.EnemyTurn(Levels + "Enemy-Elevated");
		EnemyTests.EnemyTurnNextRound(mc);
		Collectible[] tiles = GameField.instance.fieldElements.Cast<FieldElement>().Select(fe => fe.GetCollectible()).Where(c => c != null).ToArray();
		Assert.NotEmpty(tiles);
		Assert.All(tiles, c => Assert.Equal(CollectibleType.Nitrium, c.type));
	}
}
