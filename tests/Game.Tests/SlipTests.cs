using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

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

		MapScene.Click(nav.talentButton);
		Play.Frames(30);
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
		MasterControl mc = MissionTests.StartMission("Prefabs/LevelData/Slips-GhostGunner", true, PlayerType.Wolf);
		PlayerStateControl wolf = (PlayerStateControl)mc.currCharacter;
		Assert.IsType<WeaponGhostGunner>(wolf.weapon);
		Assert.Equal(2, mc.GetActiveEnemyControllers().Count);
		EnemyStateControl target = mc.GetActiveEnemyControllers().OrderBy(e => e.characterFieldElement.FieldElementCol).First();
		EnemyStateControl beside = mc.GetActiveEnemyControllers().Single(e => e != target);
		Play.Until(() => wolf.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		MissionTests.DrawPath(wolf, 1f, 0f, 2);
		MissionTests.Press("Submit");
		Play.Until(() => wolf.numActionsRemainThisTurn == 1 && wolf.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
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
}
