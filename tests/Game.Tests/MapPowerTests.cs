using System.Collections.Generic;
using System.Linq;
using Xunit;
using Effect = PersistentStateControl.PersistentEffectType;

// A power of each group in a mission started from the map: the Market (Ch1-Mission2), with the loadouts the justice
// station saved, where Rose and Wolf use a power of each group (each from the hero's own school), the jackal bomber lobs
// its bomb, Zero takes a grenade and the barrier that hides the bomber breaks.
public class MapPowerTests : PowerMission
{
	static readonly string[] RosePowers = { "SpecialStrengthBoost", "SpecialIronShirt", "SpecialMeleeRush", "SpecialAssaultPath", "SpecialHealMyself" };
	static readonly string[] WolfPowers = { "SpecialToxinGrenade", "SpecialStunGrenade", "SpecialGrenadeDart", "SpecialClearVision", "SpecialBlindingFlash" };

	static bool Has(CharacterStateControl unit, Effect effect)
	{
		return unit.persistentStateControl.HasEffect(effect);
	}

	// The player moves the pointer to the hero whose power ring she works.
	void As(PlayerStateControl hero)
	{
		caster = hero;
		MouseTests.Point(hero.characterFieldElement);
	}

	// The hero ends her turn (or waits, not having acted); runs, closing the tips on the way, until another hero waits.
	void Pass()
	{
		PlayerStateControl hero = (PlayerStateControl)mc.currCharacter;
		UITurnList list = mc.uiTransitionGame.uiTurnList;
		Play.Until(() => hero.selectionControlRef.activeState == SelectionControl.ActiveState.ClickingAndDraging);
		Play.Click(list.buttonEndTurn.interactable ? list.buttonEndTurn : list.buttonWait, 2);
		StoryMissionTestsA.Await(() => mc.currCharacter != hero && StoryMissionTestsA.HeroWaits(mc));
	}

	static bool Melee(int col, int row)
	{
		return GameField.instance.GetElement(col, row).GetCollectible().type == CollectibleType.Melee;
	}

	[Fact]
	public void InTheMarketAPowerOfEachGroupWorksTheBomberHitsZeroTakesAStunGrenadeAndTheBarrierHidingTheBomberBreaks()
	{
		Play.AfterTheDocks();
		Equip(PlayerType.Rose, RosePowers);
		Equip(PlayerType.Wolf, WolfPowers);
		MapTests.LaunchMission("Market");
		mc = Play.BeginMission();
		Play.Until(() => StoryMissionTestsA.HeroWaits(mc));
		PlayerStateControl wolf = (PlayerStateControl)mc.currCharacter;
		PlayerStateControl rose = mc.GetActivePlayerControllers().Single(p => p.playerType == PlayerType.Rose);
		bool bombed = false;
		foreach (PlayerStateControl hero in mc.GetActivePlayerControllers())
		{
			// Matched tiles charge powers over many rounds; they are readied at once, as Surge and the ChargePowers activity do.
			hero.specialPowerControl.ChargeAllPowers();
			hero.receiveDamageEvents += (c, source, damage) => bombed |= source is Projectile p && p.sourceCharacter is JackalBomberStateControl && damage > 0;
		}

		// Wolf: Clear Vision (support) focuses Rose; the toxin grenade (targeted) poisons the turret, which the poison
		// hurts on its turns; the blinding flash (area) hurts and blinds every enemy.
		As(wolf);
		Use(3);
		Tap(rose);
		UntilDone();
		Assert.True(Has(rose, Effect.Focus));
		TurretStateControl turret = mc.GetActiveEnemyControllers().OfType<TurretStateControl>().Single();
		bool poisonTicked = false;
		turret.receiveDamageEvents += (c, source, damage) => poisonTicked |= source is PersistentTargetedEffect e && e.effectType == Effect.Poison;
		Use(0);
		Tap(turret);
		UntilDone();
		Assert.True(Has(turret, Effect.Poison) && turret.currHealth < turret.maxHealth);
		List<EnemyStateControl> enemies = mc.GetActiveEnemyControllers();
		Dictionary<EnemyStateControl, int> health = enemies.ToDictionary(e => e, e => e.currHealth);
		Use(4);
		UntilDone();
		Assert.All(enemies, e => Assert.True(Has(e, Effect.Blind) && e.currHealth < health[e], e.name));
		Pass();

		// Rose: Strength Boost (self buff) strengthens her, Iron Shirt (defensive) halves the blows she takes, Melee Rush
		// (tiles) turns the tiles around her to melee, Assault Path (line) the rest of her row.
		As(rose);
		Use(0);
		UntilDone();
		Use(1);
		UntilDone();
		Assert.True(Has(rose, Effect.Strengthened));
		Assert.True(Power(1).IsActive());
		Assert.Equal(0.5f, Power(1).GetDamageMultiplier(null, 4, out bool _));
		Assert.False(Melee(0, 1) && Melee(1, 0) && Melee(2, 0));
		Use(2);
		UntilDone();
		Assert.True(Melee(0, 1) && Melee(1, 1) && Melee(1, 0));
		Use(3);
		Play.Until(() => UITransitionSpecialCancel.instance.isActivated, 200);
		Play.Stick(1, 0);
		Play.Press("Submit");
		UntilDone();
		Assert.All(Enumerable.Range(1, 5), c => Assert.True(Melee(c, 0)));

		// The heroes hold their ground until Zero has come (the third round) and Wolf waits again.
		for (int i = 0; i < 12 && !(mc.characterTurnList.Any(c => c is ZeroChapter1Control z && z.isSpawned) && mc.currCharacter == wolf); i++) Pass();
		Assert.True(poisonTicked);
		Assert.True(bombed);
		ZeroChapter1Control zero = mc.characterTurnList.OfType<ZeroChapter1Control>().Single();
		DestructibleBarrierStateControl barrier = (DestructibleBarrierStateControl)GameField.instance.GetElement(1, 3).GetCharacterStateControl();
		// The bomber has come up behind the barrier: from the tile above Rose's, in his gun's reach, Wolf would not see it.
		FieldElement bomber = mc.GetActiveEnemyControllers().OfType<JackalBomberStateControl>().Single().characterFieldElement;
		FieldElement lookout = GameField.instance.GetElement(0, 1);
		Assert.False(wolf.characterVision.ObjectInRange(bomber, lookout));

		// The stun grenade (targeted) hits Zero beside the barrier and stuns him; its blast breaks the barrier, worn down
		// (as the heroes' blows would) to its last point.
		barrier.ModifyHealth(1 - barrier.currHealth);
		int zeroHealth = zero.currHealth;
		As(wolf);
		Use(1);
		Tap(zero);
		UntilDone();
		Assert.True(zero.currHealth < zeroHealth);
		Assert.True(Has(zero, Effect.Stun));
		Assert.False(barrier.IsAlive());
		Assert.DoesNotContain(barrier, mc.characterTurnList);
		Assert.True(wolf.characterVision.ObjectInRange(bomber, lookout));

		// The grenade dart (status) sets a time bomb on an enemy in his gun's reach.
		EnemyStateControl near = wolf.characterVision.AllTargetsInRange(wolf.characterFieldElement, true).OfType<EnemyStateControl>().First();
		Use(2);
		Tap(near);
		UntilDone();
		Assert.True(Has(near, Effect.TimeBomb));

		// On her next turn, Rose (hurt) heals herself (Heal Myself, an area power of her school).
		while (mc.currCharacter != rose) Pass();
		int hurt = rose.currHealth;
		As(rose);
		Use(4);
		UntilDone();
		Assert.True(rose.currHealth > hurt);
	}
}
