/*
 * Throws a projectile at a selected unit for vitality-scaled damage, then poisons hostile units
 * near the target for a duration chosen by race. PowerAction gathers the units in range before the
 * throw, starts the attack animation, launches molotov and waits for it to finish, then applies
 * the poison. GetDamageAmount supplies both the damage the projectile deals and the number shown
 * in the detailed damage text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialToxinGrenade : SpecialPowerSelectUnit
{
    public float agilityScale = 0.5f;
    public int toxinRange = 1;
    public int organicToxinDuration = 3;
    public int cyberToxinDuration;
    public int mutantToxinDuration = 2;
    public Projectile molotov;

    //--------------------------------------------------------------------
    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.ToxinGrenade;
    }
    //--------------------------------------------------------------------
    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.ToxinGrenade;
    }
    //--------------------------------------------------------------------
    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.ScalesWithVitalitySplash;
    }
    //--------------------------------------------------------------------
    public override string GetDetailedDamageString()
    {
        // The '#' in the localized text is replaced by the current damage amount.
        return ScriptLocalization.Power_Damage.HPSplash.Replace("#", GetDamageAmount().ToString());
    }
    //--------------------------------------------------------------------
    public override string GetRangeString()
    {
        return ScriptLocalization.Power.UnlimitedRange;
    }
    //--------------------------------------------------------------------
    protected override System.Collections.IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);
        characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);

        List<CharacterStateControl> allChars = MasterControl.instance.characterTurnList;

        List<CharacterStateControl> inRange = new List<CharacterStateControl>();

        // A unit counts when it is hostile to the caster, is not a destructible barrier, and its
        // tile is within toxinRange of the target's tile. Contains keeps a unit that appears twice
        // in the turn list from being poisoned twice.
        for (int i = 0; i < allChars.Count; i++)
        {
            if (allChars[i].IsHostile(characterStateController) && !(allChars[i] is DestructibleBarrierStateControl)
                && FieldElementInRange(allChars[i].characterFieldElement, targetCharacter.characterFieldElement, toxinRange)
                && !inRange.Contains(allChars[i]))
            {
                inRange.Add(allChars[i]);
            }
        }

        yield return new WaitForSeconds(0.5f);

        characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);

        yield return new WaitForSeconds(characterStateController.weapon.weaponImpactDelay);

        int molotovDamage = GetDamageAmount();
        // The coroutine then polls each frame until the projectile reports it is no longer active.
        molotov.Activate(characterStateController.weapon.weaponRender.transform.position, characterStateController, targetCharacter, molotovDamage, "");
        while (molotov.isActive) yield return null;

        yield return new WaitForSeconds(1.0f);

        // Race picks the duration: ORGANIC uses organicToxinDuration, OUTSIDER uses
        // mutantToxinDuration and fires an achievement for each such unit, and CYBER uses
        // cyberToxinDuration. Units of any other race get no poison.
        for (int i = 0; i < inRange.Count; i++)
        {
            if (inRange[i].characterRace == CharacterRace.ORGANIC)
            {
                inRange[i].persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Poison, organicToxinDuration);
            }
            else if (inRange[i].characterRace == CharacterRace.OUTSIDER)
            {
                inRange[i].persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Poison, mutantToxinDuration);
                RCAchievements.instance.ActivateByID("poisonMutantRegen");
            }
            else if (inRange[i].characterRace == CharacterRace.CYBER)
            {
                inRange[i].persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Poison, cyberToxinDuration);
            }
        }

        yield return new WaitForSeconds(0.5f);
    }

    //--------------------------------------------------------------------
    protected int GetDamageAmount()
    {
        // Rounds vitality times agilityScale to the nearest integer; vitality 10 with the default
        // 0.5 gives 5.
        return Mathf.RoundToInt(characterStateController.GetVitality() * agilityScale);
    }
}
