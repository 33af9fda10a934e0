using UnityEngine;
using Xunit;

// Units that must turn: the turn-in-place and walk states of their animator controllers move them (root motion).
public class TurnTests
{
	static float Facing(CharacterStateControl unit, CharacterStateControl other)
	{
		Vector3 to = other.characterModelRef.transform.position - unit.characterModelRef.transform.position;
		to.y = 0f;
		return Vector3.Dot(unit.characterModelRef.transform.forward, to.normalized);
	}

	[Fact]
	public void RoseStepsDownTurnsToTheZombotAndHerTurnEnds()
	{
		MasterControl mc = Play.StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl zombot = mc.GetActiveEnemyControllers()[0];
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		MissionTests.DrawPath(rose, 0f, -1f, 1);
		Play.Press("Submit");
		// She steps south, away from the zombot to the north-east, and turns to it in place.
		Play.Until(() => rose.characterFieldElement == GameField.instance.GetElement(0, 1));
		Play.Until(() => rose.numActionsRemainThisTurn == 1 && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.True(Facing(rose, zombot) >= 0.9f);
		Assert.Equal(GameField.instance.GetElement(0, 1).GetLocator().position, rose.characterModelRef.transform.position);
		Play.Click(mc.uiTransitionGame.uiTurnList.buttonEndTurn, 1);
		Play.Until(() => mc.currCharacter == zombot);
		Play.Until(() => mc.currCharacter == rose && mc.roundCount == 2);
	}

	[Fact]
	public void AZombotFacingAwayFromTheHeroBesideItTurnsAndStrikesHer()
	{
		// "PE", the zombot facing east, away from her: she waits, it turns to her and strikes.
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Enemy-MeleeAway");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		EnemyStateControl zombot = mc.GetActiveEnemyControllers()[0];
		Assert.True(Facing(zombot, rose) < -0.9f);
		EnemyTests.PassTurn(mc);
		EnemyTests.NextTurn(mc);
		Assert.True(rose.currHealth < rose.currMaxHealth);
		Assert.True(Facing(zombot, rose) > 0.9f);
		Assert.Equal(1, zombot.characterFieldElement.FieldElementCol);
	}

	[Fact]
	public void AHerosWalkAlongHerPathIsMovedByTheWalkStateToItsEnd()
	{
		// Down, then right round the corner: she passes between the tiles at the walk's pace and stops on the last one.
		MasterControl mc = Play.StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		Transform model = rose.characterModelRef.transform;
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		MissionTests.DrawPath(rose, 0f, -1f, 1);
		MissionTests.DrawPath(rose, 1f, 0f, 2);
		Vector3 start = model.position;
		Play.Press("Submit");
		Play.Until(() => rose.characterModelRef.animator.GetCurrentAnimatorStateInfo(0).IsName("Walk"));
		Play.Frames(15);
		Assert.InRange(Vector3.Distance(start, model.position), 0.3f, 0.7f);
		FieldElement end = GameField.instance.GetElement(1, 1);
		Play.Until(() => rose.characterFieldElement == end && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.Equal(end.GetLocator().position, model.position);
	}

	[Fact]
	public void AGhostGunnerWithNoHeroInRangeTurnsRoundInPlaceAndItsTurnGoesOn()
	{
		// "P.......G", the gunner facing west: in round one it steps to the end of its longest path (one tile, as the tiles
		// alternate); in round two she is out of its range, so it turns round on its tile, and her turn comes.
		MasterControl mc = EnemyTests.EnemyTurn("Prefabs/LevelData/Enemy-GhostGunner");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		EnemyStateControl gunner = mc.GetActiveEnemyControllers()[0];
		FieldElement tile = gunner.characterFieldElement;
		Assert.Equal(7, tile.FieldElementCol);
		Assert.True(Vector3.Dot(gunner.characterModelRef.transform.forward, Vector3.left) > 0.9f);
		EnemyTests.EnemyTurnNextRound(mc);
		Assert.Same(rose, mc.currCharacter);
		Assert.Same(tile, gunner.characterFieldElement);
		// It turns until it faces within about 37 degrees of the way back (GhostGunner.TurnInPlace).
		Assert.True(Vector3.Dot(gunner.characterModelRef.transform.forward, Vector3.right) >= 0.8f);
		Assert.Equal(rose.currMaxHealth, rose.currHealth);
	}
}
