/*
 * Runs a flamethrower enemy that, each turn, tries once to flame straight ahead and otherwise
 * moves, then turns toward an empty cell when its actions run out. StartPhaseCoroutine resets the
 * attack flag, so every turn gets one attack check. EnemyOrNothingInFrontOfMe allows the attack
 * when the line ahead is empty or its first non-Logic_Gate character is hostile or destructible.
 * The end-of-turn rotation waits for a callback from the model. Incoming damage never turns the
 * enemy toward its source.
 */
using System.Collections;
using UnityEngine;

public class EnemyGhostFlamerStateControl : EnemyStateControl
{
	public TriggerStandard flamerFX;

	internal bool rotateTowardsEmptyComplete;

	private bool evaluatedAttack;

	internal void HandleRotateTowardsEmptyGridComplete()
	{
		this.rotateTowardsEmptyComplete = true;
	}

	public override void Init(FieldElement spawnFieldElement)
	{
		base.Init(spawnFieldElement);
		// SetParent keeps the world transform by default and so changes the local scale. The saved
		// local scale is restored after the local position and rotation are set on the muzzle.
		Vector3 localScale = this.flamerFX.transform.localScale;
		this.flamerFX.transform.SetParent(this.weapon.weaponRender.weaponMuzzle);
		this.flamerFX.transform.localPosition = Vector3.zero;
		this.flamerFX.transform.localRotation = Quaternion.Euler(new Vector3(0f, 70f, 30f));
		this.flamerFX.transform.localScale = localScale;
	}

	protected override IEnumerator StartPhaseCoroutine()
	{
		this.evaluatedAttack = false;
		if (this.characterVision)
		{
			this.characterVision.ResetViewDistance();
		}
		return base.StartPhaseCoroutine();
	}

	private bool EnemyOrNothingInFrontOfMe()
	{
		int arrowDirection;
		int direction;
		Character.CreateGridDirection(this.characterModelRef.transform.forward, out direction, out arrowDirection);
		var fieldElementLine = GameField.instance.GetFieldElementLine(arrowDirection, direction, this.characterFieldElement.FieldElementRow, this.characterFieldElement.FieldElementCol);
		bool lineEmpty = true;
		// Logic gates are passed over, and the first other character decides the result. A line
		// holding only logic gates still counts as not empty and returns false.
		for (int i = 0; i < fieldElementLine.Count; i++)
		{
			Character character = fieldElementLine[i].GetCharacter();
			if (character != null)
			{
				lineEmpty = false;
				CharacterStateControl stateControl = character.characterStateControl;
				if (stateControl.characterType != CharacterType.Logic_Gate)
				{
					return this.IsHostile(stateControl) || stateControl is DestructibleBarrierStateControl || stateControl is DestructibleBeaterStateControl;
				}
			}
		}
		return lineEmpty;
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
				if (!this.evaluatedAttack)
				{
					this.evaluatedAttack = true;
					// When the attack is not allowed, the evaluation stays open and the next frame
					// takes the movement branch.
					if (this.persistentStateControl.CanAttack() && this.EnemyOrNothingInFrontOfMe())
					{
						yield return base.StartCoroutine(this.AttackActionCoroutine(null, null));
						finishedEvaluateTurn = true;
					}
				}
				else
				{
					this.CreateMovementPath();
					this.evaluatedMovement = true;
					// An empty path ends the turn and spends an action.
					if (this.movementPath.Count == 0)
					{
						this.endTurnRequested = true;
						this.numActionsRemainThisTurn--;
					}
					finishedEvaluateTurn = true;
				}
			}
			else
			{
				// The flag is cleared before the rotation starts, and the loop polls each frame
				// until the model's callback sets it.
				this.rotateTowardsEmptyComplete = false;
				(this.characterModelRef as GhostFlamer).RotateTowardsEmptyGrid(new System.Action(this.HandleRotateTowardsEmptyGridComplete));
				while (!this.rotateTowardsEmptyComplete)
				{
					yield return 0;
				}
				this.turnEnded = true;
				finishedEvaluateTurn = true;
			}
		}
		yield break;
	}

	protected override IEnumerator AttackActionCoroutine(FieldElement attackThisElement, Character attackThisCharacter)
	{
		CharacterStateControl.State prevState = this.state;
		this.state = CharacterStateControl.State.Attack;
		// The target arguments are ignored. The attack spends one action, and the previous state
		// is restored once the weapon's impact delay has passed.
		this.numActionsRemainThisTurn--;
		this.characterModelRef.AttackInit(null);
		if (this.weapon)
		{
			this.weapon.CharacterAttackInit(null, 0, "");
		}
		this.flamerFX.Activate();
		yield return new WaitForSeconds(this.weapon.weaponImpactDelay);
		this.state = prevState;
		yield return new WaitForSeconds(0.5f);
		yield break;
	}

	public override IEnumerator ReceiveDamage(MonoBehaviour damageSource, Vector3 positionOfEnemy, int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo = true, bool showDamageAnimations = true, PersistentEffectSetupData[] optionalEffects = null, bool ignoreDifficultyAdjustment = false)
	{
		// The turn-toward-attacker option is forced off and the UI prefix is dropped, while every
		// other argument passes through unchanged.
		yield return base.StartCoroutine(base.ReceiveDamage(damageSource, positionOfEnemy, damage, "", false, useArmour, showUIInfo, showDamageAnimations, optionalEffects, ignoreDifficultyAdjustment));
		yield break;
	}
}
