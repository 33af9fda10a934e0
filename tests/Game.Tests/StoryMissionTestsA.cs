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

	static bool HeroWaits(MasterControl mc)
	{
		return mc.currCharacter is PlayerStateControl hero && hero.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput;
	}

	// The player's way through a battle: a hero in reach of a foe (an enemy, or the prop her objective names) with a
	// charged strike (or her last action) strikes the nearest; else she walks the longest chain of matching tiles that
	// ends in reach of a foe, or nearest to one (to the exit once it is open); else (boxed in) she ends her turn. Until the
	// mission is decided.
	internal static void Fight(MasterControl mc, int actions = 400)
	{
		for (int n = 0; n < actions && !Decided(mc); n++)
		{
			Await(() => Decided(mc) || HeroWaits(mc));
			if (Decided(mc)) break;
			PlayerStateControl hero = (PlayerStateControl)mc.currCharacter;
			int left = hero.numActionsRemainThisTurn;
			Func<bool> acted = () => Decided(mc) || mc.currCharacter != hero || (hero.numActionsRemainThisTurn < left && HeroWaits(mc));
			List<FieldElement> path = Walk(mc, hero);
			CharacterStateControl target = Foes(mc, hero, hero.characterFieldElement).FirstOrDefault();
			bool leaving = path.Count > 1 && path[path.Count - 1].GetObject() is ExitPoint;
			if (target != null && !leaving && (left == 1 || hero.attackScore >= 4 || path.Count < 2))
			{
				hero.selectionControlRef.ForceClickOn(target.characterFieldElement);
				Await(acted);
			}
			else if (path.Count > 1)
			{
				for (int i = 1; i < path.Count; i++)
					MissionTests.DrawPath(hero, path[i].FieldElementCol - path[i - 1].FieldElementCol, path[i].FieldElementRow - path[i - 1].FieldElementRow, i);
				MissionTests.Press("Submit");
				Await(acted);
			}
			else
			{
				UITurnList list = mc.uiTransitionGame.uiTurnList;
				MissionTests.Click(list.buttonEndTurn.interactable ? list.buttonEndTurn : list.buttonWait);
				Await(acted);
			}
		}
		Assert.True(Decided(mc));
	}

	// The foes in the hero's reach from a tile, the one her objective names first, then the nearest.
	static IEnumerable<CharacterStateControl> Foes(MasterControl mc, PlayerStateControl hero, FieldElement from)
	{
		MissionObjectiveKillEnemies kill = mc.currLevelControl.GetPrimaryObjective() as MissionObjectiveKillEnemies;
		return hero.characterVision.AllTargetsInRange(from, true)
			.Where(c => c is EnemyStateControl || (kill != null && c.characterType == kill.requiredEnemyType))
			.OrderBy(c => kill != null && c.characterType == kill.requiredEnemyType ? 0 : 1)
			.ThenBy(c => Vector3.Distance(c.characterFieldElement.transform.position, from.transform.position));
	}

	// Runs frames until done; a game tip that comes up on the way is closed as the player does, with Submit.
	static void Await(Func<bool> done)
	{
		Func<bool> tip = () => TutorialGameTip.instance != null && TutorialGameTip.instance.isActivated;
		for (int i = 0; i < 200 && !done(); i++)
		{
			int frames = 0;
			Play.Until(() => done() || tip() || frames++ >= 500, 501);
			if (tip()) MissionTests.Press("Submit");
		}
		Assert.True(done());
	}

	// The hero's tile and the tiles of the best path the game lets her draw (up to eight, up, down, left or right).
	static List<FieldElement> Walk(MasterControl mc, PlayerStateControl hero)
	{
		ValidateNewSelection valid = hero.GetSelectionValidationDelegate();
		ExitPoint exit = GameField.instance.GetFirstExitInLevel();
		bool leaving = exit != null && !exit.IsLocked();
		List<Vector3> foes = leaving ? new List<Vector3> { exit.transform.position }
			: mc.characterTurnList.Where(c => c.isSpawned && c.IsAlive() && c.characterFieldElement != null && hero.IsHostile(c) && (c is EnemyStateControl || (mc.currLevelControl.GetPrimaryObjective() is MissionObjectiveKillEnemies k && k.requiredEnemyType == c.characterType)))
				.Select(c => c.characterFieldElement.transform.position).ToList();
		List<FieldElement> path = new List<FieldElement> { hero.characterFieldElement };
		List<FieldElement> best = new List<FieldElement>(path);
		float bestScore = float.MinValue;
		void Search()
		{
			FieldElement end = path[path.Count - 1];
			float score = Score(mc, hero, foes, end, path.Count, leaving);
			if (path.Count > 1 && score > bestScore) { bestScore = score; best = new List<FieldElement>(path); }
			if (path.Count > 8) return;
			foreach (int[] d in new[] { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } })
			{
				FieldElement next = GameField.instance.GetElement(end.FieldElementCol + d[0], end.FieldElementRow + d[1]);
				if (next == null || path.Contains(next) || (next.GetCollectible() == null && !(leaving && next.GetObject() == exit)) || !valid(path, next)) continue;
				path.Add(next);
				Search();
				path.RemoveAt(path.Count - 1);
			}
		}
		Search();
		return best;
	}

	static float Score(MasterControl mc, PlayerStateControl hero, List<Vector3> foes, FieldElement end, int tiles, bool leaving)
	{
		if (foes.Count == 0) return 0;
		bool reach = leaving ? end.GetObject() is ExitPoint : Foes(mc, hero, end).Any();
		return (reach ? 100 : 0) + tiles - 3 * foes.Min(f => Vector3.Distance(f, end.transform.position));
	}

	// The briefing takes a press once it has been up a second; then the first turn begins.
	static MasterControl Begin()
	{
		MasterControl mc = PuzzleScene.Start();
		Play.Until(() => mc.uiTransitionGameBeginsTokens.isActivated);
		Play.Frames(70);
		MissionTests.Press("Submit");
		Play.Until(() => mc.currCharacter != null);
		return mc;
	}

	[Fact]
	public void TheMarketOpensFromTheMapAfterTheDocksAndIsWonByEscapingZero()
	{
		MapScene.Open(Chapter.Chapter1);
		Play.Frames(120);
		MapTests.LaunchMission("Docks");
		MapTests.WinMissionAndReturn("Ch1-Mission1");
		Play.Frames(120);
		MapTests.LaunchMission("Market");
		Assert.Equal(new[] { PlayerType.Rose, PlayerType.Wolf }, SaveControl.instance.currentLevelRoster);
		MasterControl mc = Begin();
		Assert.Equal("Ch1-Mission2", mc.currLevelControl.name);
		Fight(mc);
		Assert.True(mc.uiTransitionGameCompleteTokens.isActivated);
		Assert.Contains(mc.charactersKilled, c => c is ZeroChapter1Control == false && c.characterType == CharacterType.Zombot);
		Assert.Contains(mc.characterTurnList, c => c is ZeroChapter1Control);
		MissionTests.PressUntil(() => SceneManager.GetActiveScene().name == "Map");
		Play.Until(() => SceneManager.GetActiveScene().name == "CutScene-Ch2-0-WorldMap");
		Assert.True(SaveControl.instance.GetLevelComplete("Ch1-Mission2"));
	}

	[Fact]
	public void TheCanalsAreWonByBreakingTheWardThenBeatingTheRestAndMadDogLeaves()
	{
		MapScene.Open(Chapter.Chapter2);
		Play.Frames(120);
		MapScene.Click(MapScene.Named<MapLocation>("Canals").buttonMainMission);
		Play.Until(() => UITransitionMapMissionSummary.instance.isActivated);
		MapScene.Click(UITransitionMapMissionSummary.instance.beginButton);
		UITransitionMapSelectParty party = UITransitionMapSelectParty.instance;
		Play.Until(() => party.isActivated);
		MapScene.Click(party.selectableCharacterIcons[0]);
		MapScene.Click(party.selectableCharacterIcons[1]);
		MapScene.Click(party.beginButton);
		Play.Until(() => Engine.requestedScene == "Puzzle");
		MasterControl mc = Begin();
		Assert.Equal("Ch2-Mission1", mc.currLevelControl.name);
		Assert.Equal(CharacterType.PsychicWard, ((MissionObjectiveKillEnemies)mc.currLevelControl.GetPrimaryObjective()).requiredEnemyType);
		Fight(mc);
		Assert.True(mc.uiTransitionGameCompleteTokens.isActivated);
		Assert.Contains(mc.charactersKilled, c => c.characterType == CharacterType.PsychicWard);
		Assert.Equal("remaining", mc.currLevelControl.GetPrimaryObjective().missionID);
		MissionTests.PressUntil(() => SceneManager.GetActiveScene().name == "Map");
		Play.Until(() => SceneManager.GetActiveScene().name == "CutScene-Ch3-1-FreezerBurn");
		Assert.True(SaveControl.instance.GetLevelComplete("Ch2-Mission1"));
	}
}
