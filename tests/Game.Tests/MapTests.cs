using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The Map scene as the program starts it: when the program asks for "Map" the host starts Resources/Scenes/Map.prefab.
public static class MapScene
{
	// A new program that loads "Map" for the chapter the way the program does (through the loading scene).
	public static void Open(Chapter chapter, Func<bool> done = null)
	{
		Play.NewProgram();
		SessionSettings.instance.currentChapter = chapter;
		UITransitionLevelLoad.instance.Activate("Map");
		Start(done);
	}

	// Runs until the host has started "Map", then until done (default: the map is idle).
	public static void Start(Func<bool> done = null)
	{
		Play.Until(() => Engine.requestedScene == "Map");
		Play.Frames(1);
		Play.Until(done ?? (() => !DialogueController2.instance.dialoguePlaying && UITransitionMapNavigation.instance.isActivated));
	}

	public static void Click(Component button)
	{
		ExecuteEvents.Execute(button.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
	}

	public static T Named<T>(string name) where T : Component
	{
		return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == name);
	}
}

public class MapTests
{
	static void OpenMap(Chapter chapter) { MapScene.Open(chapter); }
	static void Click(Component button) { MapScene.Click(button); }
	static T Named<T>(string name) where T : Component { return MapScene.Named<T>(name); }

	[Fact]
	public void TheChapterMapPlaysItsIntroThenShowsTheFirstMissionOnly()
	{
		MapScene.Open(Chapter.Chapter1, () => DialogueController2.instance.dialoguePlaying);
		Assert.False(Named<MapLocation>("Docks").buttonMainMission.gameObject.activeSelf);
		Play.Until(() => !DialogueController2.instance.dialoguePlaying && UITransitionMapNavigation.instance.isActivated);
		Assert.Equal("Evac Settlement", UITransitionMapNavigation.instance.locationText.text);
		Assert.True(SaveControl.instance.GetMapActivityComplete(Named<MapActivity>("Ch1-Intro")));
		Play.Frames(120);
		Assert.True(Named<MapLocation>("Docks").buttonMainMission.gameObject.activeSelf);
		Assert.False(Named<MapLocation>("Market").buttonMainMission.gameObject.activeSelf);
	}

	// Clicks the location's mission, then Begin on the briefing; runs until the mission scene is asked for and returns
	// the scenes started on the way.
	internal static List<string> LaunchMission(string location)
	{
		Click(Named<MapLocation>(location).buttonMainMission);
		Play.Until(() => UITransitionMapMissionSummary.instance.isActivated);
		Click(UITransitionMapMissionSummary.instance.beginButton);
		return Play.Until(() => Engine.requestedScene == "Puzzle");
	}

	// The mission is won (its scene is not played): the victory saves its completion (MasterControl.SaveLevelCompleted)
	// and loads the map.
	internal static void WinMissionAndReturn(string level, Func<bool> done = null)
	{
		Engine.requestedScene = null;
		SaveControl.instance.SetLevelComplete(level, true);
		UITransitionLevelLoad.instance.Activate("Map");
		MapScene.Start(done);
	}

	[Fact]
	public void PickingAMissionShowsItsBriefingAndBeginLaunchesItWithItsParty()
	{
		OpenMap(Chapter.Chapter1);
		Play.Frames(120);
		Click(Named<MapLocation>("Docks").buttonMainMission);
		Play.Until(() => UITransitionMapMissionSummary.instance.isActivated);
		Assert.Equal("THE DOCKS", UITransitionMapMissionSummary.instance.missionName.text);
		Click(UITransitionMapMissionSummary.instance.beginButton);
		Play.Until(() => Engine.requestedScene == "Puzzle");
		Assert.Equal("Prefabs/LevelData/Ch1-Mission1", SaveControl.instance.currentLevelControlResource);
		Assert.Equal(new[] { PlayerType.Rose }, SaveControl.instance.currentLevelRoster);
		Assert.Equal(new[] { "Docks" }, SaveControl.instance.LoadMapState().activeMapLocations);
	}

	[Fact]
	public void AWonMissionOpensTheNextAndTheLastOneCompletesTheChapter()
	{
		OpenMap(Chapter.Chapter1);
		Play.Frames(120);
		LaunchMission("Docks");
		WinMissionAndReturn("Ch1-Mission1");
		Play.Frames(120);
		Assert.False(Named<MapLocation>("Docks").buttonMainMission.gameObject.activeSelf);
		Assert.True(Named<MapLocation>("Market").buttonMainMission.gameObject.activeSelf);
		Assert.False(SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter1));

		LaunchMission("Market");
		WinMissionAndReturn("Ch1-Mission2", () => Engine.requestedScene == "CutScene-Ch2-0-WorldMap");
		Assert.True(SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter1));
		Assert.True(SaveControl.instance.GetChapterUnlocked(Chapter.Chapter2));
		Assert.Equal(Chapter.Chapter2, SessionSettings.instance.currentChapter);
	}

	[Fact]
	public void CancellingTheBriefingGivesTheMapBackAndLaunchesNothing()
	{
		OpenMap(Chapter.Chapter1);
		Play.Frames(120);
		UIButtonSimpleAnim mission = Named<MapLocation>("Docks").buttonMainMission;
		Click(mission);
		Assert.False(mission.interactable);
		Play.Until(() => UITransitionMapMissionSummary.instance.isActivated);
		Click(UITransitionMapMissionSummary.instance.backButton);
		Play.Frames(60);
		Assert.False(UITransitionMapMissionSummary.instance.isActivated);
		Assert.True(mission.interactable);
		Assert.False(UITransitionLevelLoad.instance.isLoadingLevel);
		Assert.Equal("", SaveControl.instance.currentLevelControlResource);
	}

	[Fact]
	public void TheLastChapterOpensItsOwnGroupAndWithNoNextChapterYetGoesToTheFallbackThenTheCredits()
	{
		OpenMap(Chapter.Chapter4);
		Assert.Equal("Justice Engine", UITransitionMapNavigation.instance.locationText.text);
		Assert.True(SaveControl.instance.GetChapterUnlocked(Chapter.Chapter4));
		Assert.True(SaveControl.instance.GetIsPlayerKnownToUser(PlayerType.Seven));
		Play.Frames(120);
		LaunchMission("Engine");
		WinMissionAndReturn("Ch4-Mission1", () => Engine.requestedScene == "Start");
		Assert.True(SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter4));
		Assert.False(SaveControl.instance.GetChapterUnlocked(Chapter.Chapter5));
		Assert.Equal("CutScene-Credits", SessionSettings.instance.sceneToLoadAfterMovie);
	}

	[Fact]
	public void WhenThePartyMustBeChosenBeginWaitsUntilItIsFull()
	{
		OpenMap(Chapter.Chapter2);
		Play.Frames(120);
		Click(Named<MapLocation>("Canals").buttonMainMission);
		Play.Until(() => UITransitionMapMissionSummary.instance.isActivated);
		Click(UITransitionMapMissionSummary.instance.beginButton);
		UITransitionMapSelectParty party = UITransitionMapSelectParty.instance;
		Play.Until(() => party.isActivated);
		Assert.Equal(new[] { PlayerType.Rose, PlayerType.Wolf, PlayerType.Doc }, Array.ConvertAll(party.selectableCharacterIcons, i => i.playerType)[0..3]);
		Assert.False(party.finalPartyIcons[2].gameObject.activeSelf);
		Click(party.selectableCharacterIcons[2]);
		Click(party.beginButton);
		Play.Frames(30);
		Assert.True(party.isActivated);
		Assert.False(UITransitionLevelLoad.instance.isLoadingLevel);
		Click(party.selectableCharacterIcons[1]);
		Click(party.beginButton);
		Play.Until(() => Engine.requestedScene == "Puzzle");
		Assert.Equal(new[] { PlayerType.Doc, PlayerType.Wolf }, SaveControl.instance.currentLevelRoster);
	}

	[Fact]
	public void AFinishedMissionIsReplayedFromTheReplayListWithItsTokensShown()
	{
		ShopScene.NewMap(PlayerType.Rose);
		SaveControl.instance.SetLevelComplete("Ch1-Mission1");
		ShopScene.Open(UITransitionMapNavigation.instance.replayButton);
		UIReplayMissionButton row = UIReplayMissions.instance.missionButton;
		Play.Until(() => row.missionName.text == "The Docks");
		Assert.True(row.starTriggers[0].gameObject.activeSelf);
		Assert.False(row.starTriggers[1].gameObject.activeSelf);
		Click(row);
		Play.Until(() => UITransitionMapMissionSummary.instance.isActivated);
		Assert.Equal("THE DOCKS", UITransitionMapMissionSummary.instance.missionName.text);
		Assert.True(SessionSettings.instance.isReplayLevel);
		Click(UITransitionMapMissionSummary.instance.beginButton);
		Play.Until(() => Engine.requestedScene == "Puzzle");
		Engine.requestedScene = null;
		Assert.Equal("Prefabs/LevelData/Ch1-Mission1", SaveControl.instance.currentLevelControlResource);
	}

	[Fact]
	public void TheYButtonLaysTheLegendOverTheMapAndAPickedAreaShowsItsName()
	{
		OpenMap(Chapter.Chapter1);
		MissionTests.Press(RCInput.GamePad_Map_Y);
		Play.Frames(30);
		Assert.True(MapInfoOverlay.instance.isShowing);
		Assert.Equal("Evac Settlement", MapInfoOverlay.instance.locationImages[0].label.text);
		MissionTests.Press("Submit");
		Play.Frames(30);
		Assert.True(UITransitionLocationInfo.instance.isActivated);
		Assert.Equal("Evac Settlement", UITransitionLocationInfo.instance.locationTitle.text);
		MissionTests.Press("Submit");
		MissionTests.Press(RCInput.GamePad_Map_Y);
		Play.Frames(30);
		Assert.False(MapInfoOverlay.instance.isShowing);
		Assert.True(UITransitionMapNavigation.instance.isActivated);
	}

	// The player presses Submit on each screen, a second apart, until the program asks for the scene (left for the
	// caller to start); returns the scenes started on the way.
	static List<string> PressUntilAsked(string scene)
	{
		List<string> scenes = new List<string>();
		for (int n = 0; n < 20 && Engine.requestedScene != scene; n++)
		{
			int frames = 0;
			Input.SetButton("Submit", true);
			scenes.AddRange(Play.Until(() => Engine.requestedScene == scene || frames++ >= 1, 2));
			Input.SetButton("Submit", false);
			scenes.AddRange(Play.Until(() => Engine.requestedScene == scene || frames++ >= 60, 61));
		}
		Assert.Equal(scene, Engine.requestedScene);
		return scenes;
	}

	[Fact]
	public void TheFirstMissionIsLaunchedFromTheMapPlayedAndWonAndTheMapThenOffersTheNext()
	{
		OpenMap(Chapter.Chapter1);
		Play.Frames(120);
		Assert.Equal(new[] { "LoadingScene" }, LaunchMission("Docks"));
		MasterControl mc = PuzzleScene.Start();
		// The briefing takes a press once it has been up a second.
		Play.Until(() => mc.uiTransitionGameBeginsTokens.isActivated);
		Play.Frames(70);
		MissionTests.Press("Submit");
		Play.Until(() => mc.currCharacter != null);
		Assert.Equal("Ch1-Mission1", mc.currLevelControl.name);
		// Rose walks four hand tiles (down, right, right, up) to the zombot's side, turns to it and strikes it down.
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		MissionTests.DrawPath(rose, 0f, -1f, 1);
		MissionTests.DrawPath(rose, 1f, 0f, 2);
		MissionTests.DrawPath(rose, 1f, 0f, 3);
		MissionTests.DrawPath(rose, 0f, 1f, 4);
		MissionTests.Press("Submit");
		Play.Until(() => rose.numActionsRemainThisTurn == 1 && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		rose.selectionControlRef.ForceClickOn(enemy.characterFieldElement);
		Play.Until(() => mc.uiTransitionGameCompleteTokens.isActivated);
		Assert.False(enemy.IsAlive());
		Assert.Equal(new[] { "LoadingScene" }, PressUntilAsked("Map"));
		MapScene.Start();
		Play.Frames(120);
		Assert.True(SaveControl.instance.GetLevelComplete("Ch1-Mission1"));
		Assert.False(Named<MapLocation>("Docks").buttonMainMission.gameObject.activeSelf);
		Assert.True(Named<MapLocation>("Market").buttonMainMission.gameObject.activeSelf);
	}
}
