/*
 * Makes a character immune to damage for a number of turns while playing staged FX. Adding plays
 * the begin FX, waits half a second and then starts the idle loop. Each hit plays the hit FX, and
 * each turn begin counts the duration down or cleans up a dead target. Cleanup runs as a routine
 * that stops the idle FX, plays the end FX for half a second, and only then removes the effect and
 * destroys its object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 109
public class InvulnerableEffect : PersistentTargetedEffect {
    /// <summary>
    /// Each trigger is optional, and every use checks it first.
    /// </summary>
    public TriggerPersistentEffectFX triggerBegin;
    public TriggerPersistentEffectFX triggerIdle;
    public TriggerPersistentEffectFX triggerHit;
    public TriggerPersistentEffectFX triggerEnd;

    public override string GetEffectName() {
       return I2.Loc.ScriptLocalization.Effect_Name.Invulnerability;
    }

    public override string GetEffectText() {
       return I2.Loc.ScriptLocalization.Effect_Text.DamageImmunity;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character) {

        // MortarBot2 gets smaller particles, with a start size of 0.7, raised 0.06 above the
        // effect's origin.
        if (character.characterType == CharacterType.MortarBot2) {
                float size = 0.7f;
                float offsetY = 0.06f;

                ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
                for (int i=0; i<particleSystems.Length; i++) {
                    var main = particleSystems[i].main;
                    main.startSize = size;

                    Vector3 pKpos = Vector3.zero;
                    pKpos.y = offsetY;
                    particleSystems[i].transform.localPosition = pKpos;

                }
        }

        if (triggerBegin) {
            triggerBegin.Activate(character.characterModelRef.gameObject);
        }

        yield return new WaitForSeconds(0.5f);

        if (triggerIdle) {
            triggerIdle.Activate(character.characterModelRef.gameObject);
        }
    }

    public override IEnumerator TargetDamaged(CharacterStateControl character) {
        if (triggerHit) {
            triggerHit.Activate(character.characterModelRef.gameObject);
        }
        yield break;
    }

    public override IEnumerator TargetTurnBegins(CharacterStateControl character) {
        if (!character.IsAlive()) {
            CleanUpAndDestroy(character);
        } else {
            UpdateDurationAndCheckForDestroy(character);
        }
        yield break;
    }

    public override void CleanUpAndDestroy(CharacterStateControl character) {
        // The end routine is started after the stop, because starting it first would halt it too.
        StopAllCoroutines();
        StartCoroutine(CleanUpAndDestroyRoutine(character));
    }

    IEnumerator CleanUpAndDestroyRoutine(CharacterStateControl character) {
        if (triggerIdle && triggerIdle.isActivated) {
            triggerIdle.Deactivate();
        }

        if (triggerEnd) {
            triggerEnd.Activate(character.characterModelRef.gameObject);
            yield return new WaitForSeconds(0.5f);
        }

        // The effect stays in the character's list for the whole wait on the end FX.
        character.persistentStateControl.RemoveEffectFromList(this);

        if (gameObject != null) {
            Destroy(gameObject);
        }
    }

}
