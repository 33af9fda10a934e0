/*
 * Drives a heavy enemy that moves once per turn, then tries special powers before an ordinary
 * attack. Two countdowns, decremented at each turn start, gate the powers. The drain timer unlocks
 * a damaging pulse that drains nearby players' powers, or failing that an overwatch stance, and
 * the ranged timer unlocks a blinding laser shot along its row or column. An overwatch component
 * created at Init has the same laser shot subscribed to its callback. Incoming weapon damage is
 * scaled down unless the weapon's power display is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class EnemyJusticeServitorStateControl : EnemyStateControl
{
	#region MemberVariables

	public bool canOverwatch = false;

	public int drainTurns = 4;
	public int powerDrainRange = 1;
	public int powerDrainDamage = 15;
	public int rangedAttackTurns = 2;
	public int blindDuration = 1;
	public int rangedDamage = 5;
	public float overwatchRange = 4.0f;
	public GameObject rangedAttackPrefab;

	[Range(0, 1), Header("incoming weapon damage is multiplied by this scalar. 1 = full damage, 0 = no damage")]
	public float damageReductionScalar = 0.5f;

    public TriggerStandard powerPulseTrigger;

	public string overwatchPowerPath;

	private SpecialOverwatch specialPowerOverwatch;
	bool activitiesTriggered = false;
	private int drainTimer = 0;
	/// <summary>
	/// Overwritten from rangedAttackTurns at Init.
	/// </summary>
	private int rangedAttackTimer = 2;
	bool didSpecialPower = false;
	#endregion

	#region METHODS
	public override void Init( FieldElement spawnFieldElement )
	{
		base.Init( spawnFieldElement );

		// The overwatch object is loaded from Resources by overwatchPowerPath and attached under
		// this character.
		GameObject fxObj = (GameObject)Instantiate( Resources.Load( overwatchPowerPath ) );
		// Local scale is read before parenting and restored afterwards, so the prefab keeps its
		// own scale under the new parent.
		Vector3 setScale = fxObj.transform.localScale;
		fxObj.transform.parent = transform;
		fxObj.transform.localPosition = Vector3.zero;
		fxObj.transform.localRotation = Quaternion.identity;
		fxObj.transform.localScale = setScale;

		specialPowerOverwatch = fxObj.GetComponent<SpecialOverwatch>();
		specialPowerOverwatch.Init( this );
		// Subscribes the laser shot to the overwatch's customOverwatch callback.
		specialPowerOverwatch.customOverwatch += DoRangedAttack;

		// Example: drainTurns of 4 sets 4 here; with one decrement per turn start the timer
		// reaches 0 at the start of the fourth turn.
		drainTimer = drainTurns;
		rangedAttackTimer = rangedAttackTurns;
	}

	protected override IEnumerator StartPhaseCoroutine()
	{
		// Decremented before any check this turn and not clamped, so a timer left waiting goes
		// below zero and stays eligible.
		rangedAttackTimer--;
		drainTimer--;
		StartCoroutine( specialPowerOverwatch.CharacterTurnBegins() );
		// View distance drops to 1 each turn; the overwatch branch later widens it to
		// overwatchRange.
		characterVision.SetCustomViewDistance( 1 );


		return base.StartPhaseCoroutine();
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
				if (!evaluatedMovement)//only try to move once
				{
					evaluatedMovement = true;
					// The first pass only plans the move; the next pass tries powers, then an
					// attack.
					CreateMovementPath();
					finishedEvaluateTurn = true;
				}
				else
				{
					yield return StartCoroutine( DoSpecialPowers() );

					//attack HYSTERIA
					if (!didSpecialPower && !finishedEvaluateTurn)
					{
						// finishedEvaluateTurn is always false here, so only didSpecialPower
						// decides. Stunned targets are skipped; with no attack it tries to move,
						// ending the turn at once when no path results and otherwise waiting 0.5
						// seconds.
						CharacterStateControl hostile = characterVision.ClosestHostileInRange();
						if (hostile != null && persistentStateControl.CanAttack() && !hostile.persistentStateControl.HasEffect( PersistentStateControl.PersistentEffectType.Stun ))
						{
							yield return StartCoroutine( AttackActionCoroutine( hostile.characterFieldElement, hostile.characterModelRef ) );
						}
						else
						{
							movementPath = null;
							if (persistentStateControl.CanMove())
							{
								this.CreateMovementPath();
							}

							if (movementPath == null || movementPath.Count == 0)
							{
								turnEnded = true;
							}
							else
							{
								yield return new WaitForSeconds( 0.5f );
							}
						}
					}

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

    /// <summary>
    /// Also runs as the overwatch callback. Faces the target, shows the power banner, plays the
    /// laser eyes, then deals rangedDamage with a Blind effect lasting blindDuration and places the
    /// impact effect at the target's attack point.
    /// </summary>
    public IEnumerator DoRangedAttack( CharacterStateControl rangedTarget )
    {
        MasterAudio.PlaySoundAndForget("HackedServitor_SpecialPower");

        Vector3 characterModelPos = characterModelRef.gameObject.transform.position;
        characterModelRef.SetRotationSpeedMax();
        characterModelRef.SetLookDirection(rangedTarget.characterModelRef.transform.position - characterModelPos);
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Combat.EyesOfJustice);
        yield return new WaitForSeconds(1f);

        yield return StartCoroutine( (characterModelRef as Servitor).ActivateLaserEyes() );

        MasterAudio.PlaySoundAndForget("Piercing Gaze");
        PersistentEffectSetupData[] persistentDamageEffect = new PersistentEffectSetupData[1];
        persistentDamageEffect[0] = new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Blind, blindDuration);
        // Every display, rotation and armour flag is passed as true.
        yield return StartCoroutine(rangedTarget.ReceiveDamage( this, characterModelPos, rangedDamage, "", true, true, true, true, persistentDamageEffect ));

        TriggerStandard laserImpact = EnvironmentControl.instance.GetLaserImpactFX();
        laserImpact.transform.position = rangedTarget.characterModelRef.preferredAttackTransform.transform.position;
        laserImpact.Activate();

        yield return null;
    }

    private IEnumerator DoContainmentBeams()
    {
        yield return null;
    }

	private IEnumerator DoSpecialPowers()
	{
		// Reset on each call so the caller reads only this turn's result.
		didSpecialPower = false;

		if (!persistentStateControl.CanUsePower())
		{
			yield break;
		}

		//try containment beams
		if (drainTimer <= 0)
		{
			// The drain fires only when an active player is within powerDrainRange by the square
			// measure of FieldElementInRange; otherwise a servitor with canOverwatch takes the
			// overwatch stance. Either way the timer restarts at drainTurns.
			List<PlayerStateControl> allPlayers = MasterControl.instance.GetActivePlayerControllers();
			bool playerInRange = false;
			for (int i = 0; i < allPlayers.Count; i++)
			{
				if (FieldElementInRange( allPlayers[i].characterFieldElement, characterFieldElement, powerDrainRange ))
				{
					playerInRange = true;
					break;
				}
			}

			if (playerInRange)
			{
				UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Combat.PacificationPulse);
				MasterAudio.PlaySoundAndForget("HackedServitor_SpecialPower");
				yield return new WaitForSeconds(1f);
				yield return StartCoroutine( PowerDrain() );
				drainTimer = drainTurns;
			}
			else if (canOverwatch)
			{
				characterModelRef.ShowSpecialPowerFX( true, true );
                characterVision.SetCustomViewDistance(overwatchRange);
				UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Combat.Overwatch);
                yield return new WaitForSeconds(1f);
				yield return StartCoroutine( specialPowerOverwatch.CharacterPowerActivated() );
				drainTimer = drainTurns;
			}

            //everything above has control flow ending in turnEnded
            if (playerInRange || canOverwatch)
            {
                // When neither happened, the drain timer stays at or below zero, so the check runs
                // again next turn.
                turnEnded = true;
                didSpecialPower = true;
            }
		}

		//try ranged attack
		if (!didSpecialPower && rangedAttackTimer <= 0)
		{
			// Each neighbour is asked whether it regards this servitor as hostile; any such
			// neighbour holds the laser shot back.
			List<FieldElement> surroundings = GameField.instance.GetCustomGridAsList( characterFieldElement, 1, null );
			bool isSomeoneNextToMe = false;
			for (int i = 0; i < surroundings.Count; i++)
			{
				Character c = surroundings[i].GetCharacter();
				if (c != null && c.characterStateControl.IsHostile( this ))
				{
					isSomeoneNextToMe = true;
					break;
				}
			}

			if (!isSomeoneNextToMe && rangedAttackTimer <= 0)
			{
				CharacterStateControl letsKillHim = null;
				List<CharacterStateControl> allHostile = MasterControl.instance.GetActiveHostileCharacters( this, false );
				// A target qualifies by sharing this cell's row or column at any distance; the
				// first match in list order is chosen.
				int col = characterFieldElement.FieldElementCol;
				int row = characterFieldElement.FieldElementRow;
				for (int i = 0; i < allHostile.Count; i++)
				{

					if (allHostile[i].characterFieldElement.FieldElementRow == row || (allHostile[i].characterFieldElement.FieldElementCol == col))
					{
						letsKillHim = allHostile[i];
						break; 
					}
				}

				if (letsKillHim != null)
				{
					// Flags are set before the shot so the turn counts as used while the laser
					// plays.
					didSpecialPower = true;
					turnEnded = true;
					yield return StartCoroutine( DoRangedAttack( letsKillHim ) );
				}
			}
		}

		yield return null;
	}

	public override IEnumerator ReceiveDamage( MonoBehaviour damageSource, Vector3 positionOfEnemy, int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo = true, bool showDamageAnimations = true, PersistentEffectSetupData[] optionalEffects = null, bool ignoreDifficultyAdjustment = false )
	{
		bool showReduction = false;

		// Armour applies to a Weapon whose power display is off, or to a laser whose shooter's
		// weapon has it off. Example: 15 damage with a scalar of 0.5 gives 7.5, rounded up to 8.
		if (damageSource is Weapon && !(damageSource as Weapon).GetPowerDisplayOn())
		{
			showReduction = true;
		}
		else if (damageSource is ProjectileLaser)
		{
			ProjectileLaser laser = damageSource as ProjectileLaser;
			if (laser.sourceCharacter.weapon != null && !laser.sourceCharacter.weapon.GetPowerDisplayOn())
			{
				showReduction = true;
			}
		}

		if (showReduction)
		{
			damage = Mathf.CeilToInt( damage * damageReductionScalar );
			characterModelRef.DisplayUIInfo( "ARMOURED" );
		}

		yield return StartCoroutine(base.ReceiveDamage( damageSource, positionOfEnemy, damage, uiPrefex, rotateTowardsDamageDealer, useArmour, showUIInfo, showDamageAnimations, optionalEffects, ignoreDifficultyAdjustment ));
	}

	private bool FieldElementInRange( FieldElement testObject, FieldElement fromElement, int range )
	{
		// A range larger than both field dimensions covers every cell.
		if (range > GameField.instance.GameFieldRows && range > GameField.instance.GameFieldCols)
		{
			return true;
		}

		// Square reach: both the column gap and the row gap must be within range, so range 1 is
		// the 3 by 3 block around fromElement. Example: column 2, row 3 against column 3, row 4
		// gives gaps of 1 and 1, which is in range.
		int xDist = Mathf.Abs( testObject.FieldElementCol - fromElement.FieldElementCol );
		int yDist = Mathf.Abs( testObject.FieldElementRow - fromElement.FieldElementRow );

		return (xDist <= range && yDist <= range);
	}

	private IEnumerator PowerDrain()
	{
		// These waits pace the sound and the pulse effect before any damage lands.
		yield return new WaitForSeconds( 0.33f );

		MasterAudio.PlaySoundAndForget( "PacificationPulse" );
		yield return new WaitForSeconds( 0.5f );

		if (powerPulseTrigger)
		{
			powerPulseTrigger.transform.position = characterModelRef.transform.position;
			powerPulseTrigger.Activate();
		}

		yield return new WaitForSeconds( 0.4f );

		// Targets are collected from the turn list first, and only player characters within
		// powerDrainRange qualify.
		List<CharacterStateControl> allChars = MasterControl.instance.characterTurnList;
		List<PlayerStateControl> inRangePlayers = new List<PlayerStateControl>();
		for (int i = 0; i < allChars.Count; i++)
		{
			if (allChars[i] is PlayerStateControl && FieldElementInRange(allChars[i].characterFieldElement, characterFieldElement, powerDrainRange))
			{
				inRangePlayers.Add( allChars[i] as PlayerStateControl );
			}
		}

		for (int i = 0; i < inRangePlayers.Count; i++)
		{
			// Each player's damage is awaited before their drain effect and power drain, so
			// players are handled one after another.
			yield return StartCoroutine( inRangePlayers[i].ReceiveDamage( this, characterModelRef.transform.position, powerDrainDamage ) );

			TriggerTileDrainFX powerDrinFX = EnvironmentControl.instance.GetTileDrainFX();
			powerDrinFX.transform.position = inRangePlayers[i].characterModelRef.preferredAttackTransform.transform.position;
			powerDrinFX.Activate();

			// The loop stops one short of the array's end, so the final specialPowers entry is not
			// drained.
			for (int j = 0; j < inRangePlayers[i].specialPowers.Length - 1; j++)
			{
				if (inRangePlayers[i].specialPowers[j] != null)
				{
					inRangePlayers[i].specialPowers[j].Drain();
				}
			}
			inRangePlayers[i].characterModelRef.DisplayUIInfo( "POWERS DRAINED");
		}

        yield return new WaitForSeconds(2.0f);

        yield return null;
	}

	public override void CheckForOverwatchAgainstTarget( CharacterStateControl targetCharacter, ref List<MasterControl.OverWatchAction> overwatchAction )
	{
		// Adds an action only while overwatch is active and it returns one for this target.
		if (specialPowerOverwatch.IsActive())
		{
			MasterControl.OverWatchAction action =  specialPowerOverwatch.CheckForOverwatchAction( targetCharacter );
			if (action != null)
			{
				overwatchAction.Add( action );
			}
		}
	}
	#endregion
}
