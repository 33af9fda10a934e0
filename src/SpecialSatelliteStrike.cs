/*
 * Calls down a strike on the selected unit at unlimited range. Its damage is one of the user's
 * stats (scaledByStat) times a per-race factor, rounded. GetDamage is shared by PowerAction and by
 * GetDetailedDamageString, which fills the three race placeholders in the localized detail text.
 * PowerAction charges for 1.5 seconds, moves laserFX onto the target and starts the target's
 * damage coroutine without waiting on it.
 */
using DarkTonic.MasterAudio;
using I2.Loc;
using System.Collections;
using UnityEngine;

public class SpecialSatelliteStrike : SpecialPowerSelectUnit
{
    public TriggerStandard laserFX;

    public CharacterStat scaledByStat = CharacterStat.Strength;
    public float damageScaleOrganic = 1f;
    public float damageScaleCyber = 1f;
    public float damageScaleMutant = 1f;

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.SatelliteStrike;
    }

    public override string GetRangeString()
    {
        return ScriptLocalization.Power.UnlimitedRange;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.SatelliteStrike;
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.ScalesWithStrength;
    }

    public override string GetDetailedDamageString()
    {
        // With no bound character there is no stat to read, so the generic damage string is
        // returned instead.
        if (characterStateController != null)
        {
            return ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
        }

        return GetDamageString();
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
        MasterAudio.PlaySoundAndForget("SatelliteStrike_ChargeUp");
        yield return new WaitForSeconds(1.5f);

        laserFX.transform.position = targetCharacter.characterModelRef.transform.position;
        laserFX.Activate();

        // Started with StartCoroutine rather than yielded, so the two-second wait below runs
        // alongside the damage handling instead of after it.
        StartCoroutine(targetCharacter.ReceiveDamage(this, characterStateController.characterModelRef.transform.position, GetDamage(targetCharacter.characterRace), "", false, true, true, true, null));

        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// For example, a stat of 7 with a scale of 1.5 gives 10.5, which Mathf.RoundToInt rounds to
    /// the even 10; races other than the three checked take the stat unscaled.
    /// </summary>
    protected int GetDamage(CharacterRace race)
    {
        float damage = characterStateController.GetStat(scaledByStat);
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

        return Mathf.RoundToInt(damage);
    }

}
