using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Objectives won by reaching the exit (MissionObjectiveGetToExit, ExitPoint) or collecting pickups
// (MissionObjectiveCollectItems), as LevelControl.CheckLevelStatus ends the mission on them.
public class ObjectiveExitTests
{
	const string Levels = "Prefabs/LevelData/";

	// The hero walks a path of that many tiles to the east and the move is played out.
	static void WalkEast(PlayerStateControl hero, int tiles)
	{
		Play.Until(() => hero.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		MissionTests.DrawPath(hero, 1f, 0f, tiles);
		Play.Press("Submit");
	}

	// The player presses through the victory screens to the map; the save has the level and its objective done.
	static void BackToMap(string level, string objective)
	{
		Play.PressUntil(() => SceneManager.GetActiveScene().name == "Map");
		Assert.True(SaveControl.instance.GetLevelComplete(level));
		Assert.True(SaveControl.instance.GetMissionComplete(level, objective));
	}

	[Fact]
	public void TheHeroWalkingOntoTheOpenExitLeavesTheLevelAndWinsTheMission()
	{
		// "P.X": the exit is open from the start.
		MasterControl mc = Play.StartMission(Levels + "Objective-Exit");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		WalkEast(rose, 2);
		Play.Until(() => mc.uiTransitionGameCompleteTokens.isActivated);
		Assert.Equal(CharacterStateControl.State.Exited, rose.state);
		Assert.Equal(LevelControl.LevelStatus.LevelCompleted, mc.currLevelControl.CheckLevelStatus());
		BackToMap("Objective-Exit", "exit");
	}

	[Fact]
	public void AHeroWhoLeftByTheExitIsGoneFromTheTurnListsPortraitsWhileTheOtherFightsOn()
	{
		// "P.X" twice: the first hero walks out; the other ends his turn and the next round's turn list shows him alone.
		MasterControl mc = Play.StartMission(Levels + "Objective-ExitParty", false, PlayerType.Rose, PlayerType.Wolf);
		PlayerStateControl first = (PlayerStateControl)mc.currCharacter;
		WalkEast(first, 2);
		Play.Until(() => mc.currCharacter != first);
		CharacterStateControl other = mc.currCharacter;
		EnemyTests.PassTurn(mc);
		Assert.Equal(2, mc.roundCount);
		Assert.Equal(CharacterStateControl.State.Exited, first.state);
		Assert.Equal(new[] { other }, Play.Portraits(mc));
	}

	[Fact]
	public void ALockedExitRefusesThePathUntilItOpensAfterTheRoundsToSurvive()
	{
		// "P.XE", the exit locked until the end of round 2 (one round survived after the first); a dummy enemy beyond it.
		MasterControl mc = Play.StartMission(Levels + "Objective-ExitLocked");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		ExitPoint exit = (ExitPoint)GameField.instance.GetElement(2, 0).GetObject();
		Assert.True(exit.IsLocked());
		Play.Walk(rose, 1f, 0f, 1);
		for (int i = 0; i < 3; i++) Play.Stick(1f, 0f);
		Assert.True(rose.selectionControlRef.GetSelectionLength() < 2, "the locked exit is not added to her path");
		EnemyTests.PassTurn(mc);
		EnemyTests.NextTurn(mc);
		Assert.Equal(2, mc.roundCount);
		Assert.True(exit.IsLocked());
		// Round 2: she waits for the dummy, then ends her turn.
		EnemyTests.PassTurn(mc);
		EnemyTests.NextTurn(mc);
		EnemyTests.PassTurn(mc);
		Assert.Equal(3, mc.roundCount);
		Assert.False(exit.IsLocked());
		Assert.Equal(LevelControl.LevelStatus.Playing, mc.currLevelControl.CheckLevelStatus());
		WalkEast(rose, 1);
		Play.Until(() => mc.uiTransitionGameCompleteTokens.isActivated);
		Assert.Equal(CharacterStateControl.State.Exited, rose.state);
	}

	[Fact]
	public void CollectingTheCoinsOnTheWayWinsTheMission()
	{
		// "P..", a coin on each of the two hand tiles she walks; with no enemy to face she then turns back to the fixed point.
		MasterControl mc = Play.StartMission(Levels + "Objective-Collect");
		Assert.Equal("Collect 2 coins", mc.uiTransitionGameBeginsTokens.objectives[0].objectiveText.text);
		WalkEast(mc.GetActivePlayerControllers()[0], 2);
		Play.Until(() => mc.uiTransitionGameCompleteTokens.isActivated);
		BackToMap("Objective-Collect", "coins");
	}

	[Fact]
	public void AMediumCoinCountsAsACoinAndOtherPickupsDoNot()
	{
		// "P...E": a medium coin, a heart, then a coin on a tile of another colour (her second move).
		MasterControl mc = Play.StartMission(Levels + "Objective-CollectMixed");
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		Play.Walk(rose, 1f, 0f, 2);
		Assert.Equal("1 more required", mc.currLevelControl.GetPrimaryObjective().GetUIMissionProgress());
		Assert.Equal(LevelControl.LevelStatus.Playing, mc.currLevelControl.CheckLevelStatus());
		WalkEast(rose, 1);
		Play.Until(() => mc.uiTransitionGameCompleteTokens.isActivated);
	}
}
