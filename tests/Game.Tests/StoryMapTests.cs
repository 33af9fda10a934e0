/*
 * Plays a new player's story on the map chapter by chapter. Each test reaches a point, either
 * after the Docks or with a chapter opened fresh through MapScene.Open. It then follows a
 * location's activity through its screens and tutorials, waiting on conditions until the map is
 * idle again. The checks read SaveControl's unlocks, completed activities and levels, and the map
 * objects the activities switch on and off. Idle is the resting state most waits end on, and
 * School waits for a power school's button before clicking it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A new player's story on the map: the chapter groups' activities between the missions (missions are won as
// Play.WinMission wins them).
public class StoryMapTests
{
	static bool Idle()
	{
		return !DialogueController2.instance.dialoguePlaying && UITransitionMapNavigation.instance.isActivated;
	}

	static void School(SpecialPower.SpecialType type)
	{
		// Single fails unless the selection screen has exactly one school of the type; the wait
		// spans the dialogue and the button becoming interactable between lessons.
		UIPowerSchoolButton button = UISelectPowers.instance.schoolButtons.Single(b => b.powerType == type);
		Play.Until(() => !DialogueController2.instance.dialoguePlaying && button.interactable);
		Play.Click(button, 10);
	}

	[Fact]
	public void AfterTheDocksTheStationTeachesThePowersAndOpensThemThenTheYardOpensTheArmoury()
	{
		Play.AfterTheDocks();
		Play.Frames(60);
		// After the Docks the conversation button is shown, but the justice station's stays hidden
		// until its lesson is done.
		Assert.True(UITransitionMapNavigation.instance.conversationButton.gameObject.activeSelf);
		Assert.False(UITransitionMapNavigation.instance.justiceButton.gameObject.activeSelf);
		Assert.True(SaveControl.instance.GetIsPlayerKnownToUser(PlayerType.Wolf));
		Assert.Equal("SpecialLuckyShot", SaveControl.instance.GetPlayerSpecialPower(PlayerType.Wolf, 1));
		// The boat activity's target object is switched on.
		Assert.True(MapScene.Named<MapActivityGameObjectActive>("Ch1-Boat").targetGameObject.activeSelf);

		Play.Click(MapScene.Named<MapLocation>("Station").buttonJusticeStation);
		Play.Until(() => UISelectPowers.instance.isActivated && !DialogueController2.instance.dialoguePlaying);
		// Each school is clicked only once its button is interactable, then one power is chosen
		// from it; three schools give three powers.
		School(SpecialPower.SpecialType.Ranged);
		Play.PickPower("SpecialShockDart");
		School(SpecialPower.SpecialType.Health);
		Play.PickPower("SpecialHealMyself");
		School(SpecialPower.SpecialType.Will);
		Play.PickPower("SpecialMeleeRush");
		// The lesson hands the screen back (the guide goes, Rose stays): the player leaves it.
		Play.Until(() => !UITransitionCharacterSwitcher.instance.inSpecialCaseMode);
		Play.Click(UITransitionCharacterSwitcher.instance.backButton);
		// Leaving the station unlocks it and reports the new powers.
		Play.Until(() => UINewPowerAvailable.instance.isActivated);
		Assert.True(SaveControl.instance.GetJusticeStationUnlocked());
		Assert.True(UITransitionMapNavigation.instance.justiceButton.gameObject.activeSelf);
		Assert.Equal("Fire Blade\nDeadly Aim", UINewPowerAvailable.instance.powerNamesLabel.text);
		Play.Click(UINewPowerAvailable.instance.okButton);
		Play.Until(Idle);
		// The lesson also unlocks SpecialFireBlade for Rose.
		Assert.True(SaveControl.instance.GetPowerUnlocked(PlayerType.Rose, "SpecialFireBlade"));

		Play.Click(MapScene.Named<MapLocation>("Yard").buttonCharacterIcon);
		// The yard's icon opens the weapon shop; Back is clicked only once its special-case lesson
		// mode has ended.
		Play.Until(() => UIWeaponShop.instance.isActivated && !UITransitionCharacterSwitcher.instance.inSpecialCaseMode);
		Play.Click(UITransitionCharacterSwitcher.instance.backButton);
		// Leaving the shop unlocks the armoury and shows a map message.
		Play.Until(() => UIMapMessages.instance.isActivated);
		Assert.True(SaveControl.instance.GetArmouryUnlocked());
		Assert.True(UITransitionMapNavigation.instance.armouryButton.gameObject.activeSelf);
		Play.Click(UIMapMessages.instance.okButton);
		Play.Until(Idle);
		// The locations' shop buttons appear a while after idle, hence the 120 frames.
		Play.Frames(120);
		Assert.True(MapScene.Named<MapLocation>("Station").buttonJusticeStation.gameObject.activeSelf);
		Assert.True(MapScene.Named<MapLocation>("Yard").buttonArmoury.gameObject.activeSelf);

		// The armoury opened by a click and closed leaves the pad to the nav bar (a push right is nobody's). By pad: left
		// gives it to the map's icons, down reaches the yard (the lowest), Submit opens its armoury and Cancel closes it;
		// the pad then moves on the map again.
		Play.Click(MapScene.Named<MapLocation>("Yard").buttonArmoury, 30);
		Play.Click(UITransitionCharacterSwitcher.instance.backButton, 30);
		Play.Stick(1f, 0f);
		Transform cursor = UITransitionMapIconPickerGamepad.instance.currentIconIndicator;
		// The yard icon's position is the target the cursor must reach, read before the pad moves.
		Vector3 yard = MapScene.Named<MapLocation>("Yard").buttonCharacterIcon.transform.position;
		Play.Stick(-1f, 0f);
		// Three Downs from the first icon reach the yard, the lowest icon on the map.
		for (int i = 0; i < 3; i++) Play.Stick(0f, -1f, 10);
		Assert.Equal(yard, cursor.position);
		Play.Press("Submit", 30);
		Assert.True(UIWeaponShop.instance.isActivated);
		Play.Press("Cancel", 30);
		Assert.False(UIWeaponShop.instance.isActivated);
		// Up after Cancel moves the cursor off the yard, showing the pad drives the map again.
		Play.Stick(0f, 1f, 10);
		Assert.NotEqual(yard, cursor.position);
	}

	[Fact]
	public void AWonMissionShowsItsBulletinAndGivesThePartyAChatThatPlays()
	{
		Play.AfterTheDocks();
		Play.Frames(60);
		Transform board = MapScene.Named<UIBulletinTemplate>("Bulletin").transform;
		// The bulletin's title and body are child objects found by name under the Bulletin
		// template.
		Assert.Equal("Docks cleared", board.Find("Title").GetComponent<Text>().text);
		Assert.StartsWith("The machine at the docks has stopped.", board.Find("Body").GetComponent<Text>().text);
		// Showing the bulletin marks its saved entry read.
		Assert.True(SaveControl.instance.LoadBulletinData().Single(b => b.bulletinID == "Ch1-Docks").isRead);

		Play.Click(UITransitionMapNavigation.instance.conversationButton, 30);
		ConversationCharacter rose = MapScene.Named<ConversationCharacter>("Rose");
		// The won mission gave Rose a new chat, flagged before it is played.
		Assert.True(UIPartyConversation.instance.CharacterHasNewConversation(UIPartyConversation.ConversationCharacterType.Rose));
		Play.Until(() => !DialogueController2.instance.dialoguePlaying);
		Play.Click(rose.button);
		// The chat's lines appear in the LeftBattle panel's Default bubble; the test waits for the
		// line itself rather than a frame count.
		Text bubble = DialogueController2.instance.panels["LeftBattle"].GetSpeechBubbleFromLookup("Default").dialogueText;
		Play.Until(() => bubble.text == "The docks are quiet now. I still hear that alarm when I close my eyes.");
		Play.Until(() => UIPartyConversation.instance.isActivated && !DialogueController2.instance.dialoguePlaying);
		// Playing the chat clears Rose's new flag.
		Assert.False(UIPartyConversation.instance.CharacterHasNewConversation(UIPartyConversation.ConversationCharacterType.Rose));
	}

	// After the Market, on the Chapter 2 map: the pad opens the chats from the nav bar (focus on Rose), Right walks to Wolf
	// and Submit plays his chat.
	[Fact]
	public void ThePadOpensTheChatsWalksToWolfAndPlaysHisChat()
	{
		Play.AfterTheDocks();
		MapTests.LaunchMission("Market");
		Play.WinMission("Ch1-Mission2", () => Engine.requestedScene == "CutScene-Ch2-0-WorldMap");
		// Submit is pressed until the active scene is Map, which takes the run past the chapter 2
		// cutscene.
		Play.PressUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Map", 60);
		Play.Until(Idle);
		Play.Press(RCInput.GamePad_Map_Y, 31);
		Play.Press(RCInput.GamePad_Map_Y, 31);
		// Five Downs from Info reach Conversation, sixth in the nav bar's order: Info, Justice,
		// Armoury, Talent, Refinery, Conversation.
		for (int i = 0; i < 5; i++) Play.Stick(0f, -1f, 10);
		Play.Press("Submit", 30);
		Assert.True(UIPartyConversation.instance.isActivated);
		Play.Until(() => !DialogueController2.instance.dialoguePlaying);
		// Focus in the chats starts on Rose; one push right moves it to Wolf.
		Play.Stick(1f, 0f, 10);
		Play.Press("Submit");
		Text bubble = DialogueController2.instance.panels["LeftBattle"].GetSpeechBubbleFromLookup("Default").dialogueText;
		Play.Until(() => bubble.text == "The market held. Next time, let me take the first shot.");
	}

	[Fact]
	public void AtTheCanalsDocsTalentsAreGivenAndTheLockTeachesTheTalentsThenOpensThemAndTheReplay()
	{
		MapScene.Open(Chapter.Chapter2);
		// Chapter 2 starts with Doc's first vitality talent already bought and no tokens left for
		// him.
		Assert.Contains(Perk.GetPerkName(Perk.PerkType.BoostVitality, 1, false), SaveControl.instance.GetPlayerPurchasedPerks(PlayerType.Doc));
		Assert.Equal(0, SaveControl.instance.GetTokenCount(PlayerType.Doc));
		Play.Frames(120);
		// The talent button stays hidden until the Lock's lesson.
		Assert.False(UITransitionMapNavigation.instance.talentButton.gameObject.activeSelf);

		Play.Click(MapScene.Named<MapLocation>("Lock").buttonCharacterIcon);
		UITransitionPerks perks = UITransitionPerks.instance;
		// The lesson waits for the first talent bought.
		Play.Until(() => perks.perkPurchasedEvents != null);
		Play.BuyTalent(Perk.PerkType.BoostStrength);
		Play.Until(() => !UITransitionCharacterSwitcher.instance.inSpecialCaseMode);
		Play.Click(UITransitionCharacterSwitcher.instance.backButton);
		Play.Until(() => SaveControl.instance.GetReplayUnlocked() && Idle());
		Play.Frames(180);
		Assert.True(SaveControl.instance.GetTalentTerminalUnlocked());
		Assert.True(UITransitionMapNavigation.instance.talentButton.gameObject.activeSelf);
		Assert.True(UITransitionMapNavigation.instance.replayButton.gameObject.activeSelf);
		// The talent bought during the lesson is saved as Rose's strength boost level 1.
		Assert.Equal(1, SaveControl.instance.LoadPlayerStats(PlayerType.Rose).strengthBoostLevel);
		Assert.True(MapScene.Named<MapLocation>("Lock").buttonTalentTerminal.gameObject.activeSelf);
	}

	[Fact]
	public void AtTheFreezerThePlantTeachesTheRefineryThenOpensIt()
	{
		MapScene.Open(Chapter.Chapter3);
		Play.Frames(120);
		Assert.False(UITransitionMapNavigation.instance.refineryButton.gameObject.activeSelf);

		Play.Click(MapScene.Named<MapLocation>("Plant").buttonCharacterIcon);
		// The refine is clicked only when the tutorial has enabled it and its dialogue is done.
		Play.Until(() => UIGemCrafting2.instance.isActivated && !DialogueController2.instance.dialoguePlaying && UIGemCrafting2.instance.tutorialRefineEnabled);
		Play.Click(GemTests.Row("RedDamageGem").refineButton, 30);
		Play.Click(UIGemCraftingResult2.instance.okButton);
		// Doc's weapon: the tip asks for a socket, then for the gem to come back out.
		Play.Until(() => UIWeaponInfo.instance.tutorialItemSocketInfo.isActive);
		Play.Click(UIWeaponInfo.instance.itemSockets[0]);
		Play.Until(() => !UIWeaponInfo.instance.tutorialItemSocketInfo.isActive);
		Play.Click(GemTests.Item("RedDamageGem"));
		// The Ch3-Gems activity completing marks the end of the socket lesson; Back then returns
		// to the map.
		Play.Until(() => SaveControl.instance.GetMapActivityComplete(MapScene.Named<MapActivity>("Ch3-Gems")));
		Play.Click(UITransitionCharacterSwitcher.instance.backButton);
		Play.Until(() => SaveControl.instance.GetRefineryUnlocked() && Idle());
		Assert.True(UITransitionMapNavigation.instance.refineryButton.gameObject.activeSelf);
		// Finishing the refinery lesson turns the weapon sockets on in the save.
		Assert.True(SaveControl.instance.GetWeaponSocketsEnabled());
		// With the refinery its melting opens: the refinery offers it.
		Play.Frames(60);
		Play.Click(UITransitionMapNavigation.instance.refineryButton, 30);
		Assert.True(UIGemCrafting2.instance.gemMeltdownButton.gameObject.activeSelf);
	}

	[Fact]
	public void TheLaterChaptersMapsChangeAsTheirStoriesOpen()
	{
		MapScene.Open(Chapter.Chapter2);
		// Chapter 2 opens with its target named Canal Entrance, the fog fully faded and the lamps
		// switched.
		Assert.Equal("Canal Entrance", UIMapTarget.instance.nameText.text);
		Assert.Equal(0f, MapScene.Named<MapActivityFadeSprite>("Ch2-Fog").targetSprite.color.a);
		MapActivityGameObjectsActiveInactive lamps = MapScene.Named<MapActivityGameObjectsActiveInactive>("Ch2-Lamps");
		Assert.True(lamps.objectsTurnOn[0].activeSelf);
		Assert.False(lamps.objectsTurnOff[0].activeSelf);

		// Each Open starts a new program, so the chapter 3 checks do not depend on the chapter 2
		// run.
		MapScene.Open(Chapter.Chapter3);
		MapActivityFadeWithTriggerHelper thaw = MapScene.Named<MapActivityFadeWithTriggerHelper>("Ch3-Thaw");
		Assert.True(thaw.newMap.activeSelf);
		Assert.False(thaw.previousMap.activeSelf);
		// The thaw has swapped the maps and hidden its fading canvas group.
		Assert.False(thaw.canvasGroup.gameObject.activeSelf);

		MapScene.Open(Chapter.Chapter4);
		Assert.True(SaveControl.instance.GetMapActivityComplete(MapScene.Named<MapActivity>("Ch4-Engine")));
		MapActivityFadeInMapGroup dawn = MapScene.Named<MapActivityFadeInMapGroup>("Ch4-Dawn");
		Assert.True(dawn.newMapGroup.activeSelf);
		Assert.False(dawn.oldMapGroup.activeSelf);
		// The beacon's animator is already in its BeaconOn state on opening.
		Assert.True(MapScene.Named<MapActivityPlayAnimation>("Ch4-Beacon").animator.GetCurrentAnimatorStateInfo(0).IsName("BeaconOn"));
		Play.Frames(10);
		// The cleanup's switches are read only after the ten extra frames.
		MapActivityChapterCleanup cleanup = MapScene.Named<MapActivityChapterCleanup>("Ch4-Cleanup");
		Assert.True(cleanup.objectsOn[0].activeSelf);
		Assert.False(cleanup.objectsOff[0].activeSelf);
	}

	[Fact]
	public void AtTheFreezerThePickedSideMissionClosesTheJusticeOneAndTheStoryMissionShutsItDown()
	{
		MapScene.Open(Chapter.Chapter3);
		Play.Frames(120);
		Assert.True(MapScene.Named<MapLocation>("Court").buttonMainMission.gameObject.activeSelf);
		Assert.True(MapScene.Named<MapLocation>("Pier").buttonCharacterIcon.gameObject.activeSelf);
		Play.Click(MapScene.Named<MapLocation>("Pier").buttonCharacterIcon);
		Play.Until(() => UITransitionMapMissionSummary.instance.isActivated);
		Play.Click(UITransitionMapMissionSummary.instance.backButton, 30);
		// Reloading Map without a new program keeps the save; the Pier briefing, opened and
		// cancelled, has already closed the Court mission.
		UITransitionLevelLoad.instance.Activate("Map");
		MapScene.Start();
		Play.Frames(120);
		Assert.False(MapScene.Named<MapLocation>("Court").buttonMainMission.gameObject.activeSelf);
		Assert.True(MapScene.Named<MapLocation>("Pier").buttonCharacterIcon.gameObject.activeSelf);

		// Winning the story mission marks the unplayed justice mission skipped rather than
		// complete.
		Play.WinMission("Ch3-Mission1", () => SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter3));
		Assert.True(SaveControl.instance.GetLevelSkipped("Ch3-Justice"));
		Assert.False(SaveControl.instance.GetLevelComplete("Ch3-Justice"));
	}

	[Fact]
	public void TheFreezersJusticeMissionIsPlayedFromTheMapAndWonAndTheSideMissionThenCloses()
	{
		MasterControl mc = Play.StartMission(Chapter.Chapter3, "Court");
		// Play.StartMission opened chapter 3 and launched the Court mission, whose level is
		// Ch3-Justice.
		Assert.Equal("Ch3-Justice", mc.currLevelControl.name);
		Play.WinMission(mc);
		Play.Until(Idle);
		Play.Frames(120);
		Assert.True(SaveControl.instance.GetLevelComplete("Ch3-Justice"));
		// A won justice mission hides itself and the Pier side mission, and the story mission at
		// Freezer shows.
		Assert.False(MapScene.Named<MapLocation>("Court").buttonMainMission.gameObject.activeSelf);
		Assert.False(MapScene.Named<MapLocation>("Pier").buttonCharacterIcon.gameObject.activeSelf);
		Assert.True(MapScene.Named<MapLocation>("Freezer").buttonMainMission.gameObject.activeSelf);
	}
}
