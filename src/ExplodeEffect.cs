/*
 * Makes a character shake for a few turns and then explode, dealing twice its maximum health to
 * itself and optional splash damage to its neighbours. Adding runs a two-second shake and plays
 * the sound. Each turn begin lowers the duration first; once it reaches zero, the character shakes
 * again, takes the self damage, and every other character in the surrounding grid is damaged at
 * the same moment. All of that is awaited before cleanup; otherwise a short, weaker shake marks
 * the countdown. ShakeCharacter controls the model's local rotation while it runs and restores it
 * at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Optional setup data whose splashDamage replaces the component's own value.
/// </summary>
public class ExplodeEffectData : PersistentTargetedEffectData {
    public int splashDamage = 0;
}

public class ExplodeEffect : PersistentTargetedEffect {

    public TriggerPersistentEffectFX explodeCharacterFX;
    /// <summary>
    /// Damage dealt to each neighbouring character when the explosion happens; 0 disables the
    /// splash.
    /// </summary>
    public int splashDamage = 0;

    public override string GetEffectName() {
       return I2.Loc.ScriptLocalization.Effect_Name.Explode;
    }

    public override string GetEffectText() {
        if (GetMinDuration() == 1) {
           return I2.Loc.ScriptLocalization.Effect_Text.WillExplodeIn1Round;
        }
        return I2.Loc.ScriptLocalization.Effect_Text.WillExplodeInXRounds.Replace("#", GetMinDuration().ToString());
    }

    public override int GetDisplayDuration() {
        return GetMinDuration();
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character) {
        // The apply sound plays only after this two-second shake has finished.
        yield return StartCoroutine(ShakeCharacter(3f, 2f, character));

        if (!string.IsNullOrEmpty(sfxApplyDamage)) {
            DarkTonic.MasterAudio.MasterAudio.PlaySound(sfxApplyDamage);
        }
    }

    public override IEnumerator TargetTurnBegins(CharacterStateControl character) {
        if (character.IsAlive()) {
            // The duration is lowered before the check, so the turn begin that brings it to zero
            // is the one that explodes.
            DecreaseDuration();

            if (GetMinDuration() == 0) {
                yield return StartCoroutine(ShakeCharacter(3f, 1f, character));

                // Twice the current maximum health; a current maximum of 30 gives 60.
                int dmg = character.currMaxHealth * 2;
                Vector3 knockBackVector = character.characterModelRef.transform.position + character.characterModelRef.transform.forward;
                yield return StartCoroutine(character.ReceiveDamage(this,
                                                                    knockBackVector,
                                                                    dmg,
                                                                    GetEffectNameForDamage(),
                                                                    true,
                                                                    false,
                                                                    true,
                                                                    true,
                                                                    null, true));

                int splashDmg = 0;
                // When custom data is present it decides the splash amount, even if that amount is
                // 0.
                if (this.customDataObject != null) {
                    int customDamage = (this.customDataObject as ExplodeEffectData).splashDamage;
                    splashDmg = customDamage;
                }
                else {
                    splashDmg = splashDamage;
                }

                if (splashDmg > 0) {
                    // Collects the field elements within range 1 of the exploding character; null
                    // entries are skipped below.
                    List<FieldElement> adjacentFieldElements = GameField.instance.GetCustomGridAsList(character.characterFieldElement, 1);
                    List<Coroutine> splashRoutines = new List<Coroutine>();
                    for (int i = 0; i < adjacentFieldElements.Count; i++) {
                        if (adjacentFieldElements[i] != null) {
                            FieldElementObject obj = adjacentFieldElements[i].GetObject();
                            if (obj is Character) {
                                // The exploding character itself is left out of the splash.
                                if (obj != character.characterModelRef) {
                                    Character enemyCharacter = (Character)obj;
                                    // Splash hits are started without waiting, so all neighbours
                                    // take damage at once; they are awaited together before the
                                    // cleanup below.
                                    splashRoutines.Add(StartCoroutine(enemyCharacter.characterStateControl.ReceiveDamage(this, character.characterModelRef.transform.position, splashDmg, "", true, true, true, true, null, true)));
                                }
                            }
                        }
                    }
                    for (int i = 0; i < splashRoutines.Count; i++) {
                        yield return splashRoutines[i];
                    }
                }

                // Cleanup runs only after the self damage and every splash hit have finished.
                CleanUpAndDestroy(character);

            }
            else {
                //a bit hacky but standard implementation doesnt play nicely with this,
                yield return StartCoroutine(ShakeCharacter(1.5f, 0.4f, character));
            }
        }
        else {
            CleanUpAndDestroy(character);
        }
    }

    public override void CleanUpAndDestroy(CharacterStateControl character) {
        character.persistentStateControl.RemoveEffectFromList(this);
        explodeCharacterFX.DeactivateAndDestroy(1f);

        if (gameObject != null) {
            Destroy(gameObject);
        }

    }

    IEnumerator ShakeCharacter(float shakeStrength, float shakeTime, CharacterStateControl character) {
        // The explode FX is activated at the start of every shake.
        explodeCharacterFX.Activate(character.characterModelRef.gameObject);

        // The rotation is captured once, so each frame's offset is measured from the same base
        // instead of building on the last frame.
        Vector3 currentRotation = character.characterModelRef.transform.localRotation.eulerAngles;

        bool useLookRotation = character.characterModelRef.rotatesWhenMoving;
        while (shakeTime > 0) {
            shakeTime -= Time.deltaTime;

            // Each axis gets a random offset in [-1, 1] scaled by the strength, so a strength of 3
            // tilts the model by up to 3 degrees per axis.
            Vector3 shakeVectorRotation = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            shakeVectorRotation *= shakeStrength;

            Quaternion shakeQuaternion = Quaternion.Euler(currentRotation + shakeVectorRotation);

            character.characterModelRef.transform.localRotation = shakeQuaternion;
            yield return null;
        }

        // Restores the captured rotation and the rotatesWhenMoving flag read at the start.
        character.characterModelRef.transform.localRotation = Quaternion.Euler(currentRotation);
        character.characterModelRef.rotatesWhenMoving = useLookRotation;
    }

}
