/*
 * Drives a sniper enemy that switches between a normal stance, in which it moves, and an aimed
 * stance, in which it shoots. Each pass of the turn coroutine picks one step: move, aim, shoot, or
 * unaim and back off when a hostile is within enemyTooCloseDistance. Stance changes go through
 * NormalMode and SniperMode, which await the GhostSniper model's transition and update
 * sniperState. forceIntoSniperMode carries a retreat decision forward to the moment no actions
 * remain, and it is cleared at each turn start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGhostSniperStateControl : EnemyStateControl
{

	#region MemberVariables

	[Space(10)]
	[Header( "Sniper vars" )]
	public int enemyTooCloseDistance = 2;

	public enum SniperState
	{
		NORMAL,
		AIMED
	}

	/// <summary>
	/// Only SniperMode sets AIMED, after its model transition and a short wait; NormalMode sets it
	/// back to NORMAL.
	/// </summary>
	public SniperState sniperState;
    private bool evaluatedSniperShot = false;

	private bool forceIntoSniperMode = false;
	#endregion

	#region METHODS
	public override void Init( FieldElement spawnFieldElement )
	{
		base.Init( spawnFieldElement );
		sniperState = SniperState.NORMAL;
	}

	IEnumerator NormalMode()
	{
		// Clearing evaluatedMovement lets a later evaluation plan a path again.
		evaluatedMovement = false;
		sniperState = SniperState.NORMAL;
        yield return StartCoroutine((characterModelRef as GhostSniper).NormalMode());
		yield return null;

	}

	IEnumerator SniperMode()
	{
		evaluatedMovement = false;
        evaluatedSniperShot = false;
        yield return StartCoroutine((characterModelRef as GhostSniper).SniperMode(weapon.weaponRange ));
		// sniperState becomes AIMED only after the model transition plus 0.33 seconds, so checks
		// made during the transition still see NORMAL.
		yield return new WaitForSeconds(0.33f);
		sniperState = SniperState.AIMED;

	}

	protected override IEnumerator StartPhaseCoroutine()
	{
		// A retreat decision from the previous turn does not carry over.
		forceIntoSniperMode = false;
		if (characterModelRef)
		{
			(characterModelRef as GhostSniper).StopFacePlayer();
		}

		return base.StartPhaseCoroutine();
	}

	protected override IEnumerator EvaluateTurnPhaseCoroutine()
	{
		state = CharacterStateControl.State.EvaluateTurn;

		bool finishedEvaluateTurn = false;

		while (!finishedEvaluateTurn)
		{
			yield return null;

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
			else
			{
				// Set by a retreat made on the last action: once no actions remain, the sniper
				// aims unless a hostile is still too close. Aiming here leaves the count at zero,
				// so this same pass drops to the final else, ends the turn and faces the model
				// toward the player.
				if (numActionsRemainThisTurn == 0 && forceIntoSniperMode && !GetEnemyTooClose())
				{
					yield return StartCoroutine(SniperMode());
				}

				if (numActionsRemainThisTurn > 0)
				{
					if (sniperState == SniperState.NORMAL)
					{
						if (numActionsRemainThisTurn > 1) //we can move
						{
							//only try to move once
							CreateMovementPath();
							finishedEvaluateTurn = true;

							// An empty path spends an action instead of a move.
							if (movementPath.Count == 0)
							{
								numActionsRemainThisTurn--;
							}

						}
						else if (GetEnemyTooClose() != null && persistentStateControl.CanMove()) //no actions remaining, but they are too close. so move away!
						{
							// Last action but a hostile is too close: retreat instead of aiming,
							// and flag forceIntoSniperMode so the aim follows the move.
							CreateMovementPath();
							finishedEvaluateTurn = true;
							if (movementPath.Count == 0)
							{
								numActionsRemainThisTurn--;
							}

							forceIntoSniperMode = true;
						}
						else
						{
							// Last action with nobody close: aim, spend the action and request the
							// end of the turn.
							yield return StartCoroutine(SniperMode());
							numActionsRemainThisTurn--;
							finishedEvaluateTurn = true;
							endTurnRequested = true;
						}
					}
					else if (sniperState == SniperState.AIMED)
					{
						// Aimed with two or more actions: shoot the closest hostile in range; with
						// no target, or when attacking is blocked, one action is spent instead.
						if (numActionsRemainThisTurn > 1)//attack do some damage
						{
							CharacterStateControl hostile = characterVision.ClosestHostileInRange();
							if (hostile != null && persistentStateControl.CanAttack())
							{
								yield return StartCoroutine(AttackActionCoroutine(hostile.characterFieldElement, hostile.characterModelRef));
								finishedEvaluateTurn = true;
							}
							else
							{
								numActionsRemainThisTurn--;
								finishedEvaluateTurn = true;
							}
						}
						else if (GetEnemyTooClose()) //no actions remaining, but they are too close. so unaim and move away!
						{
							// Unaiming first puts sniperState back to NORMAL, so later passes take
							// the moving branch.
							yield return StartCoroutine(NormalMode());
							CreateMovementPath();
							finishedEvaluateTurn = true;
							if (movementPath.Count == 0)
							{
								numActionsRemainThisTurn--;
							}

						}
						else //end turn
						{
							// Aimed, one action left and nobody close: the action is dropped so
							// the next pass ends the turn with the sniper still aimed.
							numActionsRemainThisTurn = 0;
							finishedEvaluateTurn = true;
						}
					}
				}
				else
				{
					turnEnded = true;
					finishedEvaluateTurn = true;

					if (sniperState == SniperState.AIMED)
					{
                        // Not awaited, so the model turns toward the player while the turn is
                        // already marked ended.
                        StartCoroutine((characterModelRef as GhostSniper).FacePlayer(weapon.weaponRange));
					}
				}
			}

		}//finished evaluate

	}

	public CharacterStateControl GetEnemyTooClose( )
	{
		float pickedDistance = 0f;
		// Only hostiles within enemyTooCloseDistance of this character's cell are found; the
		// measured distance is discarded, and callers test the result as true or false.
		return characterVision.ClosestHostileInRange(out pickedDistance, enemyTooCloseDistance, characterFieldElement);
	}
#endregion
}
