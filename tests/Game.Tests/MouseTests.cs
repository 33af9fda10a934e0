using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A hero's turn played with the mouse: the pointer's ray through the mission camera picks the tiles.
public class MouseTests
{
	internal static void Point(FieldElement fe)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(fe.transform.position);
		Play.Frames(1);
	}

	internal static void Button(bool pressed)
	{
		Input.SetMouseButton(0, pressed);
		Play.Frames(1);
	}

	[Fact]
	public void TheHeroDrawsHerPathWithTheMouseFromHerTileAndClicksTheEnemyToStrikeIt()
	{
		MasterControl mc = Play.StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		int score = rose.attackScore;
		GameField field = GameField.instance;
		Program.Drag(new List<GameObject> { rose.characterFieldElement.gameObject, field.GetElement(1, 2).gameObject, field.GetElement(2, 2).gameObject });
		Play.Until(() => rose.characterFieldElement == field.GetElement(2, 2) && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.Equal(score + 2, rose.attackScore);
		int damage = rose.attackScore;
		Assert.True(Program.Click(enemy.characterFieldElement.gameObject));
		Play.Until(() => mc.currCharacter == enemy);
		Assert.Equal(enemy.maxHealth - damage, enemy.currHealth);
	}

	// The pad's Home opens the picker of whose info to inspect, and X ends the turn, after the mouse drew the hero's path
	// (a mission opened from the map, as the player does).
	[Fact]
	public void ThePadsHomeAndXAnswerAfterAMouseDrawnPath()
	{
		MasterControl mc = Play.StartMission(Chapter.Chapter2, "Weir");
		Play.Until(() => StoryMissionTestsA.HeroWaits(mc));
		PlayerStateControl hero = (PlayerStateControl)mc.currCharacter;
		List<FieldElement> path = StoryMissionTestsA.Walk(hero, new List<CharacterStateControl>(mc.GetActiveEnemyControllers()), null);
		Program.Drag(path.ConvertAll(f => f.gameObject));
		Play.Until(() => hero.numActionsRemainThisTurn == 1 && StoryMissionTestsA.HeroWaits(mc));
		Play.Press(RCInput.GamePad_Puzzle_CharacterInfo, 30);
		Assert.True(UIGamePadCharacterPicker.instance.isActivated);
		Play.Press("Cancel", 10);
		Play.Press(RCInput.GamePad_Puzzle_EndTurn, 60);
		Assert.NotEqual(hero, mc.currCharacter);
	}

	// On the train's board (the camera low behind it) the mouse path ends on the far row's tile it points at, not on the
	// tile in front, whose box the ray to the far tile's centre enters first.
	[Fact]
	public void TheMousePathEndsOnTheFarRowOfTheTrainsBoard()
	{
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Ch3-Mission1", false, PlayerType.Rose, PlayerType.Wolf, PlayerType.Doc);
		Play.Until(() => StoryMissionTestsA.HeroWaits(mc));
		PlayerStateControl hero = (PlayerStateControl)mc.currCharacter;
		GameField field = GameField.instance;
		List<FieldElement> path = new List<FieldElement> { hero.characterFieldElement, field.GetElement(2, 6), field.GetElement(3, 6), field.GetElement(3, 7) };
		Program.Drag(path.ConvertAll(f => f.gameObject));
		Play.Until(() => StoryMissionTestsA.HeroWaits(mc));
		Assert.Equal(field.GetElement(3, 7), hero.characterFieldElement);
	}

	[Fact]
	public void HoldingThePointerOnTheEnemyOpensItsStatusWhichPausesTheBattleUntilClosed()
	{
		MasterControl mc = Play.StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Point(enemy.characterFieldElement);
		Button(true);
		Play.Frames(60);
		Assert.True(UIEnemyStatus.instance.isActivated && mc.isPaused);
		Button(false);
		Play.Click(UIEnemyStatus.instance.closeButton, 1);
		Assert.False(UIEnemyStatus.instance.isActivated || mc.isPaused);
		Assert.Equal(enemy.maxHealth, enemy.currHealth);
	}
}
