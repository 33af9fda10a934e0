/*
 * Drives a ghost enemy that carries a ranged and a melee weapon and can order the ghost thugs in
 * the turn list to attack together. The ranged weapon is the default, and during turn evaluation
 * the weapon field is switched to the melee weapon only for a strike on an adjacent hostile, then
 * switched straight back. StartPhaseCoroutine counts turnsBeforeSpecialCounter down,
 * CheckAndActivateSpecial reads it, and the evaluation loop resets it when SpecialPowerRoutine
 * runs. SpecialPowerRoutine starts GetThugToAttackTarget for each thug that has a hostile in
 * range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class GhostLieutenantStateControl : EnemyStateControl
{
    /// <summary>
    /// Positioned at the model's preferred attack transform and activated when the special fires.
    /// </summary>
    public TriggerStandard specialFX;

    /// <summary>
    /// The special is blocked until the counter reaches zero; the counter starts at zero, is
    /// decremented at each start phase and is reset when the special is used.
    /// </summary>
    const int turnsBeforeSpecial = 3;
    int turnsBeforeSpecialCounter;

    /// <summary>
    /// Both weapons are initialised in CreateWeapon, and the weapon field points at one of them at
    /// a time.
    /// </summary>
    [SerializeField]
    protected Weapon weaponMelee;
    [SerializeField]
    protected Weapon weaponRanged;

    /// <summary>
    /// True only while an adjacent-hostile strike in EvaluateTurnPhaseCoroutine has swapped the
    /// melee weapon in, because each such swap is undone right after the attack.
    /// </summary>
    public bool usingMeleeWeapon => weapon == weaponMelee;

    protected override void CreateCharacter()
    {
        // The model must exist before its eye piece can be set up, so the base call comes first.
        // The model is expected to be a GhostLieutenant.
        base.CreateCharacter();
        (characterModelRef as GhostLieutenant).SetupEyePiece();
    }
    protected override void CreateWeapon()
    {
        // The ranged weapon is the resting choice. Both are initialised here so either can be
        // swapped in mid-turn without further setup.
        weapon = weaponRanged;
        weaponRanged.Init(this);
        weaponMelee.Init(this);
    }
    protected override IEnumerator StartPhaseCoroutine()
    {
        // Counts down once per start phase and stops at zero, the value at which the special is
        // allowed.
        if (turnsBeforeSpecialCounter > 0)
            turnsBeforeSpecialCounter--;

        return base.StartPhaseCoroutine();
    }
    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;
        bool finishedEvaluateTurn = false;
        // Each pass waits a frame, takes at most one decision and then leaves the loop. The first
        // four branches end the turn when an end was requested, this enemy is dead, the level is
        // over, or no actions remain.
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
                // First decision of the turn: a melee strike on an adjacent hostile, then either
                // the special or a movement path.
                if (!evaluatedMovement)
                {
                    float unused;
                    // A range of 1 limits the search to hostiles next to this enemy.
                    CharacterStateControl closestMeleeTarget = characterVision.ClosestHostileInRange(out unused, 1f, characterFieldElement);
                    if (closestMeleeTarget && persistentStateControl.CanAttack())
                    {
                        weapon = weaponMelee;

                        characterModelRef.SetRotationSpeedMax();
                        yield return StartCoroutine(AttackActionCoroutine(closestMeleeTarget.characterFieldElement, closestMeleeTarget.characterModelRef));

                        // Restores the ranged weapon and the view distance so that later passes
                        // see the default setup again.
                        weapon = weaponRanged;
                        characterVision.ResetViewDistance();
                    }

                    // The special fires only when no adjacent hostile was found. After a melee
                    // strike the enemy plans movement instead.
                    if (CheckAndActivateSpecial() && !closestMeleeTarget)
                    {
                        // Example: the counter is set to 3 on turn N and reads 2 and 1 after the
                        // start phases of N+1 and N+2, so the special is blocked on those turns
                        // and allowed again at N+3.
                        turnsBeforeSpecialCounter = turnsBeforeSpecial;
                        yield return StartCoroutine(SpecialPowerRoutine());
                        // The special uses every remaining action and also counts as this turn's
                        // movement decision.
                        numActionsRemainThisTurn = 0;
                        evaluatedMovement = true;
                        finishedEvaluateTurn = true;
                    }
                    else
                    {
                        CreateMovementPath();
                        evaluatedMovement = true;
                        finishedEvaluateTurn = true;
                    }
                }
                else
                {
                    float unused;
                    // After movement, an adjacent hostile is struck with the melee weapon first.
                    CharacterStateControl closestMeleeTarget = characterVision.ClosestHostileInRange(out unused, 1f, characterFieldElement);
                    if (closestMeleeTarget != null && persistentStateControl.CanAttack())
                    {
                        weapon = weaponMelee;

                        yield return StartCoroutine(AttackActionCoroutine(closestMeleeTarget.characterFieldElement, closestMeleeTarget.characterModelRef));

                        weapon = weaponRanged;
                        characterVision.ResetViewDistance();
                    }
                    else
                    {
                        // Otherwise the ranged weapon, which is still selected, is used on the
                        // closest hostile within the locked view distance.
                        closestMeleeTarget = characterVision.ClosestHostileInRange(out unused, characterVision.lockedViewDistance, characterFieldElement);

                        if (closestMeleeTarget != null && persistentStateControl.CanAttack())
                        {
                            yield return StartCoroutine(AttackActionCoroutine(closestMeleeTarget.characterFieldElement, closestMeleeTarget.characterModelRef));
                        }
                        else
                        {
                            CreateMovementPath();

                            // A null or empty path means there is nowhere to go, so the turn ends.
                            // Otherwise a half-second pause follows before the next pass.
                            if (movementPath == null || movementPath.Count == 0)
                                turnEnded = true;
                            else
                                yield return new WaitForSeconds(0.5f);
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

    private bool CheckAndActivateSpecial()
    {
        // All three conditions are required: the countdown is at zero, the turn list holds at
        // least two ghost thugs, and every one of those thugs has a hostile in range. Example:
        // with two thugs where one sees no hostile, this returns false. The method only checks the
        // conditions and activates nothing.
        if (turnsBeforeSpecialCounter > 0) 
            return false;

        List<GhostThugStateControl> thugs = new List<GhostThugStateControl>();
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if (MasterControl.instance.characterTurnList[i] is GhostThugStateControl)
                thugs.Add(MasterControl.instance.characterTurnList[i] as GhostThugStateControl);
        }
        if (thugs.Count <= 1) return false;

        bool everyonesVisible = true;
        for (int i = 0; i < thugs.Count; i++)
        {
            if (!thugs[i].characterVision.AnyHostileInRange())
            {
                everyonesVisible = false;
                break;
            }
        }

        return everyonesVisible;
    }
    private IEnumerator SpecialPowerRoutine()
    {
        List<GhostThugStateControl> thugs = new List<GhostThugStateControl>();

        CharacterStateControl focusTarget = null;
        // The power banner is shown even if no focus target is found below. In that case only the
        // final 2.5 s wait follows.
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, I2.Loc.ScriptLocalization.Combat.ConcentrateFire);

        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if (MasterControl.instance.characterTurnList[i] is GhostThugStateControl)
                thugs.Add(MasterControl.instance.characterTurnList[i] as GhostThugStateControl);
        }
        // The lieutenant turns toward the first thug's closest hostile. With no thugs, or no
        // hostile for that thug, the animation, the effect and the thug attacks are all skipped.
        if (thugs.Count > 0)
            focusTarget = thugs[0].characterVision.ClosestHostileInRange();

        if (focusTarget)
        {
            Vector3 lookVect = focusTarget.characterModelRef.transform.position - characterModelRef.transform.position;
            characterModelRef.SetRotationFromLookDirection(lookVect, false);
            characterModelRef.SetRotationSpeedMax();

            characterModelRef.animator.CrossFade("Special", 0.02f);
            specialFX.transform.position = characterModelRef.preferredAttackTransform.position;
            specialFX.Activate();

            yield return new WaitForSeconds(1f);

            // Each thug attacks its own closest hostile, which may differ from the focus target.
            // Attacks are started without waiting, 0.2 s apart, and thugs with no hostile are
            // passed over.
            for (int i = 0; i < thugs.Count; i++)
            {
                CharacterStateControl thugEnemy = thugs[i].characterVision.ClosestHostileInRange();
                if (thugEnemy)
                {
                    StartCoroutine(GetThugToAttackTarget(thugs[i], thugEnemy.characterModelRef));
                    yield return new WaitForSeconds(0.2f);
                }
            }
        }

        // This wait runs in every case, so the routine takes at least 2.5 s. The thug attacks
        // started above are not awaited.
        yield return new WaitForSeconds(2.5f);
    }
    private IEnumerator GetThugToAttackTarget( GhostThugStateControl thug, Character attackThisCharacter)
    {
        // Runs an attack with the thug's model and, when the thug has a weapon, with that weapon
        // at its own strength. The wait before AttackExecuted uses the impact delay of this
        // lieutenant's current weapon, which is the ranged one outside a melee swap.
        thug.characterModelRef.AttackInit(attackThisCharacter);

        float impactDelay = weapon.weaponImpactDelay;
        if (thug.weapon)
            thug.weapon.CharacterAttackInit(attackThisCharacter.characterStateControl, thug.weapon.GetWeaponAttackStrength());

        yield return new WaitForSeconds(impactDelay);

        yield return StartCoroutine(thug.characterModelRef.AttackExecuted(attackThisCharacter));
    }

    public override void KillCharacter(MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true)
    {
        base.KillCharacter(killerIfKnown, positionOfKiller, specialDeathType, informCharacterModel); 

        // After the base death handling, the melee weapon's renderer is given the killer's
        // position, whichever weapon is currently selected.
        weaponMelee.weaponRender.CharacterKilled(positionOfKiller);
    }
}
