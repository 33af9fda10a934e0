using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Effect = PersistentStateControl.PersistentEffectType;

// The effects and props the code loads by path: each resource holds its class; in a mission a barrier hides what
// stands behind it until it is shot down, and the effects powers give take hold, tick on their turns and run out.
public class PropTests
{
	// The prop tiles FieldElement loads (its terrain visuals and, a frame later, each prop's state control) with the
	// class each file holds.
	static readonly (string, Type)[] TileResources = {
		("FloorDefault", typeof(FloorPieceDefault)), ("SlumsCover", typeof(Transform)), ("ExitPoint", typeof(ExitPoint)),
		("DestructibleBarrierStateControl", typeof(DestructibleBarrierStateControl)), ("BargeMooringStateControl", typeof(DestructibleBarrierStateControl)),
		("DestructibleFlamingBarrelStateControl", typeof(DestructibleBarrierStateControl)), ("LogicGateStateControl", typeof(DestructibleBarrierStateControl)),
		("DestructibleBoozeBarrelStateControl", typeof(DestructibleBarrierStateControl)), ("DestructibleJusticeCrateStateControl", typeof(DestructibleBarrierStateControl)),
		("DestructibleNitriumBoxStateControl", typeof(DestructibleNitriumBoxStateControl)), ("GeneratorStateControl", typeof(GeneratorStateControl)),
		("PotPlantStateControl", typeof(PotPlantStateControl)), ("DestructibleBeaterStateControl", typeof(DestructibleBeaterStateControl)),
		("PsychicWardStateControl", typeof(PsychicWardStateControl)), ("ExplosiveBarrelStateControl", typeof(ExplosiveBarrelStateControl)),
		("ExplosiveBarrelZeroStateControl", typeof(ExplosiveBarrelStateControl)), ("PowerCoreWeakPointStateControl", typeof(PowerCoreWeakSpotStateControl)),
		("PowerCoreStateControl", typeof(PowerCoreStateControl)), ("TrainControlsStateControl", typeof(TrainControlsStateControl)),
		("HoverMineStateControl", typeof(HoverMineStateControl)), ("DestructibleGemCrateStateControl", typeof(DestructibleGemCrateStateControl)),
		("MutantLeechStateControl", typeof(MutantLeechStateControl)), ("DestructibleJusticeEngineGenerator", typeof(JusticeEngineGeneratorStateControl)),
		("ReactorPoleStateControl", typeof(ReactorPoleStateControl)), ("DestructibleLifeSupportControl", typeof(DestructibleLifeSupportControl)) };

	[Fact]
	public void EveryEffectAndPropTheCodeNamesIsAResourceHoldingItsClass()
	{
		foreach (Effect type in Enum.GetValues(typeof(Effect)).Cast<Effect>().Where(t => t != Effect.Undefined))
		{
			PersistentTargetedEffect effect = Resources.Load<PersistentTargetedEffect>(PersistentStateControl.EffectResource(type));
			Assert.True(effect != null, type.ToString());
			Assert.Equal(type, effect.effectType);
		}
		foreach ((string name, Type type) in TileResources)
		{
			Assert.True(Resources.Load("Prefabs/Terrain/" + name, type) is Component c && c.GetType() == type, name);
		}
		// The effectors the psychic ward, the hover mine and the reactor pole lay on their tiles.
		Assert.NotNull(Resources.Load<FieldElementEffectorPsychicWard>("Prefabs/FieldElementEffectors/EffectorPsychicWard"));
		Assert.NotNull(Resources.Load<FieldElementEffectorMineProximity>("Prefabs/FieldElementEffectors/EffectorMineProximity"));
		Assert.NotNull(Resources.Load<FieldElementEffectorElectrocute>("Prefabs/FieldElementEffectors/EffectorElectrocute"));
		// The terrain types ManageEnemies spawns like enemies, and the two props it names under EnemyControl (objectives read
		// their names there).
		foreach (CharacterType type in Enum.GetValues(typeof(CharacterType)).Cast<CharacterType>()
			.Where(t => t != CharacterType.Undefined && ManageEnemies.EnemyResourceString(t).StartsWith("Prefabs/Terrain/"))
			.Concat(new[] { CharacterType.PotPlant, CharacterType.Logic_Gate }))
		{
			CharacterStateControl prop = Resources.Load<CharacterStateControl>(ManageEnemies.EnemyResourceString(type));
			Assert.True(prop != null, type.ToString());
			Assert.Equal(type, prop.characterType);
		}
	}

	// "P.BE": Wolf (gun range 3), a ranged tile, a barrier with 2 HP (the level's HEALTH command), a test dummy.
	[Fact]
	public void ABarrierHidesTheUnitBehindItUntilAShotBreaksIt()
	{
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Prop-Barrier", false, PlayerType.Wolf);
		PlayerStateControl wolf = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl dummy = mc.GetActiveEnemyControllers()[0];
		DestructibleBarrierStateControl barrier = (DestructibleBarrierStateControl)GameField.instance.GetElement(2, 0).GetCharacterStateControl();
		Play.Until(() => wolf.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.Equal(2, barrier.currHealth);
		Assert.Contains(barrier, mc.characterTurnList);
		// The dummy is in the gun's range but out of sight: a click on it is no shot.
		Assert.False(wolf.characterVision.ObjectInRange(dummy.characterFieldElement));
		wolf.selectionControlRef.ForceClickOn(dummy.characterFieldElement);
		Play.Frames(30);
		Assert.Equal(2, wolf.numActionsRemainThisTurn);
		Assert.Null(UnityEngine.Object.FindObjectOfType<ProjectileObject>());

		// He walks onto the ranged tile (2 points) and shoots the barrier down; it bursts on the dummy beside it.
		Play.Walk(wolf, 1f, 0f, 1);
		wolf.selectionControlRef.ForceClickOn(barrier.characterFieldElement);
		Play.Until(() => !barrier.IsAlive() && dummy.currHealth < dummy.maxHealth);
		Assert.Equal(dummy.maxHealth - barrier.splashDamage, dummy.currHealth);
		Assert.DoesNotContain(barrier, mc.characterTurnList);
		Assert.True(wolf.characterVision.ObjectInRange(dummy.characterFieldElement));
		Assert.False(mc.currLevelControl.isCompletedOrFailed());
	}

	// "P.W.Z": a psychic ward between Rose and a zombie (a mutant), which walks up into the ward's reach.
	[Fact]
	public void APsychicWardSetsAMutantThatStepsBesideItAlight()
	{
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Prop-Ward");
		PsychicWardStateControl ward = (PsychicWardStateControl)GameField.instance.GetElement(2, 0).GetCharacterStateControl();
		EnemyStateControl zombie = mc.GetActiveEnemyControllers()[0];
		// Its effectors (pooled from Prefabs/FieldElementEffectors/EffectorPsychicWard) lie on its tile and the two beside it.
		Assert.Equal(3, ward.effectors.Count);
		Assert.All(new[] { 1, 2, 3 }, c => Assert.Contains(GameField.instance.GetElement(c, 0).fieldElementEffectors.Single(), ward.effectors));
		EnemyTests.PassTurn(mc);
		EnemyTests.NextTurn(mc);
		Assert.True(zombie.persistentStateControl.HasEffect(Effect.Fire));
	}

	// The Canals' hover mine lays its effectors once the grid has appeared behind the briefing: each hero walks the path
	// that ends nearest it (or passes) until one stands beside it: Doc, stepping beside it, sets it off.
	[Fact]
	public void AHeroSteppingBesideTheCanalsHoverMineSetsItOff()
	{
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Ch2-Mission1", false, PlayerType.Doc, PlayerType.Rose);
		HoverMineStateControl mine = mc.characterTurnList.OfType<HoverMineStateControl>().Single();
		List<FieldElement> beside = GameField.instance.GetCustomGridAsList(mine.characterFieldElement, 1);
		while (mine.IsAlive() && !mc.GetActivePlayerControllers().Any(p => beside.Contains(p.characterFieldElement)))
		{
			StoryMissionTestsA.Await(() => StoryMissionTestsA.HeroWaits(mc));
			PlayerStateControl hero = (PlayerStateControl)mc.currCharacter;
			int left = hero.numActionsRemainThisTurn;
			List<FieldElement> path = StoryMissionTestsA.Walk(hero, new List<CharacterStateControl>(), mine.characterFieldElement.transform.position);
			if (path.Count < 2) { EnemyTests.PassTurn(mc); continue; }
			for (int i = 1; i < path.Count; i++)
				MissionTests.DrawPath(hero, path[i].FieldElementCol - path[i - 1].FieldElementCol, path[i].FieldElementRow - path[i - 1].FieldElementRow, i);
			Play.Press("Submit");
			StoryMissionTestsA.Await(() => mc.currCharacter != hero || (hero.numActionsRemainThisTurn < left && StoryMissionTestsA.HeroWaits(mc)));
		}
		Assert.False(mine.IsAlive());
		Assert.Equal(PlayerType.Doc, ((PlayerStateControl)mc.currCharacter).playerType);
	}

	// The hero passes his turns (waiting first, as the HUD offers) until his turn of the next round has begun, and the
	// effects that end at a turn's start have played out (half a second).
	static void Round(MasterControl mc, PlayerStateControl hero)
	{
		int round = mc.roundCount;
		while (mc.roundCount == round && !mc.currLevelControl.isCompletedOrFailed())
		{
			if (mc.currCharacter == hero) EnemyTests.PassTurn(mc);
			else EnemyTests.NextTurn(mc);
		}
		Play.Until(() => mc.currLevelControl.isCompletedOrFailed() || hero.selectionControlRef.activeState == SelectionControl.ActiveState.ClickingAndDraging);
		Play.Frames(40);
	}

	// Lucky Shot's four or five of a kind gives Wolf Strengthened, Focus or Invulnerable, other powers give him Regen and
	// Reflect and put the rest on an enemy (a test dummy of 10 HP that never acts); each is added through
	// PersistentStateControl.AddEffectToCharacter, as the powers add them.
	[Fact]
	public void TheEffectsPowersGiveTakeHoldTickOnTheirTurnsAndRunOut()
	{
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Heroes-Range", false, PlayerType.Wolf);
		PlayerStateControl wolf = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl dummy = mc.GetActiveEnemyControllers()[0];
		Effect[] buffs = { Effect.Strengthened, Effect.Focus, Effect.Invulnerable, Effect.Regen, Effect.Reflect };
		Effect[] afflictions = { Effect.Stun, Effect.Sleep, Effect.Terror, Effect.Blind, Effect.Weaken, Effect.Shaken, Effect.Poison, Effect.Bleed, Effect.Cursed };
		Play.Until(() => wolf.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.All(buffs, e => Assert.True(wolf.persistentStateControl.AddEffectToCharacter(e)));
		Assert.All(afflictions, e => Assert.True(dummy.persistentStateControl.AddEffectToCharacter(e)));
		Assert.Equal(1.25f, wolf.persistentStateControl.GetAttackDamageModifier());
		Assert.Equal(0.25f, wolf.persistentStateControl.GetExtraCriticalChance());
		Func<CharacterStateControl, Effect[]> held = c => Enum.GetValues(typeof(Effect)).Cast<Effect>().Where(c.persistentStateControl.HasEffect).ToArray();

		// Round 1: the dummy's turn: poison (3) and bleed (10% of 10) strike, the first blow wakes it, the stun runs out; at
		// Wolf's next turn his Reflect (one turn) is over.
		Round(mc, wolf);
		Assert.Equal(6, dummy.currHealth);
		Assert.Equal(new[] { Effect.Terror, Effect.Blind, Effect.Bleed, Effect.Poison, Effect.Cursed, Effect.Weaken, Effect.Shaken }, held(dummy));
		Assert.Equal(new[] { Effect.Strengthened, Effect.Focus, Effect.Regen, Effect.Invulnerable }, held(wolf));
		// Round 2: the two-turn afflictions strike and end, the curse counts down; Wolf's three-turn buffs hold.
		Round(mc, wolf);
		Assert.Equal(2, dummy.currHealth);
		Assert.Equal(new[] { Effect.Cursed }, held(dummy));
		Assert.Equal(new[] { Effect.Strengthened, Effect.Focus, Effect.Regen, Effect.Invulnerable }, held(wolf));
		// Round 3: at the dummy's turn the curse kills it, and the mission is won.
		Round(mc, wolf);
		Assert.False(dummy.IsAlive());
		Assert.Equal(LevelControl.LevelStatus.LevelCompleted, mc.currLevelControl.CheckLevelStatus());
	}
}
