/*
 * Runs an enemy that, each start phase, decides between closing in to drain an adjacent hostile
 * and teleporting away to use a psychic blast. DecideBehavior picks MOVE_AND_ATTACK when any
 * hostile is within a 2-cell box, and TELEPORT_AND_SCREAM otherwise. EvaluateTurnPhaseCoroutine
 * then spends actions by moving first and attacking last, or by teleporting first and screaming
 * last. A countdown, decremented each start phase, chooses action drain over life drain once it
 * reaches zero and resets after use. All range tests use the square box in FieldElementInRange,
 * which also excludes tiles near the enemy when choosing a teleport target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyFloatyFreakControl : EnemyStateControl
{
	private enum FloatyFreakBehavior
	{
		UNDECIDED,
		MOVE_AND_ATTACK,
		TELEPORT_AND_SCREAM
	}

	private enum FloatyFreakAttack
	{
		LIFE_DRAIN,
		ACTION_DRAIN
	}

	/// <summary>
	/// Life drain heals round(damage × scalar). For example, 6 damage with a scalar of 1.5 heals 9.
	/// </summary>
	public float vampiricAttackScalar = 1f;

	/// <summary>
	/// Value the countdown is reset to after an action drain. The first countdown starts from
	/// initialTurnsBeforeActionDrain instead.
	/// </summary>
	public int turnsBeforeActionDrain = 3;

	/// <summary>
	/// Decremented in StartPhaseCoroutine. At 0 or below, the next adjacent attack is an action
	/// drain.
	/// </summary>
	private int currentTurnsBeforeActionDrain;

	private int initialTurnsBeforeActionDrain = 3;

	public SpecialPsychicScream psychicScream;

	public TriggerStandard explosionFX;

	public TriggerStandard teleportFXOut;

	public TriggerStandard teleportFXIn;

	private bool evaluatedAttack;

	private EnemyFloatyFreakControl.FloatyFreakBehavior floatyFreakBehavior;

	public override void Init(FieldElement spawnFieldElement)
	{
		base.Init(spawnFieldElement);
		// The scream is bound to this enemy and set not to stun.
		this.psychicScream.Init(this);
		this.psychicScream.SetDoesStun(false);
		this.currentTurnsBeforeActionDrain = this.initialTurnsBeforeActionDrain;
	}

	protected override IEnumerator StartPhaseCoroutine()
	{
		// This method is not an iterator, so the decrement and the decision run as soon as it is
		// called. Starting from 3, the third start phase reaches 0.
		this.currentTurnsBeforeActionDrain--;
		this.floatyFreakBehavior = this.DecideBehavior();
		return base.StartPhaseCoroutine();
	}

	private IEnumerator SpecialAttackActionDrain(CharacterStateControl target)
	{
		yield return new WaitForSeconds(0.3f);
		UIPowerInfoSwipe.instance.ActivateOnCharacter(this.characterModelRef, I2.Loc.ScriptLocalization.Power_Name.ActionDrain.ToUpper(), false);
		yield return new WaitForSeconds(1f);
		// The vertical offset is flattened so that turning to face the target only changes yaw.
		Vector3 direction = target.characterModelRef.transform.position - this.characterModelRef.transform.position;
		direction.y = 0f;
		direction.Normalize();
		this.characterModelRef.rotatesWhenMoving = true;
		this.characterModelRef.SetRotationSpeedMax();
		this.characterModelRef.SetLookDirection(direction);
		yield return new WaitForSeconds(0.5f);
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("MutantLeechSpawn", 1f, null, 0f, null, null);
		(this.characterModelRef as FloatyFreak).EnergyDrain();
		// The spin runs alongside this routine: it waits 0.45 s inside the 0.75 s pause, and the
		// effect is applied afterwards.
		base.StartCoroutine(this.SpinTarget(target.characterModelRef));
		yield return new WaitForSeconds(0.75f);
		target.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Action_Drained, true);
		yield return new WaitForSeconds(0.3f);
		yield break;
	}

	private IEnumerator SpinTarget(Character target)
	{
		yield return new WaitForSeconds(0.45f);
		// The target's own turn-while-moving setting is switched off for the spin and then
		// restored to its saved value.
		bool rotationOn = target.rotatesWhenMoving;
		target.rotatesWhenMoving = false;
		Vector3 startRotation = target.transform.rotation.eulerAngles;
		Vector3 endRotation = startRotation;
		endRotation.y += 720f;
		float timer = 0f;
		// At 3.33 per second the 720-degree spin takes about 0.3 s.
		float speed = 3.3333333f;
		while (timer < 1f)
		{
			timer = Mathf.Clamp01(timer + Time.deltaTime * speed);
			target.transform.rotation = Quaternion.Euler(Vector3.Lerp(startRotation, endRotation, timer));
			yield return null;
		}
		target.rotatesWhenMoving = rotationOn;
		yield break;
	}

	private IEnumerator SpecialAttackLifeDrain(CharacterStateControl target)
	{
		bool targetServitor = false;
		// Servitor players are still attacked but never drained.
		if (target is PlayerStateControl && (target as PlayerStateControl).playerType == PlayerType.Servitor)
		{
			targetServitor = true;
		}
		WaitForSeconds thirdOfASecondPause = new WaitForSeconds(0.3f);
		yield return thirdOfASecondPause;
		Vector3 direction = target.characterModelRef.transform.position - this.characterModelRef.transform.position;
		direction.y = 0f;
		direction.Normalize();
		this.characterModelRef.rotatesWhenMoving = true;
		this.characterModelRef.SetRotationSpeedMax();
		this.characterModelRef.SetLookDirection(direction);
		yield return thirdOfASecondPause;
		int damageValue = this.CalculateFinalAttackValue(target);
		int vitStat = target.GetStat(CharacterStat.Vitality);
		int resistRollMax = 40;
		// Range(0, 40) yields 0 to 39, so the resist chance is vitality/40. Vitality 10 resists
		// 25% of the time, and vitality 40 or more always resists.
		bool resisted = UnityEngine.Random.Range(0, resistRollMax) < vitStat;
		if (damageValue > 0 && !targetServitor && !resisted)
		{
			UIPowerInfoSwipe.instance.ActivateOnCharacter(this.characterModelRef, I2.Loc.ScriptLocalization.Power_Name.LifeDrain.ToUpper(), false);
			yield return thirdOfASecondPause;
		}
		// The normal attack always runs. The drain effects below follow only when the attack was
		// not resisted, the computed damage is positive and the target is not a servitor.
		yield return base.StartCoroutine(this.AttackActionCoroutine(target.characterFieldElement, target.characterModelRef));
		if (!resisted && damageValue > 0 && !targetServitor)
		{
			yield return thirdOfASecondPause;
			FloatyFreak floatyFreak = this.characterModelRef as FloatyFreak;
			yield return base.StartCoroutine(floatyFreak.ShowLeechFX(target.characterModelRef, 1f));
			target.characterModelRef.Damaged(this.characterModelRef.transform.position, true);
			// The heal uses damageValue computed before the attack, not whatever the attack
			// actually dealt.
			int healValue = Mathf.RoundToInt((float)damageValue * this.vampiricAttackScalar);
			this.ModifyHealthOverCharge(healValue);
			TriggerStandard triggerStandard = EnvironmentControl.instance.GetHealthFlashFX();
			if (triggerStandard)
			{
				triggerStandard.transform.position = this.characterFieldElement.GetLocator().transform.position;
				triggerStandard.Activate();
			}
			this.characterModelRef.DisplayUIInfo("+" + healValue + " HP!", false);
		}
		yield return new WaitForSeconds(0.3f);
		yield break;
	}

	private IEnumerator PsychicScream()
	{
		UIPowerInfoSwipe.instance.ActivateOnCharacter(this.characterModelRef, I2.Loc.ScriptLocalization.Combat.PsychicBlast.ToUpper(), false);
		yield return new WaitForSeconds(1f);
		(this.characterModelRef as FloatyFreak).ShowBlastPower();
		yield return base.StartCoroutine(this.psychicScream.CharacterPowerActivated());
		yield return new WaitForSeconds(0.33f);
		yield return null;
	}

	private IEnumerator Teleport()
	{
		GameField.IsValidFieldElement isValidFieldElementCallback = delegate(FieldElement fieldElement)
		{
			// Valid tiles lie outside a 5-cell box around the current cell. When the board is
			// smaller than 5 in both rows and columns, FieldElementInRange returns true for every
			// tile, so none qualify.
			return !this.FieldElementInRange(fieldElement, this.characterFieldElement, 5);
		};
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("SixTeleport", 1f, null, 0f, null, null);
		FieldElement targetElement = GameField.instance.GetRandomEmptyFieldElement(isValidFieldElementCallback);
		if (targetElement != null)
		{
			this.teleportFXOut.transform.position = this.characterModelRef.transform.position;
			this.teleportFXOut.Activate();
			yield return new WaitForSeconds(0.1f);
			// A collectible on the destination is picked up, and both cells are cleared before the
			// model is placed on the new one.
			Collectible collectible = targetElement.GetCollectible();
			if (collectible)
			{
				collectible.PickedUp();
			}
			targetElement.RemoveObject();
			this.characterFieldElement.RemoveObject();
			this.teleportFXIn.transform.position = targetElement.GetLocator().position;
			this.teleportFXIn.Activate();
			this.SetCharacterFieldElement(targetElement);
			yield return base.StartCoroutine(targetElement.PlaceObject(this.characterModelRef, true, true));
			// Collectibles are respawned after the move, presumably because one may have just been
			// consumed.
			CollectibleControl.instance.RespawnCollectibles(null);
			yield return new WaitForSeconds(1f);
		}
		else
		{
			UnityEngine.Debug.LogWarning(">>> Couldnt find a tile to teleport to. why?");
		}
		yield return null;
	}

	protected override IEnumerator EvaluateTurnPhaseCoroutine()
	{
		this.state = CharacterStateControl.State.EvaluateTurn;
		bool finishedEvaluateTurn = false;
		while (!finishedEvaluateTurn)
		{
			yield return null;
			if (this.endTurnRequested)
			{
				this.turnEnded = true;
				finishedEvaluateTurn = true;
			}
			else if (!this.IsAlive())
			{
				this.turnEnded = true;
				finishedEvaluateTurn = true;
			}
			else if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
			{
				this.turnEnded = true;
				finishedEvaluateTurn = true;
			}
			else if (this.numActionsRemainThisTurn > 0)
			{
				if (this.floatyFreakBehavior == EnemyFloatyFreakControl.FloatyFreakBehavior.MOVE_AND_ATTACK)
				{
					if (this.numActionsRemainThisTurn > 1)
					{
						// This pass only builds the path. If the path is empty, an action is spent
						// so the next pass, with one action left, tries the attack.
						this.CreateMovementPath();
						finishedEvaluateTurn = true;
						if (this.movementPath.Count == 0)
						{
							this.numActionsRemainThisTurn--;
						}
					}
					else if (this.numActionsRemainThisTurn == 1)
					{
						// Range 1 includes diagonal neighbours, because the box test compares row
						// and column distances separately.
						List<CharacterStateControl> hostilesWithinRange = this.GetHostilesWithinRange(1);
						if (hostilesWithinRange != null && hostilesWithinRange.Count > 0 && this.persistentStateControl.CanUsePower())
						{
							if (this.currentTurnsBeforeActionDrain <= 0)
							{
								yield return base.StartCoroutine(this.SpecialAttackActionDrain(hostilesWithinRange[UnityEngine.Random.Range(0, hostilesWithinRange.Count)]));
								this.currentTurnsBeforeActionDrain = this.turnsBeforeActionDrain;
							}
							else
							{
								yield return base.StartCoroutine(this.SpecialAttackLifeDrain(hostilesWithinRange[UnityEngine.Random.Range(0, hostilesWithinRange.Count)]));
							}
							this.numActionsRemainThisTurn--;
							finishedEvaluateTurn = true;
						}
						else
						{
							// With no adjacent target, the path is cleared and rebuilt only if the
							// enemy can move, and the turn's actions are zeroed.
							this.movementPath = null;
							if (this.persistentStateControl.CanMove())
							{
								this.CreateMovementPath();
							}
							finishedEvaluateTurn = true;
							this.numActionsRemainThisTurn = 0;
						}
					}
				}
				else if (this.floatyFreakBehavior == EnemyFloatyFreakControl.FloatyFreakBehavior.TELEPORT_AND_SCREAM)
				{
					// With more than one action left this branch teleports, and with one left it
					// screams. If the enemy cannot move or use powers, the remaining actions are
					// dropped.
					if (this.numActionsRemainThisTurn > 1)
					{
						this.numActionsRemainThisTurn--;
						finishedEvaluateTurn = true;
						if (this.persistentStateControl.CanMove())
						{
							yield return base.StartCoroutine(this.Teleport());
						}
						else
						{
							this.numActionsRemainThisTurn = 0;
						}
					}
					else
					{
						this.numActionsRemainThisTurn--;
						finishedEvaluateTurn = true;
						if (this.persistentStateControl.CanUsePower())
						{
							yield return base.StartCoroutine(this.PsychicScream());
						}
						else
						{
							this.numActionsRemainThisTurn = 0;
						}
					}
				}
			}
			else
			{
				this.turnEnded = true;
				finishedEvaluateTurn = true;
			}
		}
		yield return null;
	}

	private EnemyFloatyFreakControl.FloatyFreakBehavior DecideBehavior()
	{
		List<CharacterStateControl> hostilesWithinRange = this.GetHostilesWithinRange(2);
		if (hostilesWithinRange != null && hostilesWithinRange.Count > 0)
		{
			return EnemyFloatyFreakControl.FloatyFreakBehavior.MOVE_AND_ATTACK;
		}
		return EnemyFloatyFreakControl.FloatyFreakBehavior.TELEPORT_AND_SCREAM;
	}

	public bool FieldElementInRange(FieldElement testObject, FieldElement fromElement, int range)
	{
		bool result = true;
		// The box check only runs when range is no larger than the row count or the column count;
		// otherwise everything counts as in range. For example, cells (2,3) and (4,6) differ by 2
		// rows and 3 columns, so they are out of range 2.
		if (range <= GameField.instance.GameFieldRows || range <= GameField.instance.GameFieldCols)
		{
			int val = Mathf.Abs(testObject.FieldElementCol - fromElement.FieldElementCol);
			int val2 = Mathf.Abs(testObject.FieldElementRow - fromElement.FieldElementRow);
			result = (val <= range && val2 <= range);
		}
		return result;
	}

	private List<CharacterStateControl> GetHostilesWithinRange(int range)
	{
		List<CharacterStateControl> list = new List<CharacterStateControl>();
		List<CharacterStateControl> characterTurnList = MasterControl.instance.characterTurnList;
		for (int i = 0; i < characterTurnList.Count; i++)
		{
			// Candidates come from the turn list, and destructible barriers are excluded even when
			// they are hostile.
			if (characterTurnList[i].IsHostile(this) && !(characterTurnList[i] is DestructibleBarrierStateControl) && this.FieldElementInRange(characterTurnList[i].characterFieldElement, this.characterFieldElement, range))
			{
				list.Add(characterTurnList[i]);
			}
		}
		return list;
	}

	public override void KillCharacter(MonoBehaviour killerIfKnown, Vector3 a_positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true)
	{
		this.explosionFX.transform.position = this.characterModelRef.transform.position;
		this.explosionFX.Activate();
		// The base kill always receives SpecialDeathType.None and informs the model, whatever the
		// caller passed.
		base.KillCharacter(killerIfKnown, a_positionOfKiller, SpecialDeathType.None, true);
	}
}
