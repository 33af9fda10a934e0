/*
 * Runs one grid character from setup to death or exit. Init builds the model, persistent state,
 * vision, weapon, powers and auto-collect, then registers with MasterControl; SpawnInit later
 * shows the model. TakeTurn drives a coroutine through a start phase, repeated evaluate and
 * movement passes, and an end phase, until the turn ends, is delayed, or the unit can neither move
 * nor attack. Movement walks the path one tile at a time, turning collected tiles into tile attack
 * points, running overwatch after each step, and may end in a charge attack. Attack strength is
 * weapon strength plus a stat bonus plus tile and bonus points, capped by the weapon.
 * ReceiveDamage scales and armours each hit, then tells listeners, and on zero health calls Die,
 * which may hand over to a revival coroutine instead of removing the character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character on the grid (player, enemy or destructible prop): health and damage, attack score
/// from collected tiles, the turn phases (start, evaluate, movement, end), powers and effects. The
/// visible model is a separate Character (characterModelRef).
/// </summary>
public class CharacterStateControl : MonoBehaviour
{
	/// <summary>
	/// Killed and Exited are final: IsAlive is false in both, and Die and ExitRoutine return at
	/// once when either is already set.
	/// </summary>
	public enum State { Spawn, WaitingForTurn, EvaluateTurn, Movement, Attack, TurnComplete, Exited, Killed }
	/// <summary>
	/// NONE until the first turn; TurnRoutine sets EvaluateTurn when a turn starts and
	/// EndPhaseCoroutine sets End.
	/// </summary>
	public enum TurnPhase { NONE, EvaluateTurn, End }

	// Collected tiles in one move beyond this count are overcharged (the path preview marks the 6th).
	public const int OverchargeTileCount = 5;
	// A move that collects this many tiles spawns an allocated justice coin.
	public const int SpawnJusticeCoinPathLength = 6;
	/// <summary>
	/// RollCritical adds 1% per agility point, the chance from effects and the weapon's chance;
	/// e.g. agility 10 gives 0.05 + 0.10 = 0.15 before the other two.
	/// </summary>
	const float baseCriticalChance = 0.05f;
	/// <summary>
	/// Applied to the unrounded value in CalculateFinalAttackValue: 8 becomes 12.
	/// </summary>
	const float criticalMultiplier = 1.5f;
	/// <summary>
	/// Scales the damage a player takes on Easy unless the caller asks to skip it: 10 becomes 7.5,
	/// which RoundToInt turns into 8.
	/// </summary>
	const float easyDamageTakenScale = 0.75f;
	// A player with no critical for this long gets one forced (SaveControl keeps the time).
	const int fudgeCriticalEveryMinutes = 10;

	[Header("Model and identity")]
	// The model prefab; without one the Character found under this object is used.
	public Character characterPrefab;
	public CharacterType characterType;
	public CharacterRace characterRace;
	public string characterNameForDisplay;
	public string characterPluralNameForDisplay;
	public string characterRaceForDisplay;
	public string characterProTip;
	public Sprite uiPortrait;
	public Sprite turnPortrait;
	/// <summary>
	/// Only the first entry is used: Die shows it as a mid-turn conversation when it is not empty.
	/// </summary>
	public string[] deathDialoguePaths;
	public bool excludeFromTurnList;
	/// <summary>
	/// When set, the model is visible from Init on, and SpawnInit marks its spawn animations as
	/// already played.
	/// </summary>
	public bool preSpawned;

	[Header("Rules")]
	public int maxHealth = 10;
	/// <summary>
	/// A move and an attack each spend one; the start phase refills numActionsRemainThisTurn to
	/// this. Bonus action points raise and lower it directly.
	/// </summary>
	public int numActionsAllowedPerTurn = 2;
	public bool useChargeAttack;
	public bool immuneToPowers;
	public bool immuneToJusticePowers;
	public bool immuneToMindControl;
	public bool immuneToSuddenDeath;
	public bool canBeLevitated = true;
	public bool disableUIInfoMessages;
	public List<PickupControl.PickupType> neverSpawnsPickups;

	[Header("Stats and perks")]
	public int baseSTR;
	public int baseAGL;
	public int baseVIT;
	public int baseWILL;
	// Agility override (0 = none); it orders the turn list.
	public int modAGL;
	public int strengthBoostLevel, agilityBoostLevel, vitalityBoostLevel, willBoostLevel;
	public int strengthAffinityLevel, agilityAffinityLevel, vitalityAffinityLevel, willAffinityLevel;
	/// <summary>
	/// overchargeLevel adds to every tile from the sixth of a move, regenLevel heals at the start
	/// of each turn, and harvestorLevel turns on auto pickup and sets its threshold.
	/// </summary>
	public int hpBoostLevel, overchargeLevel, regenLevel, powerMasteryLevel, swiftJusticeLevel;
	/// <summary>
	/// Each adds to the attack points of one tile of its type, whose base is 1.
	/// </summary>
	public int meleeTileAffinity, rangedTileAffinity, heartTileAffinity, willTileAffinity;
	/// <summary>
	/// nitriumResistanceLevel picks the nitrium damage, and specialAbilityLevel is passed to the
	/// special ability's Init.
	/// </summary>
	public int nitriumResistanceLevel, harvestorLevel, specialAbilityLevel;

	/// <summary>
	/// Set by CreateCharacter; most methods use it without a null check, so Init must have run
	/// first.
	/// </summary>
	[System.NonSerialized] public Character characterModelRef;
	[System.NonSerialized] public FieldElement characterFieldElement;
	/// <summary>
	/// Created in Init when missing; its effects decide whether the character can move, attack or
	/// collect tiles.
	/// </summary>
	[System.NonSerialized] public PersistentStateControl persistentStateControl;
	[System.NonSerialized] public Weapon weapon;
	// Down, with a revival gem bringing it back: the turns wait for it.
	[System.NonSerialized] public bool reviving;
	[System.NonSerialized] public CharacterVision characterVision;
	[System.NonSerialized] public SpecialPowerControl specialPowerControl;
	[System.NonSerialized] public SpecialAbility specialAbility;
	/// <summary>
	/// Set by ActivateSpecialPower; while it is not null, ActivateSpecialPower refuses any further
	/// request.
	/// </summary>
	[System.NonSerialized] public SpecialPower activateRequestedSpecialPower;
	[System.NonSerialized] public CustomExitBehaviour customExitBehaviour;
	/// <summary>
	/// Filled by an evaluate phase; a non-empty path makes TurnRoutine run the movement phase.
	/// TurnRoutine clears it before each evaluation.
	/// </summary>
	[System.NonSerialized] public List<FieldElement> movementPath;

	[System.NonSerialized] public State state = State.WaitingForTurn;
	[System.NonSerialized] public TurnPhase currTurnPhase = TurnPhase.NONE;
	[System.NonSerialized] public bool isSpawned;
	/// <summary>
	/// Ends the TurnRoutine loop; set by the base evaluate phase, Die and ExitRoutine, and cleared
	/// by the start phase.
	/// </summary>
	[System.NonSerialized] public bool turnEnded;
	/// <summary>
	/// Set by RequestEndTurn and cleared by the start phase.
	/// </summary>
	[System.NonSerialized] public bool endTurnRequested;
	/// <summary>
	/// Makes TurnRoutine stop without an end phase and put the character back to WaitingForTurn.
	/// </summary>
	[System.NonSerialized] public bool delayedTurnTillLater;
	[System.NonSerialized] public bool previouslyDelayedTurnTillLater;
	[System.NonSerialized] public int numActionsRemainThisTurn;
	/// <summary>
	/// May rise above HealthCap through overcharge, SetHealth or a health bonus; HealthChanged
	/// turns the excess into currBonusMaxHealth.
	/// </summary>
	[System.NonSerialized] public int currHealth;
	/// <summary>
	/// Raised by ModifyHealthBonus; Init and SetWeapon set it back to zero.
	/// </summary>
	[System.NonSerialized] public int maxHealthBonus;
	/// <summary>
	/// Derived value: how far currHealth is above HealthCap, recomputed on every health change.
	/// </summary>
	[System.NonSerialized] public int currBonusMaxHealth;
	/// <summary>
	/// A cache of CalculateCurrentAttackStrength, refreshed by UpdateAttackScore.
	/// </summary>
	[System.NonSerialized] public int attackScore;
	/// <summary>
	/// Counts the nitrium tiles collected since the last ResetRoundTileScores.
	/// </summary>
	[System.NonSerialized] public int roundNitriumPoints;

	/// <summary>
	/// Fires only when a recalculation actually changes attackScore and notification was asked for.
	/// </summary>
	public System.Action attackScoreChanged;
	public System.Action<Collectible> collectiblePickedUpEvents;
	public System.Action<CharacterStateControl> healthChangedEvents;
	public System.Action<CharacterStateControl> justiceCoinCollectedEvents;
	public System.Action<CharacterStateControl> movementCompletedEvents;
	/// <summary>
	/// Passes the character hit, the raw damage source and the damage left after all scaling and
	/// armour, which may be 0.
	/// </summary>
	public System.Action<CharacterStateControl, MonoBehaviour, int> receiveDamageEvents;
	public CharacterEvent turnCompleteEvents;

	// MasterControl sets it when a delayed (Wait) turn comes round again: the start phase is not rerun.
	internal bool resumeDelayedTurn;
	/// <summary>
	/// Sum of TileAttackValue for the tiles collected since the last reset; part of attack
	/// strength.
	/// </summary>
	int tileAttackPoints;
	/// <summary>
	/// Score added by powers through ModifyAttackScore; the start phase keeps it, and only a reset
	/// with resetBonus, as after each attack, clears it.
	/// </summary>
	int bonusAttackScore;
	/// <summary>
	/// Counted per movement phase; it is the index handed to TileAttackValue, so the sixth tile of
	/// a move is overcharged, and six or more tiles spawn a justice coin.
	/// </summary>
	int tilesCollectedThisMove;
	/// <summary>
	/// A fraction that is rounded only when a health tile is collected: 0.5 rounds to 0, 0.6 to 1.
	/// </summary>
	float bonusHealthPerTile;
	/// <summary>
	/// One turn countdown per pending action point removal; each end phase lowers them all and
	/// removes one point for each that reaches zero.
	/// </summary>
	List<int> bonusActionPointRemovals = new List<int>();
	PickupAutoCollect pickupAutoCollect;
	/// <summary>
	/// A shared empty array, so loops over specialPowers need no null check.
	/// </summary>
	static readonly SpecialPower[] noPowers = new SpecialPower[0];

	public SpecialPower[] specialPowers
	{
		get
		{
			// Never null: it falls back to the empty array when there is no power control or it
			// has no list.
			return specialPowerControl != null && specialPowerControl.specialPowers != null ? specialPowerControl.specialPowers : noPowers;
		}
	}

	public int currMaxHealth
	{
		get
		{
			// Includes the overcharge excess, so a character at 12 health with a cap of 10 shows
			// 12 of 12.
			return maxHealth + maxHealthBonus + currBonusMaxHealth;
		}
	}

	public float currHealthNormalized
	{
		get
		{
			// A zero maximum gives 0 instead of dividing by zero.
			return currMaxHealth > 0 ? Mathf.Clamp01((float)currHealth / currMaxHealth) : 0f;
		}
	}

	// Harvester perk: 10 tiles at level 1, 9 at level 2, 8 from level 3.
	public int autoPickupTilesRequired
	{
		get
		{
			// A harvestorLevel of 0 clamps to 1 and also gives 10.
			return 11 - Mathf.Clamp(harvestorLevel, 1, 3);
		}
	}

	/// <summary>
	/// Seconds EndPhaseCoroutine waits at its end; an override returning 0 or less skips the wait.
	/// </summary>
	public virtual float endPhaseDelayTime { get { return 0.5f; } }

	#region set up

	/// <summary>
	/// Order matters: persistent state and the model must exist before vision, weapon and powers
	/// are set up against this character. The health bonus is zeroed before CreateWeapon, whose
	/// weapon may add its own, so current health is set only after that to include it.
	/// </summary>
	public virtual void Init(FieldElement spawnFieldElement)
	{
		state = State.WaitingForTurn;
		currTurnPhase = TurnPhase.NONE;
		isSpawned = false;
		ResetModStats();
		persistentStateControl = GetComponent<PersistentStateControl>();
		// Adds the component only when the object has none.
		if (persistentStateControl == null)
		{
			persistentStateControl = gameObject.AddComponent<PersistentStateControl>();
		}
		persistentStateControl.Init(this);
		CreateCharacter();
		characterVision = GetComponentInChildren<CharacterVision>(true);
		if (characterVision)
		{
			characterVision.InitForCharacter(this);
		}
		maxHealthBonus = 0;
		CreateWeapon();
		if (characterVision)
		{
			characterVision.ResetViewDistance();
		}
		// Players instantiate their chosen powers themselves.
		specialPowerControl = GetComponentInChildren<SpecialPowerControl>(true);
		if (specialPowerControl && !(this is PlayerStateControl))
		{
			specialPowerControl.Init(this);
		}
		specialAbility = GetComponentInChildren<SpecialAbility>(true);
		if (specialAbility)
		{
			specialAbility.Init(this, specialAbilityLevel);
		}
		pickupAutoCollect = GetComponent<PickupAutoCollect>();
		if (pickupAutoCollect)
		{
			pickupAutoCollect.Init(this);
		}
		// Starts at the full cap including the weapon bonus, with no overcharge.
		currHealth = maxHealth + maxHealthBonus;
		currBonusMaxHealth = 0;
		numActionsRemainThisTurn = numActionsAllowedPerTurn;
		UpdateCharacterAttackScore();

		SetCharacterFieldElement(spawnFieldElement);
		// Placement runs as a coroutine, so Init returns before it finishes.
		StartCoroutine(spawnFieldElement.PlaceObject(characterModelRef));
		characterModelRef.SetupPreSpawn();
		// Until it spawns, a character that is not pre-spawned is not seen.
		characterModelRef.gameObject.SetActive(preSpawned);

		// Registration comes last, once health, attack score and tile are set.
		MasterControl.instance.AddCharacter(this);
		MasterControl.instance.currLevelControl.CharacterInstantiated(this);
	}

	protected virtual void CreateCharacter()
	{
		// A prefab instance goes under the scene root when there is one; its local scale is saved
		// and restored so the reparenting keeps it.
		if (characterPrefab)
		{
			characterModelRef = Instantiate(characterPrefab);
			GameObject root = MasterControl.instance.sceneRootObject;
			if (root != null)
			{
				Vector3 scale = characterModelRef.transform.localScale;
				characterModelRef.transform.SetParent(root.transform);
				characterModelRef.transform.localScale = scale;
			}
		}
		else
		{
			// Without a prefab the Character must already sit under this object; inactive ones are
			// found too.
			characterModelRef = GetComponentInChildren<Character>(true);
		}
		characterModelRef.Init(this);
	}

	protected virtual void CreateWeapon()
	{
		weapon = GetComponentInChildren<Weapon>(true);
		if (weapon)
		{
			weapon.Init(this);
		}
	}

	public void SetWeapon(Weapon newWeapon)
	{
		// The health bonus belongs to the weapon; the new weapon's Init adds its own.
		maxHealthBonus = 0;
		weapon = newWeapon;
	}

	// Called once the whole grid (props included) exists.
	public virtual void InitAfterGrid()
	{
		if (characterVision)
		{
			characterVision.ResetPositionToCharacter();
		}
	}

	/// <summary>
	/// Sets Spawn and lets the model play its spawn; the model calls SpawnComplete when it is done.
	/// </summary>
	internal virtual void SpawnInit()
	{
		state = State.Spawn;
		characterModelRef.gameObject.SetActive(true);
		if (preSpawned)
		{
			characterModelRef.hasAlreadyPlayedSpawnAnims = true;
		}
		characterModelRef.Spawn(SpawnComplete);
	}

	void SpawnComplete()
	{
		characterModelRef.HealthBarActivate();
		if (weapon)
		{
			weapon.CharacterSpawnComplete();
		}
		if (characterFieldElement)
		{
			characterFieldElement.ShowFloorHasItem(true);
		}
		isSpawned = true;
		// Leaves Spawn only if nothing else changed the state meanwhile, such as a kill during the
		// animation.
		if (state == State.Spawn)
		{
			state = State.WaitingForTurn;
		}
	}

	public virtual CharacterInfo GetCharacterInfo()
	{
		// Only players keep their stats between levels.
		return null;
	}

	#endregion

	#region stats

	/// <summary>
	/// Integer division: 8 gives 2, 9 gives 3; negative stats give 0.
	/// </summary>
	public static int StatToBonus(int stat)
	{
		// Every 3 stat points (one boost perk) give +1.
		return Mathf.Max(0, stat / 3);
	}

	public int GetStrength()
	{
		return baseSTR;
	}

	public int GetAgility()
	{
		// A positive override wins; 0 or less falls back to the base value.
		return modAGL > 0 ? modAGL : baseAGL;
	}

	public int GetVitality()
	{
		return baseVIT;
	}

	public int GetWillpower()
	{
		return baseWILL;
	}

	/// <summary>
	/// Any other stat gives 0.
	/// </summary>
	public int GetStat(CharacterStat stat)
	{
		switch (stat)
		{
			case CharacterStat.Strength: return GetStrength();
			case CharacterStat.Agility: return GetAgility();
			case CharacterStat.Vitality: return GetVitality();
			case CharacterStat.Willpower: return GetWillpower();
		}
		return 0;
	}

	/// <summary>
	/// Clears the agility override; Init calls it first.
	/// </summary>
	public void ResetModStats()
	{
		modAGL = 0;
	}

	// Vitality resists physical effects, willpower mental ones: 1% a point.
	public float GetCharacterPhyFXResistanceBonus()
	{
		// Vitality 15 gives 0.15.
		return GetVitality() * 0.01f;
	}

	public float GetCharacterMindFXResistanceBonus()
	{
		return GetWillpower() * 0.01f;
	}

	public bool IsAGobbler()
	{
		switch (characterType)
		{
			case CharacterType.Gobbler:
			case CharacterType.GobblerTutorial:
			case CharacterType.Gobbler_MeleeOnly:
			case CharacterType.Gobbler_RangedOnly:
			case CharacterType.Gobbler_Toxic:
				return true;
		}
		return false;
	}

	public bool IsAlive()
	{
		// Health alone is not enough: an exited character can still have health.
		return currHealth > 0 && state != State.Killed && state != State.Exited;
	}

	public virtual bool IsHostile(CharacterStateControl characterController)
	{
		// Hostility is player against non-player only: two non-players are never hostile to each
		// other, and no one is hostile to itself.
		return characterController != this && characterController is PlayerStateControl != this is PlayerStateControl;
	}

	public virtual bool SpecialCaseHandlingForKnockedBy(CharacterStateControl hitByCharacter)
	{
		return false;
	}

	#endregion

	#region health

	/// <summary>
	/// The cap for normal healing; it leaves out currBonusMaxHealth, which is derived from health
	/// above it.
	/// </summary>
	int HealthCap
	{
		get
		{
			return maxHealth + maxHealthBonus;
		}
	}

	void HealthChanged(bool updateUI)
	{
		// Health above the cap becomes bonus maximum: 13 health with a cap of 10 gives 3; at or
		// below the cap it is 0.
		currBonusMaxHealth = Mathf.Max(0, currHealth - HealthCap);
		if (characterModelRef)
		{
			if (updateUI)
			{
				// updateUI false skips the damage effects, but the health bar still resizes.
				characterModelRef.CheckDamageFX();
			}
			if (characterModelRef.uiHealthBar)
			{
				characterModelRef.uiHealthBar.CheckBarSize(this);
			}
		}
		if (healthChangedEvents != null)
		{
			healthChangedEvents(this);
		}
	}

	// Heals up to the maximum (an overcharged health is kept) or takes health without the hit rules.
	public virtual void ModifyHealth(int amount, bool updateUI = true)
	{
		if (amount > 0)
		{
			// Heals up to the cap but never lowers an overcharged health: at 12 of a cap of 10,
			// healing 3 gives min(15, 12) = 12; at 7, healing 5 gives min(12, 10) = 10.
			currHealth = Mathf.Min(currHealth + amount, Mathf.Max(HealthCap, currHealth));
		}
		else
		{
			// Clamped to 0; reaching 0 here does not call KillCharacter, which ReceiveDamage does
			// after its own call.
			currHealth = Mathf.Max(0, currHealth + amount);
		}
		HealthChanged(updateUI);
	}

	public virtual void SetHealth(int newValue)
	{
		// Ignores the cap; anything above it becomes bonus maximum health.
		currHealth = Mathf.Max(0, newValue);
		HealthChanged(true);
	}

	// May raise health above the maximum; the excess shows as bonus maximum health.
	public void ModifyHealthOverCharge(int amount)
	{
		currHealth = Mathf.Max(0, currHealth + amount);
		HealthChanged(true);
	}

	/// <summary>
	/// A positive bonus raises current health by the same amount, so the missing health stays the
	/// same; a negative one leaves current health as it is, and any excess over the new cap shows
	/// as bonus maximum. Damage effects are not played.
	/// </summary>
	public void ModifyHealthBonus(int amount)
	{
		maxHealthBonus += amount;
		if (amount > 0)
		{
			currHealth += amount;
		}
		HealthChanged(false);
	}

	public void ModifyBonusHealthPerTile(float amount)
	{
		// A fraction, rounded only when a health tile is collected.
		bonusHealthPerTile += amount;
	}

	public void ShowHealthUIInfo(int amount, string text = "")
	{
		if (!disableUIInfoMessages && characterModelRef)
		{
			// With the default text, Trim removes the leading space.
			characterModelRef.DisplayUIInfo((text + " +" + amount + " HP!").Trim());
		}
	}

	#endregion

	#region attack score

	/// <summary>
	/// No weapon gives 0. Otherwise it is the weapon strength plus a third of the stat the weapon
	/// requires: weapon strength 4 and a stat of 7 give 4 + 2 = 6.
	/// </summary>
	int BaseAttackStrength()
	{
		if (!weapon)
		{
			return 0;
		}
		return weapon.GetWeaponAttackStrength() + StatToBonus(GetStat(weapon.requiredStatType));
	}

	/// <summary>
	/// The weapon's maxDamage caps the value only when it is positive; the result is never
	/// negative.
	/// </summary>
	int CapAttack(int value)
	{
		if (weapon && weapon.maxDamage > 0)
		{
			value = Mathf.Min(value, weapon.maxDamage);
		}
		return Mathf.Max(0, value);
	}

	// Attack points a collected tile gives; indexInMove counts the tiles collected before it in the move.
	int TileAttackValue(CollectibleType type, int indexInMove)
	{
		// A melee tile with affinity 1 at index 5, the sixth of the move, with overchargeLevel 2
		// gives 2 + 3 = 5; nitrium and other types give 0.
		int value;
		switch (type)
		{
			case CollectibleType.Melee: value = 1 + meleeTileAffinity; break;
			case CollectibleType.Ranged: value = 1 + rangedTileAffinity; break;
			case CollectibleType.Will: value = 1 + willTileAffinity; break;
			case CollectibleType.Health: value = 1 + heartTileAffinity; break;
			default: return 0;
		}
		if (indexInMove >= OverchargeTileCount)
		{
			value += 1 + overchargeLevel;
		}
		return value;
	}

	public int CalculateCurrentAttackStrength()
	{
		// Uses the live tile and bonus sums, not the cached attackScore.
		return CapAttack(BaseAttackStrength() + tileAttackPoints + bonusAttackScore);
	}

	public void UpdateCharacterAttackScore()
	{
		UpdateAttackScore(true);
	}

	void UpdateAttackScore(bool notify)
	{
		int previous = attackScore;
		attackScore = CalculateCurrentAttackStrength();
		if (notify && previous != attackScore && attackScoreChanged != null)
		{
			attackScoreChanged();
		}
	}

	/// <summary>
	/// With updateUI false the score changes without raising attackScoreChanged.
	/// </summary>
	public void ModifyAttackScore(int amount, bool updateUI)
	{
		bonusAttackScore += amount;
		UpdateAttackScore(updateUI);
	}

	public bool AttackScoreBuffed(out int buffAmount)
	{
		// Compares the cached score with the weapon and stat base, so tile points and bonuses both
		// count as a buff; the weapon cap can make it smaller than their sum.
		buffAmount = attackScore - BaseAttackStrength();
		return buffAmount > 0;
	}

	// Clears the tiles collected since the last attack; resetBonus also drops score given by powers.
	public void ResetRoundTileScores(bool showResetFX = false, bool resetBonus = false)
	{
		// Kept so the reset effect can show the drop from the old score.
		int from = attackScore;
		tileAttackPoints = 0;
		roundNitriumPoints = 0;
		if (resetBonus)
		{
			bonusAttackScore = 0;
		}
		// When the effect is shown, the change event is held back and the UI gets the old, new and
		// base values instead.
		UpdateAttackScore(!showResetFX);
		if (showResetFX && UITransitionGame.instance && UITransitionGame.instance.uiActiveCharacter)
		{
			UITransitionGame.instance.uiActiveCharacter.CharacterAttackReset(this, from, attackScore, BaseAttackStrength());
		}
	}

	/// <summary>
	/// A preview: the last entry of the list is the score after the whole path; an empty or null
	/// path gives the current attackScore.
	/// </summary>
	public int CalculateSelectionAttackStrength(List<FieldElement> path)
	{
		List<int> values = new List<int>();
		bool overcharge;
		CreateAttackBonusStrengthList(ref values, path, out overcharge);
		return values.Count > 0 ? values[values.Count - 1] : attackScore;
	}

	// The attack score after each tile of the path; entry 0 is the character's own tile.
	public void CreateAttackBonusStrengthList(ref List<int> attackStrengthList, List<FieldElement> path, out bool overchargeInEffect)
	{
		if (attackStrengthList == null)
		{
			attackStrengthList = new List<int>();
		}
		attackStrengthList.Clear();
		int score = BaseAttackStrength() + tileAttackPoints + bonusAttackScore;
		int collected = 0;
		if (path != null)
		{
			for (int i = 0; i < path.Count; i++)
			{
				// The character's own tile never counts, whatever is on it. collected++ passes the
				// count before this tile, as PickupCollected does. E.g. a base of 3 and two melee
				// tiles without affinity give entries 3, 4, 5.
				Collectible collectible = path[i] != characterFieldElement ? path[i].GetCollectible() : null;
				if (collectible)
				{
					score += TileAttackValue(collectible.type, collected++);
				}
				// Only the entries are capped, not the running sum.
				attackStrengthList.Add(CapAttack(score));
			}
		}
		// True only from the sixth tile on, matching the index check in TileAttackValue.
		overchargeInEffect = collected > OverchargeTileCount;
	}

	/// <summary>
	/// Power additions are summed and their multipliers multiplied, then the value is (strength +
	/// additions) times the multiplier, then the critical. E.g. strength 6 and one power with +2
	/// and ×1.5 give 12, and a critical makes 18. Each call rolls again and records player
	/// criticals in the save, and it sets lastAttackCritical for the caller to read right after.
	/// </summary>
	public int CalculateFinalAttackValue(CharacterStateControl target)
	{
		float addition = 0f;
		float multiplier = 1f;
		bool critical = false;
		SpecialPower[] powers = specialPowers;
		for (int i = 0; i < powers.Length; i++)
		{
			if (powers[i] == null)
			{
				continue;
			}
			float add, mul;
			powers[i].CharacterAttackStrengthAdjustments(target, out add, out mul);
			addition += add;
			multiplier *= mul;
			// A null target can never force a critical through powers.
			critical |= target != null && powers[i].ForceCriticalHit(target);
		}
		float effectAddition;
		persistentStateControl.TargetAttackStrengthAdjustments(this, out effectAddition);
		addition += effectAddition;
		multiplier *= persistentStateControl.GetAttackDamageModifier();
		if (specialAbility && target)
		{
			// The ability bonus is a fraction: 0.25 makes the multiplier 1.25 times larger.
			multiplier *= 1f + specialAbility.CalculateAttackPercentBonus(target.characterModelRef);
		}
		float value = (CalculateCurrentAttackStrength() + addition) * multiplier;
		lastAttackCritical = RollCritical(critical || persistentStateControl.GiveAutoCrit());
		if (lastAttackCritical)
		{
			value *= criticalMultiplier;
		}
		// Rounded to the nearest integer and never negative.
		return Mathf.Max(0, Mathf.RoundToInt(value));
	}

	/// <summary>
	/// The result of the last roll; it means something only right after CalculateFinalAttackValue.
	/// </summary>
	bool lastAttackCritical;

	bool RollCritical(bool forced)
	{
		LevelControl level = MasterControl.instance.currLevelControl;
		// The level can forbid criticals outright, forced ones included.
		if (level && level.neverAllowCritical)
		{
			return false;
		}
		float chance = baseCriticalChance + GetAgility() * 0.01f + persistentStateControl.GetExtraCriticalChance();
		if (weapon)
		{
			chance += weapon.GetWeaponCriticalChance();
		}
		// Players who have gone long without one get a critical now and then; each critical a player gets restarts the wait.
		bool critical = forced || Random.value < chance || (this is PlayerStateControl && SaveControl.instance.GetMinutesSinceLastFudgedCritical() >= fudgeCriticalEveryMinutes && Random.value < 0.5f);
		if (critical && this is PlayerStateControl)
		{
			SaveControl.instance.FudgedCritical();
		}
		return critical;
	}

	#endregion

	#region turn

	/// <summary>
	/// Starts the turn coroutine and returns at once; the callback is the only sign that the turn
	/// is over, after the end phase or after a delay.
	/// </summary>
	public virtual void TakeTurn(System.Action turnCompletedCallback)
	{
		StartCoroutine(TurnRoutine(turnCompletedCallback));
	}

	IEnumerator TurnRoutine(System.Action turnCompletedCallback)
	{
		// Read and cleared first, so the next turn starts normally.
		bool resuming = resumeDelayedTurn;
		resumeDelayedTurn = false;
		delayedTurnTillLater = false;
		currTurnPhase = TurnPhase.EvaluateTurn;
		if (!isSpawned && IsAlive())
		{
			// A character placed during the round appears now.
			if (state != State.Spawn)
			{
				SpawnInit();
			}
			// Waits for SpawnComplete, which sets isSpawned.
			while (!isSpawned)
			{
				yield return null;
			}
		}
		// A resumed delayed turn keeps the actions and tile scores it already had, so the start
		// phase is skipped.
		if (IsAlive() && !resuming)
		{
			yield return StartCoroutine(StartPhaseCoroutine());
		}
		// A unit that can neither move nor attack (stunned, asleep) misses its turn.
		while (!turnEnded && !delayedTurnTillLater && IsAlive() && (persistentStateControl.CanMove() || persistentStateControl.CanAttack()))
		{
			// Cleared so that a path from the last pass is not walked again.
			movementPath = null;
			yield return StartCoroutine(EvaluateTurnPhaseCoroutine());
			// A delay chosen during evaluation skips movement and the end phase.
			if (delayedTurnTillLater)
			{
				break;
			}
			if (!turnEnded && IsAlive() && movementPath != null && movementPath.Count > 0)
			{
				yield return StartCoroutine(MovementPhaseCoroutine());
			}
			else if (!turnEnded)
			{
				// A pass without movement waits a frame, so an evaluate step that sets no flag
				// does not repeat within one frame.
				yield return null;
			}
		}
		// A delayed character goes back to waiting without an end phase; end-of-turn effects run
		// when its resumed turn ends.
		if (delayedTurnTillLater)
		{
			state = State.WaitingForTurn;
		}
		else
		{
			yield return StartCoroutine(EndPhaseCoroutine());
		}
		if (turnCompletedCallback != null)
		{
			turnCompletedCallback();
		}
	}

	/// <summary>
	/// Per-turn state is reset before any hook runs. Then the model, the tile, the effects, the
	/// powers and the weapon react in that order, each awaited, and the attack score is recomputed
	/// last to include their changes.
	/// </summary>
	protected virtual IEnumerator StartPhaseCoroutine()
	{
		turnEnded = false;
		endTurnRequested = false;
		movementPath = null;
		numActionsRemainThisTurn = numActionsAllowedPerTurn;
		// Tiles and the range they gave count for one turn.
		ResetRoundTileScores();
		if (characterVision)
		{
			characterVision.ResetViewDistance();
		}
		if (pickupAutoCollect)
		{
			pickupAutoCollect.isEnabled = harvestorLevel > 0;
		}
		if (regenLevel > 0 && currHealth < HealthCap)
		{
			ModifyHealth(regenLevel, true);
			ShowHealthUIInfo(regenLevel);
		}
		yield return StartCoroutine(characterModelRef.TurnBegins());
		if (characterFieldElement)
		{
			yield return StartCoroutine(characterFieldElement.CharacterTurnBegins());
		}
		yield return StartCoroutine(persistentStateControl.TargetTurnBegins(this));
		yield return EachPower(specialPowers, power => power.CharacterTurnBegins());
		if (weapon)
		{
			weapon.CharacterTurnBegins();
		}
		UpdateCharacterAttackScore();
	}

	// Runs hook's coroutine for each of the powers in turn, each to its end.
	IEnumerator EachPower(SpecialPower[] powers, System.Func<SpecialPower, IEnumerator> hook)
	{
		for (int i = 0; i < powers.Length; i++)
		{
			// Empty power slots are skipped.
			if (powers[i] != null)
			{
				yield return StartCoroutine(hook(powers[i]));
			}
		}
	}

	// Base behaviour: a character without its own logic spends its turn doing nothing.
	protected virtual IEnumerator EvaluateTurnPhaseCoroutine()
	{
		state = State.EvaluateTurn;
		currTurnPhase = TurnPhase.EvaluateTurn;
		yield return null;
		// Setting turnEnded makes TurnRoutine leave its loop and run the end phase.
		turnEnded = true;
	}

	/// <summary>
	/// Turns vision and indicators off, tells the tile and the effects, runs power and weapon
	/// hooks, removes spent gems, counts down pending action point removals, then waits for the
	/// model before raising turnCompleteEvents and the delay.
	/// </summary>
	protected virtual IEnumerator EndPhaseCoroutine()
	{
		currTurnPhase = TurnPhase.End;
		// A character killed during its turn keeps the Killed state.
		if (IsAlive())
		{
			state = State.TurnComplete;
		}
		if (characterVision && characterVision.isActive)
		{
			characterVision.Deactivate();
		}
		if (characterVision)
		{
			// Hides the indicators on hostiles even when vision was already off.
			ShowTargetIndicators(false);
		}
		if (characterFieldElement)
		{
			characterFieldElement.CharacterTurnEnd();
		}
		persistentStateControl.CharacterTurnEnd();
		yield return StartCoroutine(persistentStateControl.TargetTurnEnds(this));
		yield return EachPower(specialPowers, power => power.CharacterTurnEnds());
		if (weapon)
		{
			weapon.CharacterTurnEnds();
			if (weapon.HasSingleUseGem())
			{
				RemoveSpentGems();
			}
		}
		// Walks backwards so that RemoveAt skips nothing. A countdown of 2 drops to 1 at one end
		// phase and removes its point at the next.
		for (int i = bonusActionPointRemovals.Count - 1; i >= 0; i--)
		{
			if (--bonusActionPointRemovals[i] <= 0)
			{
				bonusActionPointRemovals.RemoveAt(i);
				RemoveBonusActionPoint();
			}
		}
		yield return StartCoroutine(characterModelRef.TurnComplete());
		if (turnCompleteEvents != null)
		{
			turnCompleteEvents(this);
		}
		if (endPhaseDelayTime > 0f)
		{
			yield return new WaitForSeconds(endPhaseDelayTime);
		}
	}

	// Single-use gems that did their work this turn go; an action point they gave goes with them.
	void RemoveSpentGems()
	{
		for (int i = 0; i < weapon.craftedItems.Count; i++)
		{
			CraftedGem gem = weapon.craftedItems[i];
			if (gem != null && gem.singleUseOnly && gem.shouldDestroy)
			{
				if (gem.ProvidesExtraActionPoint())
				{
					RemoveBonusActionPoint();
				}
				// The slot is set to null instead of removed, so the other gems keep their
				// indexes.
				weapon.craftedItems[i] = null;
				Destroy(gem.gameObject);
			}
		}
	}

	public void RequestEndTurn()
	{
		endTurnRequested = true;
	}

	public void GiveBonusActionPoint()
	{
		// Raises both the allowance and this turn's remaining actions, so the point can be used at
		// once.
		numActionsAllowedPerTurn++;
		numActionsRemainThisTurn++;
	}

	public void RemoveBonusActionPoint()
	{
		// Never below zero, and this turn's remaining actions shrink to fit: 3 allowed with 3 left
		// becomes 2 and 2.
		numActionsAllowedPerTurn = Mathf.Max(0, numActionsAllowedPerTurn - 1);
		numActionsRemainThisTurn = Mathf.Min(numActionsRemainThisTurn, numActionsAllowedPerTurn);
	}

	/// <summary>
	/// turns counts end phases: 1 removes the point at the end of this turn.
	/// </summary>
	public void RemoveBonusActionPointAtEndTurn(int turns = 1)
	{
		bonusActionPointRemovals.Add(turns);
	}

	/// <summary>
	/// Only queues the power, during this character's own evaluate state, when the power is ready
	/// and not disabled by the level and no other request is waiting; returns whether it was
	/// accepted.
	/// </summary>
	public virtual bool ActivateSpecialPower(SpecialPower power)
	{
		if (power == null || activateRequestedSpecialPower != null || !IsAlive() || state != State.EvaluateTurn)
		{
			return false;
		}
		if (MasterControl.instance.currCharacter != this || !power.IsReady() || power.disabledByLevelActivity)
		{
			return false;
		}
		activateRequestedSpecialPower = power;
		return true;
	}

	public void EvaluatePowerDisplay()
	{
		// A weapon without a renderer is left as it is; otherwise the display is on while any
		// power asks for it.
		if (!weapon || !weapon.weaponRender)
		{
			return;
		}
		bool show = false;
		SpecialPower[] powers = specialPowers;
		for (int i = 0; i < powers.Length; i++)
		{
			show |= powers[i] != null && powers[i].ShouldShowPowerDisplay();
		}
		if (show)
		{
			weapon.PowerDisplayOn();
		}
		else
		{
			weapon.PowerDisplayOff();
		}
	}

	public void ResetCharacterVision()
	{
		if (!characterVision)
		{
			return;
		}
		if (persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Blind))
		{
			// Only shrinks the view; the start phase restores it with ResetViewDistance.
			characterVision.SetCustomViewDistance(1f);
		}
		if (IsAlive() && state == State.EvaluateTurn && MasterControl.instance.currCharacter == this)
		{
			characterVision.Activate();
		}
		characterVision.ResetPositionToCharacter();
		// Target indicators follow whether vision ended up active.
		ShowTargetIndicators(characterVision.isActive);
	}

	// While her range shows, the hostiles in it show a target indicator (the pad's attack picks among them).
	void ShowTargetIndicators(bool show)
	{
		// Hostiles out of range are hidden as well, so old indicators are cleared.
		foreach (CharacterStateControl hostile in MasterControl.instance.GetActiveHostileCharacters(this))
		{
			if (show && characterVision.ObjectInRange(hostile.characterFieldElement))
			{
				hostile.characterFieldElement.ShowTargetIndicator();
			}
			else
			{
				hostile.characterFieldElement.HideTargetIndicator();
			}
		}
	}

	#endregion

	#region movement and collection

	/// <summary>
	/// Only records the tile; callers place the model themselves.
	/// </summary>
	public virtual void SetCharacterFieldElement(FieldElement fieldElement)
	{
		characterFieldElement = fieldElement;
	}

	/// <summary>
	/// Spends one action and copies the path, so later changes to movementPath do not affect the
	/// walk. Each step moves the model, takes any collectible, places the model, runs power hooks
	/// and overwatch. The walk stops early at a character, a locked exit, any exit for non-players,
	/// death, or a lost ability to move.
	/// </summary>
	protected virtual IEnumerator MovementPhaseCoroutine()
	{
		if (movementPath == null || movementPath.Count == 0)
		{
			yield break;
		}
		state = State.Movement;
		numActionsRemainThisTurn--;
		List<FieldElement> path = new List<FieldElement>(movementPath);
		// A path that ends on a hostile is a charge: walk up to it, then attack.
		Character chargeTarget = path[path.Count - 1].GetCharacter();
		if (chargeTarget && chargeTarget.characterStateControl != this && IsHostile(chargeTarget.characterStateControl))
		{
			// The hostile's tile is left out of the walk; after movement it is attacked if an
			// action remains.
			path.RemoveAt(path.Count - 1);
		}
		else
		{
			chargeTarget = null;
		}
		// Reset for each move: it indexes the overcharge and decides the justice coin.
		tilesCollectedThisMove = 0;
		characterFieldElement.CharacterMoveInit();
		if (weapon)
		{
			weapon.CharacterMovementInit();
		}
		SpecialPower[] powers = specialPowers;
		yield return EachPower(powers, power => power.CharacterMovementInit());
		if (UITransitionGame.instance)
		{
			UITransitionGame.instance.CharacterTurnMovmentInitialized(this);
		}
		yield return StartCoroutine(characterModelRef.MovementBegin(path));

		for (int i = 0; i < path.Count && IsAlive() && persistentStateControl.CanMove(); i++)
		{
			FieldElement next = path[i];
			FieldElementObject occupant = next.GetObject();
			ExitPoint exit = occupant as ExitPoint;
			if (occupant is Character || (exit && (exit.IsLocked() || !(this is PlayerStateControl))))
			{
				break;
			}
			// The model is lifted from its tile only if it is still the tile's object.
			if (characterFieldElement.GetObject() == characterModelRef)
			{
				characterFieldElement.RemoveObject();
			}
			// The model gets the rest of the path from this step on; the loop then waits for its
			// root motion to finish.
			characterModelRef.MoveToTile(path.GetRange(i, path.Count - i));
			while (!characterModelRef.rootMotionComplete)
			{
				yield return null;
			}
			// An open exit ends the phase at once: no movement-completed hooks, no charge and no
			// respawn.
			if (exit)
			{
				ExitLevelMoveOffScreen(next);
				yield break;
			}
			Collectible collectible = next.GetCollectible();
			if (collectible)
			{
				// The collectible leaves the tile before the model is placed there.
				next.RemoveObject();
			}
			SetCharacterFieldElement(next);
			yield return StartCoroutine(next.PlaceObject(characterModelRef, true, false));
			if (collectible)
			{
				yield return StartCoroutine(PickupCollected(collectible));
			}
			yield return EachPower(powers, power => power.CharacterMovement());
			// Runs after every step, once the model stands on the new tile.
			yield return StartCoroutine(CheckOverwatch());
		}

		yield return StartCoroutine(characterModelRef.MovementEnd());
		if (weapon)
		{
			weapon.CharacterMovementCompleted();
		}
		yield return EachPower(powers, power => power.CharacterMovementCompleted());
		if (movementCompletedEvents != null)
		{
			movementCompletedEvents(this);
		}
		PlayerStateControl player = this as PlayerStateControl;
		if (player != null && IsAlive())
		{
			RCAchievements.instance.CompletedMovingPath(player);
			if (pickupAutoCollect)
			{
				yield return StartCoroutine(pickupAutoCollect.EvaluateAndHoover());
			}
			LevelControl level = MasterControl.instance.currLevelControl;
			// Story missions can block justice coins.
			bool storyBlocksCoins = level.doNotSpawnJusticeCoinsDuringStory && level.missionType == LevelControl.MissionType.Story;
			// Needs six or more tiles collected in this move and coins left in the pickup pool.
			if (tilesCollectedThisMove >= SpawnJusticeCoinPathLength && !storyBlocksCoins && PickupControl.instance && PickupControl.instance.numJusticeCoinsLeft > 0)
			{
				SpawnAllocatedJusticeTile();
			}
		}
		// Collectibles respawn after every move, for players and others alike.
		CollectibleControl.instance.RespawnCollectibles();
		// The charge needs an action left after the one the move spent, the ability to attack and
		// a living target; otherwise the character just stops next to it.
		if (chargeTarget && IsAlive() && numActionsRemainThisTurn > 0 && persistentStateControl.CanAttack() && chargeTarget.characterStateControl.IsAlive())
		{
			characterModelRef.ChargeAttackInitiated();
			yield return StartCoroutine(AttackActionCoroutine(chargeTarget.characterStateControl.characterFieldElement, chargeTarget));
		}
		// A dead character keeps Killed instead of returning to EvaluateTurn.
		if (IsAlive())
		{
			state = State.EvaluateTurn;
		}
	}

	// Every other character may react (overwatch) to this one moving into view.
	IEnumerator CheckOverwatch()
	{
		// Actions are gathered from everyone first and run afterwards in turn-list order, stopping
		// once this character dies.
		List<MasterControl.OverWatchAction> actions = new List<MasterControl.OverWatchAction>();
		List<CharacterStateControl> others = new List<CharacterStateControl>(MasterControl.instance.characterTurnList);
		for (int i = 0; i < others.Count; i++)
		{
			if (others[i] && others[i] != this && others[i].IsAlive())
			{
				others[i].CheckForOverwatchAgainstTarget(this, ref actions);
			}
		}
		for (int i = 0; i < actions.Count && IsAlive(); i++)
		{
			yield return StartCoroutine(actions[i](this));
		}
	}

	/// <summary>
	/// A base character reacts only through its powers; each power may add one action for this
	/// target.
	/// </summary>
	public virtual void CheckForOverwatchAgainstTarget(CharacterStateControl targetCharacter, ref List<MasterControl.OverWatchAction> overwatchAction)
	{
		SpecialPower[] powers = specialPowers;
		for (int i = 0; i < powers.Length; i++)
		{
			MasterControl.OverWatchAction action = powers[i] != null ? powers[i].CheckForOverwatchAction(targetCharacter) : null;
			if (action != null)
			{
				overwatchAction.Add(action);
			}
		}
	}

	// Collects one tile picked up while moving: its type's effect, power charge and attack points.
	protected virtual IEnumerator PickupCollected(Collectible collectible)
	{
		collectible.PlayCollectSFX();
		collectible.PickedUp();
		// Under an effect that blocks collecting, the tile is still taken from the grid and plays
		// its pickup but gives nothing and does not count toward this move.
		if (!persistentStateControl.CanCollectTiles())
		{
			yield break;
		}
		switch (collectible.type)
		{
			case CollectibleType.Health: HealthCollected(collectible); break;
			case CollectibleType.Melee: MeleeCollected(collectible); break;
			case CollectibleType.Ranged: RangedCollected(collectible); break;
			case CollectibleType.Will: SpecialCollected(collectible); break;
			case CollectibleType.Nitrium: NitriumCollected(collectible); break;
		}
		// Counted after the type handler, so AddTileAttack saw the count before this tile; nitrium
		// tiles count too.
		tilesCollectedThisMove++;
		if (collectiblePickedUpEvents != null)
		{
			collectiblePickedUpEvents(collectible);
		}
		yield return StartCoroutine(persistentStateControl.TargetPointsCollected(this, collectible.type));
		yield return EachPower(specialPowers, power => power.CharacterPointsCollected(collectible.type));
		UpdateCharacterAttackScore();
	}

	protected virtual void HealthCollected(Collectible collectible)
	{
		AddTileAttack(CollectibleType.Health);
		// Heals 1 plus the rounded bonus without damage effects, and the heal obeys the cap.
		ModifyHealth(1 + Mathf.RoundToInt(bonusHealthPerTile), false);
	}

	protected virtual void MeleeCollected(Collectible collectible)
	{
		AddTileAttack(CollectibleType.Melee);
	}

	protected virtual void RangedCollected(Collectible collectible)
	{
		AddTileAttack(CollectibleType.Ranged);
	}

	protected virtual void SpecialCollected(Collectible collectible)
	{
		AddTileAttack(CollectibleType.Will);
	}

	void AddTileAttack(CollectibleType type)
	{
		// The index is the number of tiles already counted this move, so the sixth tile gets the
		// overcharge.
		tileAttackPoints += TileAttackValue(type, tilesCollectedThisMove);
	}

	// Nitrium burns: 5 damage, less with the resistance perk (3, 2, 1, immune).
	protected virtual void NitriumCollected(Collectible collectible)
	{
		roundNitriumPoints++;
		int[] damageByLevel = { 5, 3, 2, 1, 0 };
		// Levels above 4 clamp to no damage and negative ones to full damage.
		int damage = damageByLevel[Mathf.Clamp(nitriumResistanceLevel, 0, damageByLevel.Length - 1)];
		if (damage > 0)
		{
			// The tile itself is the damage source, with no turning and no armour; the damage is
			// started but not awaited, so movement carries on.
			StartCoroutine(ReceiveDamage(collectible, collectible.transform.position, damage, I2.Loc.ScriptLocalization.Things.Nitrium, false, false));
		}
	}

	public virtual void JusticeCoinCollected()
	{
		if (justiceCoinCollectedEvents != null)
		{
			justiceCoinCollectedEvents(this);
		}
	}

	protected virtual void SpawnAllocatedJusticeTile()
	{
		FieldElement location = GameField.instance.FindFieldElementForPickup();
		// Nothing spawns when the field offers no place.
		if (location != null)
		{
			PickupControl.instance.SpawnPickup(PickupControl.PickupType.JusticeCoinAllocated, location);
		}
	}

	public void RespawnCollectibles(float delay)
	{
		StartCoroutine(RespawnCollectiblesRoutine(delay));
	}

	IEnumerator RespawnCollectiblesRoutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		CollectibleControl.instance.RespawnCollectibles();
	}

	#endregion

	#region attack and damage

	/// <summary>
	/// Takes the target from the tile when no character is given, spends one action and works out
	/// damage once. Powers and effects then start, the weapon delivers the damage (or it is dealt
	/// directly without one), the impact delay passes, weapon effects apply, the executed hooks
	/// run, and tile and bonus scores are cleared.
	/// </summary>
	protected virtual IEnumerator AttackActionCoroutine(FieldElement attackThisElement = null, Character attackThisCharacter = null)
	{
		if (!attackThisCharacter && attackThisElement)
		{
			attackThisCharacter = attackThisElement.GetCharacter();
		}
		if (!attackThisCharacter)
		{
			yield break;
		}
		CharacterStateControl target = attackThisCharacter.characterStateControl;
		state = State.Attack;
		numActionsRemainThisTurn--;
		if (CameraControl.instance)
		{
			CameraControl.instance.FrameCharacters(characterModelRef, attackThisCharacter);
		}
		// The model turns to its target as the attack starts.
		characterModelRef.AttackInit(attackThisCharacter);
		// Refreshes the cache before the final value, which builds on
		// CalculateCurrentAttackStrength.
		UpdateCharacterAttackScore();
		int damage = CalculateFinalAttackValue(target);
		string prefix = lastAttackCritical ? I2.Loc.ScriptLocalization.Combat.Critical : "";
		if (lastAttackCritical && UICriticalHitTrigger.instance)
		{
			UICriticalHitTrigger.instance.Activate();
		}
		if (specialAbility && specialAbility.TestForInstantKill(target))
		{
			// An instant kill raises the damage to at least the target's current health and
			// replaces the prefix.
			damage = Mathf.Max(damage, target.currHealth);
			prefix = I2.Loc.ScriptLocalization.Combat.FatalBlow;
		}
		SpecialPower[] powers = specialPowers;
		for (int i = 0; i < powers.Length; i++)
		{
			if (powers[i] != null)
			{
				string powerPrefix = powers[i].GetAttackUIPrefix(target);
				if (!string.IsNullOrEmpty(powerPrefix))
				{
					// Each power prefix goes in front, so prefixes from later powers come first.
					prefix = (powerPrefix + " " + prefix).Trim();
				}
				if (powers[i].IsActive())
				{
					yield return StartCoroutine(powers[i].CharacterAttackInit(target));
				}
			}
		}
		yield return StartCoroutine(persistentStateControl.TargetAttackInit(this, target));
		float impactDelay = 0.3f;
		if (weapon)
		{
			impactDelay = weapon.weaponImpactDelay;
			weapon.CharacterAttackInit(target, damage, prefix);
		}
		else
		{
			// Without a weapon the damage starts at once and is not awaited.
			StartCoroutine(target.ReceiveDamage(this, characterModelRef.transform.position, damage, prefix));
		}
		// Waits for the impact before adding status effects, so they land only on a target that
		// survived.
		yield return new WaitForSeconds(impactDelay);
		if (weapon && target.IsAlive())
		{
			weapon.AddWeaponStatusEffects(target);
		}
		yield return StartCoroutine(characterModelRef.AttackExecuted(attackThisCharacter));
		for (int i = 0; i < powers.Length; i++)
		{
			if (powers[i] != null && powers[i].IsActive())
			{
				yield return StartCoroutine(powers[i].CharacterAttackExecuted(target));
			}
		}
		yield return StartCoroutine(persistentStateControl.TargetAttackExecuted(this, target));
		// After an attack, tile points and power bonuses are both cleared, with the reset effect
		// shown.
		ResetRoundTileScores(true, true);
		if (IsAlive())
		{
			state = State.EvaluateTurn;
		}
	}

	// The character behind a source of damage (weapon, projectile, power, effect or model).
	static CharacterStateControl SourceCharacter(MonoBehaviour source)
	{
		if (source is CharacterStateControl)
		{
			return (CharacterStateControl)source;
		}
		if (source is Weapon)
		{
			return ((Weapon)source).characterControl;
		}
		if (source is Projectile)
		{
			return ((Projectile)source).sourceCharacter;
		}
		if (source is SpecialPower)
		{
			return ((SpecialPower)source).GetCharacterStateControl();
		}
		if (source is Character)
		{
			return ((Character)source).characterStateControl;
		}
		// Anything else, such as an effect, gives null.
		return null;
	}

	/// <summary>
	/// Scaling runs in order: invulnerability and power multipliers, the Easy scale for players,
	/// rounding, then weapon armour. The health change and events follow, and death is checked
	/// last. E.g. 10 damage with one power at ×0.5 on Easy: 10 × 0.5 × 0.75 = 3.75, rounded to 4,
	/// minus 1 armour gives 3.
	/// </summary>
	public virtual IEnumerator ReceiveDamage(MonoBehaviour damageSource, Vector3 positionOfEnemy, int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo = true, bool showDamageAnimations = true, PersistentEffectSetupData[] optionalEffects = null, bool ignoreDifficultyAdjustment = false)
	{
		if (!IsAlive())
		{
			// Dead or exited characters take nothing, so further hits on them are ignored.
			yield break;
		}
		CharacterStateControl source = SourceCharacter(damageSource);
		bool hideDamageUI = false;
		float multiplier = 1f;
		if (persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Invulnerable))
		{
			// Invulnerability makes the damage zero, but the events, level notice and extra
			// effects below still run.
			multiplier = 0f;
			characterModelRef.ShowShieldHitFX();
		}
		SpecialPower[] powers = specialPowers;
		for (int i = 0; i < powers.Length; i++)
		{
			if (powers[i] != null)
			{
				bool hide;
				multiplier *= powers[i].GetDamageMultiplier(damageSource, damage, out hide);
				hideDamageUI |= hide;
			}
		}
		float scaled = damage * multiplier;
		if (!ignoreDifficultyAdjustment && this is PlayerStateControl && SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy)
		{
			scaled *= easyDamageTakenScale;
		}
		int finalDamage = Mathf.Max(0, Mathf.RoundToInt(scaled));
		if (useArmour && weapon && finalDamage > 0)
		{
			// Armour never makes damage negative and is skipped when nothing got through.
			finalDamage = Mathf.Max(0, finalDamage - weapon.GetReceivedDamageAdjustment(damageSource, finalDamage));
		}

		// showDamageAnimations also decides whether the damage effects play.
		ModifyHealth(-finalDamage, showDamageAnimations);
		if (receiveDamageEvents != null)
		{
			receiveDamageEvents(this, damageSource, finalDamage);
		}
		LevelControl level = MasterControl.instance.currLevelControl;
		if (finalDamage > 0)
		{
			persistentStateControl.TargetDamaged(this);
			for (int i = 0; i < powers.Length; i++)
			{
				// Powers see the damage as a negative number and may change the attack score in
				// return.
				int change = powers[i] != null ? powers[i].GetAttackScoreModificationOnDamage(-finalDamage) : 0;
				if (change != 0)
				{
					ModifyAttackScore(change, true);
				}
			}
			if (source != null && source != this)
			{
				if (source.specialAbility)
				{
					source.specialAbility.CharacterInflictedDamage(this, finalDamage);
				}
				// Leech comes only when the damage source is the attacker's weapon itself.
				int leech = source.weapon && damageSource == source.weapon ? Mathf.RoundToInt(source.weapon.GetLeechBonus(finalDamage)) : 0;
				if (leech > 0 && source.IsAlive())
				{
					source.ModifyHealth(leech, true);
					source.ShowHealthUIInfo(leech);
				}
				if (source is PlayerStateControl)
				{
					RCAchievements.instance.DamageDealt(this, finalDamage, damageSource);
				}
			}
			if (this is PlayerStateControl)
			{
				if (damageSource is PersistentTargetedEffect)
				{
					TipsController.instance.EffectDamagedPlayer(((PersistentTargetedEffect)damageSource).effectType, finalDamage);
				}
				else if (source != null && source != this)
				{
					TipsController.instance.CharacterDamagedPlayer(source.characterType, source.characterRace, finalDamage);
				}
				if (CameraControl.instance)
				{
					CameraControl.instance.ActivateBlurDamageFX(characterModelRef.transform);
				}
			}
			for (int i = 0; i < level.missionObjectives.Length; i++)
			{
				// Objectives get the source character when one is known, otherwise the raw source.
				level.missionObjectives[i].MadeAttack(finalDamage, this, source != null ? source : damageSource);
			}
		}
		// The level hears of every hit, zero damage included.
		level.CharacterDamaged(this, damageSource);
		if (optionalEffects != null)
		{
			for (int i = 0; i < optionalEffects.Length; i++)
			{
				if (optionalEffects[i] != null)
				{
					// Effects are added even when no damage got through; each waits for its own
					// delay and is dropped if the character has died by then.
					StartCoroutine(AddEffectDelayed(optionalEffects[i]));
				}
			}
		}
		if (showUIInfo && finalDamage > 0 && !hideDamageUI && !disableUIInfoMessages)
		{
			characterModelRef.DisplayUIInfo((uiPrefex + " -" + finalDamage + " HP!").Trim());
		}
		persistentStateControl.CheckInvulnerableEffectsForExpired();
		// Death is checked here and not in ModifyHealth, so the events above have already run.
		if (currHealth <= 0)
		{
			KillCharacter(damageSource, positionOfEnemy);
		}
		else if (showDamageAnimations && finalDamage > 0)
		{
			yield return StartCoroutine(characterModelRef.Damaged(positionOfEnemy, rotateTowardsDamageDealer));
		}
	}

	IEnumerator AddEffectDelayed(PersistentEffectSetupData effect)
	{
		if (effect.delay > 0f)
		{
			yield return new WaitForSeconds(effect.delay);
		}
		if (!IsAlive())
		{
			yield break;
		}
		if (effect.useCustomDuration)
		{
			persistentStateControl.AddEffectToCharacter(effect.type, effect.duration, effect.customDataObj, effect.showUIInfo);
		}
		else
		{
			persistentStateControl.AddEffectToCharacter(effect.type, effect.showUIInfo);
		}
	}

	public virtual bool CheckProjectileReflection(Projectile whichProjectile)
	{
		// Reflection comes from an effect or any power; when it happens the effect control checks
		// for expired reflection effects.
		bool reflect = persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Reflect);
		SpecialPower[] powers = specialPowers;
		for (int i = 0; i < powers.Length; i++)
		{
			reflect |= powers[i] != null && powers[i].ReflectProjectiles(whichProjectile);
		}
		if (reflect)
		{
			persistentStateControl.CheckReflectionEffectsForExpired();
		}
		return reflect;
	}

	public virtual void KillCharacter(MonoBehaviour killerIfKnown = null, Vector3 positionOfKiller = default(Vector3), SpecialDeathType specialDeathType = SpecialDeathType.None, bool informCharacterModel = true)
	{
		Die(killerIfKnown, positionOfKiller, specialDeathType, informCharacterModel, true);
	}

	/// <summary>
	/// Shared by KillCharacter and KillImmediately; it does nothing once Killed or Exited, so a
	/// second kill is ignored. With a revival gem (only players with a weapon, when allowed) all
	/// steps up to the death dialogue still run, but the character is not reported killed and stays
	/// in the turn list.
	/// </summary>
	void Die(MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel, bool allowRevival)
	{
		if (state == State.Killed || state == State.Exited)
		{
			return;
		}
		// Health is forced to 0 even for a kill without damage.
		currHealth = 0;
		state = State.Killed;
		turnEnded = true;
		CharacterStateControl killer = SourceCharacter(killerIfKnown);
		CraftedGem revivalGem = allowRevival && this is PlayerStateControl && weapon ? weapon.GetRevivalGem() : null;
		SpecialPower[] powers = specialPowers;
		for (int i = 0; i < powers.Length; i++)
		{
			if (powers[i] != null)
			{
				powers[i].OwnerKilled();
				powers[i].DeactivatePowerIfActive();
			}
		}
		if (characterFieldElement)
		{
			// NoRemoveFromGrid leaves the model on its tile; otherwise it is removed only if it is
			// still the tile's object.
			if (specialDeathType != SpecialDeathType.NoRemoveFromGrid && characterFieldElement.GetObject() == characterModelRef)
			{
				characterFieldElement.RemoveObject();
			}
			characterFieldElement.roundsSinceDeathHere = 0;
		}
		if (characterVision)
		{
			characterVision.ForceKeepActive(false);
			characterVision.Deactivate();
		}
		characterModelRef.HealthBarDeactivate();
		if (informCharacterModel)
		{
			characterModelRef.Killed(positionOfKiller, specialDeathType);
		}
		persistentStateControl.TargetKilled(this);
		List<CharacterStateControl> everyone = new List<CharacterStateControl>(MasterControl.instance.characterTurnList);
		for (int c = 0; c < everyone.Count; c++)
		{
			// The powers of every active character, this one's included, hear of the death, each
			// running on its own owner.
			SpecialPower[] theirPowers = everyone[c] && everyone[c].gameObject.activeInHierarchy ? everyone[c].specialPowers : noPowers;
			for (int i = 0; i < theirPowers.Length; i++)
			{
				if (theirPowers[i] != null)
				{
					everyone[c].StartCoroutine(theirPowers[i].CharacterKilled(this));
				}
			}
		}
		LevelControl level = MasterControl.instance.currLevelControl;
		// Only a player's kill of another character counts for the level.
		if (killer is PlayerStateControl && killer != this)
		{
			level.PlayerKilledCharacter((PlayerStateControl)killer, this);
		}
		if (!(this is PlayerStateControl))
		{
			RCAchievements.instance.EnemyKilled(this, killerIfKnown);
		}
		if (deathDialoguePaths != null && deathDialoguePaths.Length > 0 && !string.IsNullOrEmpty(deathDialoguePaths[0]))
		{
			level.ShowMidTurnConversation(deathDialoguePaths[0]);
		}
		if (revivalGem != null)
		{
			// Stays in the turn list: the gem brings the character back.
			reviving = true;
			StartCoroutine(ReviveRoutine(revivalGem));
			return;
		}
		MasterControl.instance.CharacterKilled(this);
		RespawnCollectibles(0.5f);
	}

	// Kills at once with no revival; without the model told, it simply disappears (mutations).
	public void KillImmediately(bool informCharacterModel)
	{
		Vector3 position = characterModelRef.transform.position;
		Die(null, position, SpecialDeathType.None, informCharacterModel, false);
		if (!informCharacterModel)
		{
			characterModelRef.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Marks the gem used, so a single-use gem is removed at an end phase, waits two seconds, then
	/// puts the character back on its tile or, if that is taken, a free player tile; with no tile
	/// left it is reported killed after all. Health returns as the gem's share of the cap, at least
	/// 1: a cap of 10 and 0.3 give 3.
	/// </summary>
	IEnumerator ReviveRoutine(CraftedGem gem)
	{
		gem.hasBeenEvaluated = true;
		gem.shouldDestroy = gem.singleUseOnly;
		yield return new WaitForSeconds(2f);
		reviving = false;
		FieldElement place = characterFieldElement;
		if (place == null || place.GetObject() != null)
		{
			place = GameField.instance.FindFieldElementForPlayer();
		}
		if (place == null)
		{
			MasterControl.instance.CharacterKilled(this);
			yield break;
		}
		characterModelRef.gameObject.SetActive(true);
		characterModelRef.ReviveFromKilled();
		characterModelRef.ForceIdleAnimationState();
		if (characterModelRef.m_Collider)
		{
			characterModelRef.m_Collider.enabled = true;
		}
		if (weapon && weapon.weaponRender)
		{
			weapon.ResetFromPlayerKilled();
		}
		// Back to waiting before SetHealth, so IsAlive holds again once health is set.
		state = State.WaitingForTurn;
		SetHealth(Mathf.Max(1, Mathf.RoundToInt(HealthCap * gem.healthReviveScalar)));
		SetCharacterFieldElement(place);
		yield return StartCoroutine(place.PlaceObject(characterModelRef));
		characterModelRef.HealthBarActivate();
		MasterControl.instance.currLevelControl.CharacterRevived(this);
	}

	#endregion

	#region exit

	public void ExitLevelMoveOffScreen(FieldElement exit)
	{
		// Runs off screen unless a custom exit behaviour is set, in which case it beams out.
		StartCoroutine(ExitRoutine(exit, customExitBehaviour != null));
	}

	public void ExitLevelBeamOut()
	{
		StartCoroutine(ExitRoutine(characterFieldElement, true));
	}

	// An exited character stays in the turn list (objectives count it) but takes no more turns.
	IEnumerator ExitRoutine(FieldElement exit, bool beamOut)
	{
		if (state == State.Exited || state == State.Killed)
		{
			yield break;
		}
		state = State.Exited;
		turnEnded = true;
		if (characterFieldElement && characterFieldElement.GetObject() == characterModelRef)
		{
			characterFieldElement.RemoveObject();
		}
		if (characterVision)
		{
			characterVision.ForceKeepActive(false);
			characterVision.Deactivate();
		}
		characterModelRef.HealthBarDeactivate();
		MasterControl.instance.CharacterExited(this);
		if (beamOut)
		{
			TriggerStandard beamFX = EnvironmentControl.instance.GetBeamDownFX();
			if (beamFX)
			{
				beamFX.transform.position = characterModelRef.transform.position;
				beamFX.Activate();
			}
			yield return StartCoroutine(characterModelRef.DeSpawnRoutine(null));
		}
		else
		{
			// Runs to the nearest run-to point, else to the exit tile's locator, else stays where
			// it is.
			Transform runTo = MasterControl.instance.currLevelControl.GetNearestExitRunToPoint(characterModelRef.transform.position);
			Vector3 offScreen = runTo ? runTo.position : (exit ? exit.GetLocator().position : characterModelRef.transform.position);
			yield return StartCoroutine(characterModelRef.DeSpawnRoutineRunOffScreen(offScreen, null));
		}
		// The model is hidden at the end either way.
		characterModelRef.gameObject.SetActive(false);
	}

	#endregion
}
