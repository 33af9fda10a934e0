using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The "Puzzle" scene as the host starts it from its data file, Resources/Scenes/Puzzle.prefab (its start class
// MasterControl, the screens and singletons of a mission).
public static class PuzzleScene
{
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

	// The stick pushed one way until the hero's path holds that many tiles beyond her own (the first push may only
	// wake the pad).
	internal static void DrawPath(PlayerStateControl hero, float x, float y, int tiles)
	{
		for (int i = 0; i < tiles + 3 && hero.selectionControlRef.GetSelectionLength() < tiles + 1; i++) Play.Stick(x, y);
		Assert.Equal(tiles + 1, hero.selectionControlRef.GetSelectionLength());
	}

	[Fact]
	public void TheMissionBuildsItsBoardBriefsThePlayerAndStartsRoundOneWithTheFastestCharacter()
	{
		MasterControl mc = Play.StartMission();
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
		MasterControl mc = Play.StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Play.Until(() => rose.selectionControlRef.activeState == SelectionControl.ActiveState.ClickingAndDraging);
		int score = rose.attackScore;
		DrawPath(rose, 1f, 0f, 2);
		Play.Press("Submit");
		FieldElement target = GameField.instance.GetElement(2, 2);
		Play.Until(() => rose.characterFieldElement == target && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.Equal(score + 2, rose.attackScore);
		Assert.Equal(1, rose.numActionsRemainThisTurn);
		// Submit with no path opens the pad's attack picker on the enemy in her range; Submit again strikes it.
		int damage = rose.attackScore;
		Play.Press("Submit", 30);
		Assert.True(UIGamePadCharacterPicker.instance.isActivated);
		Play.Press("Submit");
		Play.Until(() => mc.currCharacter == enemy);
		Assert.Equal(enemy.maxHealth - damage, enemy.currHealth);
		Assert.Equal(score, rose.attackScore);
	}

	[Fact]
	public void AfterTheHeroEndsHerTurnTheEnemyStrikesHerAndTheNextRoundBegins()
	{
		MasterControl mc = Play.StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Play.Walk(rose, 1f, 0f, 2);
		int health = rose.currHealth;
		Play.Click(mc.uiTransitionGame.uiTurnList.buttonEndTurn, 1);
		Play.Until(() => mc.currCharacter == enemy);
		Assert.Equal(1, mc.roundCount);
		Play.Until(() => mc.currCharacter == rose && mc.roundCount == 2);
		Assert.True(rose.currHealth < health, "the enemy next to her struck her");
		Assert.Contains(enemy.characterFieldElement, rose.characterFieldElement.borderElements);
	}

	[Fact]
	public void KillingTheLastEnemyWinsTheMissionPaysTheObjectivesOnceAndGoesBackToTheMap()
	{
		MasterControl mc = Play.StartMission();
		int money = SaveControl.instance.GetMoney();
		Play.WinMission(mc);
		Assert.True(SaveControl.instance.GetLevelComplete("Training-KillAll"));
		// The kill (100) and the bonus objective, all heroes surviving (50), done for the first time.
		Assert.Equal(money + 150, SaveControl.instance.GetMoney());
		// Won again after a restart, it pays nothing and keeps the party's unread chat.
		MasterControl again = Play.StartMission(keepSave: true);
		UIPartyConversation.ConversationCharacterType wolf = UIPartyConversation.ConversationCharacterType.Wolf;
		SaveControl.instance.SaveMapConversations(new Dictionary<UIPartyConversation.ConversationCharacterType, List<string>> { { wolf, new List<string> { "Comic/Map/Chat-Ch1-Wolf" } } });
		SaveControl.instance.UnlockShopLocation(ShopType.Info, false);
		Play.WinMission(again);
		Assert.Equal(money + 150, SaveControl.instance.GetMoney());
		Assert.True(SaveControl.instance.GetMissionComplete("Training-KillAll", "Complete with all heroes surviving"));
		Assert.Equal(new[] { "Comic/Map/Chat-Ch1-Wolf" }, SaveControl.instance.GetMapConversations()[wolf]);
		// The info hub counts Rose's two victories; Cancel closes it.
		Play.PressUntil(() => UITransitionMapNavigation.instance.isActivated && !DialogueController2.instance.dialoguePlaying);
		Play.Click(UITransitionMapNavigation.instance.infoButton, 30);
		Assert.Equal("2", UIGeneralInfo.instance.victoriesLabel.text);
		Play.Press("Cancel");
		Assert.False(UITransitionCharacterSwitcher.instance.isActivated);
		Play.Until(() => UITransitionMapNavigation.instance.isActivated);
	}

	[Fact]
	public void WhenTheLastHeroFallsTheFailScreenOffersARestart()
	{
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Training-LastStand");
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.Equal(2, rose.currHealth);
		Play.Walk(rose, 1f, 0f, 2);
		rose.selectionControlRef.ForceClickOn(enemy.characterFieldElement);
		Play.Until(() => mc.uiTransitionGameFailed.isActivated);
		Assert.False(rose.IsAlive());
		Assert.True(enemy.IsAlive());
		Play.PressUntil(() => mc.uiTransitionGameFail.isActivated);
		Assert.False(SaveControl.instance.GetLevelComplete("Training-LastStand"));
		Play.Click(mc.uiTransitionGameFail.restartButton, 1);
		Play.Until(() => Engine.requestedScene == "Puzzle");
	}

	[Fact]
	public void WaitPutsTheHeroAfterTheEnemyOnceThisRoundAndTheNextRoundRestoresTheOrder()
	{
		MasterControl mc = Play.StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		UITurnList turnList = mc.uiTransitionGame.uiTurnList;
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.True(turnList.buttonWait.gameObject.activeSelf && turnList.buttonWait.interactable);
		Assert.False(turnList.buttonEndTurn.interactable);
		Play.Click(turnList.buttonWait, 1);
		Play.Until(() => mc.currCharacter == enemy);
		Assert.Equal(new CharacterStateControl[] { enemy, rose }, mc.characterTurnList);
		// The HUD's turn list follows the new order (its further portraits are blank).
		Assert.Equal(new CharacterStateControl[] { enemy, rose }, turnList.uiTurnListPortraits.portraitsRound.Take(2).Select(p => p.characterStateControl));
		Play.Until(() => mc.currCharacter == rose && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.Equal(1, mc.roundCount);
		// Her turn comes back once: no second wait, the end-turn button instead.
		Assert.False(turnList.buttonWait.gameObject.activeSelf);
		Assert.True(turnList.buttonEndTurn.interactable);
		Play.Click(turnList.buttonEndTurn, 1);
		Play.Until(() => mc.roundCount == 2 && mc.currCharacter == rose);
		Assert.Equal(new CharacterStateControl[] { rose, enemy }, mc.characterTurnList);
	}

	[Fact]
	public void TheOptionsPauseTheBattleAndTheirFastForwardSwitchRunsTheEnemyTurnFastWhileSubmitIsHeld()
	{
		MasterControl mc = Play.StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Play.Click(mc.uiTransitionGame.optionsButton, 1);
		Assert.True(mc.uiTransitionOptions.isActivated && mc.isPaused);
		Assert.False(SaveControl.GetFastForwardEnabled());
		Play.Click(mc.uiTransitionOptions.fastForwardToggle, 1);
		Assert.True(SaveControl.GetFastForwardEnabled());
		Play.Click(mc.uiTransitionOptions.buttonCloseOptions, 1);
		Assert.False(mc.uiTransitionOptions.isActivated || mc.isPaused);
		Play.Click(mc.uiTransitionGame.uiTurnList.buttonWait, 1);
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
