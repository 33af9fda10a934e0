/*
 * Adds an area stun to the laser projectile: the laser travel and player ducking come from
 * ProjectileLaser, and this override replaces its hit step. Characters found in the grid around
 * the target are handled in two ways. The character on the target element takes full damage, and
 * CYBER characters there are also stunned. Other CYBER characters take half damage and a stun,
 * while other races are untouched.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class ProjectileEmpRound : ProjectileLaser {

    /// <summary>
    /// Reads source.characterModelRef for the damage origin, so it needs a non-null source.
    /// Registered persistent effects are not passed to ReceiveDamage here.
    /// </summary>
    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        this.impactFX.transform.position = GetAttackPositionFromFieldElement(target).position;
        this.impactFX.transform.rotation = Quaternion.identity;
        this.impactFX.Activate();

        List<FieldElement> targetRingList = GameField.instance.GetCustomGridAsList(target, 1, null);

        for (int i = 0; i < targetRingList.Count; ++i) {
            if (targetRingList[i]) {
                FieldElementObject objectRef = targetRingList[i].GetObject();
                if (objectRef) {
                    if (objectRef is Character) {
                        CharacterStateControl characterRef = ((Character)objectRef).characterStateControl;
                        // The target-element check splits direct and ring hits, so a character
                        // that appears on the target element takes the direct-hit branch.
                        if (characterRef.characterFieldElement != target) {
                            //EMP effect
                            if (characterRef.characterRace == CharacterRace.CYBER) {
                                PersistentEffectSetupData[] shockStun = new PersistentEffectSetupData[] { new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Stun, 2) };
                                // For example, damage 30 gives 15 splash. Each ReceiveDamage call
                                // gets its own new stun array.
                                int damageTotal = Mathf.RoundToInt(damage * 0.5f);
                                characterRef.characterModelRef.DisplayUIInfo("EMP!");
                                StartCoroutine(characterRef.ReceiveDamage(this, source.characterModelRef.transform.position, damageTotal, damageUIPrefix, true, true, true, true, shockStun));
                            }
                        } else {
                            PersistentEffectSetupData[] shockStun = null;
                            if (characterRef.characterRace == CharacterRace.CYBER) {
                                characterRef.characterModelRef.DisplayUIInfo("EMP!");
                                shockStun = new PersistentEffectSetupData[] { new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Stun, 2) };
                            }
                            StartCoroutine(characterRef.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, shockStun));
                        }
                    }
                }

            }
        }

        yield break;
    }

}
