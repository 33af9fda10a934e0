/*
 * Runs a ghost enemy's turn. It heals once when its health falls to a threshold; otherwise it
 * moves first and then attacks the closest visible hostile or keeps moving. DoHealRoutine plays
 * the special animation and adds a regen effect sized by regenAmount, and hasRegen keeps the heal
 * from happening twice.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GhostThugStateControl : EnemyStateControl
{
    [Header("---------")]
    public bool canRegen = true;
    /// <summary>
    /// Passed to the regen effect as its custom amount.
    /// </summary>
    public int regenAmount = 3;
    /// <summary>
    /// Fraction of current max health at or below which the heal triggers. Example: with 20 max
    /// health and 0.5, the heal fires at 10 health or less.
    /// </summary>
    [Range(0, 1)]
    public float regenThreshold = 0.5f;

    /// <summary>
    /// Private and only ever set to true in this class, so each instance heals at most once.
    /// </summary>
    bool hasRegen;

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
                // Healing takes precedence over movement and attack. It costs only one action and
                // ends this pass.
                if (!hasRegen && canRegen && currHealth <= currMaxHealth * regenThreshold && persistentStateControl.CanUsePower())
                {
                    yield return StartCoroutine(DoHealRoutine());
                    hasRegen = true;
                    numActionsRemainThisTurn--;

                    finishedEvaluateTurn = true;
                }
                else if (!evaluatedMovement)
                {
                    evaluatedMovement = true;
                    CreateMovementPath();
                    finishedEvaluateTurn = true;
                }
                else
                {
                    CharacterStateControl closestMeleeTarget = characterVision.ClosestHostileInRange();
                    if (closestMeleeTarget != null && persistentStateControl.CanAttack())
                    {
                        yield return StartCoroutine(AttackActionCoroutine(closestMeleeTarget.characterFieldElement, closestMeleeTarget.characterModelRef));
                    }
                    else 
                    {
                        // With nothing to attack, movement continues only when the enemy may use
                        // all its actions that way. Otherwise the remaining actions are dropped
                        // and the turn ends.
                        if (useUpAllTurnsWithMovement && persistentStateControl.CanMove())
                        {
                            CreateMovementPath();

                            // A null or empty path ends the turn. Otherwise a half-second pause
                            // follows.
                            if (movementPath == null || movementPath.Count == 0)
                                turnEnded = true;
                            else
                                yield return new WaitForSeconds(0.5f);
                        }
                        else
                        {
                            numActionsRemainThisTurn = 0;
                            turnEnded = true;
                            finishedEvaluateTurn = true;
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
        }
    }

    private IEnumerator DoHealRoutine()
    {
        RegenEffectData regenData = new RegenEffectData();
        regenData.customRegenAmount = regenAmount;

        characterModelRef.animator.Play("Special");
        // The effect is added 0.3 s into the animation, followed by a 1 s wait and one more frame
        // before the routine returns.
        yield return new WaitForSeconds(0.3f);
        persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Regen, 3, regenData, true);
        yield return new WaitForSeconds(1);
        yield return null;
    }
}
