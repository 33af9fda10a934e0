using System;
using UnityEngine;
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

	public static T Named<T>(string name) where T : Component
	{
		return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == name);
	}
}

public class MapTests
{
	[Fact]
	public void TheChapterMapPlaysItsIntroThenShowsTheFirstMissionOnly()
	{
		MapScene.Open(Chapter.Chapter1, () => DialogueController2.instance.dialoguePlaying);
		Assert.False(MapScene.Named<MapLocation>("Docks").buttonMainMission.gameObject.activeSelf);
		Play.Until(() => !DialogueController2.instance.dialoguePlaying && UITransitionMapNavigation.instance.isActivated);
		Assert.Equal("Evac Settlement", UITransitionMapNavigation.instance.locationText.text);
		Assert.True(SaveControl.instance.GetMapActivityComplete(MapScene.Named<MapActivity>("Ch1-Intro")));
		Play.Frames(120);
		Assert.True(MapScene.Named<MapLocation>("Docks").buttonMainMission.gameObject.activeSelf);
		Assert.False(MapScene.Named<MapLocation>("Market").buttonMainMission.gameObject.activeSelf);
	}

	// Clicks the location's mission (a side mission by its character icon), then Begin on the briefing; runs until the
	// mission scene is asked for (or the party screen is up, where the mission leaves the party to the player).
	internal static void LaunchMission(string location)
	{
		MapLocation at = MapScene.Named<MapLocation>(location);
		Play.Click(at.buttonMainMission.gameObject.activeSelf ? at.buttonMainMission : (Component)at.buttonCharacterIcon);
		Play.Until(() => UITransitionMapMissionSummary.instance.isActivated);
		Play.Click(UITransitionMapMissionSummary.instance.beginButton);
		Play.Until(() => Engine.requestedScene == "Puzzle" || (UITransitionMapSelectParty.instance && UITransitionMapSelectParty.instance.isActivated));
	}

	// Back on the map after the Docks, their icon shows from the last visit until it shrinks away; picked on the pad
	// then, it leaves the map as it is.
	[Fact]
	public void AFinishedMissionsIconPickedBeforeItShrinksLeavesTheMapAsItIs()
	{
		MapScene.Open(Chapter.Chapter1);
		Play.Frames(120);
		SaveControl.instance.SetLevelComplete("Ch1-Mission1");
		Play.NewProgram(true);
		SessionSettings.instance.currentChapter = Chapter.Chapter1;
		UITransitionLevelLoad.instance.Activate("Map");
		MapScene.Start(() => UITransitionMapNavigation.instance.isActivated);
		MapLocation docks = MapScene.Named<MapLocation>("Docks");
		Play.Stick(-1f, 0f);
		Assert.True(docks.buttonMainMission.gameObject.activeSelf && !docks.locationOccupied);
		Play.Press("Submit");
		Assert.Empty(Engine.exceptions);
		Assert.False(UITransitionMapMissionSummary.instance.isActivated);
	}

	[Fact]
	public void PickingAMissionShowsItsBriefingAndBeginLaunchesItWithItsParty()
	{
		MapScene.Open(Chapter.Chapter1);
		Play.Frames(120);
		Play.Click(MapScene.Named<MapLocation>("Docks").buttonMainMission);
		Play.Until(() => UITransitionMapMissionSummary.instance.isActivated);
		Assert.Equal("THE DOCKS", UITransitionMapMissionSummary.instance.missionName.text);
		Play.Click(UITransitionMapMissionSummary.instance.beginButton);
		Play.Until(() => Engine.requestedScene == "Puzzle");
		Assert.Equal("Prefabs/LevelData/Ch1-Mission1", SaveControl.instance.currentLevelControlResource);
		Assert.Equal(new[] { PlayerType.Rose }, SaveControl.instance.currentLevelRoster);
		Assert.Equal(new[] { "Docks" }, SaveControl.instance.LoadMapState().activeMapLocations);
	}

	[Fact]
	public void AWonMissionOpensTheNextAndTheLastOneCompletesTheChapter()
	{
		Play.AfterTheDocks();
		Assert.False(MapScene.Named<MapLocation>("Docks").buttonMainMission.gameObject.activeSelf);
		Assert.True(MapScene.Named<MapLocation>("Market").buttonMainMission.gameObject.activeSelf);
		Assert.False(SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter1));

		LaunchMission("Market");
		Play.WinMission("Ch1-Mission2", () => Engine.requestedScene == "CutScene-Ch2-0-WorldMap");
		Assert.True(SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter1));
		Assert.True(SaveControl.instance.GetChapterUnlocked(Chapter.Chapter2));
		Assert.Equal(Chapter.Chapter2, SessionSettings.instance.currentChapter);
	}

	[Fact]
	public void CancellingTheBriefingGivesTheMapBackAndLaunchesNothing()
	{
		MapScene.Open(Chapter.Chapter1);
		Play.Frames(120);
		UIButtonSimpleAnim mission = MapScene.Named<MapLocation>("Docks").buttonMainMission;
		Play.Click(mission);
		Assert.False(mission.interactable);
		Play.Until(() => UITransitionMapMissionSummary.instance.isActivated);
		Play.Click(UITransitionMapMissionSummary.instance.backButton, 60);
		Assert.False(UITransitionMapMissionSummary.instance.isActivated);
		// the closed briefing's Begin is hidden: a click there reaches nothing
		Assert.False(Program.Click(UITransitionMapMissionSummary.instance.beginButton.gameObject));
		Assert.True(mission.interactable);
		Assert.False(UITransitionLevelLoad.instance.isLoadingLevel);
		Assert.Equal("", SaveControl.instance.currentLevelControlResource);
	}

	[Fact]
	public void TheLastChapterOpensItsOwnGroupAndWithNoNextChapterYetGoesToTheFallbackThenTheCredits()
	{
		MapScene.Open(Chapter.Chapter4);
		Assert.Equal("Justice Engine", UITransitionMapNavigation.instance.locationText.text);
		Assert.True(SaveControl.instance.GetChapterUnlocked(Chapter.Chapter4));
		Assert.True(SaveControl.instance.GetIsPlayerKnownToUser(PlayerType.Seven));
		Play.Frames(120);
		LaunchMission("Engine");
		Play.WinMission("Ch4-Mission1", () => Engine.requestedScene == "CutScene-Ch4-4");
		Assert.True(SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter4));
		Assert.False(SaveControl.instance.GetChapterUnlocked(Chapter.Chapter5));
		Assert.Equal("CutScene-Credits", SessionSettings.instance.sceneToLoadAfterMovie);
		Assert.Contains("CutScene-Credits", Play.Until(() => Engine.requestedScene == "Start"));
	}

	[Fact]
	public void WhenThePartyMustBeChosenBeginWaitsUntilItIsFull()
	{
		MapScene.Open(Chapter.Chapter2);
		Play.Frames(120);
		// a key press first (the pad's mode); the mouse's clicks then take over
		Play.Press("Submit");
		LaunchMission("Canals");
		UITransitionMapSelectParty party = UITransitionMapSelectParty.instance;
		Assert.Equal(new[] { PlayerType.Rose, PlayerType.Wolf, PlayerType.Doc }, Array.ConvertAll(party.selectableCharacterIcons, i => i.playerType)[0..3]);
		Assert.False(party.finalPartyIcons[2].gameObject.activeSelf);
		Play.Click(party.selectableCharacterIcons[2]);
		Play.Click(party.beginButton, 30);
		Assert.True(party.isActivated);
		Assert.Equal("SELECT <color=#FFCC33>1</color> TEAM MEMBER", party.titleText.text);
		Assert.False(UITransitionLevelLoad.instance.isLoadingLevel);
		Play.Click(party.selectableCharacterIcons[1]);
		Play.Click(party.beginButton);
		Play.Until(() => Engine.requestedScene == "Puzzle");
		Assert.Equal(new[] { PlayerType.Doc, PlayerType.Wolf }, SaveControl.instance.currentLevelRoster);
	}

	[Fact]
	public void AFinishedMissionIsReplayedFromTheReplayListWithItsTokensShown()
	{
		ShopScene.NewMap(PlayerType.Rose);
		SaveControl.instance.SetLevelComplete("Ch1-Mission1");
		Play.Click(UITransitionMapNavigation.instance.replayButton, 30);
		UIReplayMissionButton row = UIReplayMissions.instance.missionButton;
		Play.Until(() => row.missionName.text == "The Docks");
		Assert.True(row.starTriggers[0].gameObject.activeSelf);
		Assert.False(row.starTriggers[1].gameObject.activeSelf);
		Play.Click(row);
		Play.Until(() => UITransitionMapMissionSummary.instance.isActivated);
		Assert.Equal("THE DOCKS", UITransitionMapMissionSummary.instance.missionName.text);
		Assert.True(SessionSettings.instance.isReplayLevel);
		Play.Click(UITransitionMapMissionSummary.instance.beginButton);
		Play.Until(() => Engine.requestedScene == "Puzzle");
		Assert.Equal("Prefabs/LevelData/Ch1-Mission1", SaveControl.instance.currentLevelControlResource);
		// The map's handlers end with the map: in the mission a push left (the board's edge) or right is Rose's alone.
		PlayerStateControl rose = (PlayerStateControl)Play.BeginMission().currCharacter;
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Play.Stick(-1f, 0f);
		Play.Stick(1f, 0f);
		Assert.Equal(1, rose.selectionControlRef.GetSelectionLength());
	}

	[Fact]
	public void TheYButtonLaysTheLegendOverTheMapAndAPickedAreaShowsItsName()
	{
		MapScene.Open(Chapter.Chapter1);
		Play.Press(RCInput.GamePad_Map_Y, 31);
		Assert.True(MapInfoOverlay.instance.isShowing);
		Assert.Equal("Evac Settlement", MapInfoOverlay.instance.locationImages[0].label.text);
		Play.Press("Submit", 31);
		Assert.True(UITransitionLocationInfo.instance.isActivated);
		Assert.Equal("Evac Settlement", UITransitionLocationInfo.instance.locationTitle.text);
		Play.Press("Submit");
		Play.Press(RCInput.GamePad_Map_Y, 31);
		Assert.False(MapInfoOverlay.instance.isShowing);
		Assert.True(UITransitionMapNavigation.instance.isActivated);
		// Shown again, the legend's areas come back in full.
		Play.Press(RCInput.GamePad_Map_Y, 31);
		Assert.Equal(Color.white, MapInfoOverlay.instance.locationImages[0].img.color);
	}

	// With every shop open, the pad's focus comes to the nav bar's Info as the legend closes; Down walks the buttons in
	// screen order, Up goes back, and Submit opens the one in focus.
	[Fact]
	public void ThePadWalksTheNavBarDownAndUpAndOpensTheButtonInFocus()
	{
		ShopScene.NewMap(PlayerType.Rose);
		UITransitionMapNavigation nav = UITransitionMapNavigation.instance;
		Play.Press(RCInput.GamePad_Map_Y, 31);
		Play.Press(RCInput.GamePad_Map_Y, 31);
		Component[] order = { nav.infoButton, nav.justiceButton, nav.armouryButton, nav.talentButton, nav.refineryButton, nav.conversationButton,
			nav.replayButton };
		for (int i = 0; i < order.Length; i++)
		{
			if (i > 0) Play.Stick(0f, -1f, 10);
			Assert.Equal(order[i].transform.position, nav.currentButtonIndicator.transform.position);
		}
		Play.Stick(0f, 1f, 10);
		Assert.Equal(nav.conversationButton.transform.position, nav.currentButtonIndicator.transform.position);
		Play.Press("Submit", 30);
		Assert.True(UIPartyConversation.instance.isActivated);
	}
}
