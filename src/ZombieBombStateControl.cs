/*
 * Runs an exploding enemy's turns. It walks toward hostiles and, once it has moved since spawning,
 * warns when a hostile is adjacent and explodes on a later turn if the hostile stays. TakeTurn
 * clears the per-turn move flag before the base turn flow runs EvaluateTurnPhaseCoroutine, which
 * chooses between moving, holding in the warning and ExplodeMe. UpdateWarningMode owns the warning
 * state and is refreshed from evaluation, stun changes, overwatch checks and cell changes.
 * ExplodeMe waits for the attack animation, damages characters around its cell, spawns Nitrium and
 * deals itself damage above its health.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class ZombieBombStateControl : EnemyStateControl
{
    public int damage = 50;
    public TriggerStandard explosionFX;

    /// <summary>
    /// This is set when a path is built this turn. It blocks exploding in the same turn the bomb
    /// arrived next to a hostile.
    /// </summary>
    private bool didMoveThisTurn = false;

    /// <summary>
    /// This stays false until the first path after Init, so adjacency right after spawning never
    /// triggers the warning or the explosion.
    /// </summary>
    private bool hasMovedAfterSpawn = false;

    /// <summary>
    /// Guards UpdateWarningMode so the warning animation and sound play once each time the warning
    /// is entered.
    /// </summary>
    public bool showingExplodeWarning { get; private set; }

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);

        hasMovedAfterSpawn = false;
    }

    public override void TakeTurn(System.Action turnCompletedCallback)
    {
        didMoveThisTurn = false;
        base.TakeTurn(turnCompletedCallback);
    }

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;

        bool isdone = false;

        // Every branch below sets isdone, so the loop yields one frame and then decides once per
        // call.
        while (!isdone)
        {
            yield return 0;

            if (endTurnRequested)
            {
                turnEnded = true;
                isdone = true;
            }
            else
            {
                if (!IsAlive())
                {
                    turnEnded = true;
                    isdone = true;
                }
                else
                {
                    if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
                    {
                        turnEnded = true;
                        isdone = true;
                    }
                    else
                    {
                        bool nextToHostile = IsNextToHostile();

                        if (numActionsRemainThisTurn > 0)
                        {
                            // Adjacency is ignored until the bomb has moved once after spawning.
                            if (nextToHostile && !hasMovedAfterSpawn)
                            {
                                nextToHostile = false;
                            }

                            // Exploding needs a hostile that is adjacent at the start of a turn in
                            // which the bomb has not moved. For example, moving next to a player
                            // sets didMoveThisTurn, so the bomb warns and waits, then explodes
                            // next turn if the player stays.
                            if (nextToHostile && !didMoveThisTurn)
                            {
                                yield return StartCoroutine(ExplodeMe());
                                numActionsRemainThisTurn = 0;
                                isdone = true;
                            }
                            else
                            {
                                UpdateWarningMode(nextToHostile);

                                if (!nextToHostile)
                                {
                                    CreateMovementPath();
                                    didMoveThisTurn = true;
                                    hasMovedAfterSpawn = true;
                                    isdone = true;
                                    // For an empty path CreateMovementPath also sets turnEnded, so
                                    // this action is spent on top of ending the turn.
                                    if (movementPath.Count == 0)
                                    {
                                        // If there is nowhere to move, spend an action
                                        numActionsRemainThisTurn -= 1;
                                    }
                                }
                                else
                                {
                                    // The bomb became adjacent after moving this turn, so its
                                    // remaining actions are dropped and it holds in the warning
                                    // until its next turn.
                                    numActionsRemainThisTurn = 0;
                                    isdone = true;
                                }
                            }
                        }
                        else
                        {
                            UpdateWarningMode(nextToHostile);

                            turnEnded = true;
                            isdone = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Passing true lets a stun end the warning and switch vision off at once, because a stunned
    /// bomb is treated as not warning.
    /// </summary>
    public void StunStateChanged()
    {
        bool nextToHostile = IsNextToHostile();
        UpdateWarningMode(nextToHostile, true);
    }

    private bool IsNextToHostile()
    {
        bool nextToHostile = false;
        // Only the cells GetCustomGridAsList returns for range 1 around its cell are checked, the
        // same set ExplodeMe damages. Its own model is skipped, and the search stops at the first
        // hostile.
        List<FieldElement> feList = GameField.instance.GetCustomGridAsList(characterFieldElement, 1, null);

        for (int i = 0; i < feList.Count; i++)
        {
            FieldElementObject feo = feList[i].GetObject();

            if (feo is Character)
            {
                Character c = feo as Character;

                if (c != characterModelRef)
                {
                    if (IsHostile(c.characterStateControl))
                    {
                        nextToHostile = true;
                        break;
                    }
                }
            }
        }

        return nextToHostile;
    }

    private void UpdateWarningMode(bool nextToHostile, bool turnLOSOff = false)
    {
        // A stun blocks entering the warning and also forces leaving it, even while a hostile
        // stays adjacent.
        bool isStunned = persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Stun);

        if ((nextToHostile) && !showingExplodeWarning && !isStunned)
        {
            showingExplodeWarning = true;

            characterModelRef.animator.CrossFade("AttackReady", 0.2f);
            characterVision.ForceKeepActive(true);
            characterVision.SetCustomViewDistance(weapon.weaponRange);
            characterVision.Activate();
            FaceNearestHostile();

            MasterAudio.PlaySoundAndForget("MutantBomberGonnaBlow");
        }
        else if ((!nextToHostile || isStunned) && showingExplodeWarning)
        {
            showingExplodeWarning = false;

            characterModelRef.animator.CrossFade("Idle", 0.2f);
            characterVision.ForceKeepActive(false);
            // Vision is switched off here only when the caller asks for it; the turn evaluation
            // leaves vision as it is.
            if (turnLOSOff && characterVision.isActive)
            {
                characterVision.Deactivate(0.1f);
            }
        }
    }

    private IEnumerator ExplodeMe()
    {
        characterVision.ForceKeepActive(false);
        characterVision.Deactivate(0.1f);

        FaceNearestHostile();

        characterModelRef.animator.CrossFade("Attack", 0.1f);
        MasterAudio.PlaySoundAndForget("MutantBomberGonnaBlow");

        bool isCorrectState = false;

        // CrossFade does not switch states at once, so this waits frame by frame until layer 0
        // reports the Attack state.
        while (!isCorrectState)
        {
            AnimatorStateInfo stateInfo = characterModelRef.animator.GetCurrentAnimatorStateInfo(0);

            if (stateInfo.IsName("Attack"))
            {
                isCorrectState = true;
            }

            yield return null;
        }

        bool isComplete = false;
        // This ends as soon as layer 0 leaves Attack or starts a transition, so the blast comes
        // when the attack clip hands off.
        while (!isComplete)
        {
            isComplete = true;

            if (characterModelRef.animator.GetCurrentAnimatorStateInfo(0).IsName("Attack") && !characterModelRef.animator.IsInTransition(0))
            {
                isComplete = false;
                yield return null;
            }
        }

        explosionFX.transform.position = characterModelRef.preferredAttackTransform.position;
        explosionFX.Activate();

        List<FieldElement> feList = GameField.instance.GetCustomGridAsList(characterFieldElement, 1, null);

        for (int i = 0; i < feList.Count; i++)
        {
            FieldElementObject feo = feList[i].GetObject();

            if (feo is Character)
            {
                Character c = feo as Character;

                if (c != characterModelRef)
                {
                    // Damage coroutines are started but not awaited. A character that reports dead
                    // right after its damage starts gets its cell forced to drop Nitrium once.
                    StartCoroutine(c.characterStateControl.ReceiveDamage(this, characterModelRef.transform.position, damage));

                    if (c.characterStateControl.IsAlive() == false)
                    {
                        feList[i].ForceCollectibleSpawnType(CollectibleType.Nitrium, FieldElement.ForceCollectible.Once);
                    }
                }
            }
            else if (feo is Collectible)
            {
                feList[i].GetCollectible().Spawn(CollectibleType.Nitrium, 0.0f);
            }
        }

        characterFieldElement.ForceCollectibleSpawnType(CollectibleType.Nitrium, FieldElement.ForceCollectible.Once);

        // This is one more than current health and is applied with armour off; for example,
        // currHealth 30 deals 31.
        int selfDamage = currHealth + 1;
        StartCoroutine(ReceiveDamage(this, characterModelRef.transform.position, selfDamage, "", false, false, false));

        // The model is hidden at once, without waiting for the self-damage coroutine.
        characterModelRef.gameObject.SetActive(false);
    }

    private void FaceNearestHostile()
    {
        CharacterStateControl nearestCharacter = null;
        // Squared distances avoid square roots. The strict < keeps the first of equally near
        // hostiles in characterTurnList order, and with no hostile the facing is left unchanged.
        float nearestCharacterDistSqr = float.MaxValue;

        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if (IsHostile(MasterControl.instance.characterTurnList[i]))
            {
                float distanceSqr = (MasterControl.instance.characterTurnList[i].characterModelRef.transform.position - characterModelRef.transform.position).sqrMagnitude;

                if (distanceSqr < nearestCharacterDistSqr)
                {
                    nearestCharacter = MasterControl.instance.characterTurnList[i];
                    nearestCharacterDistSqr = distanceSqr;
                }
            }
        }

        if (nearestCharacter != null)
        {
            characterModelRef.SetRotationSpeedMax();
            characterModelRef.SetRotationFromLookDirection(Character.CreateDirectionVector(characterModelRef.transform.position, nearestCharacter.characterModelRef.transform.position));
        }
    }

    protected override void CreateMovementPath()
    {
        base.CreateMovementPath();

        if (movementPath.Count > 0)
        {
            // Only the final cell is checked. A path ending on a character is shortened so the
            // bomb stops next to it.
            FieldElementObject lastPathFElemObj = movementPath[movementPath.Count - 1].GetObject();
            if (lastPathFElemObj is Character)
            {
                movementPath.RemoveAt(movementPath.Count - 1);
            }
        }
        else
        {
            Debug.LogWarning("zombiebomb with no path...");

            movementPath.Clear();

            Debug.LogWarning("zombie bomb - ending turn!");
            turnEnded = true;
        }
    }

    public override void CheckForOverwatchAgainstTarget(CharacterStateControl targetCharacter, ref List<MasterControl.OverWatchAction> overwatchAction)
    {
        base.CheckForOverwatchAgainstTarget(targetCharacter, ref overwatchAction);

        // Refreshes the warning with vision switched off on exit, but only after the first move
        // since spawning, which matches the rule in the turn evaluation.
        if (hasMovedAfterSpawn)
        {
            bool isNextToHostile = IsNextToHostile();
            UpdateWarningMode(isNextToHostile, true);
        }
    }

    public override void SetCharacterFieldElement(FieldElement fieldElement)
    {
        base.SetCharacterFieldElement(fieldElement);

        // Same refresh as in the overwatch check, run whenever the bomb is placed on a new cell.
        if (hasMovedAfterSpawn)
        {
            bool isNextToHostile = IsNextToHostile();
            UpdateWarningMode(isNextToHostile, true);
        }
    }
}
