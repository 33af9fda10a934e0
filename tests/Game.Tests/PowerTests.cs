using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A hero's special powers in a mission (what the power tests share): the power ring on the HUD, the power panel,
// choosing a target, the cost and the effect.
public abstract class PowerMission
{
	internal MasterControl mc;
	internal PlayerStateControl caster;

	// The mission as Play.StartMission starts it, with the hero's loadout saved on the map before (as the justice
	// station saves it) and the justice coins she carries.
	protected void Start(string level, PlayerType hero, string[] loadout, int justiceCoins = 0)
	{
		Play.NewProgram();
		SaveControl save = SaveControl.instance;
		Equip(hero, loadout);
		for (int i = 0; i < justiceCoins; i++) save.JusticeCoinPickedUp(hero);
		save.currentLevelControlResource = level;
		save.currentLevelRoster = new List<PlayerType> { hero };
		UITransitionLevelLoad.instance.Activate("Puzzle");
		mc = Play.BeginMission();
		// The player goes on with the pointer (a touch moves it), so a power's target is picked by tapping it.
		Input.mousePosition = new Vector3(10, 10, 0);
		Play.Until(() => mc.currCharacter is PlayerStateControl && CurrentHero.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		caster = CurrentHero;
	}

	// The hero's loadout saved as the justice station saves it.
	internal static void Equip(PlayerType hero, string[] loadout)
	{
		SaveControl.instance.SetupDefaultCharacterStatsIfNecessary();
		for (int i = 0; i < loadout.Length; i++) SaveControl.instance.SetPlayerSpecialPower(hero, i, loadout[i]);
	}

	protected static PlayerStateControl CurrentHero { get { return (PlayerStateControl)MasterControl.instance.currCharacter; } }

	protected SpecialPower Power(int slot) { return caster.specialPowers[slot]; }
	protected UITransitionPower Panel { get { return UITransitionPower.instance; } }

	// Taps the power's button on the ring: its panel opens (and pauses the battle).
	protected void Open(int slot)
	{
		Play.Click(mc.uiTransitionGame.uiSpecialPowers[slot].imageButton, 2);
		Assert.True(Panel.isActivated);
		Assert.True(mc.isPaused);
	}

	// Opens the power and presses its panel's activate button; a targeted power then waits for a tap on a unit.
	internal void Use(int slot)
	{
		Open(slot);
		Play.Click(Panel.uiActivateButton, 2);
		Assert.False(mc.isPaused);
		if (Power(slot) is SpecialPowerSelectUnit) Play.Until(() => UITransitionSpecialCancel.instance.isActivated, 200);
	}

	protected void Tap(CharacterStateControl unit)
	{
		caster.selectionControlRef.ForceClickOn(unit.characterFieldElement);
		Play.Frames(1);
	}

	// Runs frames until the power has played out and the caster's turn waits for input again (or has ended).
	protected void UntilDone()
	{
		Play.Until(() => caster.activateRequestedSpecialPower == null && (caster.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput
			|| mc.currCharacter != caster), 1000);
	}

	protected EnemyStateControl Enemy(bool adjacent)
	{
		return mc.GetActiveEnemyControllers().First(e => (Mathf.Abs(e.characterFieldElement.FieldElementCol - caster.characterFieldElement.FieldElementCol) <= 1) == adjacent);
	}
}

// Rose's powers: the level charges her tile powers before the first turn and leaves her hurt (8 of 20 HP); she stands
// beside one test dummy (10 HP, it never acts) and three tiles from another.
public class PowerTests : PowerMission
{
	const string Level = "Prefabs/LevelData/Training-Powers";
	static readonly string[] Loadout = { "SpecialFireBlade", "SpecialShockDart", "SpecialHeal", "SpecialTouchOfFear", "SpecialBladesOfJustice" };
	const int Blade = 0, Dart = 1, Heal = 2, Fear = 3, Justice = 4;

	// Rose's loadout, or a new save's one power.
	internal void Start(int justiceCoins = 0, bool newSave = false)
	{
		Start(Level, PlayerType.Rose, newSave ? new string[0] : Loadout, justiceCoins);
	}

	[Fact]
	public void AShockDartChosenOnThePowerRingHitsTheTappedEnemyStunsItAndSpendsItsChargeAndAnAction()
	{
		Start();
		EnemyStateControl far = Enemy(false), near = Enemy(true);
		int actions = caster.numActionsRemainThisTurn;
		Use(Dart);
		Tap(far);
		UntilDone();
		// Agility 3 x 1.5 against a cyber unit, rounded: 4 of its 10 HP.
		Assert.Equal(6, far.currHealth);
		Assert.True(far.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Stun));
		Assert.Equal(10, near.currHealth);
		Assert.Equal(0f, Power(Dart).percentReadyToActivate);
		Assert.Equal(actions - 1, caster.numActionsRemainThisTurn);
		// The pointer held on it opens its status, which tells of the stun.
		MouseTests.Point(far.characterFieldElement);
		MouseTests.Button(true);
		Play.Frames(60);
		Assert.True(UIEnemyStatus.instance.isActivated);
		Assert.Equal("Stunned: cannot move, attack or use powers.", UIEnemyStatus.instance.effectFlavourTextLabel.text);
	}

	[Fact]
	public void FireBladeArmsRoseAndHerNextSwordBlowSetsTheEnemyOnFireThenTheBladeIsSpent()
	{
		Start();
		EnemyStateControl near = Enemy(true);
		int blow = caster.CalculateFinalAttackValue(near);
		Use(Blade);
		UntilDone();
		Assert.True(Power(Blade).IsActive());
		Assert.Equal(0f, Power(Blade).percentReadyToActivate);

		Tap(near);
		Play.Until(() => near.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Fire), 300);
		UntilDone();
		Assert.False(Power(Blade).IsActive());
		// The burning blade adds half Rose's vitality (3), rounded, to the blow against a cyber unit.
		Assert.Equal(10 - blow - 2, near.currHealth);
	}

	[Fact]
	public void HealRestoresTwiceVitalityToRoseAndOnceSpentItsPanelAsksForHeartsAndWillNotActivate()
	{
		Start();
		Use(Heal);
		Tap(caster);
		UntilDone();
		Assert.Equal(8 + 2 * 3, caster.currHealth);

		Open(Heal);
		Assert.False(Panel.uiActivateButton.interactable);
		Assert.True(Panel.uiButtonCostGroup.activeSelf);
		Assert.Equal("0", Panel.uiButtonTextCollected.text);
		Play.Click(Panel.uiActivateButton, 2);
		Assert.True(Panel.isActivated);
		Assert.Null(caster.activateRequestedSpecialPower);
		Assert.Equal(14, caster.currHealth);
		// A charged power's panel shows no cost.
		Play.Click(Panel.closeButtonQuad, 2);
		Open(Dart);
		Assert.False(Panel.uiButtonTextCost.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TouchOfFearReachesOnlyTheAdjacentEnemyAndCancellingTheChoiceCostsNothing()
	{
		Start();
		EnemyStateControl far = Enemy(false), near = Enemy(true);
		Use(Fear);
		Tap(far);
		Play.Frames(30);
		Assert.True(UITransitionSpecialCancel.instance.isActivated);
		Assert.False(far.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Weaken));
		Play.Click(UITransitionSpecialCancel.instance.uiButton, 2);
		UntilDone();
		Assert.Equal(1f, Power(Fear).percentReadyToActivate);
		Assert.False(far.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Weaken));

		Use(Fear);
		Tap(near);
		UntilDone();
		Assert.True(near.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Weaken));
		Assert.True(near.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Shaken));
		Assert.Equal(0f, Power(Fear).percentReadyToActivate);
	}

	[Fact]
	public void BladesOfJusticeChargedByFiveCoinsStrikesEveryEnemyWinsTheMissionAndSpendsTheSavedCoins()
	{
		Start(justiceCoins: 5);
		List<EnemyStateControl> enemies = mc.GetActiveEnemyControllers();
		Use(Justice);
		Play.Until(() => caster.activateRequestedSpecialPower == null, 1000);
		Assert.All(enemies, e => Assert.False(e.IsAlive()));
		Assert.Equal(0, SaveControl.instance.GetJusticeCoins(PlayerType.Rose));
		Assert.Equal(LevelControl.LevelStatus.LevelCompleted, mc.currLevelControl.CheckLevelStatus());
	}

	[Fact]
	public void WithoutJusticeCoinsTheJusticePanelShowsTheCoinsNeededAndStaysShut()
	{
		Start(justiceCoins: 2);
		Open(Justice);
		Assert.False(Panel.uiActivateButton.interactable);
		Assert.Equal("2", Panel.uiButtonTextCollected.text);
		Play.Click(Panel.closeButtonQuad, 2);
		Assert.False(Panel.isActivated);
		Assert.False(mc.isPaused);
		Assert.Equal(2, mc.GetActiveEnemyControllers().Count);
	}
}
