/*
 * Orderly enemy whose evaluation loop adds a one-time regeneration. The first time health is at or
 * below regenThreshold of max and powers are usable, it spends an action to apply a three-turn
 * Regen effect of regenAmount. Otherwise the first evaluation builds a movement path. Later
 * evaluations attack the closest hostile in range, or re-path only when useUpAllTurnsWithMovement
 * is set.
 */
using System.Collections;
using UnityEngine;

public class KurtzOrderlyStateControl : EnemyStateControl
{
	[Header("---------")]
	public bool canRegen = true;
	public int regenAmount = 3;
	[Range(0f, 1f)]
	public float regenThreshold = 0.5f;
	private bool hasRegen;

	protected override IEnumerator EvaluateTurnPhaseCoroutine()
	{
		state = State.EvaluateTurn;
		bool finishedEvaluateTurn = false;
		while (!finishedEvaluateTurn)
		{
			yield return 0;
			if (endTurnRequested)
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
				continue;
			}
			if (!IsAlive())
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
				continue;
			}
			if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
				continue;
			}
			if (numActionsRemainThisTurn <= 0)
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
				continue;
			}
			// For example, with a max of 30 and a threshold of 0.5, the regen triggers at 15
			// health or below. hasRegen is never cleared here, so it happens at most once.
			if (!hasRegen && canRegen && (float)currHealth <= (float)currMaxHealth * regenThreshold && persistentStateControl.CanUsePower())
			{
				yield return StartCoroutine(DoHealRoutine());
				hasRegen = true;
				numActionsRemainThisTurn--;
				finishedEvaluateTurn = true;
				continue;
			}
			if (!evaluatedMovement)
			{
				evaluatedMovement = true;
				CreateMovementPath();
				finishedEvaluateTurn = true;
				continue;
			}
			CharacterStateControl nearestEnemyController = characterVision.ClosestHostileInRange();
			if (nearestEnemyController != null && persistentStateControl.CanAttack())
			{
				yield return StartCoroutine(AttackActionCoroutine(nearestEnemyController.characterFieldElement, nearestEnemyController.characterModelRef));
			}
			else if (useUpAllTurnsWithMovement)
			{
				// The path is cleared so the empty check reflects only a fresh path, including
				// when movement isn't allowed.
				movementPath = null;
				if (persistentStateControl.CanMove())
				{
					CreateMovementPath();
				}
				if (movementPath == null || movementPath.Count == 0)
				{
					turnEnded = true;
				}
				else
				{
					yield return new WaitForSeconds(0.5f);
				}
			}
			else
			{
				// Without the re-path flag, a pass with no attack ends the turn and drops the
				// remaining actions.
				numActionsRemainThisTurn = 0;
				turnEnded = true;
				finishedEvaluateTurn = true;
			}
			finishedEvaluateTurn = true;
		}
	}

	private IEnumerator DoHealRoutine()
	{
		RegenEffectData regenData = new RegenEffectData();
		regenData.customRegenAmount = regenAmount;
		characterModelRef.animator.Play("Special");
		yield return new WaitForSeconds(0.3f);
		// Regen is applied for three turns, using regenAmount as the custom amount carried in
		// regenData.
		persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Regen, 3, regenData);
		yield return new WaitForSeconds(1f);
	}
}
