/*
 * A flamer turret that sweeps fire across a cone. It turns to face the chosen target at 90 degrees
 * per second. After the weapon's impact delay, it damages every target in range whose angle is
 * within half the field of view, each with its own attack value and one Fire persistent effect. It
 * then runs the special power and persistent-state hooks. Unlike the base turret, the impact delay
 * comes before the special power hooks, attackScore is not recomputed, and the closing pause is
 * 0.5 seconds rather than 1.5.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using DarkTonic.MasterAudio;

public class TurretFlamerStateControl : TurretStateControl {
    public override void Init(FieldElement spawnFieldElement) {
        base.Init(spawnFieldElement);

        startQuaternion = Quaternion.Euler(-90.0f, startRotation, 0);
        ((TurretFlamer)characterModelRef).turretRotationQuaternion = startQuaternion;
        originalAGL = modAGL;
        if (MasterControl.instance.roundCount >= 2) {
            modAGL = 1;
        }
    }


    protected override IEnumerator AttackActionCoroutine(FieldElement attackThisElement, Character attackThisCharacter) {
        state = State.Attack;
        ((Turret)characterModelRef).lineOfSightIndicator.Deactivate();

        // Zeroing the actions stops TurnTurrentCoroutine from starting another attack while its
        // sweep continues.
        numActionsRemainThisTurn = 0;
        Turret turret = characterModelRef as Turret;

        // Points from the target to the turret. For a target straight along +z, this gives
        // (0,0,-1), which CalculateDegreesToDirection turns into 270.
        Vector3 directionToTarget = characterModelRef.transform.position - attackThisCharacter.transform.position;
        directionToTarget.y = 0;
        directionToTarget.Normalize();

        float rotToEnd = CalculateDegreesToDirection(directionToTarget);
        Quaternion targetRotation = Quaternion.Euler(-90.0f, rotToEnd, 0);
        // Turns at 90 degrees per second until within 0.05 degrees, so a 45 degree turn takes
        // about half a second.
        while (turret.turretRotationQuaternion != targetRotation && Mathf.Abs(Quaternion.Angle(turret.turretRotationQuaternion, targetRotation)) > .05f) {
            turret.turretRotationQuaternion = Quaternion.RotateTowards(turret.turretRotationQuaternion, targetRotation, Time.deltaTime * 90.0f);
            yield return null;
        }

        characterModelRef.AttackInit(attackThisCharacter);

        // This value for the primary target only drives the weapon animation; the damage below
        // recomputes a value for each target.
        int attackAmount = CalculateFinalAttackValue(attackThisCharacter.characterStateControl);

        if (weapon) {
            weapon.CharacterAttackInit(attackThisCharacter.characterStateControl, attackAmount);
        }
        if (weapon) {
            yield return new WaitForSeconds(weapon.weaponImpactDelay);
        }

        List<CharacterStateControl> visibleTargets = characterVision.AllTargetsInRange(characterFieldElement, false);
        Turret turret2 = characterModelRef as Turret;

        PersistentEffectSetupData[] effect = new PersistentEffectSetupData[1];
        // A single Fire effect of strength 1; the same array is passed to every target hit.
        effect[0] = new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Fire, 1);
        for (int i = 0; i < visibleTargets.Count; i++) {
            // A cone test: with turretFieldOfView 45, targets up to 22.5 degrees off the facing
            // are burned, and the primary target is hit only if it passes this test.
            if (turret2.GetAngleToTarget(visibleTargets[i]) <= turretFieldOfView / 2.0f) {
                attackAmount = CalculateFinalAttackValue(visibleTargets[i]);
                // Not yielded, so all targets take damage in parallel while the attack continues.
                StartCoroutine(visibleTargets[i].ReceiveDamage(this, characterModelRef.transform.position, attackAmount, "", true, true, true, true, effect));
            }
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



        // The turn waits 0.5 seconds here, against 1.5 in the base turret.
        yield return new WaitForSeconds(.5f);
    }

}
