#pragma warning disable SYSLIB0050, xUnit1013
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// The "Puzzle" scene as the host starts it from its data file, Resources/Scenes/Puzzle.prefab (its start class
// MasterControl, the screens and singletons of a mission).
public static class PuzzleScene
{
	// The player's pad: the stick pushed one way for a frame, then let go.
	public static void Stick(float x, float y)
	{
		Input.SetAxis(RCInput.Keyboard_Horizontal, x);
		Input.SetAxis(RCInput.Keyboard_Vertical, y);
		Play.Frames(1);
		Input.SetAxis(RCInput.Keyboard_Horizontal, 0f);
		Input.SetAxis(RCInput.Keyboard_Vertical, 0f);
		Play.Frames(1);
	}

	// Runs frames until the host has started the scene the code asked for; returns its start class.
	public static MasterControl Start()
	{
		Play.Until(() => Engine.requestedScene == null && SceneManager.GetActiveScene().name == "Puzzle" && MasterControl.instance != null);
		return MasterControl.instance;
	}
}

// A mission: briefing, rounds of turns, a hero's move and attack, the enemy's turn, victory and defeat.
public class MissionTests
{
	public const string Level = "Prefabs/LevelData/Training-KillAll";

	public static void Press(string button)
	{
		Input.SetButton(button, true);
		Play.Frames(1);
		Input.SetButton(button, false);
		Play.Frames(1);
	}

	// The stick pushed one way until the hero's path holds that many tiles beyond her own (the first push may only
	// wake the pad).
	public static void DrawPath(PlayerStateControl hero, float x, float y, int tiles)
	{
		for (int i = 0; i < tiles + 3 && hero.selectionControlRef.GetSelectionLength() < tiles + 1; i++) PuzzleScene.Stick(x, y);
		Assert.Equal(tiles + 1, hero.selectionControlRef.GetSelectionLength());
	}

	// Starts the program, chooses the level and party as the party screen's launch button does, loads "Puzzle" (which
	// the host starts) and runs frames until the first character's turn has begun.
	public static MasterControl StartMission(string levelResource = Level, bool keepSave = false, params PlayerType[] party)
	{
		Play.NewProgram(keepSave);
		// As the map leaves the session when it launches a mission: its chapter, the level and the party.
		SessionSettings.instance.currentChapter = Chapter.Chapter1;
		SaveControl.instance.currentLevelControlResource = levelResource;
		SaveControl.instance.currentLevelRoster = new List<PlayerType>(party.Length > 0 ? party : new[] { PlayerType.Rose });
		UITransitionLevelLoad.instance.Activate("Puzzle");
		MasterControl mc = PuzzleScene.Start();
		// The briefing takes a press once it has been up a second.
		Play.Until(() => mc.uiTransitionGameBeginsTokens.isActivated);
		Play.Frames(70);
		Press("Submit");
		Play.Until(() => mc.currCharacter != null);
		return mc;
	}

	// The player presses Submit on each screen that comes up until the condition holds.
	public static void PressUntil(Func<bool> done, int presses = 20)
	{
		for (int i = 0; i < presses && !done(); i++)
		{
			Press("Submit");
			Play.Frames(60);
		}
		Assert.True(done());
	}

	public static void Click(Component button)
	{
		ExecuteEvents.Execute(button.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
		Play.Frames(1);
	}

	[Fact]
	public void TheMissionBuildsItsBoardBriefsThePlayerAndStartsRoundOneWithTheFastestCharacter()
	{
		MasterControl mc = StartMission();
		Assert.Equal(1, mc.roundCount);
		Assert.Equal(4, GameField.instance.GameFieldCols);
		Assert.Equal(3, GameField.instance.GameFieldRows);
		UIGameBeginsObjective[] briefing = mc.uiTransitionGameBeginsTokens.objectives;
		Assert.Equal(mc.currLevelControl.GetPrimaryObjective().GetUIMissionName(), briefing[0].objectiveText.text);
		Assert.False(mc.uiTransitionGameBeginsTokens.isActivated);
		// Rose (agility 3) before the enemy (agility 1), each on its spawn tile; every other tile holds a collectible.
		PlayerStateControl rose = (PlayerStateControl)mc.characterTurnList[0];
		EnemyStateControl enemy = (EnemyStateControl)mc.characterTurnList[1];
		Assert.Same(rose, mc.currCharacter);
		Assert.Equal(PlayerType.Rose, rose.playerType);
		Assert.Same(GameField.instance.GetElement(0, 2), rose.characterFieldElement);
		Assert.Same(GameField.instance.GetElement(3, 2), enemy.characterFieldElement);
		Assert.True(enemy.isSpawned && rose.isSpawned);
		Assert.Equal(10, GameField.instance.fieldElements.Cast<FieldElement>().Count(fe => fe.GetCollectible() != null));
		Assert.Equal(CollectibleType.Melee, GameField.instance.GetElement(1, 2).GetCollectible().type);
	}

	[Fact]
	public void AHeroMovesAlongMatchingTilesThenAttacksTheEnemyInRange()
	{
		MasterControl mc = StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Play.Until(() => rose.selectionControlRef.activeState == SelectionControl.ActiveState.ClickingAndDraging);
		int score = rose.attackScore;
		DrawPath(rose, 1f, 0f, 2);
		Press("Submit");
		FieldElement target = GameField.instance.GetElement(2, 2);
		Play.Until(() => rose.characterFieldElement == target && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.Equal(score + 2, rose.attackScore);
		Assert.Equal(1, rose.numActionsRemainThisTurn);
		// The click on the enemy's tile (a pointer ray would need physics; the pad's picker clicks the same way).
		int damage = rose.attackScore;
		rose.selectionControlRef.ForceClickOn(enemy.characterFieldElement);
		Play.Until(() => mc.currCharacter == enemy);
		Assert.Equal(enemy.maxHealth - damage, enemy.currHealth);
		Assert.Equal(score, rose.attackScore);
	}

	[Fact]
	public void AfterTheHeroEndsHerTurnTheEnemyStrikesHerAndTheNextRoundBegins()
	{
		MasterControl mc = StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		DrawPath(rose, 1f, 0f, 2);
		Press("Submit");
		Play.Until(() => rose.numActionsRemainThisTurn == 1 && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		int health = rose.currHealth;
		Click(mc.uiTransitionGame.uiTurnList.buttonEndTurn);
		Play.Until(() => mc.currCharacter == enemy);
		Assert.Equal(1, mc.roundCount);
		Play.Until(() => mc.currCharacter == rose && mc.roundCount == 2);
		Assert.True(rose.currHealth < health, "the enemy next to her struck her");
		Assert.Contains(enemy.characterFieldElement, rose.characterFieldElement.borderElements);
	}

	// Rose walks four hand tiles (down, right, right, up: she ends next to the enemy, facing north, and turns to it) and
	// strikes it down; the player presses through the victory screens until the map loads.
	internal static void WinMission(MasterControl mc)
	{
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		DrawPath(rose, 0f, -1f, 1);
		DrawPath(rose, 1f, 0f, 2);
		DrawPath(rose, 1f, 0f, 3);
		DrawPath(rose, 0f, 1f, 4);
		Press("Submit");
		Play.Until(() => rose.numActionsRemainThisTurn == 1 && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		rose.selectionControlRef.ForceClickOn(enemy.characterFieldElement);
		Play.Until(() => mc.uiTransitionGameCompleteTokens.isActivated);
		Assert.False(enemy.IsAlive());
		PressUntil(() => SceneManager.GetActiveScene().name == "Map");
	}

	[Fact]
	public void KillingTheLastEnemyWinsTheMissionPaysTheObjectivesAndGoesBackToTheMap()
	{
		MasterControl mc = StartMission();
		int money = SaveControl.instance.GetMoney();
		WinMission(mc);
		Assert.True(SaveControl.instance.GetLevelComplete("Training-KillAll"));
		// The kill (100) and the bonus objective, all heroes surviving (50), done for the first time.
		Assert.Equal(money + 150, SaveControl.instance.GetMoney());
	}

	[Fact]
	public void WinningTheMissionAgainAfterARestartPaysNothing()
	{
		WinMission(StartMission());
		int money = SaveControl.instance.GetMoney();
		WinMission(StartMission(keepSave: true));
		Assert.Equal(money, SaveControl.instance.GetMoney());
		Assert.True(SaveControl.instance.GetMissionComplete("Training-KillAll", "Complete with all heroes surviving"));
	}

	[Fact]
	public void WhenTheLastHeroFallsTheFailScreenOffersARestart()
	{
		MasterControl mc = StartMission("Prefabs/LevelData/Training-LastStand");
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.Equal(2, rose.currHealth);
		DrawPath(rose, 1f, 0f, 2);
		Press("Submit");
		Play.Until(() => rose.numActionsRemainThisTurn == 1 && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		rose.selectionControlRef.ForceClickOn(enemy.characterFieldElement);
		Play.Until(() => mc.uiTransitionGameFailed.isActivated);
		Assert.False(rose.IsAlive());
		Assert.True(enemy.IsAlive());
		PressUntil(() => mc.uiTransitionGameFail.isActivated);
		Assert.False(SaveControl.instance.GetLevelComplete("Training-LastStand"));
		Click(mc.uiTransitionGameFail.restartButton);
		Play.Until(() => Engine.requestedScene == "Puzzle");
	}

	[Fact]
	public void WaitPutsTheHeroAfterTheEnemyOnceThisRoundAndTheNextRoundRestoresTheOrder()
	{
		MasterControl mc = StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		UITurnList turnList = mc.uiTransitionGame.uiTurnList;
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.True(turnList.buttonWait.gameObject.activeSelf && turnList.buttonWait.interactable);
		Assert.False(turnList.buttonEndTurn.interactable);
		Click(turnList.buttonWait);
		Play.Until(() => mc.currCharacter == enemy);
		Assert.Equal(new CharacterStateControl[] { enemy, rose }, mc.characterTurnList);
		Play.Until(() => mc.currCharacter == rose && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.Equal(1, mc.roundCount);
		// Her turn comes back once: no second wait, the end-turn button instead.
		Assert.False(turnList.buttonWait.gameObject.activeSelf);
		Assert.True(turnList.buttonEndTurn.interactable);
		Click(turnList.buttonEndTurn);
		Play.Until(() => mc.roundCount == 2 && mc.currCharacter == rose);
		Assert.Equal(new CharacterStateControl[] { rose, enemy }, mc.characterTurnList);
	}

	[Fact]
	public void TheOptionsPauseTheBattleAndTheirFastForwardSwitchRunsTheEnemyTurnFastWhileSubmitIsHeld()
	{
		MasterControl mc = StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Click(mc.uiTransitionGame.optionsButton);
		Assert.True(mc.uiTransitionOptions.isActivated && mc.isPaused);
		Assert.False(SaveControl.GetFastForwardEnabled());
		Click(mc.uiTransitionOptions.fastForwardToggle);
		Assert.True(SaveControl.GetFastForwardEnabled());
		Click(mc.uiTransitionOptions.buttonCloseOptions);
		Assert.False(mc.uiTransitionOptions.isActivated || mc.isPaused);
		Click(mc.uiTransitionGame.uiTurnList.buttonWait);
		Play.Until(() => mc.currCharacter is EnemyStateControl);
		Input.SetButton("Submit", true);
		Play.Frames(1);
		Assert.Equal(3f, Time.timeScale);
		Assert.True(UITransitionFastForward.instance.isActivated);
		Input.SetButton("Submit", false);
		Play.Frames(1);
		Assert.Equal(1f, Time.timeScale);
	}
}
