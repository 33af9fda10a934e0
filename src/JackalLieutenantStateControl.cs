/*
 * Enemy controller that runs a turn-evaluation loop and, on a countdown, may spend an action on a
 * war cry that gives an AutoCrit effect to non-hostile, non-obstacle characters in the turn list.
 * Each evaluation calls DoSpecialPowers first. The first evaluation then only builds a movement
 * path. Later evaluations attack the closest hostile in range or re-path. turnsBeforePower is the
 * countdown that Init and DoSpecialPowers share: it starts at initialTurnsBeforePower and is reset
 * to subsequentTurnsBeforePower only when the power fires.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;

public class JackalLieutenantStateControl : EnemyStateControl
{
	public TriggerStandard rallyFX;
	public int initialTurnsBeforePower = 2;
	public int subsequentTurnsBeforePower = 7;
	/// <summary>
	/// Counted down once per usable DoSpecialPowers call. At zero the power may fire. If it doesn't
	/// fire, the count stays at zero and the power is retried on the next call.
	/// </summary>
	internal int turnsBeforePower;

	public override void Init(FieldElement spawnFieldElement)
	{
		base.Init(spawnFieldElement);
		turnsBeforePower = initialTurnsBeforePower;
	}

	protected override void CreateCharacter()
	{
		base.CreateCharacter();
		((Gangster)(object)characterModelRef).SetHeadType(0);
	}

	protected override IEnumerator EvaluateTurnPhaseCoroutine()
	{
		state = CharacterStateControl.State.EvaluateTurn;
		bool finishedEvaluateTurn = false;
		while (!finishedEvaluateTurn)
		{
			// Yielding first means every check below runs at least one frame after the coroutine
			// starts.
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
				// Each call of this coroutine leads to one DoSpecialPowers call. With the
				// defaults, the countdown goes 2 to 1, then 1 to 0, and the third call is the
				// first one that can fire.
				yield return StartCoroutine(DoSpecialPowers());
				if (!evaluatedMovement)
				{
					// The first evaluation only builds a path and returns. evaluatedMovement keeps
					// later evaluations out of this branch.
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
				else if (persistentStateControl.CanMove())
				{
					CreateMovementPath();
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
					// Neither attacking nor moving is allowed, so the remaining actions are
					// dropped.
					numActionsRemainThisTurn = 0;
					finishedEvaluateTurn = true;
					turnEnded = false;
				}
				finishedEvaluateTurn = true;
			}
			else
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
			}
		}
	}

	internal virtual IEnumerator DoSpecialPowers()
	{
		if (!persistentStateControl.CanUsePower())
		{
			yield break;
		}
		if (turnsBeforePower > 0)
		{
			turnsBeforePower--;
		}
		else
		{
			int numFriendly = 0;
			for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
			{
				// Other lieutenants are excluded from the count, so a lone group of lieutenants
				// never triggers the power.
				if (!IsHostile(MasterControl.instance.characterTurnList[i]) && !(MasterControl.instance.characterTurnList[i] is JackalLieutenantStateControl) && MasterControl.instance.characterTurnList[i].characterRace != CharacterRace.OBSTACLE)
				{
					numFriendly++;
				}
			}
			// The power needs at least one counted ally and a 50% roll.
			if (numFriendly > 0 && Random.value < 0.5f)
			{
				// The countdown is reset before the slow activation so it can't fire twice.
				turnsBeforePower = subsequentTurnsBeforePower;
				yield return StartCoroutine(ActivateCritPower());
			}
		}
	}

	internal IEnumerator ActivateCritPower()
	{
		// The war cry costs one action.
		numActionsRemainThisTurn--;
		// One WaitForSeconds instance is reused for all four one-second pauses.
		WaitForSeconds pauseForUI = new WaitForSeconds(1f);
		yield return pauseForUI;
		UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Combat.WarCry, false);
		yield return pauseForUI;
		characterModelRef.ShowSpecialPowerFX(true, true);
		rallyFX.transform.position = characterModelRef.transform.position;
		rallyFX.transform.position += Vector3.up;
		rallyFX.Activate();
		MasterAudio.PlaySound("ThugJackalLuitenantWarcry");
		yield return pauseForUI;
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		{
			CharacterStateControl character = MasterControl.instance.characterTurnList[i];
			// Only this character is excluded here, so other lieutenants do get AutoCrit even
			// though they weren't counted above.
			if (character != this && !IsHostile(character) && character.characterRace != CharacterRace.OBSTACLE)
			{
				character.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.AutoCrit, true);
			}
		}
		yield return pauseForUI;
	}
}
