/*
 * Damage boost effect: AttackDamageModifier returns damageScalar, 1.25 by default, so a 20 damage
 * attack becomes 25. Each executed attack flashes a hit effect on the target. The effect shows its
 * name each turn begin, counts down at turn end, and removes itself when spent.
 */
using System.Collections;
using System.Collections.Generic;	
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;


public class StrengthenEffect : PersistentTargetedEffect
{
    public TriggerPersistentEffectFX strengthenFX;

    public override string GetEffectName()
    {
        return I2.Loc.ScriptLocalization.Effect_Name.Strengthened;
    }

    public override string GetEffectText()
    {
        return I2.Loc.ScriptLocalization.Effect_Text.IncreasedDamage;
    }

    /// <summary>
    /// This multiplier is returned to attack calculations; values below 1 would weaken attacks
    /// instead.
    /// </summary>
    public float damageScalar = 1.25f;

    public override float AttackDamageModifier()
    {
        return damageScalar;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character)
    {
        strengthenFX.Activate(character.characterModelRef.gameObject);

        if (!string.IsNullOrEmpty(sfxApplyDamage))
        {
            MasterAudio.PlaySound(sfxApplyDamage);    
        }
        yield break;
    }

    public override IEnumerator TargetPointsCollected(CharacterStateControl character, CollectibleType type, int number = 1)
    {
        yield break;
    }

    public override IEnumerator TargetTurnBegins(CharacterStateControl character)
    {
        // This also removes an effect with no active duration, such as one whose entries are all 0
        // or that never received a duration, before any label is shown.
        if(!character.IsAlive() || !effectIsActive)
        {
            CleanUpAndDestroy(character);
        }
        else
        {
            character.characterModelRef.DisplayUIInfo(GetEffectName());    

        }
        
        yield break;
    }

    public override IEnumerator TargetTurnEnds(CharacterStateControl character)
    {
        if (!character.IsAlive())
        {
            CleanUpAndDestroy(character);
        }
        else
        {
            // Decrease duration by one, check to see if spent if so destroy and unflag effect.
            UpdateDurationAndCheckForDestroy(character);
        }

        yield break;
    }

    private void DamagePlayer(CharacterStateControl character)
    {
        
    }

    /// <summary>
    /// The effect unregisters from the character before the FX fades over one second and this
    /// object is destroyed.
    /// </summary>
    public override void CleanUpAndDestroy(CharacterStateControl character)
    {
        // Flag the player as no longer affected.
        character.persistentStateControl.RemoveEffectFromList(this);

        // Tell the FX cleanup itself.
        strengthenFX.DeactivateAndDestroy(1f);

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
        // The flash comes from a shared pool and may be null, hence the check. It is placed at the
        // attacked character's field locator, not at the attacker.
        TriggerStandard hitFlash = EnvironmentControl.instance.GetExplodePlayerOrganic();
        if (hitFlash)
        {
            hitFlash.transform.position = attackThisCharacter.characterFieldElement.GetLocator().transform.position;
            hitFlash.Activate();
        }
        yield break;
    }
}
