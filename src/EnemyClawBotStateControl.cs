/*
 * An enemy whose turn prefers a spin attack at most once per turn. The spin is used when more than
 * one hostile character stands in the adjacent tiles and no Malady enemy is adjacent. Otherwise
 * the first evaluation plans movement, and later ones attack the closest hostile in range or plan
 * movement again. StartPhaseCoroutine resets the once-per-turn flag. Death plays an effect after
 * the base kill, while Despawn removes the enemy through a teleport effect instead.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using I2.Loc;

public class EnemyClawBotStateControl : EnemyStateControl
{
    public TriggerStandard killedFX;
    public int spinAttackDamage = 10;
    /// <summary>
    /// Number of turns of Bleed applied along with each spin hit.
    /// </summary>
    public int spinAttackBleedDuration = 3;

    /// <summary>
    /// Set when a spin starts and cleared in StartPhaseCoroutine, which limits the spin to one per
    /// turn.
    /// </summary>
    private bool doneSpinThisTurn = false;
    private SFXHelper sfxHelper;
    public TriggerStandard teleportFX;
    // ---------------------------------------------------------------------
    // Public functions
    // ---------------------------------------------------------------------
    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);
        // The model may lack an SFXHelper; SpinAttack checks for null before playing sound.
        sfxHelper = characterModelRef.GetComponent<SFXHelper>();
    }

    //PHASE A: CHECK FOR REMOVAL
    protected override IEnumerator StartPhaseCoroutine()
    {
        // This method contains no yield, so the flag is cleared as soon as it is called, before
        // the base coroutine is run.
        doneSpinThisTurn = false;
        return base.StartPhaseCoroutine();
    }



    // ---------------------------------------------------------------------
    // Private functions
    // ---------------------------------------------------------------------
    IEnumerator SpinAttack()
    {
        // Shows the power name, waits 1.5 s, then plays the animation, sound and effect. The hits
        // are started without waiting, and the 2.5 s wait that follows covers them.
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Power_Name.SpinAttack.ToUpper());
        yield return new WaitForSeconds(1.5f);
        characterModelRef.animator.CrossFade("SpinAttack", 0.01f);
        if(sfxHelper)
            sfxHelper.PlaySFX(eSFX.ATTACK_2);
        characterModelRef.ShowSpecialPowerFX(true);
        StartCoroutine(DamageSurroundingCharacters());
        yield return new WaitForSeconds(2.5f);
        yield return null;
    }

    /// <summary>
    /// Targets are taken as a snapshot before any damage is dealt, so the set of characters hit
    /// does not change while the hits land.
    /// </summary>
    IEnumerator DamageSurroundingCharacters()
    {
        //1. Collect the targets first
        List<FieldElement> splashList = null;
        List<CharacterStateControl> targets = new List<CharacterStateControl>();
        splashList = GameField.instance.GetCustomGridAsList(
            characterFieldElement,
            1);
        if (splashList != null)
        {
            for (int i = 0; i < splashList.Count; i++)
            {
                if (splashList[i].GetCharacter())
                {
                    CharacterStateControl charControler = splashList[i].GetCharacter().characterStateControl;
                    // Every adjacent character other than the claw bot is hit, whether or not it
                    // is hostile.
                    if (charControler != null && charControler != this)
                    {
                        targets.Add(charControler);
                    }
                }
            }
        }

        //2. THen call the damage to it
        yield return new WaitForSeconds(0.3f);
        var delayBetweenAttacks = new WaitForSeconds(0.1f);
        PersistentEffectSetupData[] effectData = new PersistentEffectSetupData[] {
            new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Bleed, spinAttackBleedDuration, true)
        };
        // Hits are staggered 0.1 s apart after an initial 0.3 s. For example, three targets are
        // hit at 0.3, 0.4 and 0.5 s, and each damage coroutine then runs on its own.
        for(int i=0;i<targets.Count;i++){
            StartCoroutine(
                targets[i].ReceiveDamage(
                    this,
                    characterModelRef.transform.position,
                    spinAttackDamage,
                    "",
                    true,
                    true,
                    true,
                    true,
                    effectData));
            yield return delayBetweenAttacks;
        }


    }

    //PHASE B: EVALUATE TURN
    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;
        bool turnJobDone = false;
        while (!turnJobDone)
        {
            // Waits one frame before each check, so every pass of the loop starts on a new frame.
            yield return 0;

            //FIRST: if end turn requested -> turnEnded
            if (endTurnRequested)
            {
                turnEnded = true;
                turnJobDone = true;
            }
            //SECOND: if dead -> turnEnded
            else if (!IsAlive())
            {
                turnEnded = true;
                turnJobDone = true;
            }
            //THIRD: if mission complete or failed -> turnEnded
            else if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
            {
                turnEnded = true;
                turnJobDone = true;
            }
            //FOURTH: if numActions remain -> Evaluate movement, closest, ranged, etc.
            else if (numActionsRemainThisTurn > 0)
            {

                //SPECIAL First check if we should do a spin attack
                int numTargetsSurroundingMove = 0;
                bool maladyNear = false;
                // The surroundings are scanned only if no spin has happened this turn; otherwise
                // the count stays 0 and the spin branch is skipped.
                if (!doneSpinThisTurn)
                {
                    List<FieldElement> splashList = null;

                    splashList = GameField.instance.GetCustomGridAsList(
                            characterFieldElement,
                            1);

                    if (splashList != null)
                    {
                        for (int i = 0; i < splashList.Count; i++)
                        {
                            if (splashList[i].GetCharacter() != null)
                            {
                                if (IsHostile(splashList[i].GetCharacter().characterStateControl))
                                {
                                    numTargetsSurroundingMove++;

                                }

                                // Any adjacent Malady enemy cancels the spin, and the break stops
                                // counting, because the count no longer matters.
                                if (splashList[i].GetCharacter().characterStateControl is EnemyMaladyStateControl)
                                {
                                    maladyNear = true;
                                    break;
                                }
                            }

                        }
                    }
                }

                


                // For example, two adjacent hostiles with no Malady present trigger a spin that
                // costs one action; a single hostile falls through to movement or attack.
                if (numTargetsSurroundingMove >1 && !maladyNear)
                {
                    doneSpinThisTurn = true;
                    yield return StartCoroutine(SpinAttack());
                    numActionsRemainThisTurn--;
                    turnJobDone = true;
                }
                else if (!evaluatedMovement)
                {
                    // The first pass only plans movement and ends this evaluation without ending
                    // the turn.
                    evaluatedMovement = true;
                    CreateMovementPath();
                    turnJobDone = true;
                }
                else
                {

                    // Attacks the closest hostile in range if attacking is allowed; otherwise it
                    // plans movement, and an empty path ends the turn.
                    CharacterStateControl closestCharacter = characterVision.ClosestHostileInRange();
                    if (closestCharacter != null && persistentStateControl.CanAttack())
                    {
                        yield return StartCoroutine(AttackActionCoroutine(closestCharacter.characterFieldElement, closestCharacter.characterModelRef));
                    }
                    else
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
                    turnJobDone = true;
                }
            }
            //LAST: Set turnEnded -> turnEnded
            else
            {
                turnEnded = true;
                turnJobDone = true;
            }
        }
    }

    public override void KillCharacter(
        MonoBehaviour killerIfKnown = null,
        Vector3 positionOfKiller = new Vector3(),
        SpecialDeathType specialDeathType = SpecialDeathType.None,
        bool informCharacterModel = true)
    {
        // The base kill runs first, then the effect is placed at the model's position.
        base.KillCharacter(killerIfKnown, positionOfKiller, specialDeathType, informCharacterModel);
        killedFX.transform.position = characterModelRef.transform.position;
        killedFX.Activate();
    }

    /// <summary>
    /// Removes the claw bot from the field without the kill effect. It clears the tile, hides the
    /// model behind an optional teleport effect, reports the removal to MasterControl with false,
    /// and turns off damage effects and UI. It then clears persistent-effect targeting and respawns
    /// collectibles after 0.5 s.
    /// </summary>
    public IEnumerator Despawn()
    {
        state = State.Killed;
        characterFieldElement.RemoveObject();

        if (teleportFX)
        {
            teleportFX.transform.position = characterModelRef.transform.position;
            teleportFX.Activate();
        }

        characterModelRef.gameObject.SetActive(false);
        MasterControl.instance.CharacterKilled(this, false);
        //Cancel any damage fx on the claw
        characterModelRef.SetDamageFX(false);
        characterModelRef.DeactivateAndDisableUI();

        persistentStateControl.TargetKilled(this);
        RespawnCollectibles(0.5f);

        yield return null;
    }

}
