using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The map's missions of chapters 3 and 4 (Cold Storage at the Freezer, the Engine Core of the Justice Engine): each
// opened from the map and won by the heroes, and the rules of the events they hold.
public class StoryMissionTestsB
{
	const string Levels = "Prefabs/LevelData/";
	static readonly PlayerType[] Party = { PlayerType.Rose, PlayerType.Wolf, PlayerType.Doc, PlayerType.Seven };

	// What a hero goes for: her foes, and the props the objectives ask her to wreck.
	static bool Target(PlayerStateControl hero, CharacterStateControl c)
	{
		return c.IsAlive() && ((c is EnemyStateControl && hero.IsHostile(c)) || (c is TrainControlsStateControl t && t.GetVulnerable())
			|| c is PowerCoreWeakSpotStateControl || (c is PowerCoreStateControl && c.IsHostile(hero)));
	}

	// Turns until the mission is won: in reach of a target with a charged strike (or her last action, or no chain of
	// matching tiles that ends in reach) a hero strikes the weakest; else she walks the best chain toward the targets
	// (StoryMissionTestsA's), or one tile along the floor; then she ends her turn; the others take theirs.
	internal static void Fight(MasterControl mc)
	{
		Func<bool> won = () => mc.uiTransitionGameCompleteTokens.isActivated;
		for (int i = 0; i < 400 && !won(); i++)
		{
			LevelControl.LevelStatus status = mc.currLevelControl.CheckLevelStatus();
			Assert.NotEqual(LevelControl.LevelStatus.LevelFailed, status);
			if (status == LevelControl.LevelStatus.LevelCompleted)
			{
				// Won, or an objective the next one replaces once its events have run.
				Play.Frames(30);
				continue;
			}
			PlayerStateControl hero = mc.currCharacter as PlayerStateControl;
			if (hero == null)
			{
				EnemyTests.NextTurn(mc);
				continue;
			}
			// Live help may show its prompts first: she presses on through them.
			Play.Until(() =>
			{
				Input.SetButton("Submit", TutorialTests.Prompt() != "" && Time.frameCount % 30 == 0);
				return won() || mc.currCharacter != hero || hero.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput;
			}, 6000);
			Input.SetButton("Submit", false);
			for (int a = 0; a < 4 && !won() && mc.currCharacter == hero && hero.numActionsRemainThisTurn > 0; a++)
			{
				List<CharacterStateControl> targets = mc.characterTurnList.Where(c => Target(hero, c)).ToList();
				CharacterStateControl target = targets.Where(c => hero.characterVision.ObjectInRange(c.characterFieldElement)).OrderBy(c => !Named(mc, c)).ThenBy(c => c.currHealth).FirstOrDefault();
				if (targets.Any(c => Named(mc, c))) targets = targets.Where(c => Named(mc, c)).ToList();
				List<FieldElement> path = StoryMissionTestsA.Walk(hero, targets, null);
				bool chain = path.Count > 2 && hero.characterVision.AllTargetsInRange(path[path.Count - 1], true).Any(targets.Contains);
				int actions = hero.numActionsRemainThisTurn;
				if (target != null && (actions == 1 || hero.attackScore >= 4 || !chain))
				{
					hero.selectionControlRef.ForceClickOn(target.characterFieldElement);
				}
				else if (path.Count > 1)
				{
					for (int t = 1; t < path.Count; t++)
						MissionTests.DrawPath(hero, path[t].FieldElementCol - path[t - 1].FieldElementCol, path[t].FieldElementRow - path[t - 1].FieldElementRow, t);
					Play.Press("Submit");
				}
				else if (!Step(hero, mc)) break;
				// A step the board refuses leaves her waiting with the same actions: she ends her turn instead.
				int frames = 0;
				Play.Until(() => won() || mc.currCharacter != hero || frames++ > 900 || (hero.numActionsRemainThisTurn < actions && hero.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput), 6000);
				if (frames > 900 && hero.numActionsRemainThisTurn == actions) break;
			}
			Play.Until(() => won() || mc.currCharacter != hero || (hero.numActionsRemainThisTurn > 0 && hero.selectionControlRef.activeState == SelectionControl.ActiveState.ClickingAndDraging), 6000);
			if (!won() && mc.currCharacter == hero) EnemyTests.PassTurn(mc);
		}
		Assert.True(won());
	}

	// Whether the primary objective names the unit's kind.
	static bool Named(MasterControl mc, CharacterStateControl c)
	{
		MissionObjective primary = mc.currLevelControl.GetPrimaryObjective();
		return (primary is MissionObjectiveKillEnemiesType t && t.requiredEnemyTypes.Contains(c.characterType))
			|| (primary is MissionObjectiveKillEnemiesTimed d && d.requiredEnemyType == c.characterType)
			|| (primary is MissionObjectiveKillEnemies k && k.requiredEnemyType == c.characterType);
	}

	// One tile along the shortest way over free floor to the nearest target, with the pad's stick or, failing that
	// (the camera may not frame every tile), the mouse.
	static bool Step(PlayerStateControl hero, MasterControl mc)
	{
		FieldElement start = hero.characterFieldElement;
		List<FieldElement> goals = mc.characterTurnList.Where(c => Target(hero, c)).Select(c => c.characterFieldElement).ToList();
		Dictionary<FieldElement, FieldElement> from = new Dictionary<FieldElement, FieldElement> { { start, null } };
		Queue<FieldElement> open = new Queue<FieldElement>(new[] { start });
		while (open.Count > 0)
		{
			FieldElement at = open.Dequeue();
			foreach ((int x, int y) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
			{
				FieldElement to = GameField.instance.GetElement(at.FieldElementCol + x, at.FieldElementRow + y);
				if (to == null || from.ContainsKey(to)) continue;
				if (goals.Contains(to))
				{
					while (from[at] != null && from[at] != start) at = from[at];
					if (at == start) return false;
					for (int i = 0; i < 4 && hero.selectionControlRef.GetSelectionLength() < 2; i++) Play.Stick(at.FieldElementCol - start.FieldElementCol, at.FieldElementRow - start.FieldElementRow);
					if (hero.selectionControlRef.GetSelectionLength() == 2)
					{
						Play.Press("Submit");
						return true;
					}
					MouseTests.Point(start);
					MouseTests.Button(true);
					MouseTests.Point(at);
					MouseTests.Button(false);
					return true;
				}
				if (to.GetCharacterStateControl() != null || to.terrain != FieldElement.TerrainType.FloorDefault) continue;
				from[to] = at;
				open.Enqueue(to);
			}
		}
		return false;
	}

	// Fights the mission to its victory; returns every kind of character that came onto the board.
	static HashSet<CharacterType> FightToVictory(MasterControl mc)
	{
		HashSet<CharacterType> seen = Play.KindsMet(mc);
		Fight(mc);
		return seen;
	}

	// Each hero's talents a player reaching the chapter has bought: her stat boost, health and channel (11 tokens of
	// the 12 the story missions before Cold Storage pay each hero: one for each of the nine wins, one for each of their
	// three secondary objectives).
	static readonly Perk.PerkType[] Talents = { Perk.PerkType.BoostStrength, Perk.PerkType.BoostAgility, Perk.PerkType.BoostVitality,
		Perk.PerkType.BoostWill, Perk.PerkType.HP, Perk.PerkType.ChannelStrength, Perk.PerkType.ChannelAgility, Perk.PerkType.ChannelVitality,
		Perk.PerkType.ChannelWill };

	// The chapter's map with the save of a player who reached it on Easy: the chapters before it done (the talents
	// screen then shows every hero), the earlier wins' tokens spent there on each hero's talents; then the location's
	// mission begins.
	internal static MasterControl StartAsTheStoryLeavesIt(Chapter chapter, string location)
	{
		Play.NewProgram();
		SaveControl save = SaveControl.instance;
		save.SetDifficulty(SaveControl.Difficulty.Easy);
		for (Chapter done = Chapter.Chapter1; done < chapter; done++)
		{
			save.SetChapterCompletedStory(done);
			save.SetChapterAvailable(done + 1);
		}
		save.AddTokensAll(12);
		SessionSettings.instance.currentChapter = chapter;
		UITransitionLevelLoad.instance.Activate("Map");
		MapScene.Start();
		Play.Frames(120);
		Play.Click(UITransitionMapNavigation.instance.talentButton, 30);
		UITransitionPerks screen = UITransitionPerks.instance;
		foreach (PerkControl tree in new[] { screen.rosePerks, screen.wolfPerks, screen.docPerks, screen.sevenPerks })
		{
			while (!tree.gameObject.activeInHierarchy) Play.Click(UITransitionCharacterSwitcher.instance.nextButton, 30);
			foreach (Perk talent in tree.GetPerks().Where(p => Talents.Contains(p.perkType)))
			{
				Play.BuyTalent(talent);
			}
		}
		Play.Click(UITransitionCharacterSwitcher.instance.backButton, 30);
		MapTests.LaunchMission(location);
		return Play.BeginMission();
	}

	static MissionObjective Objective(MasterControl mc, string name)
	{
		return mc.currLevelControl.transform.Find(name).GetComponent<MissionObjective>();
	}

	[Fact]
	public void ColdStorageOpensFromTheFreezerAndKurtzsTrainIsWonCarByCarThenChapterFourOpens()
	{
		MasterControl mc = StartAsTheStoryLeavesIt(Chapter.Chapter3, "Freezer");
		Assert.Equal("Ch3-Mission1", mc.currLevelControl.name);
		Assert.Equal(Party, mc.currLevelControl.players.Select(p => p.playerType));
		// Kurtz falls (two of his test subjects break out), the train's controls are wrecked in time, Doc calls the
		// reinforcements on the couplings (Spike's gang, its elite and a dirty bomb bot, and Malady) and the car is
		// held until Spike is beaten and flees; the rest are cleared (by a party with the talents a player has by
		// now: a fresh one falls to Kurtz's car already).
		HashSet<CharacterType> seen = FightToVictory(mc);
		Assert.True(mc.currLevelControl.GetComponent<MissionObjectiveKillEnemiesType>().CheckIsCompleted());
		Assert.True(Objective(mc, "DestroyTrainControls").CheckIsCompleted());
		Assert.Contains(mc.currLevelControl.GetPrimaryObjective(), new[] { Objective(mc, "HoldTheCar"), Objective(mc, "ClearTheCar") });
		Assert.Subset(seen, new HashSet<CharacterType> { CharacterType.Kurtz, CharacterType.KurtzOrderly, CharacterType.Elevated,
			CharacterType.JackalThug_Boss_Despawns, CharacterType.ZealotBlade, CharacterType.ZealotFist, CharacterType.ZealotAngel, CharacterType.ZealotScythe,
			CharacterType.Malady, CharacterType.JackalElite, CharacterType.BomBot_Dirty, CharacterType.TrainControls, CharacterType.FlamingBarrel,
			CharacterType.Generator });
		Play.PressUntil(() => SceneManager.GetActiveScene().name == "Map", 80);
		Assert.True(SaveControl.instance.GetLevelComplete("Ch3-Mission1"));
		Assert.True(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch3-2-CoreExplosion01"));
		// The chapter's end: the departure, then chapter 4's opening.
		Play.Until(() => SceneManager.GetActiveScene().name == "CutScene-Ch4-1-Revolution03");
		Assert.True(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch3-3-Departure"));
		Assert.Equal(Chapter.Chapter4, SessionSettings.instance.currentChapter);
	}

	[Fact]
	public void TheEngineCoreOpensFromTheJusticeEngineItsCoreIsLaidOpenAndDestroyedAndTheCreditsFollow()
	{
		MasterControl mc = Play.StartMission(Chapter.Chapter4, "Engine");
		// The four couplings, then the core laid open by them, won by a fresh party; the chapter's other bosses come in round 2.
		HashSet<CharacterType> seen = FightToVictory(mc);
		Assert.True(mc.currLevelControl.GetPrimaryObjective() is MissionObjectivePowerCorePrimary core && core.CheckIsCompleted());
		Assert.Subset(seen, new HashSet<CharacterType> { CharacterType.Justice_Servitor, CharacterType.Engine_Avatar, CharacterType.Turret, CharacterType.Seven_Hostile,
			CharacterType.Six_Boss, CharacterType.ZeroBoss, CharacterType.ZeroBossFinalLevel, CharacterType.PowerCore, CharacterType.PowerCoreWeakPoint,
			CharacterType.Logic_Gate, CharacterType.JusticeEngineGenerator, CharacterType.DestructibleLifeSupport, CharacterType.MadDog,
			CharacterType.MaladyBoss, CharacterType.Malware_Spike, CharacterType.InitiateConfessor });
		// With the couplings down Wolf and Seven (unless she fell first) were beamed out; Rose and Doc finished the core.
		PlayerStateControl seven = mc.currLevelControl.players.Single(p => p.playerType == PlayerType.Seven);
		Assert.Equal(seven.IsAlive() ? new[] { PlayerType.Wolf, PlayerType.Seven } : new[] { PlayerType.Wolf },
			mc.currLevelControl.players.Where(p => p.state == CharacterStateControl.State.Exited).Select(p => p.playerType).OrderBy(p => p));
		// The victory screens, the party's exit, the platform's fall and its cutscene, then the chapter's end: its last
		// cutscene, the credits, the title.
		Play.PressUntil(() => SceneManager.GetActiveScene().name == "Map" || Engine.requestedScene == "Start", 80);
		Play.Until(() => SceneManager.GetActiveScene().name == "Start");
		Assert.True(SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter4));
		Assert.All(new[] { "CutScene-Ch4-3", "CutScene-Ch4-4", "CutScene-Credits" }, c => Assert.True(SaveControl.instance.GetHasPlayedCutscene(c)));
	}

	// Plays the heroes' turns (ending each) to the end of the round; returns each hero's health before the round's end
	// and after it, as the next round begins.
	static (Dictionary<PlayerStateControl, int>, Dictionary<PlayerStateControl, int>) RoundEnd(MasterControl mc)
	{
		int round = mc.roundCount;
		Dictionary<PlayerStateControl, int> before = null;
		Action<CharacterStateControl> last = c => before = mc.currLevelControl.players.ToDictionary(p => p, p => p.currHealth);
		mc.turnCompletedEvents += last;
		while (mc.roundCount == round)
		{
			if (mc.currCharacter is PlayerStateControl) EnemyTests.PassTurn(mc);
			else EnemyTests.NextTurn(mc);
		}
		mc.turnCompletedEvents -= last;
		return (before, mc.currLevelControl.players.ToDictionary(p => p, p => p.currHealth));
	}

	[Fact]
	public void TheColdBitesEveryHeroAtTheRoundsEndButTheOnesBesideAFlamingBarrelWhoCountAsKeptWarm()
	{
		// The heroes stand on the four tiles at the car's corner: three of them beside its flaming barrel.
		MasterControl mc = Play.StartMission(Levels + "Ch3-Mission1", false, Party);
		FieldElement barrel = GameField.instance.GetElement(0, 7);
		Assert.Equal(CharacterType.FlamingBarrel, barrel.GetCharacterStateControl().characterType);
		(Dictionary<PlayerStateControl, int> before, Dictionary<PlayerStateControl, int> after) = RoundEnd(mc);
		foreach (PlayerStateControl hero in mc.currLevelControl.players)
		{
			bool warm = barrel.borderElements.Contains(hero.characterFieldElement);
			Assert.Equal(before[hero] - (warm ? 0 : 1), after[hero]);
		}
		Assert.Equal(1, mc.currLevelControl.players.Count(p => !barrel.borderElements.Contains(p.characterFieldElement)));
		Assert.True(mc.currLevelControl.GetComponent<MissionObjectiveGotWarm>().CheckIsCompleted());
	}

	[Fact]
	public void TheEnginesAirChokesEveryHeroEachRoundAndOnceTheReactorWakesItsNitriumPoisonsThemToo()
	{
		// One life-support regulator on the board: a point a round from each hero; from the reactor's waking (round
		// two) the vents add a point of nitrium.
		MasterControl mc = Play.StartMission(Levels + "Ch4-Mission1", false, Party);
		foreach (int hurt in new[] { 1, 2 })
		{
			(Dictionary<PlayerStateControl, int> before, Dictionary<PlayerStateControl, int> after) = RoundEnd(mc);
			foreach (PlayerStateControl hero in mc.GetActivePlayerControllers()) Assert.Equal(before[hero] - hurt, after[hero]);
		}
	}

	[Fact]
	public void TheLobbysAvatarsPatrolUntilTheFirstBlowAndTheServitorWornBelowSixtyPercentCallsTwoTurrets()
	{
		MasterControl mc = Play.StartMission(Levels + "Ch4-Mission1", false, Party);
		List<EnemyEngineAvatarStateControl> avatars = mc.characterTurnList.OfType<EnemyEngineAvatarStateControl>().ToList();
		Assert.Equal(2, avatars.Count);
		Assert.All(avatars, a => Assert.False(a.isInAttackMode));
		EnemyJusticeServitorStateControl servitor = mc.characterTurnList.OfType<EnemyJusticeServitorStateControl>().Single();
		int turrets = mc.characterTurnList.Count(c => c is TurretStateControl);
		// Each turn ends with the servitor worn to one point below sixty percent (its own turn mends it): after the
		// first turn that really ends (a hero may only wait), it calls two turrets onto the enemy tiles.
		for (int i = 0; i < 8 && mc.characterTurnList.Count(c => c is TurretStateControl) == turrets; i++)
		{
			servitor.SetHealth(servitor.maxHealth * 3 / 5 - 1);
			if (mc.currCharacter is PlayerStateControl) EnemyTests.PassTurn(mc);
			else EnemyTests.NextTurn(mc);
		}
		Assert.Equal(turrets + 2, mc.characterTurnList.Count(c => c is TurretStateControl));
		// By the round's end someone has been hurt (the regulator chokes the heroes at the latest): the avatars attack.
		RoundEnd(mc);
		Assert.All(avatars, a => Assert.True(a.isInAttackMode));
	}

	[Fact]
	public void AMissionStartedAgainInTheSameRunHasItsWavesWhole()
	{
		// Each start copies the level's data (its waves are structs holding their spawn counts); what the first start
		// spawned is not missing from the second.
		for (int start = 0; start < 2; start++)
		{
			MasterControl mc = Play.StartMission(Levels + "Ch3-Mission1", start > 0, Party);
			Assert.Contains(mc.characterTurnList, c => c.characterType == CharacterType.Kurtz);
		}
	}
}
