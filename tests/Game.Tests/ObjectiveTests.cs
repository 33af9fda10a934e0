using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Mission objectives: how the briefing lists them, how they are counted and how they end a mission
// (LevelControl.CheckLevelStatus).
public class ObjectiveTests
{
	const string Levels = "Prefabs/LevelData/";

	static string[] Briefing(MasterControl mc)
	{
		return mc.uiTransitionGameBeginsTokens.objectives.Where(o => o.gameObject.activeSelf).Select(o => o.objectiveText.text).ToArray();
	}

	[Fact]
	public void SurvivingTheRoundsWinsTheMissionAndSavesTheObjectivesMet()
	{
		MasterControl mc = Play.StartMission(Levels + "Objective-Survive");
		Assert.Equal(new[] { "Survive 1 rounds", "Complete with all heroes surviving", "Make a move of 6 tiles" }, Briefing(mc));
		// Round 1 is free; the round after it is the one to survive.
		EnemyTests.PassTurn(mc);
		Assert.Equal(LevelControl.LevelStatus.Playing, mc.currLevelControl.CheckLevelStatus());
		EnemyTests.PassTurn(mc);
		Assert.Equal(LevelControl.LevelStatus.LevelCompleted, mc.currLevelControl.CheckLevelStatus());
		Play.PressUntil(() => SceneManager.GetActiveScene().name == "Map");
		SaveControl save = SaveControl.instance;
		Assert.True(save.GetLevelComplete("Objective-Survive"));
		Assert.True(save.GetMissionComplete("Objective-Survive", "survive"));
		Assert.True(save.GetMissionComplete("Objective-Survive", "nobody-falls"));
		Assert.False(save.GetMissionComplete("Objective-Survive", "long-move"));
	}

	// The sniper aims at her tile as round 1 ends; she steps off it in round 2 and the shot misses: the options list that
	// objective as Complete, in green.
	[Fact]
	public void TheOptionsShowTheEvadedSniperCompleteInGreen()
	{
		MasterControl mc = Play.StartMission(Levels + "Story-Sniper");
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		while (mc.roundCount < 3)
		{
			Play.Until(() => StoryMissionTestsA.HeroWaits(mc));
			if (mc.roundCount == 2) Play.Walk(rose, 1f, 0f, 1);
			EnemyTests.PassTurn(mc);
		}
		Play.Until(() => StoryMissionTestsA.HeroWaits(mc));
		Play.Click(mc.uiTransitionGame.optionsButton, 1);
		Assert.Equal("<color=#00FF00>Complete</color>", mc.uiTransitionOptions.objectiveProgress[1].text);
	}

	// A named enemy's objective reads with one article.
	[Fact]
	public void TheWeirsBriefingNamesTheCanalWard()
	{
		MasterControl mc = Play.StartMission(Levels + "Ch2-Ward");
		Assert.Equal("Defeat the Canal Ward", Briefing(mc)[0]);
	}

	[Fact]
	public void TheProtectedHeroFallingFailsTheMissionOnItsPrimaryObjective()
	{
		MasterControl mc = Play.StartMission(Levels + "Objective-Protect");
		Assert.Equal(new[] { "Protect Rose for 2 rounds" }, Briefing(mc));
		// The brute acts first, walks up and strikes her down.
		EnemyTests.NextTurn(mc);
		Assert.False(mc.GetActivePlayerControllers().Any());
		Assert.Equal(LevelControl.LevelStatus.LevelFailed, mc.currLevelControl.CheckLevelStatus());
		// The primary objective failing is the reason given, checked before "all heroes down".
		Assert.Equal(TipsController.LevelFailReason.PRIMARY_FAILED, TipsController.instance.levelFailedReason);
		Play.PressUntil(() => mc.uiTransitionGameFail.isActivated);
		Assert.False(SaveControl.instance.GetLevelComplete("Objective-Protect"));
	}
}
