/*
 * Ranged enemy turn. hasAttacked is cleared at the start of each turn. The first evaluation pass
 * tries one shot along the enemy's facing, later passes move along the path finder's route while
 * actions remain, and when actions run out the enemy rotates toward an empty cell and ends the
 * turn. EvaluateTurnPhaseCoroutine waits one frame per pass and finishes with either a move to
 * carry out or turnEnded set. AttackActionCoroutine spends one action per shot and restores the
 * previous state afterward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombotRangedStateControl : EnemyStateControl
{
    public bool rotateTowardsEnemyWhenHit = false;

    internal bool hasAttacked = false;

    internal bool rotateTowardsEmptyComplete = false;

    protected override IEnumerator StartPhaseCoroutine()
    {
        hasAttacked = false;

        // The reset runs when this method is called, because the method returns the base
        // enumerator instead of yielding.
        return base.StartPhaseCoroutine();
    }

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
            }
            else
            {
                if (!IsAlive())
                {
                    turnEnded = true;
                    finishedEvaluateTurn = true;

                }
                else
                {
                    if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
                    {
                        turnEnded = true;
                        finishedEvaluateTurn = true;
                    }
                    else
                    {
                        if (hasAttacked == false)
                        {
                            // The flag is set before the check, so each turn gets at most one shot
                            // attempt; when firing is blocked the action is spent anyway.
                            hasAttacked = true;

                            // The loop keeps going after this branch, so the next frame goes on to
                            // moving or ending the turn.
                            if (persistentStateControl.CanAttack() && EnemyOrNothingInFrontOfMe())
                            {
                                yield return StartCoroutine(AttackActionCoroutine());
                            }
                            else
                            {
                                numActionsRemainThisTurn -= 1;
                            }
                        }
                        else
                        {
                            if (numActionsRemainThisTurn > 0)
                            {
                                if (state != State.Attack)
                                {
                                    movementPath = enemyPathFinder.GenerateMove();

                                    if (movementPath.Count >= 2)
                                    {
                                        movementPath.RemoveAt(0);

                                        finishedEvaluateTurn = true;
                                    }
                                    else
                                    {
                                        // No usable path: actions drop to zero and this evaluation
                                        // ends, so the next evaluation takes the rotate-and-end
                                        // branch.
                                        numActionsRemainThisTurn = 0;
                                        movementPath.Clear();

                                        finishedEvaluateTurn = true;
                                    }
                                }
                            }
                            else
                            {
                                rotateTowardsEmptyComplete = false;
                                ((ZombotRanged)characterModelRef).RotateTowardsEmptyGrid(HandleRotateTowardsEmptyGridComplete);

                                // The turn cannot end until RotateTowardsEmptyGrid calls
                                // HandleRotateTowardsEmptyGridComplete.
                                while(!rotateTowardsEmptyComplete)
                                {
                                    yield return 0;
                                }

                                turnEnded = true;
                                finishedEvaluateTurn = true;
                            }
                        }
                    }
                }
            }
        }
    }

    internal void HandleRotateTowardsEmptyGridComplete()
    {
        rotateTowardsEmptyComplete = true;
    }

    private bool EnemyOrNothingInFrontOfMe()
    {
        int gridCol = 0, gridRow = 0;
        // The forward vector is turned into a row and column step, and the line is taken from the
        // enemy's own cell along that step.
        Character.CreateGridDirection(characterModelRef.transform.forward, out gridRow, out gridCol);

        List<FieldElement> feList = GameField.instance.GetFieldElementLine(gridCol, gridRow, characterFieldElement.FieldElementRow, characterFieldElement.FieldElementCol);

        // This stays true only while no character has been found in the line.
        bool beenChecked = true;

        for (int i = 0; i < feList.Count; i++)
        {
            Character c = feList[i].GetCharacter();

            if(c != null)
            {
                beenChecked = false;

                CharacterStateControl cState = c.characterStateControl;

                // Logic gates count as occupants but never allow a shot; for example, a line
                // holding only a logic gate returns false.
                if(cState.characterType != CharacterType.Logic_Gate)
                {
                    // The whole line is scanned, so a character that does not qualify does not
                    // hide a hostile or destructible further along.
                    if (IsHostile(cState) || cState is DestructibleBarrierStateControl || cState is DestructibleBeaterStateControl)
                    {
                        return true;
                    }

                }
            }
        }

        // An empty line also allows firing.
        if (beenChecked == true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Both parameters are ignored; the shot goes through the model's and the weapon's own attack
    /// setup.
    /// </summary>
    protected override IEnumerator AttackActionCoroutine(FieldElement attackThisElement = null, Character attackThisCharacter = null)
    {
        CharacterStateControl.State prevState = state;

        state = State.Attack;

        numActionsRemainThisTurn--;

        characterModelRef.AttackInit(null);

        if (weapon)
        {
            weapon.CharacterAttackInit(null, 0, "");
        }

        // Waits for the weapon's impact delay, or not at all when there is no weapon, before
        // restoring the saved state.
        yield return new WaitForSeconds(weapon ? weapon.weaponImpactDelay : 0f);

        state = prevState;
    }

    public override IEnumerator ReceiveDamage(MonoBehaviour damageSource, Vector3 positionOfEnemy, int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo = true, bool showDamageAnimations = true, PersistentEffectSetupData[] optionalEffects = null, bool ignoreDifficultyAdjustment = false)
    {
        // Forwards with the UI prefix blanked and the caller's rotate flag replaced by
        // rotateTowardsEnemyWhenHit, then waits for the base coroutine to finish.
        yield return StartCoroutine(base.ReceiveDamage(damageSource, positionOfEnemy, damage, "", rotateTowardsEnemyWhenHit, useArmour, showUIInfo, showDamageAnimations, optionalEffects, ignoreDifficultyAdjustment));
    }
}
