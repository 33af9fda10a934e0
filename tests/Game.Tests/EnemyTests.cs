using System.Linq;
using UnityEngine;
using Xunit;

// Enemy turns as EnemyStateControl, its subclasses and path finders run them inside a mission.
public class EnemyTests
{
	const string Levels = "Prefabs/LevelData/";

	// The hero whose turn it is presses Wait or, when that is not offered, End turn; returns when the next turn began.
	internal static void PassTurn(MasterControl mc)
	{
		PlayerStateControl hero = (PlayerStateControl)mc.currCharacter;
		UITurnList list = mc.uiTransitionGame.uiTurnList;
		// A hero who can neither move nor attack (stunned) is offered nothing: her turn passes by itself.
		NextTurn(mc, () =>
		{
			Play.Until(() => hero.selectionControlRef.activeState == SelectionControl.ActiveState.ClickingAndDraging || hero.currTurnPhase == CharacterStateControl.TurnPhase.End);
			if (hero.currTurnPhase != CharacterStateControl.TurnPhase.End) Play.Click(list.buttonEndTurn.interactable ? list.buttonEndTurn : list.buttonWait);
		});
	}

	// Runs frames until the next character's turn begins or the mission is decided.
	internal static void NextTurn(MasterControl mc, System.Action act = null)
	{
		int started = 0;
		System.Action<CharacterStateControl> count = c => started++;
		mc.turnStartedEvents += count;
		if (act != null) act();
		Play.Until(() => started > 0 || mc.currLevelControl.isCompletedOrFailed());
		mc.turnStartedEvents -= count;
	}

	// Starts the level ("P..E": the hero, then the enemy) and plays round one's first turns: she waits, and the enemy,
	// whose turn comes next, takes it.
	internal static MasterControl EnemyTurn(string level)
	{
		MasterControl mc = Play.StartMission(level);
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		PassTurn(mc);
		Assert.Same(enemy, mc.currCharacter);
		NextTurn(mc);
		return mc;
	}

	// The hero ends her turn; in the next round she waits and the enemy takes its turn.
	internal static void EnemyTurnNextRound(MasterControl mc)
	{
		PassTurn(mc);
		PassTurn(mc);
		NextTurn(mc);
	}

	[Fact]
	public void AZombotWalksUpToTheHeroAndStrikes()
	{
		// "P.E": the hero acts first and waits; the zombot takes its turn.
		MasterControl mc = EnemyTurn(Levels + "Enemy-Melee");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		EnemyStateControl zombot = mc.GetActiveEnemyControllers()[0];
		// It stops on the tile beside her (her own tile is cut from its path) and hits her.
		Assert.Equal(1, Play.Col(zombot));
		Assert.Same(zombot.characterModelRef, GameField.instance.GetElement(1, 0).GetObject());
		Assert.True(rose.currHealth < rose.currMaxHealth);
		Assert.Equal(0, zombot.numActionsRemainThisTurn);
	}

	[Fact]
	public void AConfessorBetweenTwoHeroesStrikesOnlyTheFirstItFinds()
	{
		// "PEP": both heroes wait; the confessor beside them both strikes the first it finds and teleports away; the other is left unhurt.
		MasterControl mc = Play.StartMission(Levels + "Enemy-Confessor", false, PlayerType.Rose, PlayerType.Wolf);
		PlayerStateControl[] heroes = mc.GetActivePlayerControllers().ToArray();
		EnemyStateControl confessor = mc.GetActiveEnemyControllers()[0];
		PassTurn(mc);
		PassTurn(mc);
		Assert.Same(confessor, mc.currCharacter);
		NextTurn(mc);
		Assert.Equal(1, heroes.Count(h => h.currHealth < h.currMaxHealth));
	}

	[Fact]
	public void PathFindersNeverEnterANoAIWalkTileAndAnAvoidingEnemyRunsAway()
	{
		// "P..E" with tile 2 marked NO_AI_WALK: the only way to the hero is closed, so the zombot stays.
		MasterControl mc = Play.StartMission(Levels + "Enemy-NoAIWalk");
		EnemyStateControl zombot = mc.GetActiveEnemyControllers()[0];
		Assert.True(GameField.instance.GetElement(2, 0).noAIWalk);
		PassTurn(mc);
		NextTurn(mc);
		Assert.Equal(3, Play.Col(zombot));
		Assert.Equal(20, mc.GetActivePlayerControllers()[0].currHealth);

		// "P.E...": an enemy whose path finder always avoids hostiles walks away from the hero.
		mc = Play.StartMission(Levels + "Enemy-Flee");
		EnemyStateControl tox = mc.GetActiveEnemyControllers()[0];
		Assert.Same(tox, mc.currCharacter);
		NextTurn(mc);
		Assert.True(Play.Col(tox) > 2);
	}

	[Fact]
	public void ABombBotArmsBesideTheHeroAndExplodesOnItsNextTurn()
	{
		// "P.E": it walks up, arms (count 1), and on its next turn blasts everything within 2 tiles and dies.
		MasterControl mc = Play.StartMission(Levels + "Enemy-BombBot");
		BombBotStateControl bot = (BombBotStateControl)mc.GetActiveEnemyControllers()[0];
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		NextTurn(mc);
		Assert.Equal(1, Play.Col(bot));
		Assert.True(bot.isInExplodeMode);
		Assert.Equal(20, rose.currHealth);
		PassTurn(mc);
		NextTurn(mc);
		Assert.Equal(20 - bot.damage, rose.currHealth);
		Assert.False(bot.IsAlive());
		Assert.Contains(bot, mc.charactersKilled);
		Assert.DoesNotContain(bot, mc.characterTurnList);
	}

	[Fact]
	public void ReinforcementsArriveAtTheirTaggedTileWhenTheirRoundComes()
	{
		MasterControl mc = Play.StartMission(Levels + "Enemy-Reinforcements");
		EnemyStateControl first = mc.GetActiveEnemyControllers().Single();
		// Round 1: the hero waits, the zombot acts, the hero ends her turn: nobody new comes.
		PassTurn(mc);
		NextTurn(mc);
		PassTurn(mc);
		Assert.Equal(2, mc.roundCount);
		Assert.Single(mc.GetActiveEnemyControllers());
		// Round 2: after the zombot's turn the second one comes in on the tile tagged "gate" and acts next.
		PassTurn(mc);
		Assert.Same(first, mc.currCharacter);
		NextTurn(mc);
		EnemyStateControl second = mc.GetActiveEnemyControllers().Single(e => e != first);
		Assert.Same(GameField.instance.GetElement(3, 0), second.characterFieldElement);
		Assert.Same(second, mc.currCharacter);
		Assert.True(second.isSpawned);
	}
}
