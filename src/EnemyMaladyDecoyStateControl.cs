/*
 * Controls a decoy that belongs to an EnemyMaladyStateControl owner. A basic decoy never acts and
 * simply ends its turn, while an advanced decoy moves on its first evaluation and later attacks or
 * keeps moving. Any damage not coming from a PersistentTargetedEffect makes it notify its owner
 * and despawn, with no health lost.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

public class EnemyMaladyDecoyStateControl : EnemyStateControl
{
    public TriggerStandard teleportFXIn;
    public TriggerStandard teleportFXOut;

    /// <summary>
    /// Told through DecoyDespawned when this decoy is hit; when null, nobody is notified.
    /// </summary>
    public EnemyMaladyStateControl owner;

    public bool isAdvancedDecoy;

    /// <summary>
    /// Takes effect only when teleportFXIn is assigned, since it is checked inside that branch; the
    /// model must then be a Malady or the cast throws.
    /// </summary>
    public bool turnOnChaosShieldFXAfterSpawn;

    /// <summary>
    /// Editor marker: a magenta wire sphere at the model's preferred attack point, drawn only when
    /// both exist.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        if (characterModelRef && characterModelRef.preferredAttackTransform)
        {
            Gizmos.DrawWireSphere(characterModelRef.preferredAttackTransform.position, 0.1f);
        }
    }

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);
    }

    /// <summary>
    /// After base spawn setup, plays the teleport-in FX and sound at the model's position when
    /// teleportFXIn is set.
    /// </summary>
    internal override void SpawnInit()
    {
        base.SpawnInit();

        if (teleportFXIn)
        {
            teleportFXIn.transform.position = characterModelRef.transform.position;
            teleportFXIn.Activate();
            MasterAudio.PlaySoundAndForget("Teleport");
            
            if (turnOnChaosShieldFXAfterSpawn)
            {
                ((Malady) characterModelRef).ChaosShieldFXActivate();
            }
        }
    }

    protected override IEnumerator StartPhaseCoroutine()
    {
        return base.StartPhaseCoroutine();
    }

    /// <summary>
    /// Sets currTurnPhase itself. A basic decoy ends its turn within this call, first pausing 1.5 s
    /// if persistent effects are on it. An advanced decoy loops frame by frame. Its first pass
    /// builds a movement path, and later passes attack the closest hostile in range. Failing that,
    /// it moves again if useUpAllTurnsWithMovement is set, or ends the turn.
    /// </summary>
    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        currTurnPhase = TurnPhase.EvaluateTurn;

        state = State.EvaluateTurn;

        if (!isAdvancedDecoy)
        {
            if (persistentStateControl.PersistentEffectCount() > 0)
            {
                yield return new WaitForSeconds(1.5f);
            }
            turnEnded = true;
        }
        else
        {
            bool finishedEvaluateTurn = false;

            while (!finishedEvaluateTurn)
            {
                yield return 0;

                // Check exit conditions.
                if (endTurnRequested == true)
                {
                    turnEnded = true;
                    finishedEvaluateTurn = true;
                }
                else if (IsAlive() == false)
                {
                    turnEnded = true;
                    finishedEvaluateTurn = true;
                }
                else if (MasterControl.instance.currLevelControl.isCompletedOrFailed() == true)
                {
                    turnEnded = true;
                    finishedEvaluateTurn = true;
                }
                else
                {
                    // If this enemy has action, evaluate its actions and perform them.
                    if (numActionsRemainThisTurn > 0)
                    {
                        // Do an attack or path following.
                        // Attack = 1 action point, move = 1 action point.
                        // Attack if can attack hostile in attack range.
                        // IF no attack, move.

                        if (!evaluatedMovement)
                        {
                            // The first pass does not check for an empty path, so an advanced
                            // decoy always tries to move before it considers attacking.
                            evaluatedMovement = true;

                            // Make a movement path and follow it.

                            CreateMovementPath();

                            finishedEvaluateTurn = true;
                        }
                        else
                        {
                            CharacterStateControl character = characterVision.ClosestHostileInRange();
                            if (character != null && persistentStateControl.CanAttack())
                            {
                                yield return StartCoroutine(
                                    AttackActionCoroutine(character.characterFieldElement,
                                        character.characterModelRef));
                            }
                            else if (useUpAllTurnsWithMovement)
                            {
                                // Make a movement path and follow it.
                                CreateMovementPath();

                                // An empty path ends the turn; otherwise a 0.5 s pause comes
                                // before the next evaluation.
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
                                numActionsRemainThisTurn = 0; // Stop using actions if no action taken.
                                turnEnded = true;
                            }

                            finishedEvaluateTurn = true;
                        }
                    }
                    else
                    {
                        turnEnded = true; // Can't do any more actions.
                        finishedEvaluateTurn = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Damage from a PersistentTargetedEffect is ignored completely. Any other hit, whatever its
    /// amount, bypasses the base damage handling: the owner is notified, basic decoys show the
    /// localized Nope banner, and the decoy despawns.
    /// </summary>
    public override IEnumerator ReceiveDamage(MonoBehaviour damageSource, Vector3 positionOfEnemy, int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo = true, bool showDamageAnimations = true, PersistentEffectSetupData[] optionalEffects = null, bool ignoreDifficultyAdjustment = false)
    {
        if (!(damageSource is PersistentTargetedEffect))
        {
            if (owner)
            {
                owner.DecoyDespawned(this);
            }

            if (!isAdvancedDecoy)
            {
                UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, I2.Loc.ScriptLocalization.Combat.Nope);
            }
            
            yield return StartCoroutine(Despawn());
        }
    }

    /// <summary>
    /// Marks the decoy Killed and removes it from its cell, plays the teleport sound and optional
    /// FX, and hides the model. It then reports the kill to MasterControl, clears FX and UI,
    /// notifies persistent effects and respawns collectibles.
    /// </summary>
    public IEnumerator Despawn()
    {
        state = State.Killed;
        characterFieldElement.RemoveObject();

        MasterAudio.PlaySoundAndForget("SixTeleport");

        if (teleportFXOut)
        {
            teleportFXOut.transform.position = characterModelRef.transform.position;
            teleportFXOut.Activate();
        }
        characterModelRef.gameObject.SetActive(false);

        MasterControl.instance.CharacterKilled(this, true);

        characterModelRef.SetDamageFX(false);
        characterModelRef.DeactivateAndDisableUI();

        persistentStateControl.TargetKilled(this);

        RespawnCollectibles(0.5f);

        yield return null;
    }
}
