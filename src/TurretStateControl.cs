/*
 * A stationary turret enemy whose facing is stored on the Turret model as Euler(-90, yaw, 0). Each
 * turn it ends early if asked, if dead, if the level is over or if no actions remain. Otherwise it
 * attacks the first visible target within half its field of view, or turns by rotationPerTurn and
 * attacks any target that enters the cone during the turn. An attack faces the target at
 * rotationSpeed and runs the weapon, special power and persistent-state hooks. Hostility covers
 * every other character when attacksAnything is set, OUTSIDERs always, and otherwise the base
 * rules.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using DarkTonic.MasterAudio;

public class TurretStateControl : EnemyStateControl {
    /// <summary>
    /// Starting yaw in degrees; Init builds startQuaternion from it.
    /// </summary>
    public float startRotation;

    /// <summary>
    /// When set, each turn's rotation aims at startQuaternion instead, so the turret turns back to
    /// its start facing.
    /// </summary>
    public bool isRotationLocked;

    /// <summary>
    /// This can change at runtime: locked180 flips its sign when the sweep limit is passed.
    /// </summary>
    public float rotationPerTurn = 45.0f;

    /// <summary>
    /// The full cone width; a target must be within half of it, for example 22.5 degrees for the
    /// default 45.
    /// </summary>
    public float turretFieldOfView = 45.0f;

    internal Quaternion startQuaternion;

    /// <summary>
    /// Degrees per second for every rotation; CalculateDegreesToDirection and the locked180 start
    /// value also use it as a 90 degree offset.
    /// </summary>
    internal const float rotationSpeed = 90.0f;

    /// <summary>
    /// Records modAGL before it is forced to 1 from round 2 onward.
    /// </summary>
    internal int originalAGL;

    public bool attacksAnything;

    public bool locked180;

    Vector3 attackPos = Vector3.zero;

    /// <summary>
    /// Running sweep total for locked180; it starts at 90 and resets to 0 on each reversal.
    /// </summary>
    float accumulatedRotation;

    public override void Init(FieldElement spawnFieldElement) {
        base.Init(spawnFieldElement);

        startQuaternion = Quaternion.Euler(-90.0f, startRotation, 0);
        ((Turret)characterModelRef).turretRotationQuaternion = startQuaternion;
        originalAGL = modAGL;
        if (MasterControl.instance.roundCount >= 2) {
            modAGL = 1;
        }
        if (locked180) {
            accumulatedRotation = rotationSpeed;
        }
    }

    protected override IEnumerator EvaluateTurnPhaseCoroutine() {
        currTurnPhase = TurnPhase.EvaluateTurn;
        state = State.EvaluateTurn;


        bool events_complete = false;
        while (!events_complete) {
            // Yields first, so each pass of the loop begins on a new frame.
            yield return null;


            if (endTurnRequested) {
                turnEnded = true;
                events_complete = true;
            }
            else if (!IsAlive()) {
                turnEnded = true;
                events_complete = true;
            }
            else if (MasterControl.instance.currLevelControl.isCompletedOrFailed()) {
                turnEnded = true;
                events_complete = true;
            }
            else if (numActionsRemainThisTurn > 0) {
                CharacterStateControl target = null;
                List<CharacterStateControl> visibleTargets = characterVision.AllTargetsInRange(characterFieldElement, true);
                for (int i = 0; i < visibleTargets.Count; i++) {
                    // Takes the first qualifying target in list order.
                    if (((Turret)characterModelRef).GetAngleToTarget(visibleTargets[i]) <= turretFieldOfView / 2.0f) {
                        target = visibleTargets[i];
                        break;
                    }
                }

                if (target != null) {
                    yield return StartCoroutine(AttackActionCoroutine(target.characterFieldElement, target.characterModelRef));
                    turnEnded = true;
                    events_complete = true;
                }
                else {
                    // With no target in the cone, the turret spends its action turning, and the
                    // turn ends either way.
                    yield return StartCoroutine(TurnTurrentCoroutine());
                    turnEnded = true;
                    events_complete = true;
                }
            }
            else {
                turnEnded = true;
                events_complete = true;
            }
        }
    }

    protected IEnumerator TurnTurrentCoroutine() {
        state = State.Movement;
        // The action is spent before the sweep, so a target seen mid-sweep is attacked only if
        // another action remains.
        numActionsRemainThisTurn--;

        characterFieldElement.CharacterMoveInit();
        if (weapon) {
            weapon.CharacterMovementInit();
        }

        MasterAudio.PlaySound("TurretServo");
        yield return new WaitForSeconds(.5f);

        Turret turret = characterModelRef as Turret;

        Quaternion originalRotation = turret.turretRotationQuaternion;
        // The end facing is found by setting the node to the current rotation, rotating it about
        // world Z, reading the result and then restoring the node.
        turret.turretRotationNode.rotation = originalRotation;
        if (locked180) {
            accumulatedRotation = accumulatedRotation + rotationPerTurn;
            Debug.Log("new accumulated rot: " + accumulatedRotation);
            // For example, with step 45 the total goes 90, 135, 180, then 225; that passes 180, so
            // the step becomes -45 and the total resets to 0. That turn already turns by -45.
            if (accumulatedRotation > 180 || accumulatedRotation <= -180) {
                rotationPerTurn = -rotationPerTurn;
                accumulatedRotation = 0;
            }
        }
        turret.turretRotationNode.Rotate(0.0f, 0.0f, rotationPerTurn, Space.World);
        Quaternion rotationEnd = turret.turretRotationNode.rotation;
        turret.turretRotationNode.rotation = originalRotation;
        if (isRotationLocked) {
            rotationEnd = startQuaternion;
        }

        // RotateTowards reaches the exact target, so this equality test ends. An attack inside the
        // loop leaves the facing elsewhere, and the sweep then resumes toward rotationEnd.
        while (turret.turretRotationQuaternion != rotationEnd) {
            yield return null;
            turret.turretRotationQuaternion = Quaternion.RotateTowards(turret.turretRotationQuaternion, rotationEnd, Time.deltaTime * rotationSpeed);
            if (numActionsRemainThisTurn > 0) {
                List<CharacterStateControl> visibleTargets = characterVision.AllTargetsInRange(characterFieldElement, true);
                CharacterStateControl target = null;
                for (int i = 0; i < visibleTargets.Count; i++) {
                    // No break here, so the last qualifying target is chosen, unlike the
                    // first-match choice during turn evaluation.
                    if (((Turret)characterModelRef).GetAngleToTarget(visibleTargets[i]) <= turretFieldOfView / 2.0f) {
                        target = visibleTargets[i];
                    }
                }
                if (target != false) {
                    attackPos = target.characterModelRef.transform.position;
                    yield return StartCoroutine(AttackActionCoroutine(target.characterFieldElement, target.characterModelRef));
                }
            }
        }

        yield return StartCoroutine(characterModelRef.MovementEnd());

        yield return new WaitForSeconds(.5f);
    }

    protected override IEnumerator AttackActionCoroutine(FieldElement attackThisElement, Character attackThisCharacter) {

        state = State.Attack;
        ((Turret)characterModelRef).lineOfSightIndicator.Deactivate();

        // Zeroing the actions ends the turn's actions, which caps a sweep at one attack.
        numActionsRemainThisTurn = 0;
        Turret turret = characterModelRef as Turret;

        Vector3 directionToTarget = characterModelRef.transform.position - attackThisCharacter.transform.position;
        directionToTarget.y = 0;
        directionToTarget.Normalize();

        float rotToEnd = CalculateDegreesToDirection(directionToTarget);
        Quaternion targetRotation = Quaternion.Euler(-90.0f, rotToEnd, 0);

        if (locked180) {
            accumulatedRotation = accumulatedRotation + rotToEnd;
        }

        // Stops within 0.05 degrees, since the rotated value may never match targetRotation
        // exactly.
        while (turret.turretRotationQuaternion != targetRotation && Mathf.Abs(Quaternion.Angle(turret.turretRotationQuaternion, targetRotation)) > .05f) {
            turret.turretRotationQuaternion = Quaternion.RotateTowards(turret.turretRotationQuaternion, targetRotation, Time.deltaTime * rotationSpeed);
            yield return null;
        }

        characterModelRef.AttackInit(attackThisCharacter);

        // attackScore is refreshed before the final value is worked out for this target.
        attackScore = CalculateCurrentAttackStrength();
        int attackAmount = CalculateFinalAttackValue(attackThisCharacter.characterStateControl);

        if (weapon) {
            weapon.CharacterAttackInit(attackThisCharacter.characterStateControl, attackAmount);
        }

        SpecialPower[] specialPowers = null;
        int numSpecialPowers = 0;
        if (specialPowerControl != null) {


            specialPowers = specialPowerControl.specialPowers;
            numSpecialPowers = specialPowers.Length;
            for (int i = 0; i < numSpecialPowers; i++) {
                if (specialPowers[i] != null && specialPowers[i].IsActive()) {
                    yield return StartCoroutine(specialPowers[i].CharacterAttackInit(attackThisCharacter.characterStateControl));
                }
            }
        }


        yield return StartCoroutine(persistentStateControl.TargetAttackInit(this, attackThisCharacter.characterStateControl));


        // Unlike the flamer, the impact delay comes after the special power and persistent-state
        // attack-start hooks.
        if (weapon) {
            yield return new WaitForSeconds(weapon.weaponImpactDelay);
        }


        yield return StartCoroutine(characterModelRef.AttackExecuted(attackThisCharacter));


        if (specialPowers != null) {
            numSpecialPowers = specialPowers.Length;
            for (int i = 0; i < numSpecialPowers; i++) {
                if (specialPowers[i] != null && specialPowers[i].IsActive()) {
                    yield return StartCoroutine(specialPowers[i].CharacterAttackExecuted(attackThisCharacter.characterStateControl));
                }
            }
        }
        yield return StartCoroutine(persistentStateControl.TargetAttackExecuted(this, attackThisCharacter.characterStateControl));



        yield return new WaitForSeconds(1.5f);
    }

    internal float CalculateDegreesToDirection(Vector3 directionToTarget) {

        // Heading from Atan2(x, z) in degrees, plus 90, wrapped into [0, 360). For example,
        // direction (1,0,0) gives 90 + 90 = 180.
        return Mathf.Repeat(((float)Mathf.Atan2 (directionToTarget.x, directionToTarget.z) * Mathf.Rad2Deg) + rotationSpeed, 360.0f);
    }

    public override bool IsHostile(CharacterStateControl characterController) {
        // With attacksAnything, every character but this turret counts as hostile, before the race
        // and base checks run.
        if (attacksAnything && characterController != this) {
            return true;
        }
        if (characterController.characterRace == CharacterRace.OUTSIDER) {
            return true;
        }
        return base.IsHostile(characterController);
    }

    public void SetAttacksAnything() {
        // This flag makes IsHostile treat every other character as a target.
        attacksAnything = true;
    }
}
