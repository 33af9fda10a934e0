/*
 * Stun grenade power: throws the grenade projectile at a chosen unit. The hit deals
 * willpower-scaled damage and carries a Stun effect registered on the projectile for its next hit.
 * Damage does not depend on race, so one value serves both the tooltip and the throw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialStunGrenade : SpecialPowerSelectUnit
{
    /// <summary>
    /// Grenade projectile that carries the damage and the registered stun.
    /// </summary>
    public ProjectileGrenade molotov;

    public int stunRange = 1;
    /// <summary>
    /// Stun length passed with the effect registered for the next hit.
    /// </summary>
    public int stunDuration = 2;

    /// <summary>
    /// Damage is willScale times willpower. For example, willpower 9 gives 4.5, which RoundToInt
    /// makes 4 (halves round to even).
    /// </summary>
    public float willScale = 0.5f;

    public override string GetPowerName()
    {
        return global::I2.Loc.ScriptLocalization.Power_Name.StunGrenade;
    }

    public override string GetDescription()
    {
        return global::I2.Loc.ScriptLocalization.Power_Desc.StunGrenade;
    }

    public override string GetDamageString()
    {
        return global::I2.Loc.ScriptLocalization.Power_Damage.ScalesWithWillSplash;
    }

    public override string GetDetailedDamageString()
    {
        // One value fills the placeholder since damage is the same for every race. With no user it
        // shows 0.
        return global::I2.Loc.ScriptLocalization.Power_Damage.HPSplash.Replace("#", GetDamageAmount().ToString());
    }

    public override string GetRangeString()
    {
        return global::I2.Loc.ScriptLocalization.Power.UnlimitedRange;
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);


        characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);

        List<CharacterStateControl> allCharacters = MasterControl.instance.characterTurnList;
        List<CharacterStateControl> stunTargets = new List<CharacterStateControl>();

        for (int i = 0; i < allCharacters.Count; i++)
        {
            if (allCharacters[i].IsHostile(characterStateController) && !(allCharacters[i] is DestructibleBarrierStateControl) && FieldElementInRange(allCharacters[i].characterFieldElement, targetCharacter.characterFieldElement, stunRange) && !stunTargets.Contains(allCharacters[i]))
            {
                stunTargets.Add(allCharacters[i]);
            }
        }

        yield return new WaitForSeconds(0.5f);


        characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);
        yield return new WaitForSeconds(characterStateController.weapon.weaponImpactDelay);


        int damageAmount = GetDamageAmount();

        // The stun is registered before Activate so it applies to the hit this launch produces.
        molotov.RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType.Stun, stunDuration);
        molotov.Activate(characterStateController.weapon.weaponRender.transform.position, characterStateController, targetCharacter, damageAmount, "", 0, 6);


        // Waits frame by frame until the projectile finishes, then pauses before the action ends.
        while (molotov.isActive) { yield return null; }

        yield return new WaitForSeconds(0.5f);




    }

    /// <summary>
    /// Race-independent; returns 0 when no user is set.
    /// </summary>
    public int GetDamageAmount()
    {
        if (characterStateController != null)
        {
            return Mathf.RoundToInt(willScale * characterStateController.GetWillpower());
        }

        return 0;
    }
}
