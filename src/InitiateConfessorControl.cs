/*
 * Runs an enemy that strikes an adjacent hostile and then teleports away, and fires an eye beam
 * along its row or column. When its health runs out it either flees or takes every other enemy
 * down with it. Init sets up the death activity and, for the fleeing variant, a health floor of 1;
 * OnReachedMinimumHealth then registers that activity with MasterControl once. ReceiveDamage
 * handles the other variant: after a fatal hit it deals each other active enemy damage equal to
 * that enemy's current health.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitiateConfessorControl : EnemyStateControl
{
    public TriggerStandard teleportFXOut;
    public TriggerStandard teleportFXIn;

    /// <summary>
    /// When true, Init raises minimumHealth to 1 and ReceiveDamage skips the kill-others effect.
    /// </summary>
    public bool runsAwayWhenKilled;
    public bool killsOtherEnemiesOnDeath = true;
    public LevelActivitySixKilled activityWhenKilled;
    /// <summary>
    /// Keeps activityWhenKilled from being registered more than once.
    /// </summary>
    bool activitiesTriggered;

    /// <summary>
    /// Damage dealt to each character on the beam line.
    /// </summary>
    public int damageFromBeam = 10;

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);

        if (activityWhenKilled)
        {
            activityWhenKilled.Init(this);
        }

        if (runsAwayWhenKilled)
            minimumHealth = 1;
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
                // ATTACK PHASE
                if (!evaluatedMovement && persistentStateControl.CanAttack())
                {
                    // The first adjacent hostile found triggers an attack plus teleport, costing two
                    // actions; the loop stops after it.
                    List<FieldElement> elementsAroundMe = GameField.instance.GetCustomGridAsList(characterFieldElement, 1);
                    for (int i = 0; i < elementsAroundMe.Count; i++)
                    {
                        Character c = elementsAroundMe[i].GetCharacter();                
                        if (c && c != characterModelRef && IsHostile(c.characterStateControl))
                        {
                            yield return StartCoroutine(AttackActionCoroutine( c.characterStateControl.characterFieldElement, c.characterStateControl.characterModelRef));
                            yield return StartCoroutine(Teleport());

                            // The attack plus teleport costs two actions. The action phase below
                            // still runs in this same pass if any actions remain.
                            numActionsRemainThisTurn -= 2;
                            turnEnded = true;
                            finishedEvaluateTurn = true;
                            break;
                        }
                    }
                }

                // ACTION PHASE
                if (numActionsRemainThisTurn > 0)
                {
                    // First decision: a beam shot when a hostile shares a row or column, costing
                    // one action. A movement path is built either way.
                    if (!evaluatedMovement)
                    {
                        CharacterStateControl orthoPlayer = FindOrthoPlayer();
                        if (orthoPlayer)
                        {
                            yield return StartCoroutine(ShootWithEyes(orthoPlayer));
                            numActionsRemainThisTurn--;
                        }

                        evaluatedMovement = true;
                        CreateMovementPath();
                        finishedEvaluateTurn = true;
                    }
                    else
                    {
                        // Later passes strike the closest hostile in vision. Failing that, they
                        // fire a beam if one lines up and powers are usable. Both of the last two
                        // outcomes end the turn with no actions left.
                        CharacterStateControl closestMeleeTarget = characterVision.ClosestHostileInRange();
                        if (closestMeleeTarget != null && persistentStateControl.CanAttack())
                        {
                            yield return StartCoroutine(AttackActionCoroutine(closestMeleeTarget.characterFieldElement, closestMeleeTarget.characterModelRef));
                        }
                        else
                        {
                            CharacterStateControl orthoPlayer = FindOrthoPlayer();
                            if (orthoPlayer && persistentStateControl.CanUsePower())
                            {
                                yield return StartCoroutine(ShootWithEyes(orthoPlayer));

                                numActionsRemainThisTurn = 0;
                                turnEnded = true;
                                finishedEvaluateTurn = true; ;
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
            }
            else
            {
                turnEnded = true;
                finishedEvaluateTurn = true;
            }
        }
    }
    IEnumerator ShootWithEyes(CharacterStateControl target)
    {
        Vector3 dirToTarget = (target.characterModelRef.transform.position - characterModelRef.transform.position).normalized;

        // Turns the direction vector into a grid step (col, row), which is used to walk the line
        // from this enemy's element.
        Character.CreateGridDirection(dirToTarget, out int col, out int row);

        StartCoroutine( (characterModelRef as InitiateConfessor).ActivateBeamFX(dirToTarget, 0.5f));

        List<FieldElement> affectedFieldElements = GameField.instance.GetFieldElementLine(row, col, characterFieldElement.FieldElementRow, characterFieldElement.FieldElementCol);

        // This is the same 0.5 s passed to the beam effect above, so the damage lands while the
        // beam shows.
        yield return new WaitForSeconds(0.5f);

        // One shared Blind effect setup is passed to every hit.
        PersistentEffectSetupData[] blindEffect = new PersistentEffectSetupData[] {
            new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Blind, 2, true, 0),
        };

        // Every character on the line is hit, with no hostility check, and gets a laser impact
        // effect at its preferred attack transform.
        for (int i = 0; i < affectedFieldElements.Count; i++)
        {
            Character characterObject = affectedFieldElements[i].GetCharacter();
            if (characterObject)
            {
                StartCoroutine(characterObject.characterStateControl.ReceiveDamage(this, characterModelRef.transform.position, damageFromBeam, "", true, true, true, true, blindEffect));

                TriggerStandard fxGO = EnvironmentControl.instance.GetLaserImpactFX();
                fxGO.transform.position = characterObject.preferredAttackTransform.transform.position;
                fxGO.Activate();
            }
        }

        yield return new WaitForSeconds(2f);
    }

    CharacterStateControl FindOrthoPlayer()
    {
        // Returns the first hostile, in turn-list order, that shares a row or column with this
        // enemy, or null if there is none. Distance and anything in between are not checked.
        // Example: from row 3, col 5, a hostile at row 3, col 9 qualifies.
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if (!IsHostile(MasterControl.instance.characterTurnList[i]))
                continue;

            if (IsOrthogonalTo(MasterControl.instance.characterTurnList[i]))
            {
                return MasterControl.instance.characterTurnList[i];
            }
        }

        return null;
    }
    bool IsOrthogonalTo(CharacterStateControl other)
    {
        return (characterFieldElement.FieldElementRow == other.characterFieldElement.FieldElementRow || characterFieldElement.FieldElementCol == other.characterFieldElement.FieldElementCol);
    }

    private IEnumerator Teleport()
    {
        // A valid destination holds a collectible and lies outside this enemy's vision range.
        GameField.IsValidFieldElement isValidPowerTarget = (FieldElement fieldElement) =>
        {            
            if (fieldElement.GetCollectible() && !characterVision.ObjectInRange(fieldElement))
                return true;

            return false;
        };
        MasterAudio.PlaySoundAndForget("SixTeleport");

        FieldElement targetElement = GameField.instance.GetRandomEmptyFieldElement(isValidPowerTarget);
        // With no valid element, the routine stops before any effect or movement.
        if (targetElement == null)
        {
            Debug.Log("six tried to teleport to a null location.");
            yield break;
        }

        teleportFXOut.transform.position = characterModelRef.transform.position;
        teleportFXOut.Activate();

        yield return new WaitForSeconds(0.1f);

        // The collectible on the destination is picked up and removed, and both elements are
        // cleared before the model is placed.
        Collectible coll = targetElement.GetCollectible();
        if (coll)
        {
            coll.PickedUp();
        }
        targetElement.RemoveObject();
        characterFieldElement.RemoveObject();

        teleportFXIn.transform.position = targetElement.GetLocator().position;
        teleportFXIn.Activate();

        SetCharacterFieldElement(targetElement);
        yield return StartCoroutine(targetElement.PlaceObject(characterModelRef));

        // Collectibles are respawned after the landing has taken one.
        CollectibleControl.instance.RespawnCollectibles();

        yield return new WaitForSeconds(1);
    }

    public override void OnReachedMinimumHealth()
    {
        // Only the fleeing variant with an activity registers it, and only once.
        if (runsAwayWhenKilled && activityWhenKilled != null && !activitiesTriggered)
        {
            activitiesTriggered = true;
            MasterControl.instance.RegisterTurnCompleteActivity(activityWhenKilled);
        }
    }

    public override IEnumerator ReceiveDamage(MonoBehaviour damageSource, Vector3 positionOfEnemy, int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo = true, bool showDamageAnimations = true, PersistentEffectSetupData[] optionalEffects = null, bool ignoreDifficultyAdjustment = false)
    {
        yield return StartCoroutine(base.ReceiveDamage(damageSource, positionOfEnemy, damage, uiPrefex, rotateTowardsDamageDealer, useArmour, showUIInfo, showDamageAnimations, optionalEffects, ignoreDifficultyAdjustment));

        // Runs after the base damage handling, so currHealth already reflects this hit.
        if (!runsAwayWhenKilled && killsOtherEnemiesOnDeath)
        {
            if (currHealth <= 0)
            {
                List<EnemyStateControl> enemies = MasterControl.instance.GetActiveEnemyControllers();
                for (int i = 0; i < enemies.Count; i++)
                {
                    if (enemies[i] == this)
                        continue;

                    // Each other enemy takes damage equal to its own current health, sent with
                    // armour off and difficulty adjustment ignored. The hit comes from one unit in
                    // front of that enemy.
                    int newDmg = enemies[i].currHealth;
                    Vector3 dmgPos = enemies[i].characterModelRef.transform.position + enemies[i].characterModelRef.transform.forward;
                    StartCoroutine(enemies[i].ReceiveDamage(this, dmgPos, newDmg, "", true, false, false, true, null, true));
                }
            }
        }
    }

    public IEnumerator Despawn()
    {
        // Marks this enemy killed, clears its grid element, plays the teleport-out effect and
        // hides the model. Only then are MasterControl, the model and PersistentStateControl told
        // of the removal.
        state = State.Killed;

        characterFieldElement.RemoveObject();

        MasterAudio.PlaySoundAndForget("SixTeleport");
        teleportFXOut.transform.position = characterModelRef.transform.position;
        teleportFXOut.Activate();

        characterModelRef.gameObject.SetActive(false);
        MasterControl.instance.CharacterKilled(this, true);
        characterModelRef.SetDamageFX(false);
        characterModelRef.DeactivateAndDisableUI();
        persistentStateControl.TargetKilled(this);

        RespawnCollectibles(0.5f);
        yield return null;
    }
}
