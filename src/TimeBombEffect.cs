/*
 * Countdown bomb: each turn begin shows the remaining turns, waits a second and counts down, and
 * once the smallest stack reaches 0 or the character is dead, the bomb detonates. Detonate plays a
 * warning, spawns a detached explosion and damages every character within one grid cell, dealing
 * full damage to the carrier and half to the others. Damage or death also detonates it at once,
 * and after each detonation the effect unregisters and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;	
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;


public class TimeBombEffect : PersistentTargetedEffect
{
    public TriggerPersistentEffectFX timeBombFX;
    public TriggerStandard durationFeedback;
    public Text durationText;

    public int detonationDamage = 25;
    public int detonationDamageSplash = 5;
    public TriggerPersistentEffectFX explosionFX;
    public ParticleSystem warningFX;

    public override string GetEffectName()
    {
        return I2.Loc.ScriptLocalization.Effect_Name.TimeBomb;
    }

    public override string GetEffectText()
    {
        return I2.Loc.ScriptLocalization.Effect_Text.TimeBomb;
    }

    public override int GetDisplayDuration()
    {
        // For display return the lowest value, most soon to explode turn amount.
        return GetMinDuration();
    }

    private IEnumerator Detonate(CharacterStateControl character)
    {
        // Warning Effect.
        warningFX.Play();

        // Waiting for the warning system's configured duration makes the explosion follow the
        // warning.
        yield return new WaitForSeconds(warningFX.main.duration);

        // Explode FX.
        explosionFX.transform.parent = null;
        // The explosion was unparented just above so that it survives when this object is
        // destroyed right after detonation.
        explosionFX.transform.position = character.characterModelRef.transform.position;
        explosionFX.ActivateThenDestroy();

        // Deal Damage.

        // Check for and assign custom data.
        if(customDataObject != null)
        {
            // The type check keeps other data classes from being cast; without matching data, the
            // inspector value (25 by default) is used.
            if(customDataObject is TimeBombEffectData)
            {
                TimeBombEffectData tbd = customDataObject as TimeBombEffectData;
                detonationDamage = tbd.customDamage;
            }
        }

        // Set splash damage.
        detonationDamageSplash = Mathf.RoundToInt((float)detonationDamage/2f);

        // Get all field elements around the attack position.
        List<FieldElement> r = GameField.instance.GetCustomGridAsList(character.characterFieldElement, 1);
        // Splash is half the main damage, rounded by RoundToInt, which rounds halves to even: 25
        // gives 12.5 and thus 12, and 15 gives 7.5 and thus 8. The grid list covers cells within
        // one step of the carrier, and null cells and non-character objects are skipped.
        for(int i=0; i< r.Count; i++)
        {
            if(r[i] != null)
            {
                FieldElementObject feo = r[i].GetObject();
                if(feo is Character)
                {
                    Character c = feo as Character;
                    if(c == character.characterModelRef) // IF character on the target field element is the one calling the hit
                    {
                        // Each hit runs as its own coroutine and is not awaited; the half-second
                        // wait below is the only pause before cleanup.
                        StartCoroutine(c.characterStateControl.ReceiveDamage(this, character.transform.position, detonationDamage, "", true));
                    }
                    else
                    {
                        StartCoroutine(c.characterStateControl.ReceiveDamage(this, character.transform.position, detonationDamageSplash, "", true));
                    }
                }
            }
        }

        yield return new WaitForSeconds(0.5f);
    }


    public override IEnumerator AddedToCharacter(CharacterStateControl character)
    {
        // Initialize text.
        durationText.text = defaultDuration.ToString();

        timeBombFX.Activate(character.characterModelRef.gameObject);

        yield break;
    }

    public override IEnumerator TargetPointsCollected(CharacterStateControl character, CollectibleType type, int number = 1)
    {
        yield break;
    }

    public override IEnumerator TargetTurnBegins(CharacterStateControl character)
    {
        bool isAlive = character.IsAlive();
        int minDuration = GetMinDuration();
        // For example, with a duration of 3, the turn begins show 3, 2 and 1, each followed by a
        // decrement, and the fourth turn begin finds 0 and detonates.
        if(minDuration <= 0 || !isAlive )
        {
            // Detonate the bomb and deal damage to all elements around.
            yield return StartCoroutine(Detonate(character));
            // Clean up this effect.
            CleanUpAndDestroy(character);
        }
        else
        {
            durationText.text = minDuration.ToString();
            durationFeedback.Activate();

            // Wait a little
            yield return new WaitForSeconds(1f);

            // Decrease duration.
            DecreaseDuration();
        }
    }

    /// <summary>
    /// The bomb FX gets five seconds to fade, longer than other effects, before it destroys itself.
    /// </summary>
    public override void CleanUpAndDestroy(CharacterStateControl character)
    {
        // Tell the FX cleanup itself.
        timeBombFX.DeactivateAndDestroy(5f);

        // Flag the player as no longer affected.
        character.persistentStateControl.RemoveEffectFromList(this);

        // Destroy the container object.
        if(this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }

    public override IEnumerator TargetAttackInit(CharacterStateControl character, CharacterStateControl attackThisCharacter)
    {
        yield break;
    }

    public override IEnumerator TargetAttackExecuted(CharacterStateControl character, CharacterStateControl attackThisCharacter)
    {
        yield break;
    }

    public override IEnumerator TargetDamaged(CharacterStateControl character)
    {
        // Any damage to the carrier sets the bomb off early, whatever turns are left.
        yield return StartCoroutine(Detonate(character));
        CleanUpAndDestroy(character);

        yield break;
    }

    public override IEnumerator TargetKilled(CharacterStateControl character)
    {
        yield return StartCoroutine(Detonate(character));
        CleanUpAndDestroy(character);
        // The base handling runs after detonation and cleanup.
        yield return StartCoroutine(base.TargetKilled(character));
    }
}

public class TimeBombEffectData : PersistentTargetedEffectData
{
    public int customDamage = 0;
}
