/*
 * Runs a turn for an enemy that carries a melee and a ranged weapon and swaps the active one
 * before each attack. On the first action of a turn it strikes an adjacent hostile in melee or,
 * when none is adjacent, shoots the closest hostile in range. It then plans one move, and on the
 * pass after the move it attacks once more the same way and gives up its remaining actions. The
 * path finder's range limit captured at Init grows by bonusBeaterRangeLimit while a Beater is in
 * the turn list. IsHostile can narrow targets to plants, or for the toxic type widen them to
 * nearly everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGobblerStateControl : EnemyStateControl
{
	#region MemberVariables
	[SerializeField]
	protected Weapon weaponMelee;
	[SerializeField]
	protected Weapon weaponRanged;

	public bool canDoMeleeAttack = true;
	public bool canDoRangedAttack = true;
	public bool onlyInterestedInPlants = false;
	public int bonusBeaterRangeLimit = 0;

	/// <summary>
	/// Copies of the path finder's settings taken at Init, so each turn's limit is rebuilt from the
	/// starting value rather than adding the bonus again.
	/// </summary>
	private bool initialLimitMovementRange = false;
	private int initialMovementRangeLimit = 0;

	//everything else is the same
	public bool usingMeleeWeapon
	{
		// Compares references, so it reflects whichever weapon the latest swap left active.
		get { return weapon == weaponMelee; }
	}
	#endregion
	#region METHODS
	public override void Init( FieldElement spawnFieldElement )
	{
		base.Init( spawnFieldElement );
		initialLimitMovementRange = enemyPathFinder.limitRange;
		initialMovementRangeLimit = enemyPathFinder.rangeLimit;
	}

	protected override void CreateWeapon()
	{
		if (characterType == CharacterType.Gobbler_MeleeOnly)
		{
			weapon = weaponMelee;
		}
		else
		{
			weapon = weaponRanged;
		}

		// Both weapons are initialised whichever one starts active.
		weaponRanged.Init( this );
		weaponMelee.Init( this );

		// Vision distance is locked to the ranged weapon's range for every type, the melee-only
		// one included.
		characterVision.lockedViewDistance = weaponRanged.weaponRange;
		characterVision.lockViewDistance = true;
		characterVision.ResetViewDistance();

		UpdateCharacterAttackScore();
	}

	protected override IEnumerator EvaluateTurnPhaseCoroutine()
	{
		state = CharacterStateControl.State.EvaluateTurn;

		bool finishedEvaluateTurn = false;

		while (!finishedEvaluateTurn)
		{
			yield return 0;
			if (endTurnRequested)
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
			}
			else if (!IsAlive())
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
			}
			else if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
			}
			else if (numActionsRemainThisTurn > 0)
			{
				CalculateCurrentAttackStrength();

				CharacterStateControl characterNextToMe;
				// True only before any action of this turn is spent, so this attack-before-moving
				// step happens at most once per turn.
				if (numActionsRemainThisTurn == numActionsAllowedPerTurn)
				{
					characterNextToMe = HostileNextToMe();
					if (canDoMeleeAttack && persistentStateControl.CanAttack() && characterNextToMe)
					{
						weapon = weaponMelee;
						yield return StartCoroutine(AttackActionCoroutine(characterNextToMe.characterFieldElement, characterNextToMe.characterModelRef));

						// Swaps back so ranged stays the default; without canDoRangedAttack the
						// melee weapon stays active.
						if (canDoRangedAttack)
						{
							weapon = weaponRanged;
						}
						finishedEvaluateTurn = true;
					}
					// Shooting is tried only when nobody is adjacent, so an adjacent hostile that
					// could not be hit in melee also blocks the ranged attack.
					if (canDoRangedAttack && persistentStateControl.CanAttack() && characterNextToMe == null && finishedEvaluateTurn == false)
					{
						CharacterStateControl hostile = characterVision.ClosestHostileInRange();
						if (hostile != null && persistentStateControl.CanAttack())
						{
							weapon = weaponRanged;
							yield return StartCoroutine(AttackActionCoroutine(hostile.characterFieldElement, hostile.characterModelRef));
							finishedEvaluateTurn = true;
						}
					}
				}

				// Runs in the same pass even after an attack above, so an opening attack and the
				// move path are both set up before the loop exits.
				if (!evaluatedMovement)
				{
					evaluatedMovement = true;
					// Only a path finder that started limited gets the bonus. Example: a starting
					// limit of 3 and bonusBeaterRangeLimit of 2 give 5 while a Beater is present,
					// and 3 otherwise.
					if (initialLimitMovementRange)
					{
						if (IsRoachBeaterOnField())
						{
							enemyPathFinder.rangeLimit = initialMovementRangeLimit + bonusBeaterRangeLimit;
						}
						else
						{
							enemyPathFinder.rangeLimit = initialMovementRangeLimit;
						}
					}
					CreateMovementPath();
					finishedEvaluateTurn = true;
				}
				else
				{
					// Pass after the move: the same melee-then-ranged choice from the new cell,
					// after which every remaining action is dropped to end the turn.
					CalculateCurrentAttackStrength();

					characterNextToMe = HostileNextToMe();
					if (canDoMeleeAttack && persistentStateControl.CanAttack() && characterNextToMe)
					{
						weapon = weaponMelee;
						yield return StartCoroutine(AttackActionCoroutine(characterNextToMe.characterFieldElement, characterNextToMe.characterModelRef));
						if (canDoRangedAttack)
						{
							weapon = weaponRanged;
						}
						finishedEvaluateTurn = true;
					}

					if (canDoRangedAttack && persistentStateControl.CanAttack() && characterNextToMe == null && finishedEvaluateTurn == false)
					{
						CharacterStateControl hostile = characterVision.ClosestHostileInRange();
						if (hostile != null && persistentStateControl.CanAttack())
						{
							weapon = weaponRanged;
							yield return StartCoroutine(AttackActionCoroutine(hostile.characterFieldElement, hostile.characterModelRef));
							finishedEvaluateTurn = true;
						}
					}

					numActionsRemainThisTurn = 0;
					finishedEvaluateTurn = true;
				}
			}
			else
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
			}
		}//finished evaluate

	}

	CharacterStateControl HostileNextToMe()
	{
		// Radius 1 gives the surrounding cells; entries may be null, and the first hostile in list
		// order is returned.
		List<FieldElement> surroundings = GameField.instance.GetCustomGridAsList(characterFieldElement, 1, null);

		for (int i = 0; i < surroundings.Count; i++)
		{
			if (surroundings[i] != null)
			{
				Character c = surroundings[i].GetCharacter();
				if (c)
				{
					if (IsHostile(c.characterStateControl))
					{
						return c.characterStateControl;
					}
				}
			}
		}

		return null;
	}

	public override bool IsHostile(CharacterStateControl characterController)
	{
		// Plant-only agents ignore every other character, skipping the checks below.
		if (onlyInterestedInPlants)
		{
			return characterController is PotPlantStateControl;
		}

		// The toxic type treats everything as hostile except its own type and the three crate and
		// box types; every other case falls back to the base rule.
		if (characterType == CharacterType.Gobbler_Toxic && 
			characterController.characterType != CharacterType.Gobbler_Toxic  &&
			characterController.characterType != CharacterType.GemCrate &&
			characterController.characterType != CharacterType.JusticeCrate &&
			characterController.characterType != CharacterType.NitriumBox)
		{
			return true;
		}

		return base.IsHostile(characterController);
	}

	public bool IsRoachBeaterOnField()
	{
		// Any Beater in the turn list counts, wherever it stands.
		List<CharacterStateControl> allChars = MasterControl.instance.characterTurnList;
		for (int i = 0, count = allChars.Count; i < count; i++)
		{
			if (allChars[i].characterType == CharacterType.Beater)
			{
				return true;
			}
		}

		return false;
	}
	#endregion
}
