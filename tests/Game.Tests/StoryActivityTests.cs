using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The map's missions that hold the level activities no story mission held before (the garden, the weir, the sluice,
// the pier, the train roof, the depot, the engine's lobby, the fall), each opened from the map and won or ended as its
// story says; and Zero's flight from the Market.
public class StoryActivityTests
{
	static bool Won(MasterControl mc)
	{
		return mc.uiTransitionGameCompleteTokens.isActivated;
	}

	// The heroes hold on (each starts her turn at full health and ends it) until done or the mission is decided.
	static void Hold(MasterControl mc, Func<bool> done)
	{
		for (int i = 0; i < 200 && !done() && !mc.currLevelControl.isCompletedOrFailed(); i++)
		{
			if (mc.currCharacter is PlayerStateControl hero)
			{
				hero.SetHealth(hero.currMaxHealth);
				EnemyTests.PassTurn(mc);
			}
			else EnemyTests.NextTurn(mc);
		}
	}

	// The heroes' blows wear the boss down to the health it cannot go below (what it does then is the story's).
	static void WearDown(MasterControl mc, EnemyStateControl boss)
	{
		Play.Until(() => mc.currCharacter is PlayerStateControl);
		boss.ModifyHealth(-boss.currHealth);
	}

	static void BackToMap(string level)
	{
		Play.PressUntil(() => SceneManager.GetActiveScene().name == "Map");
		Assert.True(SaveControl.instance.GetLevelComplete(level));
	}

	// The heroes fight the mission out and win it; then back to the map.
	static void FightToTheMap(MasterControl mc, string level)
	{
		StoryMissionTestsA.Fight(mc);
		Assert.True(Won(mc));
		BackToMap(level);
	}

	[Fact]
	public void TheGardenLessonChargesTheJusticePowerThatClearsTheZombotsWolfBeamsInAndTheFireIsPutOut()
	{
		Play.AfterTheDocks();
		MapTests.LaunchMission("Garden");
		MasterControl mc = Play.BeginMission();
		Assert.Equal(new[] { PlayerType.Rose }, mc.GetActivePlayerControllers().Select(p => p.playerType));
		// As each turn begins, the turn list shows those still to act this round in turn order (through arrivals and kills).
		int misordered = 0;
		mc.turnStartedEvents += c => misordered += mc.characterTurnList.Skip(mc.characterTurnIndex).Where(t => t.IsAlive()).SequenceEqual(Play.Portraits(mc)) ? 0 : 1;
		// Wolf beams in as round 2 begins, to act after Rose; she waits, and his turn shows his panel.
		StoryMissionTestsA.Fight(mc, until: () => mc.roundCount == 2);
		PlayerStateControl wolf = mc.GetActivePlayerControllers().Single(p => p.playerType == PlayerType.Wolf);
		Play.Click(mc.uiTransitionGame.uiTurnList.buttonWait, 1);
		Play.Until(() => mc.currCharacter == wolf && StoryMissionTestsA.HeroWaits(mc));
		Assert.True(mc.uiTransitionGame.uiActiveCharacter.isActive);
		Assert.Equal(wolf.currHealth.ToString(), mc.uiTransitionGame.uiActiveCharacter.healthCurrent.text);
		// The first two zombots fall: four more come and the lesson charges the justice power of the hero whose turn
		// it is; she unleashes it on them.
		Func<bool> charged = () => mc.currCharacter is PlayerStateControl h && h.specialPowers[4] != null && h.specialPowers[4].IsReady();
		StoryMissionTestsA.Fight(mc, until: charged);
		Assert.Equal("MoreZombots", mc.currLevelControl.GetPrimaryObjective().missionID);
		Play.Click(mc.uiTransitionGame.uiSpecialPowers[4].imageButton, 1);
		Play.Click(UITransitionPower.instance.uiActivateButton, 1);
		Play.Until(() => Won(mc));
		Assert.Contains(wolf, mc.characterTurnList);
		Assert.Equal(6, mc.charactersKilled.Count(c => c.characterType == CharacterType.Zombot));
		Assert.Equal(0, misordered);
		// After the victory the flames go out: the smoke's fog clears.
		BackToMap("Ch1-Garden");
		Assert.Equal(60f, RenderSettings.fogEndDistance);
	}

	[Fact]
	public void AtTheWeirTheWardsFallSendsSixAwayStopsTheGuardsComingAndLeavesTheRestToClear()
	{
		MasterControl mc = Play.StartMission(Chapter.Chapter2, "Weir");
		StoryMissionTestsA.Fight(mc);
		Assert.True(Won(mc));
		Assert.Equal("ClearTheWeir", mc.currLevelControl.GetPrimaryObjective().missionID);
		Assert.Contains(mc.charactersKilled, c => c.characterType == CharacterType.Six_Boss);
		// Two of the four guards were on the board when the ward fell; none came after.
		Assert.Equal(2, mc.charactersKilled.Count(c => c.characterType == CharacterType.Gobbler));
		BackToMap("Ch2-Ward");
	}

	[Fact]
	public void AtTheSluiceTheBeatersFallThenTheRoachesTheyCalledThenTheRest()
	{
		MasterControl mc = Play.StartMission(Chapter.Chapter2, "Sluice");
		Assert.Equal(CharacterType.Beater, ((MissionObjectiveKillEnemies)mc.currLevelControl.GetPrimaryObjective()).requiredEnemyType);
		StoryMissionTestsA.Fight(mc, until: () => mc.currLevelControl.GetPrimaryObjective().missionID == "ClearTheSluice");
		// The roaches on the board when the beaters fell were the goal; no more came.
		Assert.Equal(1, mc.charactersKilled.Count(c => c.characterType == CharacterType.Gobbler));
		Assert.All(mc.currLevelControl.GetComponent<LevelControlManageEnemies>().levelEnemyTypes, e => Assert.Equal(0, e.totalToSpawn));
		FightToTheMap(mc, "Ch2-Beaters");
	}

	[Fact]
	public void AtThePierTheEvidenceFoundStopsTheZombotsAndTheirShardsAndTheOnesLeftAreCleared()
	{
		MasterControl mc = Play.StartMission(Chapter.Chapter3, "Pier");
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		// The data shard lies on the tile ahead of her.
		MissionTests.DrawPath(rose, 0f, 1f, 1);
		Play.Press("Submit");
		Play.Until(() => mc.currLevelControl.GetPrimaryObjective().missionID == "ClearThePier");
		Assert.Equal(0, PickupControl.instance.EvidenceWeight);
		Assert.Equal(1, ((MissionObjectiveKillEnemies)mc.currLevelControl.GetPrimaryObjective()).targetKillCount);
		FightToTheMap(mc, "Ch3-Side");
	}

	[Fact]
	public void OnTheTrainRoofKurtzMutatesAnOrderlyFleesWhenBeatenLeavingAFleshformAndOnceTheRoofIsHeldTheHatchOpens()
	{
		MasterControl mc = Play.StartMission(Chapter.Chapter3, "Roof");
		EnemyKurtzStateControl kurtz = mc.characterTurnList.OfType<EnemyKurtzStateControl>().Single();
		Hold(mc, () => mc.roundCount == 2);
		Assert.True(mc.currLevelControl.GetComponentInChildren<LevelActivityForcedMutation>().alreadyDone);
		Assert.Contains(mc.charactersKilled, c => c.characterType == CharacterType.KurtzOrderly);
		Assert.Contains(mc.characterTurnList, c => c.characterType == CharacterType.ZombieMelee);
		WearDown(mc, kurtz);
		Hold(mc, () => !kurtz.IsAlive());
		Assert.DoesNotContain(kurtz, mc.characterTurnList);
		Assert.Contains(mc.characterTurnList, c => c.characterType == CharacterType.Elevated);
		Hold(mc, () => false);
		Play.Until(() => Won(mc));
		Assert.False(EnvironmentControl.instance.levelRender.transform.Find("Door/Shut").gameObject.activeSelf);
		BackToMap("Ch3-Roof");
	}

	[Fact]
	public void OnTheTrainTheCarIsHeldThroughABarrelAndAnOrderlyFallingAndSpikeBeatenEndsIt()
	{
		MasterControl mc = Play.StartMission(Chapter.Chapter3, "Freezer");
		MissionObjective hold = mc.currLevelControl.transform.Find("HoldTheCar").GetComponent<MissionObjective>();
		// The heroes' blows fell them in a hero's turn, once what her last blow set off has run; then until done.
		void Fell(Func<bool> done, params CharacterStateControl[] fallen)
		{
			StoryMissionTestsA.Await(() => StoryMissionTestsA.HeroWaits(mc) && mc.endPlayerActionActivities.Count == 0);
			foreach (CharacterStateControl c in fallen) c.KillCharacter();
			Play.Until(done, 6000);
		}
		// Kurtz falls and the train's controls are wrecked: Doc calls the reinforcements, Spike comes with them.
		Fell(() => mc.characterTurnList.OfType<TrainControlsStateControl>().All(t => t.GetVulnerable()), mc.characterTurnList.OfType<EnemyKurtzStateControl>().Single());
		Fell(() => mc.currLevelControl.GetPrimaryObjective() == hold, mc.characterTurnList.OfType<TrainControlsStateControl>().ToArray());
		Hold(mc, () => mc.characterTurnList.Any(c => c is JackalThugBossStateControl));
		int round = mc.roundCount;
		Hold(mc, () => mc.roundCount == round + 1);
		// A barrel and an orderly fall: the car is still to be held.
		Fell(() => true, mc.characterTurnList.First(c => c.characterType == CharacterType.FlamingBarrel), mc.characterTurnList.First(c => c.characterType == CharacterType.KurtzOrderly));
		Hold(mc, () => mc.roundCount == round + 2);
		Assert.Same(hold, mc.currLevelControl.GetPrimaryObjective());
		// Spike is beaten and beams out: the car is held, the rest are to be cleared.
		JackalThugBossStateControl spike = mc.characterTurnList.OfType<JackalThugBossStateControl>().Single();
		WearDown(mc, spike);
		Hold(mc, () => mc.currLevelControl.GetPrimaryObjective().missionID == "ClearTheCar");
		Assert.Contains(spike, mc.charactersKilled);
		Assert.True(hold.CheckIsCompleted());
	}

	[Fact]
	public void AtTheDepotMaladyWornDownFleesTheHeroesFallAndTheMissionEndsInADarkVictory()
	{
		MasterControl mc = Play.StartMission(Chapter.Chapter3, "Depot");
		EnemyMaladyStateControl malady = mc.characterTurnList.OfType<EnemyMaladyStateControl>().Single();
		WearDown(mc, malady);
		Assert.Equal(5, malady.currHealth);
		Hold(mc, () => false);
		Play.Until(() => Won(mc));
		Assert.Equal(ScriptLocalization.Puzzle_GameComplete.DarkVictory, mc.uiTransitionGameCompleteTokens.victoryText.text);
		Assert.DoesNotContain(mc.characterTurnList, c => c is EnemyStateControl);
		Assert.All(mc.currLevelControl.players, p => Assert.False(p.characterModelRef.gameObject.activeSelf));
		BackToMap("Ch3-Malady");
	}

	[Fact]
	public void InTheLobbyTheCrystalBringsSevenAndOnceTwoBotsFallTheDoorsLeaveTheRestToClear()
	{
		MasterControl mc = Play.StartMission(Chapter.Chapter4, "Lobby");
		Hold(mc, () => mc.roundCount == 3);
		Assert.Contains(mc.characterTurnList, c => c is PlayerStateControl seven && seven.playerType == PlayerType.Seven);
		StoryMissionTestsA.Fight(mc);
		Assert.True(Won(mc));
		Assert.Equal("ClearTheLobby", mc.currLevelControl.GetPrimaryObjective().missionID);
		// Two fell, the one left inside was cleared; the fourth never came through the doors.
		Assert.Equal(3, mc.charactersKilled.Count(c => c.characterType == CharacterType.SpiderBot));
		BackToMap("Ch4-Lobby");
	}

	[Fact]
	public void InTheFallSevenMeetsKurtzWhoFleesAndSixWhoTeleportsAwayThenDefeatsHerShadow()
	{
		MasterControl mc = StoryMissionTestsB.StartAsTheStoryLeavesIt(Chapter.Chapter4, "Shaft");
		PlayerStateControl seven = mc.GetActivePlayerControllers().Single();
		// Six is worn down as he arrives.
		HashSet<CharacterType> seen = Play.KindsMet(mc);
		mc.turnStartedEvents += c =>
		{
			if (c is InitiateConfessorControl six && six.currHealth > six.minimumHealth) six.ModifyHealth(-six.currHealth);
		};
		StoryMissionTestsB.Fight(mc);
		// Her fall set her death conversation; Kurtz fled, leaving a fleshform, and Six teleported away (he comes in
		// round 2, Kurtz may still stand); then the shadow fell.
		Assert.Equal("Comic/Ch1/4.24.F", seven.deathDialoguePaths[0]);
		Assert.Contains(CharacterType.Elevated, seen);
		List<CharacterType> fell = mc.charactersKilled.Select(c => c.characterType).Where(t => t != CharacterType.Elevated).ToList();
		Assert.Equal(new[] { CharacterType.Kurtz_Boss, CharacterType.Six_Boss }, fell.Take(2).OrderBy(t => t != CharacterType.Kurtz_Boss));
		Assert.Equal(new[] { CharacterType.Seven_Hostile }, fell.Skip(2));
		BackToMap("Ch4-FreeFall");
		Assert.True(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch4-2"));
	}

	[Fact]
	public void ZeroWornDownInTheMarketBeamsOutHisGangStopsComingAndTheOnesLeftMustBeBeaten()
	{
		Play.AfterTheDocks();
		MapTests.LaunchMission("Market");
		MasterControl mc = Play.BeginMission();
		StoryMissionTestsA.Fight(mc, until: () => mc.characterTurnList.Any(c => c is ZeroChapter1Control z && z.isSpawned));
		ZeroChapter1Control zero = mc.characterTurnList.OfType<ZeroChapter1Control>().Single();
		WearDown(mc, zero);
		StoryMissionTestsA.Fight(mc, until: () => !zero.IsAlive());
		Assert.DoesNotContain(zero, mc.characterTurnList);
		Assert.IsType<MissionObjectiveKillAllWaves>(mc.currLevelControl.GetPrimaryObjective());
		Assert.All(((LevelControlManageEnemiesWaves)mc.currLevelControl.levelControlManageEnemies).enemyWaves[0].waveData, d => Assert.Equal(0, d.totalToSpawn));
	}
}
