using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Every hero in a mission, and Wolf's gun: its shot is a projectile that deals the damage where it lands.
public class HeroTests
{
	const string Party = "Prefabs/LevelData/Heroes-Party";
	// Wolf (gun range 3) five tiles from a test dummy (10 HP, it never acts) along one row; the two tiles before him
	// give ranged points.
	const string Range = "Prefabs/LevelData/Heroes-Range";

	static void WaitForInput(PlayerStateControl hero)
	{
		Play.Until(() => MasterControl.instance.currCharacter == hero && hero.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
	}

	MasterControl mc;
	PlayerStateControl wolf;
	EnemyStateControl dummy;

	void StartRange()
	{
		mc = Play.StartMission(Range, false, PlayerType.Wolf);
		wolf = (PlayerStateControl)mc.currCharacter;
		dummy = mc.GetActiveEnemyControllers()[0];
		WaitForInput(wolf);
	}

	[Fact]
	public void WolfShootsTheEnemyInRangeAndTheBulletDealsTheDamageWhereItLands()
	{
		StartRange();
		// He walks two tiles (two attack points) and shoots from three tiles away.
		Play.Walk(wolf, 1f, 0f, 2);
		int damage = wolf.attackScore;
		// Two ranged tiles, plus 1 from his agility 4 (the gun's stat: every 3 points give +1).
		Assert.Equal(2 + 1, damage);
		wolf.selectionControlRef.ForceClickOn(dummy.characterFieldElement);
		ProjectileObject bullet = null;
		Play.Until(() => (bullet = Object.FindObjectOfType<ProjectileObject>()) != null && bullet.isActive);
		Assert.Same(dummy, bullet.targetCharacter);
		Assert.Equal(dummy.maxHealth, dummy.currHealth);
		Play.Until(() => !bullet.isActive);
		Assert.Equal(dummy.characterModelRef.preferredAttackTransform.position, bullet.transform.position);
		Play.Until(() => dummy.currHealth < dummy.maxHealth);
		Assert.Equal(dummy.maxHealth - damage, dummy.currHealth);
		Play.Until(() => mc.currCharacter == dummy);
	}

	// A click on an enemy beyond the gun's range is no attack; a shot at a target that reflects projectiles flies back
	// and strikes the shooter instead.
	[Fact]
	public void AnEnemyOutOfRangeIsNotShotAndAReflectedBulletStrikesTheShooter()
	{
		StartRange();
		wolf.selectionControlRef.ForceClickOn(dummy.characterFieldElement);
		Play.Frames(30);
		Assert.Equal(2, wolf.numActionsRemainThisTurn);
		Assert.Null(Object.FindObjectOfType<ProjectileObject>());
		Play.Walk(wolf, 1f, 0f, 2);
		int damage = wolf.attackScore;
		((EnemyTestDummyControl)dummy).reflectProjectiles = true;
		wolf.selectionControlRef.ForceClickOn(dummy.characterFieldElement);
		Play.Until(() => wolf.currHealth < wolf.maxHealth);
		Assert.Equal(wolf.maxHealth - damage, wolf.currHealth);
		Assert.Equal(dummy.maxHealth, dummy.currHealth);
	}

	// The four heroes round a test dummy, in turn order by agility; each holds its default power in the slot of its kind
	// (0 melee, 1 ranged, 2 health, 3 will), attacks the dummy with its own weapon and ends its turn.
	[Fact]
	public void AllFourHeroesTakeTheirTurnsInAgilityOrderAndEachAttacksWithItsWeapon()
	{
		mc = Play.StartMission(Party, false, PlayerType.Rose, PlayerType.Wolf, PlayerType.Seven, PlayerType.Doc);
		EnemyStateControl dummy = mc.GetActiveEnemyControllers()[0];
		UICharacterInfoText info = dummy.characterModelRef.uiCharacterInfoText;
		PlayerType[] order = mc.characterTurnList.OfType<PlayerStateControl>().Select(p => p.playerType).ToArray();
		Assert.Equal(new[] { PlayerType.Wolf, PlayerType.Rose, PlayerType.Seven, PlayerType.Doc }, order);
		Assert.Same(dummy, mc.characterTurnList.Last());
		List<CharacterStateControl> turns = new List<CharacterStateControl>();
		mc.turnStartedEvents += c => turns.Add(c);
		turns.Add(mc.currCharacter);
		for (int i = 0; i < 4; i++)
		{
			PlayerStateControl hero = (PlayerStateControl)mc.characterTurnList[i];
			WaitForInput(hero);
			Assert.Equal(new[] { 1, 0, 3, 2 }[i], System.Array.FindIndex(hero.specialPowers, p => p != null));
			int health = dummy.currHealth;
			hero.selectionControlRef.ForceClickOn(dummy.characterFieldElement);
			WaitForInput(hero);
			Assert.Equal(1, hero.numActionsRemainThisTurn);
			// Each blow shows its own number over the dummy.
			Play.Until(() => info.text.text == "-" + (health - dummy.currHealth) + " HP!", 120);
			Play.Click(mc.uiTransitionGame.uiTurnList.buttonEndTurn, 1);
		}
		Play.Until(() => mc.roundCount == 2);
		Assert.Equal(mc.characterTurnList.Take(5), turns.Take(5));
	}
}
