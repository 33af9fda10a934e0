/*
 * Scripted tutorial version of the melee enemy: on its first move it follows a named tutorial
 * path, then it attacks whatever character stands on a tagged cell. The two phases advance once,
 * and after reaching AttackTarget it stays in that phase on later turns. Only the melee weapon is
 * set up, and forceExplosiveDeath can force the explosive death type.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;


public class EnemyGobblerTutorialStateControl : EnemyGobblerStateControl
{
	#region MemberVariables
	public string initialPathName;
	public string targetTagName;

	public bool forceExplosiveDeath;

	private enum TutorialEnemyPhase
	{
		GetIntoPosition,
		AttackTarget
	}

	private TutorialEnemyPhase tutorialEnemyPhase = TutorialEnemyPhase.GetIntoPosition;
	#endregion

	#region METHODS
	/// <summary>
	/// Replaces the parent setup entirely: the ranged weapon is not initialised and no vision lock
	/// is applied.
	/// </summary>
	protected override void CreateWeapon()
	{
		weapon = weaponMelee;
		weaponMelee.Init( this );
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
				if (tutorialEnemyPhase == TutorialEnemyPhase.GetIntoPosition)
				{
					// If the named path is not found, finishedEvaluateTurn stays false and the
					// lookup repeats on the next frame.
					if (TutorialControl.instance.GetTutorialPath(initialPathName, out movementPath))
					{
						//so that the turn is not burnt if the path brings you back to where you originally are
						if (movementPath[0] == characterFieldElement)
						{
							movementPath.RemoveAt(0);
						}

						finishedEvaluateTurn = true;
						// The phase advances only once a path was obtained.
						tutorialEnemyPhase = TutorialEnemyPhase.AttackTarget;
					}
					
				}
				else if (tutorialEnemyPhase == TutorialEnemyPhase.AttackTarget)
				{
					//attack a plant
					FieldElement targetField = GameField.instance.FindFieldElementWithTag(targetTagName, false);
					// With no tagged cell or no character on it, no attack happens but the actions
					// are still dropped and the turn ends.
					if (targetField)
					{
						Character targetCharacter = targetField.GetCharacter();
						if (targetCharacter)
						{
							yield return StartCoroutine(AttackActionCoroutine(targetField, targetCharacter));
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

	public override void KillCharacter( MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true )
	{
		// Overrides whatever death type the caller passed, then follows the normal death path.
		if (forceExplosiveDeath)
		{
			specialDeathType = SpecialDeathType.Explosive;
		}

		base.KillCharacter( killerIfKnown, positionOfKiller, specialDeathType, informCharacterModel );
	}
	#endregion

}
