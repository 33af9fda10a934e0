using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Rules that rested on a slip of the code: each runs the job from its entry and shows the mended result.
public class SlipTests
{
	static readonly MethodInfo getString = typeof(SaveControl).GetMethod("GetString", BindingFlags.Instance | BindingFlags.NonPublic);
	static readonly MethodInfo setString = typeof(SaveControl).GetMethod("SetString", BindingFlags.Instance | BindingFlags.NonPublic);

	// The Map scene again, as after a mission.
	static void ReenterMap()
	{
		UITransitionLevelLoad.instance.Activate("Map");
		MapScene.Start();
	}

	[Fact]
	public void TheTalentsReminderShowsHalfAnHourAfterTheLastVisitToTheTalentTerminal()
	{
		MapScene.Open(Chapter.Chapter1);
		SaveControl.instance.SetTalentTerminalUnlocked();
		SaveControl.instance.AddTokensForPlayer(PlayerType.Rose, 5);
		ReenterMap();
		UITransitionMapNavigation nav = UITransitionMapNavigation.instance;
		// The reminders are checked a few seconds after the map menu comes up.
		Play.Frames(300);
		Assert.False(nav.talentsReminder.isActive);

		Play.Click(nav.talentButton, 30);
		Assert.True(UITransitionPerks.instance.isActivated);
		string visit = (string)getString.Invoke(SaveControl.instance, new object[] { "DATETIME_VISITED_UPGRADES" });
		Assert.NotEqual("", visit);

		// Half an hour later the map reminds of the talents the tokens can buy.
		DateTime earlier = SaveControl.SaveStringToDateTime(visit).AddMinutes(-31);
		setString.Invoke(SaveControl.instance, new object[] { "DATETIME_VISITED_UPGRADES", SaveControl.DateTimeToSaveString(earlier) });
		ReenterMap();
		Play.Until(() => UITransitionMapNavigation.instance.talentsReminder.isActive, 300);
	}

	[Fact]
	public void TheGhostGunnersSplashHitsTheCharactersBesideTheTargetButNotTheTargetAgain()
	{
		Play.NewProgram();
		Weapon gun = ((GameObject)Resources.Load("Prefabs/WeaponObjects/SlipsGhostGunner")).GetComponent<Weapon>();
		SaveControl.instance.AddWeapon(new WeaponInfo(gun) { weaponName = "SlipsGhostGunner" }, PlayerType.Wolf);
		SaveControl.instance.SetEquippedWeapon(PlayerType.Wolf, "SlipsGhostGunner");
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Slips-GhostGunner", true, PlayerType.Wolf);
		PlayerStateControl wolf = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl target = mc.GetActiveEnemyControllers().OrderBy(e => e.characterFieldElement.FieldElementCol).First();
		EnemyStateControl beside = mc.GetActiveEnemyControllers().Single(e => e != target);
		Play.Walk(wolf, 1f, 0f, 2);
		int damage = wolf.attackScore;
		wolf.selectionControlRef.ForceClickOn(target.characterFieldElement);
		Play.Until(() => beside.currHealth < beside.maxHealth && target.currHealth < target.maxHealth);
		Play.Frames(120);
		Assert.Equal(target.maxHealth - damage, target.currHealth);
		Assert.Equal(beside.maxHealth - 5, beside.currHealth);
		Assert.Equal(wolf.maxHealth, wolf.currHealth);
	}

	[Fact]
	public void ThePlayTimeGrowsByTenSecondsEveryTenSecondsTheProgramRuns()
	{
		Play.NewProgram();
		long start = SaveControl.instance.GetTotalPlayTime();
		Play.Frames(30);
		Assert.Equal(start, SaveControl.instance.GetTotalPlayTime());
		Play.Until(() => SaveControl.instance.GetTotalPlayTime() > start, 1200);
		Assert.Equal(start + 10000, SaveControl.instance.GetTotalPlayTime());
	}

	// A new save gives Rose one power (the wave blade; her other slots are empty). The level's start charges her powers,
	// and a click on the arrow to her right sends the blade along her row only: the dummy beside her loses her agility
	// 3 x 1.5 against a cyber unit, rounded (4), shown as a health message that later ones add to.
	[Fact]
	public void RosesDefaultWaveBladeIsChargedByTheLevelAndTheClickedArrowSendsItAlongThatRow()
	{
		PowerTests powers = new PowerTests();
		powers.Start(newSave: true);
		PlayerStateControl rose = powers.caster;
		Assert.Equal(new[] { true, false, false, false, false }, rose.specialPowers.Select(p => p != null));
		EnemyStateControl near = powers.mc.GetActiveEnemyControllers().Single(e => e.characterFieldElement.FieldElementRow == rose.characterFieldElement.FieldElementRow);
		EnemyStateControl far = powers.mc.GetActiveEnemyControllers().Single(e => e != near);
		powers.Use(0);
		// The scene's camera looks down on the board from the heroes' side; the player clicks the right arrow.
		Camera.main.transform.position = new Vector3(-0.5f, 6f, -4f);
		Camera.main.transform.LookAt(new Vector3(-0.5f, 0f, 0f));
		Input.mousePosition = Camera.main.WorldToScreenPoint(Object.FindObjectOfType<GameFieldArrow>().RightCollider.transform.position);
		Input.SetMouseButton(0, true);
		Play.Frames(1);
		Input.SetMouseButton(0, false);
		Play.Until(() => rose.activateRequestedSpecialPower == null, 600);
		Assert.Equal(10 - 4, near.currHealth);
		Assert.Equal(10, far.currHealth);
		Assert.Equal("-4 HP!", near.characterModelRef.uiCharacterInfoText.text.text);
	}

	// "P.BE": the tile copy the board makes to read a tile's character is gone before it can make a prop.
	[Fact]
	public void ADestructibleTileMakesOneBarrierOnItInTheTurnList()
	{
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Prop-Barrier");
		DestructibleBarrierStateControl barrier = Assert.Single(mc.characterTurnList.OfType<DestructibleBarrierStateControl>());
		Assert.Same(GameField.instance.GetElement(2, 0), barrier.characterFieldElement);
	}

	// "P.E": Rose steps up to the zombot and strikes it whenever her turn waits for her, until it falls; the kill
	// counts and drops its pickups (this start's dice give some).
	[Fact]
	public void AKillInAnEnemyTestLevelCountsAndDropsItsPickups()
	{
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Enemy-Melee");
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl zombot = mc.GetActiveEnemyControllers()[0];
		Play.Walk(rose, 1f, 0f, 1);
		for (int health = zombot.currHealth; zombot.IsAlive() && mc.roundCount < 5; health = zombot.currHealth)
		{
			Play.Until(() => mc.currCharacter == rose && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput
				&& rose.selectionControlRef.activeState == SelectionControl.ActiveState.ClickingAndDraging);
			rose.selectionControlRef.ForceClickOn(zombot.characterFieldElement);
			Play.Until(() => zombot.currHealth < health);
		}
		Assert.Contains(zombot, mc.charactersKilled);
		Play.Frames(60);
		Assert.NotEmpty(PickupControl.instance.activePickups);
	}

	// The prologue after the first run's splash is recorded under the name the splash and the title check. A replay
	// from the title's movie list can be skipped; the story's next cutscene cannot.
	[Fact]
	public void ThePrologueIsRecordedUnderTheTitlesNameAndAfterAReplayTheNextCutsceneOffersNoSkip()
	{
		TitleTests title = new TitleTests();
		title.StartProgram();
		Assert.True(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch1-Prologue"));
		title.PressStartAndPlay("Ann");
		SaveControl.instance.SetHasPlayedCutscene("CutScene-Ch1-1-RoseIntro", true);
		Play.Click(title.title.pcMoviesButton, 60);
		Play.Click(title.movies.RoseIntroButton, 60);
		Play.Until(() => Object.FindObjectOfType<CutsceneSceneController>() != null);
		Play.Click(Object.FindObjectOfType<CutsceneSceneController>().skipButton, 60);
		Play.Until(() => Object.FindObjectOfType<TitleScreen>() != null);
		UITransitionLevelLoad.instance.Activate("CutScene-Ch1-2-WolfIntro");
		Play.Until(() => SceneManager.GetActiveScene().name == "CutScene-Ch1-2-WolfIntro" && Object.FindObjectOfType<CutsceneSceneController>() != null);
		Assert.False(Object.FindObjectOfType<CutsceneSceneController>().skipButton.gameObject.activeSelf);
	}
}
