/*
 * Stunning blow power: plays a taser animation and turns the user toward the target. It then fires
 * a dart projectile with agility-scaled damage chosen by the target's race, and plays the end
 * animation. ActivatePower lets other code run the action against a given target directly by
 * setting targetCharacter and nesting PowerAction. Each damage helper adds bonusDamage after
 * scaling and then rounds the sum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialStunningBlow : SpecialPowerSelectUnit
{
    /// <summary>
    /// Animator state names cross-faded at the start and at the end of the action.
    /// </summary>
    public string animName = "DocTaser";
    public string animNameEnd = "DocTaserEnd";
    /// <summary>
    /// Extra wait after the dart finishes; zero or less skips it.
    /// </summary>
    public float animCompleteTime;

    /// <summary>
    /// Agility multipliers per race. For example, agility 10 gives 15 against cyber and 10 against
    /// the others, before bonusDamage.
    /// </summary>
    public float cyberScale = 1.5f;
    public float organicScale = 1f;
    public float mutantScale = 1f;
    public float obstacleScale = 1f;
    public float animPrepareTime = 0.2f;

    public int bonusDamage;

    public Sprite[] lightningSprites;


    public ProjectileTaser projectileDart;

    public override string GetPowerName()
    {
        return global::I2.Loc.ScriptLocalization.Power_Name.StunningBlow;
    }

    public override string GetDescription()
    {
        return global::I2.Loc.ScriptLocalization.Power_Desc.StunningBlow;
    }



    public override string GetDamageString()
    {
        return global::I2.Loc.ScriptLocalization.Power_Damage.ScalesWithAgility;
    }

    public override string GetDetailedDamageString()
    {
        if (characterStateController != null)
        {
            return global::I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", GetDamageCyber().ToString()).Replace("<Organic>", GetDamageOrganic().ToString()).Replace("<Mutant>", GetDamageMutant().ToString());
        }
        else
        {
            return GetDamageString();
        }

    }

    public override string GetRangeString()
    {
        return global::I2.Loc.ScriptLocalization.Power.UnlimitedRange;
    }

    /// <summary>
    /// Sets the target first because PowerAction reads targetCharacter. Yielding on the nested
    /// coroutine means the caller resumes only after the whole action ends.
    /// </summary>
    public IEnumerator ActivatePower(CharacterStateControl target)
    {
        targetCharacter = target;
        yield return StartCoroutine(PowerAction());

    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);





        characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
        yield return new WaitForSeconds(0.5f);


        // The animation starts before the turn, so both play out during animPrepareTime.
        characterStateController.characterModelRef.animator.CrossFade(animName, 0.05f);


        Vector3 directionVector = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
        directionVector.y = 0;



        characterStateController.characterModelRef.SetRotationFromLookDirection(directionVector, false);
        characterStateController.characterModelRef.SetRotationSpeedMax();



        yield return new WaitForSeconds(animPrepareTime);




        int damageAmount = 0;

        // A DestructibleBeaterStateControl obstacle takes cyber damage. This check comes before
        // the plain OBSTACLE branch, so other obstacles fall through to obstacle damage. Any
        // unmatched race leaves damage at 0.
        if (targetCharacter.characterRace == CharacterRace.CYBER || (targetCharacter.characterRace == CharacterRace.OBSTACLE && targetCharacter is DestructibleBeaterStateControl)) // vs cyber
        {
            damageAmount = GetDamageCyber();
        }
        else if (targetCharacter.characterRace == CharacterRace.ORGANIC) // vs organic
        {
            damageAmount = GetDamageOrganic();
        }
        else if (targetCharacter.characterRace == CharacterRace.OUTSIDER) // vs mutant
        {
            damageAmount = GetDamageMutant();
        }
        else if (targetCharacter.characterRace == CharacterRace.OBSTACLE) // vs obstacle
        {
            damageAmount = GetDamageObstacle();
        }

        projectileDart.Activate(characterStateController.weapon.weaponRender.transform.position, characterStateController, targetCharacter, damageAmount, "", 0, 6);


        // Polls every frame until the dart finishes.
        while (projectileDart.isActive) { yield return null; }

        if (animCompleteTime > 0)
        {
            yield return new WaitForSeconds(animCompleteTime);
        }

        // The end animation starts only after the dart is done and any extra wait has passed.
        characterStateController.characterModelRef.animator.CrossFade(animNameEnd, 0.05f);


        yield return new WaitForSeconds(0.5f);




    }

    /// <summary>
    /// Agility times scale plus bonusDamage, then rounded. For example, agility 7, scale 1.5 and
    /// bonus 2 give 12.5, which RoundToInt makes 12. There is no null check, so a user must be set.
    /// </summary>
    protected int GetDamageCyber()
    {
        return Mathf.RoundToInt(characterStateController.GetAgility() * cyberScale + bonusDamage);
    }

    protected int GetDamageOrganic()
    {
        return Mathf.RoundToInt(characterStateController.GetAgility() * organicScale + bonusDamage);
    }

    protected int GetDamageMutant() // vs mutant
    {
        return Mathf.RoundToInt(characterStateController.GetAgility() * mutantScale + bonusDamage);
    }
    protected int GetDamageObstacle() // vs obstacle
    {
        return Mathf.RoundToInt(characterStateController.GetAgility() * obstacleScale + bonusDamage);
    }

}
