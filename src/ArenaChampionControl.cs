/*
 * Runs one evaluation pass of the champion's turn as a coroutine and adds boss behaviour to the
 * base enemy turn: taunts at health thresholds, a one-time haste that raises actions per turn to
 * three, and a recurring supercharged attack at low health. Every branch of the evaluation loop
 * sets finishedEvaluateTurn, so each call does exactly one pass after waiting a frame. A hit that
 * lowers a living target's health goes on to DrainHighestPower. Taunts block in ShowConvo until
 * the dialogue system reports that the conversation has ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaChampionControl : EnemyStateControl
{
    /// <summary>
    /// Set when haste fires and never cleared here, so the haste bonus is granted at most once per
    /// instance.
    /// </summary>
    bool extraTurnActivated = false;
    [Range(0f, 1f)]
    public float hasteHealthThreshold = .5f;
    [Range(0f, 1f)]
    public float superChargeThreshold = .2f;
    public TriggerStandard superChargeFX;
    public int superChargeTurnLimit = 4;
    /// <summary>
    /// Cooldown counted in evaluation passes between supercharges; while it is above zero, each
    /// low-health pass spends one count instead of charging.
    /// </summary>
    public int superChargeCounter = 0;
    public int superChargeDamage = 75;
    /// <summary>
    /// True from the moment the charge is gathered until the next attack uses it up.
    /// </summary>
    bool isSuperCharged = false;


    /// <summary>
    /// These are absolute health values, unlike the normalized thresholds above. Taunt0 is checked
    /// first, so with 60 health and neither taunt shown, taunt0 plays this turn and taunt1 plays on
    /// a later turn.
    /// </summary>
    public int healthForTaunt0 = 150;
    public int healthForTaunt1 = 75;

    public bool hasShownTaunt0;
    public bool hasShownTaunt1;

    public string taunt0;
    public string taunt1;

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;
        bool finishedEvaluateTurn = false;

        // CONVO #1
        if (this.numActionsRemainThisTurn == this.numActionsAllowedPerTurn)
        {
            // Taunts are only considered when no action has been spent yet this turn, which is the
            // first pass of a turn.
            if (!hasShownTaunt0 && this.currHealth < healthForTaunt0)
            {
                yield return StartCoroutine(ShowConvo(taunt0));
                hasShownTaunt0 = true;
            }
            else if(!hasShownTaunt1 && this.currHealth < healthForTaunt1)
            {
                yield return StartCoroutine(ShowConvo(taunt1));
                hasShownTaunt0 = true;
                hasShownTaunt1 = true;
            }
        }

        while(!finishedEvaluateTurn)
        {
            yield return null;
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
                else if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
                {
                    turnEnded = true;
                    finishedEvaluateTurn = true;
                }
                else
                {
                    if (this.numActionsRemainThisTurn > 0)
                    {
                        // Haste fires the first time normalized health falls below
                        // hasteHealthThreshold. The action budget is refilled to three, so the
                        // current turn also gets three fresh actions, not just later turns.
                        if(!extraTurnActivated && this.currHealthNormalized < hasteHealthThreshold)
                        {
                            extraTurnActivated = true;
                            characterModelRef.ShowSpecialPowerFX(true);
                            characterModelRef.DisplayUIInfo("HASTE");
                            yield return new WaitForSeconds(2f);
                            numActionsAllowedPerTurn = 3;
                            numActionsRemainThisTurn = numActionsAllowedPerTurn;
                        }

                        // With the defaults (threshold .2, limit 4), the first low-health pass
                        // charges and sets the counter to 4. The next four uncharged passes count
                        // it down to 0, and the fifth charges again. While charged, this block is
                        // skipped and the counter holds.
                        if(!isSuperCharged && this.currHealthNormalized < superChargeThreshold)
                        {
                            if (superChargeCounter <= 0)
                            {
                                isSuperCharged = true;
                                superChargeCounter = superChargeTurnLimit;

                                // The effect is reparented onto the model and its local transform
                                // is reset, so it sits on the character and follows it.
                                superChargeFX.transform.SetParent(characterModelRef.transform);
                                superChargeFX.transform.localPosition = Vector3.zero;
                                superChargeFX.transform.localRotation = Quaternion.identity;
                                superChargeFX.transform.localScale = Vector3.one;
                                superChargeFX.Activate();

                                characterModelRef.DisplayUIInfo("FOCUSSED ATTACK");
                                characterModelRef.ShowSpecialPowerFX(true);
                                yield return new WaitForSeconds(2f);
                            }
                            else
                            {
                                superChargeCounter--;
                            }
                        }

                        // The first pass with evaluatedMovement unset only plans a movement path
                        // and then ends evaluation. Attacking or extra movement happens on later
                        // passes.
                        if (!evaluatedMovement)
                        {
                            evaluatedMovement = true;
                            CreateMovementPath();

                            finishedEvaluateTurn = true;
                        }
                        else
                        {
                            CharacterStateControl closestCharacter = characterVision.ClosestHostileInRange();
                            if (closestCharacter != null && persistentStateControl.CanAttack())
                            {
                                // Health is recorded before the attack so that a drain only
                                // follows a hit that actually lowered it.
                                int targetCharacterHealth = closestCharacter.currHealth;

                                // super charge check                                
                                int attackScoreDelta = attackScore;
                                if (isSuperCharged)
                                {                                    
                                    attackScore = superChargeDamage;
                                }

                                yield return StartCoroutine(AttackActionCoroutine(closestCharacter.characterFieldElement, closestCharacter.characterModelRef));

                                // super charge check
                                if (isSuperCharged)
                                {
                                    // The charge is spent on this single attack whether or not it
                                    // dealt damage.
                                    isSuperCharged = false;
                                    attackScore = attackScoreDelta;
                                    superChargeFX.Deactivate();
                                }

                                if (closestCharacter.IsAlive() && 
                                    closestCharacter.currHealth < targetCharacterHealth)
                                {                                    
                                    // find highest ability, check for ready(progress == 1)
                                    yield return StartCoroutine( DrainHighestPower(closestCharacter) );
                                }
                            }
                            else if(useUpAllTurnsWithMovement)
                            {
                                CreateMovementPath();
                                // A null or empty path means there is nowhere to move, so the turn
                                // ends. Otherwise the pass pauses half a second before finishing.
                                if(movementPath == null || movementPath.Count ==0)
                                {
                                    turnEnded = true;
                                }
                                else
                                {
                                    yield return new WaitForSeconds(.5f);
                                }
                            }
                            else
                            {
                                // With no target in range and no movement fallback, the remaining
                                // actions are discarded and the turn ends.
                                this.numActionsRemainThisTurn = 0;
                                turnEnded = true;
                                finishedEvaluateTurn = true;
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
        }
    }

    /// <summary>
    /// Picks one of the target's powers: a fully charged one if any exist (chosen at random when
    /// there are several), otherwise the one with the highest partial progress. A power at zero
    /// progress is never chosen. With no candidate, nothing is drained and there is no delay.
    /// Example: progress values 0.4 and 0.7 with none full give the 0.7 power.
    /// </summary>
    IEnumerator DrainHighestPower(CharacterStateControl targetCharacter)
    {
        // if multiple powers are fully charged, drain a random one
        List<SpecialPower> filledPowers = new List<SpecialPower>();
        SpecialPower highestPower = null;
        float highestProgress = 0f;
        for(int i=0; i< targetCharacter.specialPowers.Length-1; i++)
        {
            // A hero's empty power slot holds null.
            if (targetCharacter.specialPowers[i] == null)
            {
                continue;
            }
            float currProgress = targetCharacter.specialPowers[i].percentReadyToActivate;
            // Exact equality with 1 marks a full charge, and full powers never enter the
            // highest-progress comparison.
            if(currProgress == 1f)
            {
                filledPowers.Add(targetCharacter.specialPowers[i]);
            }
            else if(currProgress > highestProgress)
            {
                highestProgress = targetCharacter.specialPowers[i].percentReadyToActivate;
                highestPower = targetCharacter.specialPowers[i];
            }
        }

        if(filledPowers.Count > 0)
        {
            if(filledPowers.Count > 1)
            {
                Utilities.ShuffleList<SpecialPower>(filledPowers);
                highestPower = filledPowers[Random.Range(0, filledPowers.Count-1)];
            }
            else
            {
                highestPower = filledPowers[0];
            }
        }
        
        if (highestPower != null)
        {
            highestPower.Drain();
            // The drain effect is taken from EnvironmentControl and placed at the target's
            // preferred attack point before it is activated.
            TriggerTileDrainFX tileDrainFX = EnvironmentControl.instance.GetTileDrainFX();
            tileDrainFX.transform.position = targetCharacter.characterModelRef.preferredAttackTransform.transform.position;
            tileDrainFX.Activate();
            // The message names the drained power's type. A type outside these four shows no
            // message but is still drained.
            if(highestPower.GetPowerType() == SpecialPower.SpecialType.Health)
            {
                targetCharacter.characterModelRef.DisplayUIInfo("HEART POWER DRAINED");
            }
            else if(highestPower.GetPowerType() == SpecialPower.SpecialType.Melee)
            {
                targetCharacter.characterModelRef.DisplayUIInfo("HAND POWER DRAINED");
            }
            else if(highestPower.GetPowerType() == SpecialPower.SpecialType.Ranged)
            {
                targetCharacter.characterModelRef.DisplayUIInfo("EYE POWER DRAINED");
            }
            else if(highestPower.GetPowerType() == SpecialPower.SpecialType.Will)
            {
                targetCharacter.characterModelRef.DisplayUIInfo("MIND POWER DRAINED");
            }
            yield return new WaitForSeconds(1f);
        }        
    }

    /// <summary>
    /// Starts the dialogue named by conversationFile and checks every frame until its end callback
    /// sets the captured flag. If the callback never runs, the caller waits indefinitely.
    /// </summary>
    IEnumerator ShowConvo(string conversationFile)
    {
        bool dialogueComplete = false;
        DialogueController2.instance.LoadDialogue(
            convoPath: conversationFile,
            cbConversationEnded: new System.Action(
                ()=>
                {
                    dialogueComplete = true;
                }),
            presetStartingID: ""
            );
        while (!dialogueComplete)
        {
            yield return null;
        }
    }
}
