using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The story missions of chapters 1 and 2 (the Market, the Canals), opened from the map and played through.
public class StoryMissionTestsA
{
	static bool Decided(MasterControl mc)
	{
		return mc.uiTransitionGameCompleteTokens.isActivated || mc.uiTransitionGameFailed.isActivated;
	}

	internal static bool HeroWaits(MasterControl mc)
	{
		return mc.currCharacter is PlayerStateControl hero && hero.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput;
	}

	// The player's way through a battle: the hero goes for the unit her objective names (else any enemy) or, once it is
	// open, the exit. In reach of one with a charged strike (or her last action, or no longer walk that keeps it in
	// reach) she strikes the nearest; else she walks the longest chain of matching tiles that ends in reach (or
	// nearest); else (boxed in) she ends her turn. Until the mission is decided (or, given, until a hero waits and
	// "until" holds).
	internal static void Fight(MasterControl mc, int actions = 400, Func<bool> until = null)
	{
		Func<bool> stop = () => Decided(mc) || (until != null && HeroWaits(mc) && until());
		for (int n = 0; n < actions && !stop(); n++)
		{
			Await(() => Decided(mc) || HeroWaits(mc));
			if (stop()) break;
			PlayerStateControl hero = (PlayerStateControl)mc.currCharacter;
			int left = hero.numActionsRemainThisTurn;
			Func<bool> acted = () => Decided(mc) || mc.currCharacter != hero || (hero.numActionsRemainThisTurn < left && HeroWaits(mc));
			List<CharacterStateControl> goals = Goals(mc, hero);
			ExitPoint exit = GameField.instance.GetFirstExitInLevel();
			bool leaving = exit != null && !exit.IsLocked();
			List<FieldElement> path = Walk(hero, leaving ? new List<CharacterStateControl>() : goals, leaving ? exit.transform.position : (Vector3?)null);
			CharacterStateControl target = leaving ? null : InReach(hero, goals, hero.characterFieldElement).FirstOrDefault();
			bool walkKeepsReach = path.Count > 1 && InReach(hero, goals, path[path.Count - 1]).Any();
			if (target != null && (left == 1 || hero.attackScore >= 4 || !walkKeepsReach))
			{
				hero.selectionControlRef.ForceClickOn(target.characterFieldElement);
				Await(acted);
			}
			else if (path.Count > 1)
			{
				for (int i = 1; i < path.Count; i++)
					MissionTests.DrawPath(hero, path[i].FieldElementCol - path[i - 1].FieldElementCol, path[i].FieldElementRow - path[i - 1].FieldElementRow, i);
				Play.Press("Submit");
				Await(acted);
			}
			else
			{
				UITurnList list = mc.uiTransitionGame.uiTurnList;
				Play.Click(list.buttonEndTurn.interactable ? list.buttonEndTurn : list.buttonWait, 1);
				Await(acted);
			}
		}
		Assert.True(stop());
	}

	// The hostile units the hero goes for: those her primary objective names (its type or its list), else the enemies.
	static List<CharacterStateControl> Goals(MasterControl mc, PlayerStateControl hero)
	{
		MissionObjectiveKillEnemies kill = mc.currLevelControl.GetPrimaryObjective() as MissionObjectiveKillEnemies;
		List<CharacterStateControl> hostile = mc.characterTurnList.Where(c => c.isSpawned && c.IsAlive() && c.characterFieldElement != null && hero.IsHostile(c)).ToList();
		List<CharacterStateControl> named = hostile.Where(c => kill != null && (c.characterType == kill.requiredEnemyType || kill.undefinedEnemyTypeIsOneOfThese.Contains(c.characterType))).ToList();
		return named.Count > 0 ? named : hostile.Where(c => c is EnemyStateControl).ToList();
	}

	// The goals in the hero's reach from a tile, nearest first.
	static IEnumerable<CharacterStateControl> InReach(PlayerStateControl hero, List<CharacterStateControl> goals, FieldElement from)
	{
		return hero.characterVision.AllTargetsInRange(from, true).Where(goals.Contains)
			.OrderBy(c => Vector3.Distance(c.characterFieldElement.transform.position, from.transform.position));
	}

	// Runs frames until done; a game tip or live help's prompt that comes up on the way is closed as the player does,
	// with Submit.
	internal static void Await(Func<bool> done)
	{
		Func<bool> tip = () => (TutorialGameTip.instance != null && TutorialGameTip.instance.isActivated) || TutorialTests.Prompt() != "";
		for (int i = 0; i < 200 && !done(); i++)
		{
			int frames = 0;
			Play.Until(() => done() || tip() || frames++ >= 500, 501);
			if (tip()) Play.Press("Submit");
		}
		Assert.True(done());
	}

	// The hero's tile and the tiles of the best path the game lets her draw (up to eight, up, down, left or right):
	// one that ends on the exit, or in reach of a goal, the longer the better; else the one that ends nearest.
	internal static List<FieldElement> Walk(PlayerStateControl hero, List<CharacterStateControl> goals, Vector3? exit)
	{
		ValidateNewSelection valid = hero.GetSelectionValidationDelegate();
		List<Vector3> places = exit.HasValue ? new List<Vector3> { exit.Value } : goals.Select(c => c.characterFieldElement.transform.position).ToList();
		List<FieldElement> path = new List<FieldElement> { hero.characterFieldElement };
		List<FieldElement> best = new List<FieldElement>(path);
		float bestScore = float.MinValue;
		void Search()
		{
			FieldElement end = path[path.Count - 1];
			if (path.Count > 1 && places.Count > 0)
			{
				bool reach = exit.HasValue ? end.GetObject() is ExitPoint : InReach(hero, goals, end).Any();
				float score = (reach ? 100 : 0) + path.Count - 3 * places.Min(p => Vector3.Distance(p, end.transform.position));
				if (score > bestScore) { bestScore = score; best = new List<FieldElement>(path); }
			}
			if (path.Count > 8) return;
			foreach (int[] d in new[] { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } })
			{
				FieldElement next = GameField.instance.GetElement(end.FieldElementCol + d[0], end.FieldElementRow + d[1]);
				if (next == null || path.Contains(next) || (next.GetCollectible() == null && !(exit.HasValue && next.GetObject() is ExitPoint)) || Nitrium(next) || !valid(path, next)) continue;
				path.Add(next);
				Search();
				path.RemoveAt(path.Count - 1);
			}
		}
		Search();
		return best;
	}

	// A nitrium tile poisons the hero who walks over it: she keeps off them.
	static bool Nitrium(FieldElement tile)
	{
		return tile.GetCollectible() != null && tile.GetCollectible().type == CollectibleType.Nitrium;
	}

	[Fact]
	public void TheMarketOpensFromTheMapAfterTheDocksAndIsWonByEscapingZero()
	{
		Play.AfterTheDocks();
		MapTests.LaunchMission("Market");
		Assert.Equal(new[] { PlayerType.Rose, PlayerType.Wolf }, SaveControl.instance.currentLevelRoster);
		MasterControl mc = Play.BeginMission();
		Assert.Equal("Ch1-Mission2", mc.currLevelControl.name);
		HashSet<CharacterType> seen = Play.KindsMet(mc);
		Fight(mc);
		Assert.True(mc.uiTransitionGameCompleteTokens.isActivated);
		Assert.Contains(mc.characterTurnList, c => c is PlayerStateControl && c.state == CharacterStateControl.State.Exited);
		Assert.Equal("escape", mc.currLevelControl.GetPrimaryObjective().missionID);
		Assert.Contains(mc.characterTurnList, c => c is ZeroChapter1Control);
		int health = mc.characterTurnList.OfType<PlayerStateControl>().Single(p => p.playerType == PlayerType.Doc).currHealth;
		// The gang's boss, its brute and the advanced zombot came with the reinforcements.
		Assert.Subset(seen, new HashSet<CharacterType> { CharacterType.JackalThug_Boss, CharacterType.JackalBrutal, CharacterType.ZombotAdv });
		// The win pays the Market's credits (and its secondary's, if both heroes lived): a first weapon's worth.
		MissionObjective survive = Array.Find(mc.currLevelControl.missionObjectives, o => o.missionID == "survive");
		Assert.Equal(400 + (survive.CheckIsCompleted() ? 25 : 0), SaveControl.instance.GetMoney());
		Play.PressUntil(() => SceneManager.GetActiveScene().name == "Map");
		Play.Until(() => SceneManager.GetActiveScene().name == "CutScene-Ch2-0-WorldMap");
		Assert.True(SaveControl.instance.GetLevelComplete("Ch1-Mission2"));
		// Doc, who beamed in partway, counts the win as the party does and keeps his stats (his health as he won).
		Assert.Equal(1, SaveControl.instance.GetVictories(PlayerType.Doc));
		Assert.Equal(health, SaveControl.instance.LoadPlayerStats(PlayerType.Doc).currentHealth);
	}

	[Fact]
	public void TheCanalsAreWonByBreakingTheWardThenEscapingTheHordeAndMadDog()
	{
		MapScene.Open(Chapter.Chapter2);
		Play.Frames(120);
		MapTests.LaunchMission("Canals");
		UITransitionMapSelectParty party = UITransitionMapSelectParty.instance;
		Play.Click(party.selectableCharacterIcons[0]);
		Play.Click(party.selectableCharacterIcons[1]);
		Play.Click(party.beginButton);
		Play.Until(() => Engine.requestedScene == "Puzzle");
		MasterControl mc = Play.BeginMission();
		Assert.Equal("Ch2-Mission1", mc.currLevelControl.name);
		Assert.Equal(CharacterType.PsychicWard, ((MissionObjectiveKillEnemies)mc.currLevelControl.GetPrimaryObjective()).requiredEnemyType);
		bool champion = false;
		mc.turnStartedEvents += c => champion |= c is ArenaChampionControl;
		Fight(mc);
		Assert.True(mc.uiTransitionGameCompleteTokens.isActivated);
		Assert.Contains(mc.charactersKilled, c => c.characterType == CharacterType.PsychicWard);
		// Mad Dog's arena champion came with the horde.
		Assert.True(champion);
		Assert.Equal("escape", mc.currLevelControl.GetPrimaryObjective().missionID);
		Assert.Contains(mc.characterTurnList, c => c is PlayerStateControl && c.state == CharacterStateControl.State.Exited);
		Play.PressUntil(() => SceneManager.GetActiveScene().name == "Map");
		Play.Until(() => SceneManager.GetActiveScene().name == "CutScene-Ch3-1-FreezerBurn");
		Assert.True(SaveControl.instance.GetLevelComplete("Ch2-Mission1"));
		// The Canals' cutscene played between the win and the map.
		Assert.True(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch2-2-Canals"));
	}

	// A primary met by the hero's first action hands over to the next one (its completion activities run once the
	// action ends), and the mission goes on.
	[Fact]
	public void AGoalMetWithActionsLeftSwitchesThePrimaryInsteadOfWinning()
	{
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Story-SwitchPrimary");
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		Play.Until(() => HeroWaits(mc));
		rose.selectionControlRef.ForceClickOn(GameField.instance.GetElement(1, 0));
		Play.Until(() => UITransitionNewPrimary.instance.isActivated || Decided(mc));
		Assert.False(Decided(mc));
		Play.Until(() => mc.currLevelControl.GetPrimaryObjective().missionID == "dummy");
		Assert.False(mc.currLevelControl.isCompletedOrFailed());
	}

	// "Defeat the gang": a kill objective that lists its enemy types does not count an enemy of another type.
	[Fact]
	public void AKillOfAnEnemyTheObjectiveDoesNotListLeavesItOpen()
	{
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Story-Gang");
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl zombot = mc.GetActiveEnemyControllers()[0];
		Play.Until(() => HeroWaits(mc));
		MissionTests.DrawPath(rose, 1f, 0f, 1);
		MissionTests.DrawPath(rose, 0f, -1f, 2);
		MissionTests.DrawPath(rose, 1f, 0f, 3);
		MissionTests.DrawPath(rose, 1f, 0f, 4);
		Play.Press("Submit");
		Play.Until(() => rose.numActionsRemainThisTurn == 1 && HeroWaits(mc));
		rose.selectionControlRef.ForceClickOn(zombot.characterFieldElement);
		Play.Until(() => mc.roundCount == 2 || Decided(mc));
		Assert.False(zombot.IsAlive());
		Assert.False(mc.currLevelControl.GetPrimaryObjective().CheckIsCompleted());
		Assert.False(Decided(mc));
	}

	// An escape that lets heroes fall is not won when every hero has fallen and none escaped.
	[Fact]
	public void AnEscapeWithNoHeroLeftFails()
	{
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Story-Escape");
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyTests.PassTurn(mc);
		Play.Until(() => Decided(mc));
		Assert.False(rose.IsAlive());
		Assert.True(mc.uiTransitionGameFailed.isActivated);
	}

	// The hero passes (end turn, or wait while she has not acted) until the round begins and she can act in it.
	static void PassUntilRound(MasterControl mc, int round)
	{
		for (int i = 0; i < 10 && mc.roundCount < round; i++)
		{
			Play.Until(() => HeroWaits(mc));
			EnemyTests.PassTurn(mc);
		}
		Play.Until(() => mc.roundCount == round && HeroWaits(mc));
	}

	// The offscreen sniper aims at a hero's tile at the end of a round and fires at the end of the next: the hero who
	// stayed is hit, the one who moved away has evaded it (the objective counts the evasion).
	[Fact]
	public void TheOffscreenSniperHitsAHeroWhoStaysAndIsEvadedByOneWhoMoves()
	{
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Story-Sniper");
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		MissionObjective evade = Array.Find(mc.currLevelControl.missionObjectives, o => o is MissionObjectiveEvadeSniper);
		PassUntilRound(mc, 2);
		int health = rose.currHealth;
		PassUntilRound(mc, 3);
		Assert.Equal(health - 3, rose.currHealth);
		MissionTests.DrawPath(rose, 1f, 0f, 1);
		Play.Press("Submit");
		Play.Until(() => rose.numActionsRemainThisTurn == 1 && HeroWaits(mc));
		Assert.False(evade.CheckIsCompleted());
		PassUntilRound(mc, 4);
		Assert.Equal(health - 3, rose.currHealth);
		Assert.True(evade.CheckIsCompleted());
	}
}
