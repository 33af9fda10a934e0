using System.Linq;
using UnityEngine;
using Xunit;

// The powers of four groups: targeted damage, status, line and area. Each loads with its class and the shop offers it to
// a hero; one of each group does its work in a mission. The level charges Wolf's, Doc's and Seven's powers; the hero
// stands in the corner of the top row, with test dummies (10 HP, they never act) beside her, three tiles further along
// the row and a row below, three tiles in.
public class PowerGroupTests : PowerMission
{
	const string Level = "Prefabs/LevelData/Training-PowerGroups";

	// Class names without the Special prefix, by group; the prefabs bear them too but for EMPRound and PowerDeathTouch,
	// which the code names SpecialEmpRound and SpecialDeathTouch.
	static readonly string[] Classes = {
		"BlazingFist", "CannonFist", "Combust", "EMPRound", "EnergyChain", "ExplosiveDart", "FireBomb", "FlashGrenade", "FistfulOfDirt",
		"FlechetteShot", "IronDart", "PoisonDart", "RPG", "SonicBarrage", "StunGrenade", "StunningBlow", "SatelliteStrike", "Shakedown",
		"KnockbackPunch", "Repulsion", "Levitate", "Overload", "ToxinGrenade", "ScatterShot", "SevenFoldStrike", "PointBlankShotTargeted",
		"Leech", "SuicidePact", "Hack",
		"Sedate", "Terrorise", "TouchOfDarkness", "PowerDeathTouch", "Domination", "Dismiss", "GrenadeDart", "StickyBomb", "ExplosiveTouch",
		"Activate", "Gather", "Search",
		"AssaultPath", "BeserkCharge", "GroundPunch", "PiercingGaze", "PiercingShot", "SeismicBlast", "ImposeOrder",
		"BladeStorm", "OrbitalStrike", "BlindingFlash", "MindStorm", "PsychicScream", "KnockbackBlast", "DanceOfDeath", "HeatSeeker",
		"MagicBullet", "MineField", "HealAll", "HealMyself", "HealingAmplifier", "RegenPulse", "Rally", "Surge", "DetoxPulse", "Revive" };
	// A level hands these to its hero (Hack is Prime's, TutorialControl.JusticeTerminalTutorial): no shop sells them.
	static readonly string[] LevelPowers = { "Hack", "Activate", "Gather", "Search" };

	static readonly string[] Wolf = { "SpecialPointBlankShotTargeted", "SpecialEmpRound", "SpecialHealMyself", "SpecialPiercingShot", "SpecialOrbitalStrike" };
	static readonly string[] Doc = { "SpecialStunningBlow", "SpecialGroundPunch", "SpecialHeal", "SpecialImposeOrder", "SpecialSurge" };
	static readonly string[] Seven = { "SpecialDismiss", "SpecialPiercingGaze", "SpecialHealMyself", "SpecialPsychicScream", "SpecialTouchOfFear" };

	EnemyStateControl Near { get { return At(1, 2); } }
	EnemyStateControl Far { get { return At(4, 2); } }
	EnemyStateControl Below { get { return At(3, 1); } }

	EnemyStateControl At(int col, int row)
	{
		return mc.GetActiveEnemyControllers().Single(e => e.characterFieldElement.FieldElementCol == col && e.characterFieldElement.FieldElementRow == row);
	}

	// The dummies' health: near, far, below.
	int[] Health()
	{
		return new[] { Near.currHealth, Far.currHealth, Below.currHealth };
	}

	static bool Stunned(CharacterStateControl unit)
	{
		return unit.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Stun);
	}

	[Fact]
	public void EveryPowerOfTheGroupsLoadsWithItsClassAndTheShopOffersItUnderItsSchool()
	{
		Play.NewProgram();
		SpecialPowerResourceControl powers = SpecialPowerResourceControl.instance;
		string[] offered = new[] { PlayerType.Rose, PlayerType.Wolf, PlayerType.Doc, PlayerType.Seven }.SelectMany(h => powers.GetPowerResourcePaths(h, false)).ToArray();
		foreach (string c in Classes)
		{
			string name = c == "EMPRound" ? "SpecialEmpRound" : c == "PowerDeathTouch" ? "SpecialDeathTouch" : "Special" + c;
			Assert.Equal("Special" + c, powers.GetSpecialPowerResource(name).GetType().Name);
			Assert.Equal(!LevelPowers.Contains(c), offered.Contains(name));
		}
		// The shop reads every listed power's texts and costs, and shows each under its school.
		SessionSettings.instance.BuildCachedPowerInfo();
		Assert.Equal(SpecialPower.SpecialType.Melee, SessionSettings.instance.GetPower(PlayerType.Doc, "SpecialGroundPunch").powerType);
		Assert.Equal(SpecialPower.SpecialType.Will, SessionSettings.instance.GetPower(PlayerType.Seven, "SpecialDismiss").powerType);
	}

	[Fact]
	public void DocsStunningBlowTasersTheTappedCyberUnitAndSparesTheOthers()
	{
		Start(Level, PlayerType.Doc, Doc);
		UseOn((0, Near));
		// Agility 2 x 1.5 against a cyber unit.
		Assert.Equal(new[] { 7, 10, 10 }, Health());
		Assert.True(Stunned(Near));
		Assert.Equal(0f, Power(0).percentReadyToActivate);
	}

	[Fact]
	public void SevensDismissSendsTheTappedEnemyFarAwayUnhurt()
	{
		Start(Level, PlayerType.Seven, Seven);
		EnemyStateControl near = Near;
		FieldElement from = near.characterFieldElement;
		UseOn((0, near));
		Assert.True(Vector3.Distance(from.GetLocator().position, near.characterFieldElement.GetLocator().position) > 3f);
		Assert.Same(near, near.characterFieldElement.GetCharacterStateControl());
		Assert.Null(from.GetCharacterStateControl());
		Assert.Equal(10, near.currHealth);
		Assert.Equal(0f, Power(0).percentReadyToActivate);
	}

	[Fact]
	public void SevensLeechDrawsHealthFromAnOrganicEnemyIntoHerAlongItsBeam()
	{
		// The path finders' level: a jackal lieutenant among them (human; cyber units cannot be leeched).
		Start("Prefabs/LevelData/Enemy-PathFinders", PlayerType.Seven, new[] { "SpecialLeech" });
		caster.ModifyHealth(-10);
		int hurt = caster.currHealth;
		PlayerSeven model = (PlayerSeven)caster.characterModelRef;
		EnemyStateControl jackal = mc.GetActiveEnemyControllers().First(e => e.characterRace != CharacterRace.CYBER);
		int health = jackal.currHealth;
		caster.specialPowerControl.ChargeAllPowers();
		Use(0);
		Tap(jackal);
		Play.Until(() => model.leechLineRenderer.enabled, 200);
		UntilDone();
		int leech = health - jackal.currHealth;
		Assert.True(leech > 0);
		Assert.Equal(hurt + leech, caster.currHealth);
		Assert.False(model.leechLineRenderer.enabled);
	}

	[Fact]
	public void WolfsPiercingShotAlongHerRowHitsEveryEnemyOnItAndNoneBeside()
	{
		Start(Level, PlayerType.Wolf, Wolf);
		Use(3);
		Play.Until(() => UITransitionSpecialCancel.instance.isActivated, 200);
		Play.Stick(1, 0);
		Play.Press("Submit");
		UntilDone();
		// Strength 2 against a cyber unit.
		Assert.Equal(new[] { 8, 8, 10 }, Health());
		Assert.Equal(0f, Power(3).percentReadyToActivate);

		// "P.BE" with a 6 HP barrier worn down (as blows would) to its last point: the shot breaks it and goes on to the
		// dummy behind, which takes it and the barrier's burst.
		Start("Prefabs/LevelData/Prop-BarrierStrong", PlayerType.Wolf, Wolf);
		DestructibleBarrierStateControl barrier = (DestructibleBarrierStateControl)GameField.instance.GetElement(2, 0).GetCharacterStateControl();
		EnemyStateControl dummy = mc.GetActiveEnemyControllers().Single();
		barrier.ModifyHealth(1 - barrier.currHealth);
		caster.specialPowerControl.ChargeAllPowers();
		Use(3);
		Play.Stick(1, 0);
		Play.Press("Submit");
		UntilDone();
		Assert.False(barrier.IsAlive());
		Assert.Equal(dummy.maxHealth - barrier.splashDamage - 2, dummy.currHealth);
	}

	[Fact]
	public void SevensPsychicScreamHurtsAndStunsEveryEnemyWithinThreeTilesOnly()
	{
		Start(Level, PlayerType.Seven, Seven);
		Use(3);
		UntilDone();
		// Agility 3 x 0.2 against a cyber unit, rounded.
		Assert.Equal(new[] { 9, 10, 9 }, Health());
		Assert.True(Stunned(Near) && Stunned(Below));
		Assert.False(Stunned(Far));
	}

	// Doc alone is poisoned, which readies Detox Pulse: it cures him too.
	[Fact]
	public void DocsDetoxPulseCuresThePoisonOnDocHimself()
	{
		Start(Level, PlayerType.Doc, new[] { "SpecialDetoxPulse" });
		Assert.True(caster.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Poison));
		Use(0);
		UntilDone();
		Assert.False(Has(caster, PersistentStateControl.PersistentEffectType.Poison));
		Assert.Equal(0f, Power(0).percentReadyToActivate);
	}

	static bool Has(CharacterStateControl unit, PersistentStateControl.PersistentEffectType effect)
	{
		return unit.persistentStateControl.HasEffect(effect);
	}

	// Each power of the loadout on the unit tapped; returns after the last has played out.
	void UseOn(params (int slot, CharacterStateControl unit)[] uses)
	{
		foreach ((int slot, CharacterStateControl unit) in uses)
		{
			Use(slot);
			Tap(unit);
			UntilDone();
		}
	}

	[Fact]
	public void WolfsDetonateTilesBlowsUpTheColourChosenOnItsPanelAndHisDartsAndGrenadesLeaveTheirEffects()
	{
		Start(Level, PlayerType.Wolf, new[] { "SpecialDetonateTiles", "SpecialGrenadeDart", "SpecialToxinGrenade", "SpecialFlechetteShot", "SpecialFlashGrenade" });
		EnemyStateControl[] dummies = { Near, Far, Below };
		int[] melee = dummies.Select(d => GameField.instance.GetCustomGridAsList(d.characterFieldElement, 1)
			.Count(t => t != null && t.GetCollectible() != null && t.GetCollectible().type == CollectibleType.Melee)).ToArray();
		Use(0);
		UITransitionDetonateTilesSelect select = UITransitionDetonateTilesSelect.instance;
		Play.Until(() => select.isActivated, 200);
		Play.Click(select.buttonMelee, 2);
		UntilDone();
		// Each melee tile beside a dummy bursts on it for Wolf's agility 4 x 0.25: 1.
		Assert.Contains(melee, n => n > 0);
		Assert.Equal(melee.Select(n => 10 - n), dummies.Select(d => d.currHealth));
		Assert.Equal(0f, Power(0).percentReadyToActivate);

		// The darts reach as far as his gun (3 tiles), the grenades anywhere.
		UseOn((1, Near), (2, Far), (3, Near), (4, Below));
		Assert.True(Has(Near, PersistentStateControl.PersistentEffectType.TimeBomb) && Has(Near, PersistentStateControl.PersistentEffectType.Bleed));
		Assert.True(Has(Far, PersistentStateControl.PersistentEffectType.Poison));
		Assert.True(Has(Below, PersistentStateControl.PersistentEffectType.Blind));
	}

	[Fact]
	public void SevensTouchesPutSleepTerrorCurseAndABombOnTheEnemyAndDominationTurnsOneOnTheOthers()
	{
		Start(Level, PlayerType.Seven, new[] { "SpecialSedate", "SpecialTerrorise", "SpecialDeathTouch", "SpecialExplosiveTouch", "SpecialDomination" });
		EnemyStateControl near = Near, far = Far;
		UseOn((0, near), (1, near), (2, near), (3, near), (4, far));
		Assert.All(new[] { PersistentStateControl.PersistentEffectType.Sleep, PersistentStateControl.PersistentEffectType.Terror,
			PersistentStateControl.PersistentEffectType.Cursed, PersistentStateControl.PersistentEffectType.Explode }, e => Assert.True(Has(near, e), e.ToString()));
		Assert.False(far.IsHostile(caster));
		Assert.True(far.IsHostile(near));
	}

	// Lucky Shot reaches as far as Wolf's gun: the dummy a row below, three tiles in. The wheels' result shows his blow,
	// its multiplier and the damage the shot deals, and the loot it wins lies on the board.
	[Fact]
	public void WolfsLuckyShotHitsAtHisGunsRangeForTheDamageItsResultShows()
	{
		Start(Level, PlayerType.Wolf, new[] { "SpecialPointBlankShotTargeted", "SpecialLuckyShot" });
		EnemyStateControl below = Below;
		int blow = caster.CalculateFinalAttackValue(below), shot = 0;
		below.receiveDamageEvents += (c, source, damage) => shot = damage;
		Use(1);
		Tap(below);
		// The wheels spin until the player presses.
		Play.Frames(120);
		Play.Press("Submit");
		UntilDone();
		Assert.True(shot > blow);
		Assert.Matches("^Lucky Shot: " + blow + " x [0-9.]+ = " + shot + " damage$", UISlotWheelControl.instance.baseDamageText.text);
		// Two pairs win four medium coins beside the heart and the justice coin.
		Assert.Equal(UISlotWheelControl.Result.TwoPair, UISlotWheelControl.instance.resultType);
		Assert.Equal(4, PickupControl.instance.activePickups.Count(p => p.pickupType == PickupControl.PickupType.Coin_Med));
	}
}
