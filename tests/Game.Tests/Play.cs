using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program the way the host does: a new process state, a save folder of its own, and frames that start
// each scene the code asks for.
public static class Play
{
	static string saveFolder;

	// A new start of the program; keepSave keeps the save folder of the last start.
	public static void NewProgram(bool keepSave = false)
	{
		Engine.Reset();
		RCPlayerPrefs._dataInstance = null;
		SaveControl.SelectedPlayerProfile = "";
		if (!keepSave || saveFolder == null) saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
	}

	// Runs frames until the condition holds (false when it never did); returns the scenes started on the way.
	public static List<string> Until(Func<bool> done, int maxFrames = 3000)
	{
		List<string> scenes = new List<string>();
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			if (Engine.requestedScene != null) scenes.Add(Engine.requestedScene);
			Program.Frame();
		}
		Assert.Empty(Engine.exceptions);
		Assert.True(done(), "the condition was not reached; scenes: " + string.Join(" > ", scenes));
		return scenes;
	}

	public static void Frames(int n)
	{
		int i = 0;
		Until(() => i++ >= n, n + 1);
	}

	// The player presses the button for a frame and lets go; then the frames run.
	public static void Press(string button, int frames = 1)
	{
		Input.SetButton(button, true);
		Frames(1);
		Input.SetButton(button, false);
		Frames(frames);
	}

	// The player presses Submit on each screen that comes up, a second apart, until the condition holds.
	public static void PressUntil(Func<bool> done, int presses = 30)
	{
		for (int i = 0; i < presses && !done(); i++)
		{
			Press("Submit");
			Frames(60);
		}
		Assert.True(done());
	}

	// The player's pad: the stick pushed one way for that many frames, then let go.
	public static void Stick(float x, float y, int frames = 1)
	{
		Input.SetAxis(RCInput.Keyboard_Horizontal, x);
		Input.SetAxis(RCInput.Keyboard_Vertical, y);
		Frames(frames);
		Input.SetAxis(RCInput.Keyboard_Horizontal, 0f);
		Input.SetAxis(RCInput.Keyboard_Vertical, 0f);
		Frames(1);
	}

	// The player's mouse click on the button, through the host, once the screen shows it (only what the screen shows can
	// be clicked); then the frames run.
	public static void Click(Component button, int frames = 0)
	{
		int wait = 0;
		while (!Program.Click(button.gameObject) && wait++ < 600) Program.Frame();
		Assert.True(wait <= 600, button.name + " is not clickable");
		Assert.Empty(Engine.exceptions);
		Frames(frames);
	}

	// Starts the program, chooses the level and party as the party screen's launch button does, loads "Puzzle" and
	// begins the mission.
	public static MasterControl StartMission(string levelResource = MissionTests.Level, bool keepSave = false, params PlayerType[] party)
	{
		NewProgram(keepSave);
		// As the map leaves the session when it launches a mission: its chapter, the level and the party.
		SessionSettings.instance.currentChapter = Chapter.Chapter1;
		SaveControl.instance.currentLevelControlResource = levelResource;
		SaveControl.instance.currentLevelRoster = new List<PlayerType>(party.Length > 0 ? party : new[] { PlayerType.Rose });
		UITransitionLevelLoad.instance.Activate("Puzzle");
		return BeginMission();
	}

	// Opens the chapter's map, picks the location's mission and begins it (the level names its party).
	public static MasterControl StartMission(Chapter chapter, string location)
	{
		MapScene.Open(chapter);
		Frames(120);
		MapTests.LaunchMission(location);
		return BeginMission();
	}

	// Runs until the host has started the mission the program asked for; the briefing takes a press once it has been up
	// a second; then runs until the first character's turn has begun.
	public static MasterControl BeginMission()
	{
		MasterControl mc = PuzzleScene.Start();
		Until(() => mc.uiTransitionGameBeginsTokens.isActivated);
		Frames(70);
		Press("Submit");
		Until(() => mc.currCharacter != null, 6000);
		return mc;
	}

	// The hero's move: once her turn waits for input the stick draws her path of that many tiles one way and Submit
	// sends her along it; runs until she waits again with one action left.
	public static void Walk(PlayerStateControl hero, float x, float y, int tiles)
	{
		Until(() => hero.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		MissionTests.DrawPath(hero, x, y, tiles);
		Press("Submit");
		Until(() => hero.numActionsRemainThisTurn == 1 && hero.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
	}

	// Rose walks four hand tiles (down, right, right, up: she ends next to the enemy, facing north, and turns to it) and
	// strikes it down; the player presses through the victory screens until the map loads.
	public static void WinMission(MasterControl mc)
	{
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		MissionTests.DrawPath(rose, 0f, -1f, 1);
		MissionTests.DrawPath(rose, 1f, 0f, 2);
		MissionTests.DrawPath(rose, 1f, 0f, 3);
		MissionTests.DrawPath(rose, 0f, 1f, 4);
		Press("Submit");
		Until(() => rose.numActionsRemainThisTurn == 1 && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		rose.selectionControlRef.ForceClickOn(enemy.characterFieldElement);
		Until(() => mc.uiTransitionGameCompleteTokens.isActivated);
		Assert.False(enemy.IsAlive());
		PressUntil(() => SceneManager.GetActiveScene().name == "Map");
	}

	// The mission is won (its scene is not played): the victory saves its completion (MasterControl.SaveLevelCompleted)
	// and loads the map.
	public static void WinMission(string level, Func<bool> done = null)
	{
		Engine.requestedScene = null;
		SaveControl.instance.SetLevelComplete(level, true);
		UITransitionLevelLoad.instance.Activate("Map");
		MapScene.Start(done);
	}

	// A new program on the Chapter 1 map after its first mission, the Docks, was launched and won.
	public static void AfterTheDocks()
	{
		MapScene.Open(Chapter.Chapter1);
		Frames(120);
		MapTests.LaunchMission("Docks");
		WinMission("Ch1-Mission1");
		Frames(120);
	}

	// The talents screen as the map's talent button opens it, Rose holding the tokens.
	public static UITransitionPerks OpenTalents(int tokens)
	{
		ShopScene.NewMap(PlayerType.Rose);
		SaveControl.instance.AddTokensForPlayer(PlayerType.Rose, tokens);
		Click(UITransitionMapNavigation.instance.talentButton, 30);
		return UITransitionPerks.instance;
	}

	// The kinds of character on the board at each turn's start from now on: every kind that came.
	internal static HashSet<CharacterType> KindsMet(MasterControl mc)
	{
		HashSet<CharacterType> seen = new HashSet<CharacterType>();
		mc.turnStartedEvents += c => seen.UnionWith(mc.characterTurnList.Select(t => t.characterType));
		return seen;
	}

	// Buys Rose's talent of that type on the talents screen.
	public static void BuyTalent(Perk.PerkType type)
	{
		BuyTalent(UITransitionPerks.instance.rosePerks.GetPerks().Single(p => p.perkType == type));
	}

	// Buys a talent on the talents screen: its place in its hero's tree, then the purchase button.
	public static void BuyTalent(Perk talent)
	{
		Click(talent.buttonSimpleAnim, 5);
		Click(UITransitionPerks.instance.purchaseButton, 30);
	}

	// Clicks the power's slot on the powers screen, then the button under it (buy, or equip once bought).
	public static void PickPower(string power)
	{
		UISelectPowers screen = UISelectPowers.instance;
		Click(screen.powerSlots.Single(p => p.powerRef != null && p.powerRef.resourceName == power).button);
		Click(screen.purchaseButtonAppearance.uiButtonTintSwap, 10);
	}

	// The unit's column on the board.
	public static int Col(CharacterStateControl c)
	{
		return c.characterFieldElement.FieldElementCol;
	}

	// The characters whose portraits the HUD's turn list shows, in its order (its other places show the blank one).
	public static List<CharacterStateControl> Portraits(MasterControl mc)
	{
		UITurnListPortraits list = mc.uiTransitionGame.uiTurnList.uiTurnListPortraits;
		return list.portraitsRound.Where(p => p.image.sprite != list.genericPortrait).Select(p => p.characterStateControl).ToList();
	}
}
