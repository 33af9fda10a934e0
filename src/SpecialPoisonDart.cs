/*
 * Implements a single-target special power that fires a projectile at a chosen unit, with damage
 * taken from one of the caster's stats and scaled by the target's race. The inherited selection
 * flow supplies targetCharacter and then runs PowerAction, which times the caster's effects and
 * attack animation, arms the dart with a poison effect for its next hit, launches it and waits
 * until it lands. GetDamage serves both the launch and the detailed damage text, so both show the
 * same numbers.
 */
using System.Collections;
using UnityEngine;
using static I2.Loc.ScriptLocalization;

public class SpecialPoisonDart : SpecialPowerSelectUnit
{
    public ProjectileObject poisonDart;

    /// <summary>
    /// Stat read from the caster in GetDamage as the base damage before any race multiplier is
    /// applied.
    /// </summary>
    public CharacterStat scaledByStat = CharacterStat.Agility;
    /// <summary>
    /// Per-race multipliers on the base stat. GetDamage picks one by the target's race, and any
    /// other race keeps the unscaled stat.
    /// </summary>
    public float damageScaleOrganic = 1f;
    public float damageScaleCyber = 1f;
    public float damageScaleMutant = 1f;
    /// <summary>
    /// Poison strength handed to the effect data, used only for targets that are not OUTSIDER.
    /// </summary>
    public int poisonDamage = 10;
    /// <summary>
    /// Duration passed to the poison effect in both race branches.
    /// </summary>
    public int poisonDuration = 3;

    public override void Init(CharacterStateControl characterStateController)
    {
        base.Init(characterStateController);
    }

    public override string GetPowerName()
    {
        return Power_Name.PoisonDart;
    }

    public override string GetDescription()
    {
        return Power_Desc.PoisonDart;
    }

    public override string GetDamageString()
    {
        return Power_Damage.ScalesWithAgility;
    }

    /// <summary>
    /// Fires the dart at the selected target, registering the poison effect for the hit.
    /// </summary>
    protected override IEnumerator PowerAction()
    {
        // The waits stage the cast: effects after 0.25s, the attack animation 0.5s later, and the
        // launch 0.4s after that, about 1.15s in total.
        yield return new WaitForSeconds(0.25f);

        this.characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);

        yield return new WaitForSeconds(0.5f);

        this.characterStateController.characterModelRef.AttackInit(this.targetCharacter.characterModelRef);

        yield return new WaitForSeconds(0.4f);

        // Damage is computed before the dart is armed, from the target's race at this moment.
        int damage = GetDamage(this.targetCharacter.characterRace);

        if (this.targetCharacter.characterRace == CharacterRace.OUTSIDER)
        {
            // OUTSIDER targets get the poison effect with no data attached. It is registered ahead
            // of Activate, so it is pending when this launch hits.
            poisonDart.RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType.Poison, poisonDuration, null);
            RCAchievements.instance.ActivateByID("poisonMutantRegen");
        }
        else
        {
            PoisonEffectData poisonEffectData = new PoisonEffectData();
            poisonEffectData.poisonDamage = poisonDamage;
            poisonDart.RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType.Poison, poisonDuration, poisonEffectData);
        }

        poisonDart.Activate(this.characterStateController.weapon.weaponRender.transform.position, this.characterStateController, this.targetCharacter, damage, "", 0f, 6);

        // Polls once per frame until the projectile reports it is no longer active, then holds 2s
        // more before the power action finishes.
        while (poisonDart.isActive)
        {
            yield return null;
        }

        yield return new WaitForSeconds(2f);
    }

    public override string GetDetailedDamageString()
    {
        if (this.characterStateController != null)
        {
            // Fills the template's race placeholders with GetDamage for each race. For example, a
            // stat of 20 with a cyber scale of 1.5 shows 30 for <Cyber>.
            return Power_Damage.AttributeOnlyDetail
                .Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString())
                .Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString())
                .Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
        }

        // Without a caster there is no stat for GetDamage to read, so the generic damage text is
        // returned.
        return GetDamageString();
    }

    protected int GetDamage(CharacterRace race)
    {
        float damage = this.characterStateController.GetStat(scaledByStat);

        if (race == CharacterRace.ORGANIC)
        {
            damage *= damageScaleOrganic;
        }
        else if (race == CharacterRace.CYBER)
        {
            damage *= damageScaleCyber;
        }
        else if (race == CharacterRace.OUTSIDER)
        {
            damage *= damageScaleMutant;
        }

        // Rounds to the nearest integer, with halves going to the even neighbour. For example, a
        // stat of 25 with an organic scale of 0.5 gives 12.5, which becomes 12.
        return Mathf.RoundToInt(damage);
    }
}
