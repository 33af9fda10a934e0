/*
 * Enemy that holds a position and shoots from it. It relocates along the longest path the path
 * finder offers when a hostile is adjacent, or when no hostile has been in vision for several
 * evaluations. findNewPosition and the turnsSinceFoundPlayer countdown carry that decision across
 * turns, and Init sets both so the first evaluation moves. When health hits the floor, a
 * despawn-type gunner registers a level activity once, and Despawn is a separate coroutine that
 * removes it from the field, hides it and reports it killed.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class GhostGunnerStateControl : EnemyStateControl
{
    public TriggerStandard teleportFXOut;
    public LevelActivity levelActivityOnMinimumHealth;

    private bool hasRunActivities;

    private bool findNewPosition;
    private int turnsSinceFoundPlayer;
    /// <summary>
    /// Number of evaluations with actions left but no hostile in vision that are allowed before
    /// relocating.
    /// </summary>
    private const int maxTurnsBeforeMoveWithoutSeeingPlayer = 4;

    #region Unity

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);

        findNewPosition = true;
        turnsSinceFoundPlayer = maxTurnsBeforeMoveWithoutSeeingPlayer;
    }

    #endregion

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;
        bool evalLoopDone = false;
        while (!evalLoopDone)
        {
            yield return 0;
            if (endTurnRequested)
            {
                turnEnded = true;
                evalLoopDone = true;
            }
            else if (!IsAlive())
            {
                turnEnded = true;
                evalLoopDone = true;
            }
            else if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
            {
                turnEnded = true;
                evalLoopDone = true;
            }
            else if (numActionsRemainThisTurn > 0)
            {
                if (!findNewPosition)
                {
                    if (!characterVision.AnyHostileInRange())
                    {
                        // Example: from 4, four evaluations without a hostile in vision give 3, 2,
                        // 1, 0, and the fourth sets findNewPosition; seeing a hostile resets the
                        // count to 4.
                        turnsSinceFoundPlayer--;

                        if (turnsSinceFoundPlayer <= 0)
                        {
                            turnsSinceFoundPlayer = 4;
                            findNewPosition = true;
                        }
                    }
                    else
                    {
                        turnsSinceFoundPlayer = maxTurnsBeforeMoveWithoutSeeingPlayer;
                    }
                }

                // An adjacent hostile forces a move even if the countdown has not run out.
                if (NextToHostile())
                {
                    findNewPosition = true;
                }

                if (findNewPosition)
                {
                    // Relocating uses the whole turn: actions drop to zero and the loop ends with
                    // the path set.
                    findNewPosition = false;
                    evalLoopDone = true;
                    numActionsRemainThisTurn = 0;
                    CreateMovementPathLongest();
                }
                else
                {
                    yield return new WaitForSeconds(0.3f);

                    CharacterStateControl closestCharInRange = characterVision.ClosestHostileInRange();
                    if (closestCharInRange != null && persistentStateControl.CanAttack())
                    {
                        yield return StartCoroutine(AttackActionCoroutine(closestCharInRange.characterFieldElement, closestCharInRange.characterModelRef));

                        yield return new WaitForSeconds(1);
                    }
                    else
                    {
                        // With no target, the gunner turns to face the opposite direction, so
                        // successive idle turns alternate which way it looks.
                        GhostGunner ghostGunner = characterModelRef as GhostGunner;
                        yield return StartCoroutine(ghostGunner.TurnInPlace(characterModelRef.transform.forward*-1));

                        yield return new WaitForSeconds(0.5f);
                    }

                    evalLoopDone = true;
                    // Attacking or turning also spends all remaining actions, so each turn holds
                    // one action.
                    numActionsRemainThisTurn = 0;
                }
            }
            else
            {
                turnEnded = true;
                evalLoopDone = true;
            }
        }

    }

    /// <summary>
    /// Same trimming as CreateMovementPath but on the longest generated path: the first entry is
    /// removed, and a path of fewer than two entries is cleared.
    /// </summary>
    protected void CreateMovementPathLongest()
    {
        movementPath = enemyPathFinder.GenerateMoveLongest();
        if (movementPath.Count >= 2)
        {
            movementPath.RemoveAt(0);
        }
        else
        {
            movementPath.Clear();
        }
    }

    bool NextToHostile()
    {
        // Checks each tile in the radius-1 grid for a Character that IsHostile accepts; empty
        // tiles and non-characters are skipped.
        List<FieldElement> surroundElements = GameField.instance.GetCustomGridAsList(characterFieldElement, 1);
        for (int i = 0; i < surroundElements.Count; i++)
        {
            if (surroundElements[i] != null)
            {
                FieldElementObject obj = surroundElements[i].GetObject();

                if (obj is Character)
                {
                    Character charCheck = obj as Character;
                    if (IsHostile(charCheck.characterStateControl))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public override void OnReachedMinimumHealth()
    {
        // Runs at most once, and only for the GhostGunner_Despawns type with a positive floor and
        // an activity assigned.
        if (!hasRunActivities && minimumHealth > 0 && characterType == CharacterType.GhostGunner_Despawns && levelActivityOnMinimumHealth != null)
        {
            hasRunActivities = true;
            MasterControl.instance.RegisterTurnCompleteActivity(levelActivityOnMinimumHealth);
        }
    }

    #region Despawn Stuff

    public IEnumerator Despawn()
    {
        yield return new WaitForSeconds(1.0f);

        state = State.Killed;

        // The tile is freed before the special animation plays, and the model is hidden after
        // another second.
        characterFieldElement.RemoveObject();

        characterModelRef.animator.CrossFade("Special", 0.1f);

        yield return new WaitForSeconds(1.0f);

        if (teleportFXOut)
        {
            teleportFXOut.transform.position = characterModelRef.transform.position;
            teleportFXOut.Activate();
        }

        characterModelRef.gameObject.SetActive(false);

        // The removal is reported to MasterControl before damage effects and UI are switched off
        // and collectibles respawned.
        MasterControl.instance.CharacterKilled(this, true);

        characterModelRef.SetDamageFX(false);
        characterModelRef.DeactivateAndDisableUI();

        persistentStateControl.TargetKilled(this);

        RespawnCollectibles(0.5f);
        
        yield return null;
    }


    #endregion
}
