using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A new player's story on the map: the chapter groups' activities between the missions (missions are won as
// MapTests.WinMissionAndReturn wins them).
public class StoryMapTests
{
	static T Named<T>(string name) where T : Component { return MapScene.Named<T>(name); }

	static bool Idle()
	{
		return !DialogueController2.instance.dialoguePlaying && UITransitionMapNavigation.instance.isActivated;
	}

	// Equips a power on the powers screen: its slot, then the button under it.
	static void Equip(string power)
	{
		UISelectPowers screen = UISelectPowers.instance;
		ShopScene.Click(screen.powerSlots.Single(p => p.powerRef != null && p.powerRef.resourceName == power).button);
		ShopScene.Click(screen.purchaseButtonAppearance.uiButtonTintSwap);
		Play.Frames(10);
	}

	static void School(SpecialPower.SpecialType type)
	{
		UIPowerSchoolButton button = UISelectPowers.instance.schoolButtons.Single(b => b.powerType == type);
		Play.Until(() => !DialogueController2.instance.dialoguePlaying && button.interactable);
		ShopScene.Click(button);
		Play.Frames(10);
	}

	[Fact]
	public void AfterTheDocksTheStationTeachesThePowersAndOpensThemThenTheYardOpensTheArmoury()
	{
		MapScene.Open(Chapter.Chapter1);
		Play.Frames(120);
		MapTests.WinMissionAndReturn("Ch1-Mission1");
		Play.Frames(180);
		Assert.True(UITransitionMapNavigation.instance.conversationButton.gameObject.activeSelf);
		Assert.False(UITransitionMapNavigation.instance.justiceButton.gameObject.activeSelf);
		Assert.True(SaveControl.instance.GetIsPlayerKnownToUser(PlayerType.Wolf));
		Assert.Equal("SpecialLuckyShot", SaveControl.instance.GetPlayerSpecialPower(PlayerType.Wolf, 1));
		Assert.True(Named<MapActivityGameObjectActive>("Ch1-Boat").targetGameObject.activeSelf);

		MapScene.Click(Named<MapLocation>("Station").buttonJusticeStation);
		Play.Until(() => UISelectPowers.instance.isActivated && !DialogueController2.instance.dialoguePlaying);
		School(SpecialPower.SpecialType.Ranged);
		Equip("SpecialShockDart");
		School(SpecialPower.SpecialType.Health);
		Equip("SpecialHealMyself");
		School(SpecialPower.SpecialType.Will);
		Equip("SpecialMeleeRush");
		// The lesson hands the screen back (the guide goes, Rose stays): the player leaves it.
		Play.Until(() => !UITransitionCharacterSwitcher.instance.inSpecialCaseMode);
		ShopScene.Click(UITransitionCharacterSwitcher.instance.backButton);
		Play.Until(() => UINewPowerAvailable.instance.isActivated);
		Assert.True(SaveControl.instance.GetJusticeStationUnlocked());
		Assert.True(UITransitionMapNavigation.instance.justiceButton.gameObject.activeSelf);
		Assert.Equal("Fire Blade\nDeadly Aim", UINewPowerAvailable.instance.powerNamesLabel.text);
		ShopScene.Click(UINewPowerAvailable.instance.okButton);
		Play.Until(Idle);
		Assert.True(SaveControl.instance.GetPowerUnlocked(PlayerType.Rose, "SpecialFireBlade"));

		MapScene.Click(Named<MapLocation>("Yard").buttonCharacterIcon);
		Play.Until(() => UIWeaponShop.instance.isActivated && !UITransitionCharacterSwitcher.instance.inSpecialCaseMode);
		ShopScene.Click(UITransitionCharacterSwitcher.instance.backButton);
		Play.Until(() => UIMapMessages.instance.isActivated);
		Assert.True(SaveControl.instance.GetArmouryUnlocked());
		Assert.True(UITransitionMapNavigation.instance.armouryButton.gameObject.activeSelf);
		ShopScene.Click(UIMapMessages.instance.okButton);
		Play.Until(Idle);
		Play.Frames(120);
		Assert.True(Named<MapLocation>("Station").buttonJusticeStation.gameObject.activeSelf);
		Assert.True(Named<MapLocation>("Yard").buttonArmoury.gameObject.activeSelf);
	}

	[Fact]
	public void AWonMissionShowsItsBulletinAndGivesThePartyAChatThatPlays()
	{
		MapScene.Open(Chapter.Chapter1);
		Play.Frames(120);
		MapTests.WinMissionAndReturn("Ch1-Mission1");
		Play.Frames(180);
		Transform board = Named<UIBulletinTemplate>("Bulletin").transform;
		Assert.Equal("Docks cleared", board.Find("Title").GetComponent<Text>().text);
		Assert.StartsWith("The machine at the docks has stopped.", board.Find("Body").GetComponent<Text>().text);
		Assert.True(SaveControl.instance.LoadBulletinData().Single(b => b.bulletinID == "Ch1-Docks").isRead);

		ShopScene.Open(UITransitionMapNavigation.instance.conversationButton);
		ConversationCharacter rose = Named<ConversationCharacter>("Rose");
		Assert.True(UIPartyConversation.instance.CharacterHasNewConversation(UIPartyConversation.ConversationCharacterType.Rose));
		Play.Until(() => !DialogueController2.instance.dialoguePlaying);
		ShopScene.Click(rose.button);
		Text bubble = DialogueController2.instance.panels["LeftBattle"].GetSpeechBubbleFromLookup("Default").dialogueText;
		Play.Until(() => bubble.text == "The docks are quiet now. I still hear that alarm when I close my eyes.");
		Play.Until(() => UIPartyConversation.instance.isActivated && !DialogueController2.instance.dialoguePlaying);
		Assert.False(UIPartyConversation.instance.CharacterHasNewConversation(UIPartyConversation.ConversationCharacterType.Rose));
	}

	[Fact]
	public void AtTheCanalsDocsTalentsAreGivenAndTheLockTeachesTheTalentsThenOpensThemAndTheReplay()
	{
		MapScene.Open(Chapter.Chapter2);
		Assert.Contains(Perk.GetPerkName(Perk.PerkType.BoostVitality, 1, false), SaveControl.instance.GetPlayerPurchasedPerks(PlayerType.Doc));
		Assert.Equal(0, SaveControl.instance.GetTokenCount(PlayerType.Doc));
		Play.Frames(120);
		Assert.False(UITransitionMapNavigation.instance.talentButton.gameObject.activeSelf);

		MapScene.Click(Named<MapLocation>("Lock").buttonCharacterIcon);
		UITransitionPerks perks = UITransitionPerks.instance;
		// The lesson waits for the first talent bought.
		Play.Until(() => perks.perkPurchasedEvents != null);
		ShopScene.Click(perks.rosePerks.GetPerks().Single(p => p.perkType == Perk.PerkType.BoostStrength).buttonSimpleAnim);
		Play.Frames(5);
		ShopScene.Click(perks.purchaseButton);
		Play.Until(() => !UITransitionCharacterSwitcher.instance.inSpecialCaseMode);
		ShopScene.Click(UITransitionCharacterSwitcher.instance.backButton);
		Play.Until(() => SaveControl.instance.GetReplayUnlocked() && Idle());
		Play.Frames(180);
		Assert.True(SaveControl.instance.GetTalentTerminalUnlocked());
		Assert.True(UITransitionMapNavigation.instance.talentButton.gameObject.activeSelf);
		Assert.True(UITransitionMapNavigation.instance.replayButton.gameObject.activeSelf);
		Assert.Equal(1, SaveControl.instance.LoadPlayerStats(PlayerType.Rose).strengthBoostLevel);
		Assert.True(Named<MapLocation>("Lock").buttonTalentTerminal.gameObject.activeSelf);
	}

	[Fact]
	public void AtTheFreezerThePlantTeachesTheRefineryThenOpensIt()
	{
		MapScene.Open(Chapter.Chapter3);
		Play.Frames(120);
		Assert.False(UITransitionMapNavigation.instance.refineryButton.gameObject.activeSelf);

		MapScene.Click(Named<MapLocation>("Plant").buttonCharacterIcon);
		Play.Until(() => UIGemCrafting2.instance.isActivated && !DialogueController2.instance.dialoguePlaying && UIGemCrafting2.instance.tutorialRefineEnabled);
		ShopScene.Click(GemTests.Row("RedDamageGem").refineButton);
		Play.Frames(30);
		ShopScene.Click(UIGemCraftingResult2.instance.okButton);
		// Doc's weapon: the tip asks for a socket, then for the gem to come back out.
		Play.Until(() => UIWeaponInfo.instance.tutorialItemSocketInfo.isActive);
		ShopScene.Click(UIWeaponInfo.instance.itemSockets[0]);
		Play.Until(() => !UIWeaponInfo.instance.tutorialItemSocketInfo.isActive);
		ShopScene.Click(GemTests.Item("RedDamageGem"));
		Play.Until(() => SaveControl.instance.GetMapActivityComplete(Named<MapActivity>("Ch3-Gems")));
		ShopScene.Click(UITransitionCharacterSwitcher.instance.backButton);
		Play.Until(() => SaveControl.instance.GetRefineryUnlocked() && Idle());
		Assert.True(UITransitionMapNavigation.instance.refineryButton.gameObject.activeSelf);
		Assert.True(SaveControl.instance.GetWeaponSocketsEnabled());
	}

	[Fact]
	public void TheLaterChaptersMapsChangeAsTheirStoriesOpen()
	{
		MapScene.Open(Chapter.Chapter2);
		Assert.Equal("Canal Entrance", UIMapTarget.instance.nameText.text);
		Assert.Equal(0f, Named<MapActivityFadeSprite>("Ch2-Fog").targetSprite.color.a);
		MapActivityGameObjectsActiveInactive lamps = Named<MapActivityGameObjectsActiveInactive>("Ch2-Lamps");
		Assert.True(lamps.objectsTurnOn[0].activeSelf);
		Assert.False(lamps.objectsTurnOff[0].activeSelf);

		MapScene.Open(Chapter.Chapter3);
		MapActivityFadeWithTriggerHelper thaw = Named<MapActivityFadeWithTriggerHelper>("Ch3-Thaw");
		Assert.True(thaw.newMap.activeSelf);
		Assert.False(thaw.previousMap.activeSelf);
		Assert.False(thaw.canvasGroup.gameObject.activeSelf);

		MapScene.Open(Chapter.Chapter4);
		Assert.True(SaveControl.instance.GetMapActivityComplete(Named<MapActivity>("Ch4-Engine")));
		MapActivityFadeInMapGroup dawn = Named<MapActivityFadeInMapGroup>("Ch4-Dawn");
		Assert.True(dawn.newMapGroup.activeSelf);
		Assert.False(dawn.oldMapGroup.activeSelf);
		Assert.True(Named<MapActivityPlayAnimation>("Ch4-Beacon").animator.GetCurrentAnimatorStateInfo(0).IsName("BeaconOn"));
		Play.Frames(10);
		MapActivityChapterCleanup cleanup = Named<MapActivityChapterCleanup>("Ch4-Cleanup");
		Assert.True(cleanup.objectsOn[0].activeSelf);
		Assert.False(cleanup.objectsOff[0].activeSelf);
	}

	[Fact]
	public void AtTheFreezerThePickedSideMissionClosesTheJusticeOneAndTheStoryMissionShutsItDown()
	{
		MapScene.Open(Chapter.Chapter3);
		Play.Frames(120);
		Assert.True(Named<MapLocation>("Court").buttonMainMission.gameObject.activeSelf);
		Assert.True(Named<MapLocation>("Pier").buttonCharacterIcon.gameObject.activeSelf);
		MapScene.Click(Named<MapLocation>("Pier").buttonCharacterIcon);
		Play.Until(() => UITransitionMapMissionSummary.instance.isActivated);
		MapScene.Click(UITransitionMapMissionSummary.instance.backButton);
		Play.Frames(30);
		UITransitionLevelLoad.instance.Activate("Map");
		MapScene.Start();
		Play.Frames(120);
		Assert.False(Named<MapLocation>("Court").buttonMainMission.gameObject.activeSelf);
		Assert.True(Named<MapLocation>("Pier").buttonCharacterIcon.gameObject.activeSelf);

		MapTests.WinMissionAndReturn("Ch3-Mission1", () => SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter3));
		Assert.True(SaveControl.instance.GetLevelSkipped("Ch3-Justice"));
		Assert.False(SaveControl.instance.GetLevelComplete("Ch3-Justice"));
	}

	[Fact]
	public void TheFreezersJusticeMissionIsPlayedFromTheMapAndWonAndTheSideMissionThenCloses()
	{
		MapScene.Open(Chapter.Chapter3);
		Play.Frames(120);
		MapTests.LaunchMission("Court");
		MasterControl mc = PuzzleScene.Start();
		Play.Until(() => mc.uiTransitionGameBeginsTokens.isActivated);
		Play.Frames(70);
		MissionTests.Press("Submit");
		Play.Until(() => mc.currCharacter != null);
		Assert.Equal("Ch3-Justice", mc.currLevelControl.name);
		MissionTests.WinMission(mc);
		Play.Until(Idle);
		Play.Frames(120);
		Assert.True(SaveControl.instance.GetLevelComplete("Ch3-Justice"));
		Assert.False(Named<MapLocation>("Court").buttonMainMission.gameObject.activeSelf);
		Assert.False(Named<MapLocation>("Pier").buttonCharacterIcon.gameObject.activeSelf);
		Assert.True(Named<MapLocation>("Freezer").buttonMainMission.gameObject.activeSelf);
	}
}
