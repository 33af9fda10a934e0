/*
 * Performs a single-target strike that deals stat-scaled damage and then scatters a random number
 * of coins around the target's tile. Destructible barriers and turrets take no damage but still
 * drop coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialShakedown : SpecialPowerSelectUnit
{
    public CharacterStat scaledByStat = CharacterStat.Agility;
    /// <summary>
    /// Scales applied to the stat per race in GetDamage; races without a branch, such as OBSTACLE,
    /// take the raw stat.
    /// </summary>
    public float damageScaleOrganic = 0.2f;
    public float damageScaleCyber = 0.2f;
    public float damageScaleMutant = 0.2f;

    public TriggerStandard shakedownFX;
    /// <summary>
    /// Inclusive bounds for the number of coins spawned per use.
    /// </summary>
    public int coinsMin;
    public int coinsMax;


    public override string GetPowerName()
    {
        return I2.Loc.ScriptLocalization.Power_Name.Shakedown;
    }

    public override string GetDescription()
    {
        return I2.Loc.ScriptLocalization.Power_Desc.Shakedown;
    }

    public override string GetDamageString()
    {
        return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithAgility;
    }

    public override string GetDetailedDamageString()
    {
        if( characterStateController != null )
        {
            return I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail
                .Replace( "<Cyber>", GetDamage( CharacterRace.CYBER ).ToString() )
                .Replace( "<Organic>", GetDamage( CharacterRace.ORGANIC ).ToString() )
                .Replace( "<Mutant>", GetDamage( CharacterRace.OUTSIDER ).ToString() );
        }

        return GetDamageString();
    }

    /// <summary>
    /// With the default 0.2 scale, an Agility of 10 yields 2 damage against ORGANIC, CYBER or
    /// OUTSIDER targets.
    /// </summary>
    protected int GetDamage( CharacterRace race )
    {
        float damage = characterStateController.GetStat( scaledByStat );
        if( race == CharacterRace.ORGANIC )
        {
            damage *= damageScaleOrganic;
        }
        else if( race == CharacterRace.CYBER )
        {
            damage *= damageScaleCyber;
        }
        else if( race == CharacterRace.OUTSIDER )
        {
            damage *= damageScaleMutant;
        }

        return Mathf.RoundToInt( damage );
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds( 0.25f );
       

        // Turning is skipped when the caster targets itself, since the look vector would be zero.
        if( targetCharacter != characterStateController )
        {
            Vector3 lookPosition = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
            lookPosition.y = 0;
            characterStateController.characterModelRef.SetRotationSpeedMax();
            characterStateController.characterModelRef.SetRotationFromLookDirection( lookPosition, false );
        }

        characterStateController.characterModelRef.AttackInit( targetCharacter.characterModelRef );

        // Waits the weapon's own impact delay so the damage lines up with the weapon hit.
        float delay = this.characterStateController.weapon.weaponImpactDelay;
        this.characterStateController.weapon.weaponRender.WeaponActivate( targetCharacter );
        yield return new WaitForSeconds( delay );
        bool isBarrier = false;
        // Destructible barriers and turrets are spared damage but still trigger the coin spawn
        // below.
        if (targetCharacter is DestructibleBarrierStateControl)
        {
            isBarrier = true;
        } 
        if (targetCharacter is TurretStateControl)
        {
            isBarrier = true;
        }

        // The integer Random.Range excludes its upper bound, hence the +1 that makes coinsMax
        // reachable.
        int numCoins = UnityEngine.Random.Range( coinsMin, coinsMax + 1 );

        if (!isBarrier)
        {
            // The damage is credited to the caster's weapon rather than to this power.
            StartCoroutine(targetCharacter.ReceiveDamage(characterStateController.weapon, characterStateController.characterModelRef.transform.position, GetDamage(targetCharacter.characterRace)));
        }

        yield return new WaitForSeconds( 0.25f );

        if( shakedownFX )
        {
            shakedownFX.transform.position = characterStateController.characterModelRef.transform.position;
            shakedownFX.transform.rotation = characterStateController.characterModelRef.transform.rotation;
            shakedownFX.Activate();
        }
        // Coins are placed around the target's field element, not around the caster.
        PickupControl.instance.SpawnPickupsAroundPosition( PickupControl.PickupType.Coin, targetCharacter.characterFieldElement, numCoins );

        yield return new WaitForSeconds( 2 );
    }
}
