/*
 * Waits until the round count leaves zero, then turns every turret in the scene into one that
 * attacks anything. It places a copy of a given effect at each turret's preferred attack point and
 * triggers it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivitySetTurretsAttackAnything : LevelActivity
{
    // Init

    public TriggerStandard fritzFXRef;

    //====================
    // Methods
    //====================

    public override IEnumerator StartActivity()
    {
        // Wait a round before this activates.
        while (MasterControl.instance.roundCount == 0)
        {
            yield return null;
        }

        // Reached only once roundCount is nonzero; turrets that are inactive at that point are not
        // found.
        TurretStateControl[] turrets = FindObjectsOfType<TurretStateControl>();

        for(int i = 0; i < turrets.Length; i ++)
        {
            turrets[i].SetAttacksAnything();

            // Each turret gets its own copy of the effect prefab.
            TriggerStandard newFX = Instantiate(fritzFXRef) as TriggerStandard;

            if (newFX)
            {
                // The scale is saved before the copy is parented and then restored as a local
                // value, so the effect keeps its prefab scale under the attach point.
                Vector3 newFXScale = newFX.transform.localScale;

                // The attach point is the turret model's preferredAttackTransform, with position
                // and rotation zeroed under it.
                newFX.transform.SetParent(turrets[i].characterModelRef.preferredAttackTransform);

                newFX.transform.localPosition = Vector3.zero;
                newFX.transform.localRotation = Quaternion.identity;
                newFX.transform.localScale = newFXScale;

                newFX.Activate();
            }
        }

        yield return null;
    }
}
