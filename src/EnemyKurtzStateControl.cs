/*
 * Drives a support-style boss enemy's turn. Three turn counters, decremented at the start of each
 * turn and reloaded from inspector values, gate three special powers that pick a random or
 * lowest-health target within a square tile range and play staged animations. Each evaluation
 * tries DoSpecialPowers first, then either picks a pathing behaviour from health and ally count or
 * falls back to a melee attack or a fresh movement path. A forced mutation kills a non-hostile
 * target and spawns a zombie enemy on its tile. Reaching minimum health can queue a level activity
 * once, and Despawn removes the boss from the field with a teleport effect.
 */
using DarkTonic.MasterAudio;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyKurtzStateControl : EnemyStateControl
{
    /// <summary>
    /// Registered with MasterControl as a turn-complete activity the first time health reaches the
    /// minimum, and only when runsAwayWhenKilled is set; it may be left null.
    /// </summary>
    public LevelActivity activityWhenKilled;
    public bool canUsedForcedMutation;
    /// <summary>
    /// Chooses which zombie a forced mutation spawns: ZombieSlicer when set, ZombieMelee otherwise.
    /// </summary>
    public bool spawnSlicers;
    public bool runsAwayWhenKilled = true;
    /// <summary>
    /// Init copies the initial values into the private counters, and each successful use reloads
    /// the subsequent value. With an initial value of 0, the first start phase drops the counter to
    /// -1, so that power is ready on the very first turn.
    /// </summary>
    public int initialTurnsBeforeForcedMutation;
    public int subsequentTurnsBeforeForcedMutation = 3;
    public int initialTurnsBeforeLethalInjection;
    public int subsequentTurnsBeforeLethalInjection = 3;
    public int initialTurnsBeforeHealingSerum = 3;
    public int subsequentTurnsBeforeHealingSerum = 3;
    /// <summary>
    /// Ranges are counted in tiles on both axes by FieldElementInRange, so a range of 1 covers the
    /// eight surrounding tiles.
    /// </summary>
    public int forcedMutationRange = 1;
    public int healingRange = 1;
    public int curseRange = 1;

    public TriggerStandard specialFX;
    /// <summary>
    /// Moved onto the mutated target and activated once the forced-mutation animation has finished.
    /// </summary>
    public TriggerStandard mutationFX;
    public TriggerStandard healFX;

    /// <summary>
    /// A counter at 0 or below means the power is ready.
    /// </summary>
    private int turnsBeforeForcedMutation;

    [HideInInspector]
    public int turnsBeforeLethalInjection;

    private int turnsBeforeHealingSerum;

    /// <summary>
    /// Cached yields created in Init and reused by every power coroutine: 1.5 s while the power
    /// name swipe shows, then about 1.77 s for the special animation.
    /// </summary>
    private WaitForSeconds timeToWaitForSpecialPowerInfo;
    private WaitForSeconds timeToWaitForSpecialPowerAnim;

    /// <summary>
    /// Set when any power fires; cleared at the start of EvaluateTurnPhaseCoroutine and used to
    /// skip lethal injection and the normal attacks after a power.
    /// </summary>
    private bool didPower;

    /// <summary>
    /// Guards OnReachedMinimumHealth so the kill activity is registered only once, even if minimum
    /// health is reached again.
    /// </summary>
    private bool activitiesTriggered;
    private EnemyPathfinderKurtz pathfinder;

    /// <summary>
    /// Worked example: a counter reset to 3 during a turn reads 2, 1 and then 0 at the next three
    /// start phases, so the power is ready again on the third turn after use.
    /// </summary>
    protected override IEnumerator StartPhaseCoroutine()
    {
        //This must run at start of each turn, otherwise it will occur on move phase that player doesn't see
        turnsBeforeForcedMutation--;
        turnsBeforeLethalInjection--;
        turnsBeforeHealingSerum--;
        return base.StartPhaseCoroutine();
    }

    public bool FieldElementInRange(FieldElement testObject, FieldElement fromElement, int range)
    {
        // This shortcut only applies when range exceeds both the row count and the column count;
        // if it exceeds just one of them, the distance test below still runs.
        if (range > GameField.instance.GameFieldRows
            && range > GameField.instance.GameFieldCols)
        {
            return true;
        }
        else
        {
            // Square test: both the column and the row difference must be within range, so
            // diagonal tiles count as one step. Example: range 1, target at column 3 row 5 and
            // source at column 2 row 6 gives 1 and 1, so true; a target at column 4 gives a column
            // difference of 2, so false.
            int distCol = Mathf.Abs(testObject.FieldElementCol - fromElement.FieldElementCol);
            int distRow = Mathf.Abs(testObject.FieldElementRow - fromElement.FieldElementRow);
            if (distCol <= range && distRow <= range)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only registers the activity and does not remove the character itself; with
    /// runsAwayWhenKilled false, or on a repeated call, nothing happens.
    /// </summary>
    public override void OnReachedMinimumHealth()
    {
        if (runsAwayWhenKilled == true && activitiesTriggered == false)
        {
            activitiesTriggered = true;
            if (activityWhenKilled != null)
            {
                MasterControl.instance.RegisterTurnCompleteActivity(activityWhenKilled);
            }           
        }
    }

    /// <summary>
    /// Removes the boss as a teleport. State and tile are cleared before any wait, the model hides
    /// after 0.2 s, and the kill is reported after a further 0.5 s.
    /// </summary>
    public IEnumerator Despawn()
    {
        state = State.Killed;
        characterFieldElement.RemoveObject();
        MasterAudio.PlaySoundAndForget("SixTeleport");
        TriggerStandard triggerFx = EnvironmentControl.instance.GetBeamDownFX();
        // GetBeamDownFX may return nothing; the teleport still completes, only without the beam.
        if (triggerFx)
        {
            triggerFx.transform.position = characterModelRef.transform.position;
            triggerFx.Activate();
        }
        yield return new WaitForSeconds(0.2f);
        characterModelRef.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        // The kill is reported only after the model has been hidden and 0.7 s have passed in
        // total.
        MasterControl.instance.CharacterKilled(this, true);
        characterModelRef.SetDamageFX(false);
        characterModelRef.DeactivateAndDisableUI();
        persistentStateControl.TargetKilled(this);
        RespawnCollectibles(.5f);
        yield return null;
    }

    /// <summary>
    /// Counters and cached waits are set after base.Init. The pathfinder component is fetched once
    /// here, and ChooseMovementBehaviour later changes its behaviour.
    /// </summary>
    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);
        turnsBeforeForcedMutation = initialTurnsBeforeForcedMutation;
        turnsBeforeLethalInjection = initialTurnsBeforeLethalInjection;
        turnsBeforeHealingSerum = initialTurnsBeforeHealingSerum;
        timeToWaitForSpecialPowerInfo = new WaitForSeconds(1.5f);
        timeToWaitForSpecialPowerAnim = new WaitForSeconds(1.7666666f);
        pathfinder = GetComponent<EnemyPathfinderKurtz>();
    }

    /// <summary>
    /// Tries the powers in a fixed order: forced mutation, then lethal injection only if no power
    /// has fired yet, then healing serum. The healing check does not look at didPower, so a heal
    /// can follow another power in the same call. Each power that fires reloads its counter and
    /// ends the turn. Nothing happens while the persistent state forbids powers.
    /// </summary>
    IEnumerator DoSpecialPowers()
    {
        if (persistentStateControl.CanUsePower() == false)
        {
            yield break;
        }

        // Candidates are characters not hostile to this boss, excluding any other instance of this
        // class, whose race is Ambiguous and that stand within forcedMutationRange.
        if (turnsBeforeForcedMutation <= 0)
        {
            List<CharacterStateControl> list = new List<CharacterStateControl>();
            for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
            {
                if (!IsHostile(MasterControl.instance.characterTurnList[i])
                    && !(MasterControl.instance.characterTurnList[i] is EnemyKurtzStateControl)
                    && MasterControl.instance.characterTurnList[i].characterRace == CharacterRace.Ambiguous
                    && FieldElementInRange(MasterControl.instance.characterTurnList[i].characterFieldElement, characterFieldElement, forcedMutationRange))
                {
                    list.Add(MasterControl.instance.characterTurnList[i]);
                }
            }
            if (list.Count > 0)
            {
                // The counter is reloaded before the coroutine runs, whereas lethal injection
                // reloads its counter only after its coroutine ends.
                turnsBeforeForcedMutation = subsequentTurnsBeforeForcedMutation;
                CharacterStateControl target = list[Random.Range(0, list.Count)];
                yield return StartCoroutine(ForcedMutation(target));
                turnEnded = true;
                didPower = true;
            }
        }

        // Targets hostile characters in curse range that are not barriers and not already Cursed,
        // so a character that has the Cursed effect is never picked again.
        if (turnsBeforeLethalInjection <= 0 && didPower == false)
        {
            List<CharacterStateControl> list = new List<CharacterStateControl>();
            List<CharacterStateControl> allChars = MasterControl.instance.characterTurnList;
            for (int i = 0; i < allChars.Count; i++)
            {
                if (allChars[i].IsHostile(this)
                    && !(allChars[i] is DestructibleBarrierStateControl)
                    && allChars[i].persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Cursed) == false
                    && FieldElementInRange(allChars[i].characterFieldElement, characterFieldElement, curseRange))
                {
                    list.Add(allChars[i]);
                }
            }
            if (list.Count > 0)
            {
                yield return StartCoroutine(LethalInjection(list[Random.Range(0, list.Count)]));
                turnsBeforeLethalInjection = subsequentTurnsBeforeLethalInjection;
                turnEnded = true;
                didPower = true;
                yield return new WaitForSeconds(1f);
            }
        }

        if (turnsBeforeHealingSerum <= 0)
        {
            List<CharacterStateControl> list = new List<CharacterStateControl>();
            List<CharacterStateControl> allChars = MasterControl.instance.characterTurnList;
            for (int i = 0; i < allChars.Count; i++)
            {
                // Heal candidates are non-hostile characters other than this boss and not
                // barriers, within healingRange.
                if (allChars[i].IsHostile(this) == false
                    && allChars[i] != this
                    && !(allChars[i] is DestructibleBarrierStateControl)
                    && FieldElementInRange(allChars[i].characterFieldElement, characterFieldElement, healingRange))
                {
                    list.Add(allChars[i]);
                }
            }
            if (list.Count > 0)
            {
                //Target Lowest HP
                CharacterStateControl target = null;
                // Sentinel above any expected health. The strict less-than keeps the first of
                // equally hurt candidates, so health values 12, 8 and 8 pick the first 8. Only
                // candidates of this boss's race qualify, so target can stay null and no heal
                // happens.
                int lowestHP = 99999;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].currHealth < lowestHP && list[i].characterRace == characterRace)
                    {
                        lowestHP = list[i].currHealth;
                        target = list[i];
                    }
                }
                if (target != null)
                {
                    yield return StartCoroutine(HealingSerum(target));
                    didPower = true;
                    turnEnded = true;
                    turnsBeforeHealingSerum = subsequentTurnsBeforeHealingSerum;
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// Each loop pass waits a frame; a requested end, death, or a finished level ends the turn at
    /// once. The first evaluation of a turn chooses a behaviour, may attack, and builds a movement
    /// path. A later evaluation tries an attack, or a fresh path when no attack is possible.
    /// </summary>
    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;

        didPower = false;
        bool finishedEvaluateTurn = false;
        while (finishedEvaluateTurn == false)
        {
            yield return 0; //wait for next frame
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
                // On a later evaluation DoSpecialPowers runs a second time below. A power that
                // just fired is skipped there because its counter was reloaded, unless its
                // subsequent value is 0 or less.
                yield return StartCoroutine(DoSpecialPowers());

                if (evaluatedMovement == false)
                {
                    ChooseMovementBehaviour();

                    //kurtz also "attacks" when using axe even though he never moves
                    if (!didPower && pathfinder.pathingBehaviour == EnemyPathfinderKurtz.KurtzPathingBehavior.COWARD)
                    {
                        // This attack happens only on the first evaluation and only when no power
                        // fired; the movement path is still built afterwards.
                        CharacterStateControl attackTarget = characterVision.ClosestHostileInRange();
                        if (attackTarget && persistentStateControl.CanAttack())
                        {
                            yield return StartCoroutine(AttackActionCoroutine(attackTarget.characterFieldElement, attackTarget.characterModelRef));
                        }
                    }

                    // Setting this sends the next evaluation into the attack-or-move branch.
                    evaluatedMovement = true;

                    CreateMovementPath();
                    finishedEvaluateTurn = true;
                }
                else
                {
                    yield return StartCoroutine(DoSpecialPowers());

                    if (!didPower)
                    {
                        //score targets	
                        CharacterStateControl potentialAttackTarget = characterVision.ClosestHostileInRange();
                        if (potentialAttackTarget != null && persistentStateControl.CanAttack())
                        {
                            yield return StartCoroutine(AttackActionCoroutine(potentialAttackTarget.characterFieldElement, potentialAttackTarget.characterModelRef));
                        }
                        else
                        {
                            //This covers the effects of condemned and colloidal status
                            movementPath = null;
                            // movementPath is cleared first, so a character that cannot move is
                            // handled the same way as one with an empty path.
                            if (persistentStateControl.CanMove())
                            {
                                CreateMovementPath();
                            }

                            if (movementPath == null || movementPath.Count == 0)
                            {
                                //Edge case where movement and attack are both prevented,
                                //Should do something so it doesn't look like AI is broken
                                if (persistentStateControl.CanMove())
                                {
                                    // ShowNoAction plays only when movement was allowed but no
                                    // path was found; setting remaining actions to zero then ends
                                    // the turn.
                                    yield return StartCoroutine(((Kurtz)characterModelRef).ShowNoAction());
                                }
                                numActionsRemainThisTurn = 0;
                                turnEnded = true;
                            }
                            else
                            {
                                yield return new WaitForSeconds(0.5f);
                            }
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

    /// <summary>
    /// Below 20% health the boss turns coward: 15 of 100 gives 0.15 and COWARD. The float casts
    /// matter, because integer division would give 0 for any health below the maximum. Otherwise it
    /// supports allies when the heal is ready and at least one other non-hostile character exists
    /// anywhere in the turn list, and goes for melee in every other case.
    /// </summary>
    private void ChooseMovementBehaviour()
    {
        if ((float)currHealth / (float)maxHealth < 0.2f)
        {
            pathfinder.SetBehaviour(EnemyPathfinderKurtz.KurtzPathingBehavior.COWARD);
        }
        else
        {
            int numFriendlies = 0;
            for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
            {
                if(MasterControl.instance.characterTurnList[i] != this
                    && !IsHostile(MasterControl.instance.characterTurnList[i]))
                {
                    numFriendlies++;
                }
            }            

            if (turnsBeforeHealingSerum <= 0 && numFriendlies > 0)
            {
                pathfinder.SetBehaviour(EnemyPathfinderKurtz.KurtzPathingBehavior.SUPPORT_FRIENDLY);
            }
            else
            {
                pathfinder.SetBehaviour(EnemyPathfinderKurtz.KurtzPathingBehavior.MELEE_ATACK);
            }
        }
    }

    /// <summary>
    /// Jitters the model's local rotation by up to shakeStrength degrees on each axis every frame
    /// for shakeTime seconds, then restores the captured rotation and rotatesWhenMoving. The null
    /// checks matter because ForcedMutation kills the target two seconds into a three-second shake.
    /// </summary>
    IEnumerator ShakeCharacter(float shakeStrength, float shakeTime, CharacterStateControl character)
    {
        Vector3 currentRotation = character.characterModelRef.transform.localRotation.eulerAngles;
        bool useLookRotation = character.characterModelRef.rotatesWhenMoving;
        while (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            Vector3 shakeVector = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            shakeVector *= shakeStrength;
            Quaternion newRot = Quaternion.Euler(currentRotation + shakeVector);
            if (character && character.characterModelRef)
            {
                character.characterModelRef.transform.localRotation = newRot;
            }
            yield return null;
        }
        if (character && character.characterModelRef)
        {
            character.characterModelRef.transform.localRotation = Quaternion.Euler(currentRotation);
            character.characterModelRef.rotatesWhenMoving = useLookRotation;
        }
    }

    /// <summary>
    /// Faces the target and shows the power name for 1.5 s, then plays the curse animation. Next it
    /// starts the hit reaction and applies Cursed; the closing 2 s wait makes the caller wait for
    /// the effects.
    /// </summary>
    IEnumerator LethalInjection(CharacterStateControl target)
    {
        Vector3 direction = target.characterModelRef.transform.position - characterModelRef.transform.position;
        characterModelRef.SetRotationFromLookDirection(direction, false);
        characterModelRef.SetRotationSpeedMax();
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Combat.LethalInjection);
        yield return timeToWaitForSpecialPowerInfo;
        ((Kurtz)characterModelRef).ShowSpecialAnimation(target.characterModelRef.preferredAttackTransform, Kurtz.KurtzSpecialFX.Curse);
        yield return timeToWaitForSpecialPowerAnim;
        StartCoroutine(target.characterModelRef.Damaged(characterModelRef.transform.position, true));
        target.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Cursed, true);
        yield return new WaitForSeconds(2f);
    }

    IEnumerator HealingSerum(CharacterStateControl target)
    {
        Vector3 direction = target.characterModelRef.transform.position - characterModelRef.transform.position;
        characterModelRef.SetRotationFromLookDirection(direction, false);
        characterModelRef.SetRotationSpeedMax();
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Combat.HealingSerum);
        yield return timeToWaitForSpecialPowerInfo;
        ((Kurtz)characterModelRef).ShowSpecialAnimation(target.characterModelRef.preferredAttackTransform, Kurtz.KurtzSpecialFX.Heal);
        yield return timeToWaitForSpecialPowerAnim;
        // At or above full health including the bonus, the heal overcharges to the maximum plus a
        // quarter, rounded up: max 20, bonus 0 and health 20 gives increase 5, target 25 and
        // modifier 5. Otherwise it heals half of maxHealth rounded up, ignoring the bonus, so max
        // 15 heals 8.
        if (target.currHealth >= (target.maxHealth + target.maxHealthBonus))
        {
            int overchargeIncrease = Mathf.CeilToInt((target.maxHealth + target.maxHealthBonus) * 0.25f);
            int amountToSet = target.maxHealth + target.maxHealthBonus + overchargeIncrease;
            int modValue = amountToSet - target.currHealth;
            target.ModifyHealthOverCharge(modValue);
        }
        else
        {
            int healAmount = Mathf.CeilToInt((target.maxHealth) * 0.5f);
            target.ModifyHealth(healAmount, true);
        }
        TriggerStandard flashFX = EnvironmentControl.instance.GetHealthFlashFX();
        flashFX.transform.position = target.characterModelRef.transform.position;
        flashFX.Activate();
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// First runs every forced-mutation level activity not yet done, in array order. It then faces
    /// the target and shows the power name over the target, plays the mutation and shakes the
    /// target. Finally it explodes and kills the target and spawns the replacement enemy on the
    /// same tile.
    /// </summary>
    IEnumerator ForcedMutation(CharacterStateControl target)
    {
        //If level has an activity that answers to forced mutation, show it
        for (int l = 0; l < MasterControl.instance.currLevelControl.midLevelActivities.Length; l++)
        {
            if (MasterControl.instance.currLevelControl.midLevelActivities[l] is LevelActivityForcedMutation
                && ((LevelActivityForcedMutation)MasterControl.instance.currLevelControl.midLevelActivities[l]).alreadyDone == false)
            {
                yield return StartCoroutine(MasterControl.instance.currLevelControl.midLevelActivities[l].StartActivity());
            }
        }

        Vector3 direction = target.characterModelRef.transform.position - characterModelRef.transform.position;
        characterModelRef.SetRotationFromLookDirection(direction, false);
        characterModelRef.SetRotationSpeedMax();
        // The tile is captured before the kill because the replacement enemy is placed on it
        // afterwards.
        FieldElement tile = target.characterFieldElement;
        UIPowerInfoSwipe.instance.ActivateOnCharacter(target.characterModelRef, ScriptLocalization.Combat.Forced_Mutation);
        yield return timeToWaitForSpecialPowerInfo;
        MasterAudio.PlaySoundAndForget("KurtzForcedMutation", 1f, null, 1f);
        ((Kurtz)characterModelRef).ShowSpecialAnimation(target.characterModelRef.preferredAttackTransform, Kurtz.KurtzSpecialFX.ForceMutate);
        yield return timeToWaitForSpecialPowerAnim;
        target.characterModelRef.animator.CrossFade("Damage", 0.1f);
        mutationFX.transform.position = target.characterModelRef.transform.position;
        mutationFX.Activate();
        StartCoroutine(ShakeCharacter(1f, 3f, target));

        yield return new WaitForSeconds(2f);
        TriggerStandard playerExplodeFX = EnvironmentControl.instance.GetExplodePlayerOrganic();
        playerExplodeFX.transform.position = target.characterModelRef.transform.position;
        playerExplodeFX.Activate();
        target.KillImmediately(false);
        // The spawn waits until the end of the frame in which the target was killed.
        yield return new WaitForEndOfFrame();

        EnemyStateControl enemy = null;
        if (spawnSlicers)
        {
            enemy = MasterControl.instance.currLevelControl.levelControlManageEnemies.InstantiateEnemy(CharacterType.ZombieSlicer);
        }
        else
        {
            enemy = MasterControl.instance.currLevelControl.levelControlManageEnemies.InstantiateEnemy(CharacterType.ZombieMelee);
        }
        // InstantiateEnemy may return nothing, in which case no zombie appears. Otherwise the
        // zombie is initialised on the captured tile, shown, and given its spawn and damage
        // animations.
        if (enemy)
        {
            enemy.Init(tile);
            enemy.characterModelRef.gameObject.SetActive(true);
            StartCoroutine(enemy.characterModelRef.ForceSpawn());
            enemy.characterModelRef.animator.CrossFade("Damage", 0.1f);
        }

        yield return new WaitForSeconds(2f);
    }
}
