/*
 * Implements a set of special powers. Each one supplies localized name, description, damage and
 * range text plus its own timed coroutine. Most classes derive from SpecialPowerSelectUnit and do
 * their work in PowerAction, which runs after the base flow has picked targetCharacter: fixed
 * delays, model FX and an attack animation, then a projectile, an effect or damage.
 * SpecialExecution and SpecialFireBlade instead arm isActive when activated and spend it on the
 * next executed attack. Damage is a caster stat times a per-race scale, rounded with
 * Mathf.RoundToInt, and the same helpers fill the detailed damage text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

/// <summary>
/// Fires the EMP projectile at the chosen unit. Damage is the caster's vitality times a per-race
/// scale; by default cyber takes the largest share (1.5 against 0.5).
/// </summary>
public class SpecialEMPRound : SpecialPowerSelectUnit
{
    public ProjectileEmpRound projectileEMP;
    /// <summary>
    /// Multipliers on GetVitality() used by GetDamageAmount. With vitality 10 the defaults give 5
    /// to organic, 15 to cyber, 5 to outsider and 5 to obstacle targets.
    /// </summary>
    public float organicVitalityScale = 0.5f;
    public float cyberVitalityScale = 1.5f;
    public float mutantVitalityScale = 0.5f;
    public float obstacleVitalityScale = 0.5f;

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.EMPShot;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.EMPShot;
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.ScalesWithVitalitySplash;
    }

    public override string GetDetailedDamageString()
    {
        // Without a caster there is no vitality to scale, so the generic damage text is returned
        // instead.
        if (characterStateController != null)
        {
            string displayStr = ScriptLocalization.Power_Damage.AttributeSplashDetail;
            // The template has slots for three races only, and the <Mutant> slot is filled from
            // the OUTSIDER scale.
            displayStr = displayStr.Replace("<Organic>", GetDamageAmount(CharacterRace.ORGANIC).ToString());
            displayStr = displayStr.Replace("<Cyber>", GetDamageAmount(CharacterRace.CYBER).ToString());
            displayStr = displayStr.Replace("<Mutant>", GetDamageAmount(CharacterRace.OUTSIDER).ToString());
            return displayStr;
        }
        return GetDamageString();
    }

    public override string GetRangeString()
    {
        return ScriptLocalization.Power.WeaponRange;
    }

    protected override IEnumerator PowerAction()
    {
        // Short pause, then the power FX, then another half second before the attack animation
        // starts.
        yield return new WaitForSeconds(0.25f);

        characterStateController.characterModelRef.ShowSpecialPowerFX(true);

        yield return new WaitForSeconds(0.5f);
        characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);

        // Waiting the weapon's impact delay lines the launch up with the attack animation started
        // just above.
        yield return new WaitForSeconds(characterStateController.weapon.weaponImpactDelay);

        // Damage is computed at launch from the target's race and the caster's vitality at that
        // moment.
        int damageAmount = GetDamageAmount(targetCharacter.characterRace);
        projectileEMP.Activate(characterStateController.characterModelRef.weaponAttachmentPoint.position, characterStateController, targetCharacter, damageAmount, "", 0f, 6);
        // PowerAction does not end until the projectile reports inactive, so the base flow that
        // yields on it waits for the impact too.
        while (projectileEMP.isActive)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Returns 0 when there is no caster or the race is none of the four handled values.
    /// Mathf.RoundToInt rounds halves to the even integer, so vitality 5 at scale 0.5 gives 2.5,
    /// which becomes 2.
    /// </summary>
    public int GetDamageAmount(CharacterRace race)
    {
        if (characterStateController != null)
        {
            if (race == CharacterRace.CYBER)
            {
                return Mathf.RoundToInt(cyberVitalityScale * characterStateController.GetVitality());
            }
            else if (race == CharacterRace.ORGANIC)
            {
                return Mathf.RoundToInt(organicVitalityScale * characterStateController.GetVitality());
            }
            else if (race == CharacterRace.OUTSIDER)
            {
                return Mathf.RoundToInt(mutantVitalityScale * characterStateController.GetVitality());
            }
            else if (race == CharacterRace.OBSTACLE)
            {
                return Mathf.RoundToInt(obstacleVitalityScale * characterStateController.GetVitality());
            }
        }
        return 0;
    }
}

/// <summary>
/// Chains a zap from the caster through the chosen target and then every other living, hostile,
/// non-obstacle unit in the turn list, nearest to the target first. Each hop deals less damage than
/// the one before.
/// </summary>
public class SpecialEnergyChain : SpecialPowerSelectUnit
{
    public TriggerStandard zapFX;
    public TriggerStandard impactFX;
    public float zapLingerInterval;


    /// <summary>
    /// Hop i deals the race-scaled damage times scalar to the power i, floored, but never less than
    /// minimumDamage. With willpower 20 against organics (1.5): 30, then 15, then 7 (7.5 floored),
    /// then 3.75 floored to 3 and raised to 5.
    /// </summary>
    public int minimumDamage = 5;
    public float scalar = 0.5f;
    public float zapMovementInterval = 0.15f;
    public CharacterStat scaledByStat = CharacterStat.Willpower;
    public float damageScaleOrganic = 1.5f;
    public float damageScaleCyber = 2f;
    public float damageScaleMutant = 1.25f;
    /// <summary>
    /// Has no initializer, so it starts at zero. Only the primary target can be an obstacle,
    /// because the sweep below skips obstacles, and minimumDamage still lifts that hit.
    /// </summary>
    public float damageScaleObstacle;

    /// <summary>
    /// Alternate way to trigger an auto attack that has a special attack targeting it.
    /// </summary>
    public IEnumerator DoPowerAuto(CharacterStateControl target)
    {
        // Going straight to PowerAction skips the selection UI, the cost payment and the SFX that
        // the base CharacterPowerActivated performs.
        targetCharacter = target;
        yield return StartCoroutine(PowerAction());
    }

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.EnergyChain;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.EnergyChain;
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.ScalesWithWill;
    }

    /// <summary>
    /// Moves zapFX along a parabola from wherever it currently sits to targetPosition over interval
    /// seconds, then places and fires impactFX there. Because it starts from the FX's current
    /// position, successive calls make the zap hop from victim to victim.
    /// </summary>
    private IEnumerator ZapTowards(Vector3 targetPosition, float interval)
    {
        float timer = 0f;
        float t = 0;
        Vector3 originalPos = zapFX.transform.position;
        while (t < 1f)
        {
            timer += Time.deltaTime;
            // Clamping makes the last frame land exactly on the target and ends the loop. With
            // interval 0.15 and 0.05 s frames, t runs 0.33, 0.67, 1.
            t = Mathf.Clamp01(timer / interval);
            zapFX.transform.position = Utilities.SampleParabola(originalPos, targetPosition, 1f, t);
            yield return null;
        }
        if (impactFX != null)
        {
            impactFX.transform.position = targetPosition;
            impactFX.Activate();
        }
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        // Turning is skipped when the caster targets itself, since the look direction would be
        // zero.
        if (targetCharacter != characterStateController)
        {
            Vector3 lookDir = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
            // Zeroing y keeps the turn around the vertical axis only.
            lookDir.y = 0;
            characterStateController.characterModelRef.SetRotationSpeedMax();
            characterStateController.characterModelRef.SetRotationFromLookDirection(lookDir);
        }

        characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);

        yield return new WaitForSeconds(0.5f);

        MasterAudio.PlaySoundAndForget("EnergyChain");

        List<CharacterStateControl> enemiestoZap = new List<CharacterStateControl>();
        // The chosen target goes in first, and the Contains check below keeps it from being added
        // a second time.
        enemiestoZap.Add(targetCharacter);


        // The sweep covers every living hostile non-obstacle unit in the turn list, with no
        // distance limit.
        foreach (CharacterStateControl csc in MasterControl.instance.characterTurnList)
        {
            if (csc.IsAlive() && csc.IsHostile(characterStateController) &&
                csc.characterRace != CharacterRace.OBSTACLE &&
                !enemiestoZap.Contains(csc))
            {
                enemiestoZap.Add(csc);
            }
        }

        // Sorts by distance from the chosen target, not from the caster. The target is at distance
        // zero, so it leads unless another unit shares its exact position. The chain then works
        // outward.
        enemiestoZap.Sort(delegate (CharacterStateControl x, CharacterStateControl y)
        {
            float xDist = Vector3.Distance(targetCharacter.characterModelRef.transform.position,
                x.characterModelRef.transform.position);
            float yDist = Vector3.Distance(targetCharacter.characterModelRef.transform.position,
                y.characterModelRef.transform.position);

            return xDist.CompareTo(yDist);
        });

        // The first hit is credited as coming from the caster's position; each later hit uses the
        // previous victim's position, set in the loop.
        Vector3 previousTargetPos = characterStateController.characterModelRef.transform.position;

        // Starting the zap at the caster makes the first ZapTowards travel from caster to target.
        zapFX.transform.position = characterStateController.characterModelRef.transform.position;
        zapFX.Activate();

        for (int i = 0; i < enemiestoZap.Count; ++i)
        {
            int damage = GetDamage(enemiestoZap[i].characterRace);

            if (i > 0)
            {
                // With the default scalar of 0.5, hop 2 gets a quarter of its race-scaled damage
                // before the minimum is applied.
                damage = Mathf.FloorToInt(damage * Mathf.Pow(scalar, i));
            }

            if (damage < minimumDamage)
            {
                damage = minimumDamage;
            }

            if (i > 0)
            {
                previousTargetPos = enemiestoZap[i - 1].characterModelRef.transform.position;
            }

            // ZapTowards runs alongside this coroutine. Waiting its interval plus 0.1 s lets the
            // zap arrive before damage is applied. The victim's position is read once here, so it
            // is hit where it stood when the hop began.
            StartCoroutine(ZapTowards(enemiestoZap[i].characterModelRef.transform.position, zapMovementInterval));
            yield return new WaitForSeconds(zapMovementInterval + 0.1f);

            MasterAudio.PlaySoundAndForget("EnergyChain");
            // Yielding on ReceiveDamage keeps hits strictly sequential: each finishes before the
            // next hop starts.
            yield return StartCoroutine(
                enemiestoZap[i].ReceiveDamage(
                characterStateController,
                previousTargetPos,
                damage, "",
                true, //informationCrit,
                true, //canEvade,
                true, // isSpecial,
                true, // ignoreAudio,
                null, //flybyEventDefault,
                false)); //subDamage
            yield return new WaitForSeconds(zapLingerInterval);
        }

        // After the last hop the zap is switched off and the chain sound fades over 0.25 s.
        zapFX.Deactivate();
        MasterAudio.FadeOutAllOfSound("EnergyChain", 0.25f);

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Scales the caster's scaledByStat value by the race multiplier; races outside the four listed
    /// use the raw stat. For example, willpower 12 against cyber (2.0) gives 24.
    /// </summary>
    protected int GetDamage(CharacterRace race)
    {
        float charStat = characterStateController.GetStat(scaledByStat);
        if (race == CharacterRace.ORGANIC)
        {
            charStat *= damageScaleOrganic;
        }
        else if (race == CharacterRace.CYBER)
        {
            charStat *= damageScaleCyber;
        }
        else if (race == CharacterRace.OUTSIDER)
        {
            charStat *= damageScaleMutant;
        }
        else if (race == CharacterRace.OBSTACLE)
        {
            charStat *= damageScaleObstacle;
        }
        return Mathf.RoundToInt(charStat);
    }
}

/// <summary>
/// Arms the next weapon attack. Activation pays the cost and lights the sword FX; the next executed
/// attack curses its target and disarms the power.
/// </summary>
public class SpecialExecution : SpecialPower
{
    /// <summary>
    /// The power display appears only while the power is armed.
    /// </summary>
    public override bool ShouldShowPowerDisplay() // Optionally override
    {
        return isActive;
    }

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.Execution;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.Execution;
    }

    public override string GetDurationString()
    {
        return ScriptLocalization.Power.NextAttackDuration;
    }

    public override string GetRangeString()
    {
        return ScriptLocalization.Power.WeaponRange;
    }

    public override string GetDetailedDamageString()
    {
        if (characterStateController != null)
        {
            return ScriptLocalization.Power_Damage.AttackPower;
        }
        return GetDamageString();
    }

    public override IEnumerator CharacterPowerActivated()
    {
        // The cost is paid when the power is armed, before any attack happens.
        PayCost();

        // The cast yields null for weapons that are not WeaponRenderBasicSword, so the FX step is
        // skipped for them.
        WeaponRenderBasicSword weaponRender = characterStateController.weapon.weaponRender as WeaponRenderBasicSword;
        if (weaponRender)
        {
            weaponRender.specialFX.Activate();
        }

        isActive = true;
        yield break;
    }

    public override IEnumerator CharacterAttackInit(CharacterStateControl attackThisCharacter)
    {
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateController.characterModelRef, GetPowerName().ToUpper());
        yield break;
    }

    public override IEnumerator CharacterAttackExecuted(CharacterStateControl attackThisCharacter)
    {
        // Only the first executed attack after arming applies the curse; clearing isActive makes
        // later attacks pass through untouched.
        if (isActive)
        {
            // The curse duration is a fixed 3, with no field to tune it.
            int duration = 3;
            attackThisCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Cursed, duration);

            isActive = false;
            characterStateController.characterModelRef.ShowSpecialPowerFX();

            WeaponRenderBasicSword weaponRender = characterStateController.weapon.weaponRender as WeaponRenderBasicSword;
            if (weaponRender)
            {
                weaponRender.specialFX.Deactivate();
            }
        }
        yield break;
    }
}

/// <summary>
/// Launches an explosive dart at the chosen unit, with damage from the caster's agility times a
/// per-race scale.
/// </summary>
public class SpecialExplosiveDart : SpecialPowerSelectUnit
{
    public ProjectileExplosiveDart projectileDart;
    public int explodeDuration = 2;
    
    public CharacterStat scaledByStat = CharacterStat.Agility;
    /// <summary>
    /// All three scales default to 1, so damage equals the rounded stat unless tuned. Obstacles and
    /// any other race always get the unscaled stat, because GetDamage has no branch for them.
    /// </summary>
    public float damageScaleOrganic = 1f;
    public float damageScaleCyber = 1f;
    public float damageScaleMutant = 1f;

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.ExplosiveDart;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.ExplosiveDart;
    }

    public override string GetRangeString()
    {
        return ScriptLocalization.Power.WeaponRange;
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        characterStateController.characterModelRef.ShowSpecialPowerFX(true);

        yield return new WaitForSeconds(0.5f);

        characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);
        // Unlike the EMP and fire bomb powers, this waits a fixed 0.4 s rather than the weapon's
        // impact delay.
        yield return new WaitForSeconds(0.4f);

        int damage = GetDamage(targetCharacter.characterRace);
        // The dart starts from the weapon render's transform, not from the model's weapon
        // attachment point.
        projectileDart.Activate(characterStateController.weapon.weaponRender.transform.position, characterStateController, targetCharacter, damage, "", 0f, 6);

        // The coroutine ends after a fixed 2 s, whether or not the dart is still active.
        yield return new WaitForSeconds(2f);
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.ScalesWithAgilitySplash;
    }

    public override string GetDetailedDamageString()
    {
        if (characterStateController != null)
        {
            // The AttributeOnlyDetail template fills three race slots, and <Mutant> comes from the
            // OUTSIDER scale.
            string displayStr = ScriptLocalization.Power_Damage.AttributeOnlyDetail;
            displayStr = displayStr.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString());
            displayStr = displayStr.Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString());
            displayStr = displayStr.Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
            return displayStr;
        }

        return GetDamageString();
    }

    public int GetDamage(CharacterRace race)
    {
        float charStat = characterStateController.GetStat(scaledByStat);
        if (race == CharacterRace.ORGANIC)
        {
            charStat *= damageScaleOrganic;
        }
        else if (race == CharacterRace.CYBER)
        {
            charStat *= damageScaleCyber;
        }
        else if (race == CharacterRace.OUTSIDER)
        {
            charStat *= damageScaleMutant;
        }
        return Mathf.RoundToInt(charStat);
    }
}

/// <summary>
/// Plants an Explode effect on the chosen unit. The effect carries splash damage derived from a
/// caster stat.
/// </summary>
public class SpecialExplosiveTouch : SpecialStickyBomb
{
    public int explodeDuration = 1;
    public CharacterStat splashDamageScalesWithStat = CharacterStat.Strength;
    public float effectScalar = 0.5f;

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.ExplosiveTouch;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.ExplosiveTouch;
    }

    /// <summary>
    /// No turning or projectile here; the effect is applied after the weapon's impact delay, timed
    /// to the melee attack animation.
    /// </summary>
    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        characterStateController.characterModelRef.ShowSpecialPowerFX(true);

        characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);

        float impactTime = characterStateController.weapon.weaponImpactDelay;
        yield return new WaitForSeconds(impactTime);

        ExplodeEffectData data = new ExplodeEffectData();
        // Splash is the stat times effectScalar, rounded halves-to-even. Strength 13 gives 6.5,
        // which becomes 6; strength 15 gives 7.5, which becomes 8.
        data.splashDamage = Mathf.RoundToInt(characterStateController.GetStat(splashDamageScalesWithStat) * effectScalar);
        // explodeDuration (default 1) is passed as the effect's duration, together with the splash
        // data.
        targetCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Explode, explodeDuration, data);

        yield return new WaitForSeconds(2f);
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.FatalPlusSplash;
    }

    public override string GetDetailedDamageString()
    {
        // Uses the same formula as PowerAction, so the displayed splash matches what will be
        // applied.
        int splashDmg = Mathf.RoundToInt(characterStateController.GetStat(splashDamageScalesWithStat) * effectScalar);
        return ScriptLocalization.Power_Damage.FatalPlusSplashDetailed.Replace("<splash>", splashDmg.ToString());
    }
}

/// <summary>
/// Puts out fire on the chosen unit and heals it by a fifth of its maximum health.
/// </summary>
public class SpecialExtinguish : SpecialPowerSelectUnit
{
    public TriggerStandard foamFX;

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.Extinguish;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.Extinguish;
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        // Turning is skipped on a self-target, where the look direction would be zero.
        if (targetCharacter != characterStateController)
        {
            Vector3 lookDir = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
            lookDir.y = 0;
            characterStateController.characterModelRef.SetRotationSpeedMax();
            characterStateController.characterModelRef.SetRotationFromLookDirection(lookDir);
        }

        characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);

        yield return new WaitForSeconds(0.5f);

        // The foam FX is placed at the caster and aligned with the heading set above.
        foamFX.transform.position = characterStateController.characterModelRef.transform.position;
        foamFX.transform.rotation = characterStateController.characterModelRef.transform.rotation;
        foamFX.Activate();

        targetCharacter.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Fire);
        // The heal is 20% of current max health, rounded: 45 gives 9, and 52 gives 10.4, which
        // becomes 10. It is applied whether or not the target was burning.
        targetCharacter.ModifyHealth(Mathf.RoundToInt(targetCharacter.currMaxHealth * 0.2f), true);

        yield return new WaitForSeconds(2f);
    }
}

/// <summary>
/// Arms the next attack with a flat bonus based on vitality and sets the struck unit on fire. The
/// fire duration depends on the target's race.
/// </summary>
public class SpecialFireBlade : SpecialPower
{
    /// <summary>
    /// Multipliers on GetVitality(). With vitality 10 the defaults add 5 against organic, cyber and
    /// obstacle targets and 10 against outsiders.
    /// </summary>
    public float organicBonusScale = 0.5f;
    public float cyberBonusScale = 0.5f;
    public float mutantBonusScale = 1;
    public float obstacleBonusScale = 0.5f;

    /// <summary>
    /// Fire duration for each race; a race matched by none of the branches in
    /// CharacterAttackExecuted gets 1.
    /// </summary>
    public int organicBurnDuration = 3;
    public int cyberBurnDuration = 1;
    public int mutantBurnDuration = 2;
    public int obstacleBurnDuration = 1;

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.FireBlade;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.FireBlade;
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.AttackPlusVitality;
    }

    public override string GetDetailedDamageString()
    {
        if (characterStateController != null)
        {
            string displayStr = ScriptLocalization.Power_Damage.AttackPlusAttributeDetail;
            displayStr = displayStr.Replace("<Organic>", GetDamageBonus(CharacterRace.ORGANIC).ToString());
            displayStr = displayStr.Replace("<Cyber>", GetDamageBonus(CharacterRace.CYBER).ToString());
            displayStr = displayStr.Replace("<Mutant>", GetDamageBonus(CharacterRace.OUTSIDER).ToString());
            return displayStr;
        }
        return GetDamageString();
    }

    public override string GetDurationString()
    {
        return ScriptLocalization.Power.NextAttackDuration;
    }

    public override IEnumerator CharacterPowerActivated()
    {
        PayCost();

        WeaponRenderBasicSword weaponRender = characterStateController.weapon.weaponRender as WeaponRenderBasicSword;
        if (weaponRender)
        {
            weaponRender.FireBladeFX(true);
        }

        isActive = true;
        yield break;
    }

    public override IEnumerator CharacterAttackInit(CharacterStateControl attackThisCharacter)
    {
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateController.characterModelRef, GetPowerName().ToUpper());
        yield break;
    }

    /// <summary>
    /// While armed, adds a flat bonus and leaves the multiplier at 1. Both outputs are set first,
    /// so a disarmed power or a null target yields no change.
    /// </summary>
    public override void CharacterAttackStrengthAdjustments(CharacterStateControl attackThisCharacter, out float attackAddition, out float attackMultipler)
    {
        attackAddition = 0f;
        attackMultipler = 1f;
        if (isActive && attackThisCharacter != null)
        {
            // Destructible beater obstacles are handled as cyber, so they get the cyber bonus here
            // and the cyber burn duration later.
            if ((attackThisCharacter.characterRace == CharacterRace.CYBER) ||
                (attackThisCharacter.characterRace == CharacterRace.OBSTACLE && attackThisCharacter is DestructibleBeaterStateControl)) //WHO SAYS LIFE IS FAIR
            {
                attackAddition = GetDamageBonus(CharacterRace.CYBER);
            }
            else if (attackThisCharacter.characterRace == CharacterRace.ORGANIC)
            {
                attackAddition = GetDamageBonus(CharacterRace.ORGANIC);
            }
            else if (attackThisCharacter.characterRace == CharacterRace.OUTSIDER)
            {
                attackAddition = GetDamageBonus(CharacterRace.OUTSIDER);
            }
            else if (attackThisCharacter.characterRace == CharacterRace.OBSTACLE)
            {
                attackAddition = GetDamageBonus(CharacterRace.OBSTACLE);
            }
        }
    }

    /// <summary>
    /// Uses the same race mapping as the strength adjustment, applies Fire, then disarms. Later
    /// attacks get neither the bonus nor the fire.
    /// </summary>
    public override IEnumerator CharacterAttackExecuted(CharacterStateControl attackThisCharacter)
    {
        if (isActive)
        {
            int duration = 1;
            if ((attackThisCharacter.characterRace == CharacterRace.CYBER) ||
                (attackThisCharacter.characterRace == CharacterRace.OBSTACLE && attackThisCharacter is DestructibleBeaterStateControl)) //WHO SAYS LIFE IS FAIR
            {
                duration = cyberBurnDuration;
            }
            else if (attackThisCharacter.characterRace == CharacterRace.ORGANIC)
            {
                duration = organicBurnDuration;
            }
            else if (attackThisCharacter.characterRace == CharacterRace.OUTSIDER)
            {
                duration = mutantBurnDuration;
            }
            else if (attackThisCharacter.characterRace == CharacterRace.OBSTACLE)
            {
                duration = obstacleBurnDuration;
            }
            attackThisCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Fire, duration);

            isActive = false;
            characterStateController.characterModelRef.ShowSpecialPowerFX();

            WeaponRenderBasicSword weaponRender = characterStateController.weapon.weaponRender as WeaponRenderBasicSword;
            if (weaponRender)
            {
                weaponRender.FireBladeFX(false);
            }
        }
        yield break;
    }

    /// <summary>
    /// Returns 0 without a caster or for an unhandled race, and the detail text shows that same
    /// value.
    /// </summary>
    protected int GetDamageBonus(CharacterRace race)
    {
        if (characterStateController != null)
        {
            if (race == CharacterRace.CYBER)
            {
                return Mathf.RoundToInt(cyberBonusScale * characterStateController.GetVitality());
            }
            else if (race == CharacterRace.ORGANIC)
            {
                return Mathf.RoundToInt(organicBonusScale * characterStateController.GetVitality());
            }
            else if (race == CharacterRace.OUTSIDER)
            {
                return Mathf.RoundToInt(mutantBonusScale * characterStateController.GetVitality());
            }
            else if (race == CharacterRace.OBSTACLE)
            {
                return Mathf.RoundToInt(obstacleBonusScale * characterStateController.GetVitality());
            }
        }
        return 0;
    }
}

/// <summary>
/// Throws the molotov projectile at the chosen unit, with damage from caster strength times a
/// per-race scale. Its range text reports unlimited range.
/// </summary>
public class SpecialFireBomb : SpecialPowerSelectUnit
{
    public Projectile molotov;
    /// <summary>
    /// With strength 12 the defaults give 12 to organic, cyber and obstacle targets and 15 to
    /// outsiders (1.25).
    /// </summary>
    public float organicStrengthScale = 1f;
    public float cyberStrengthScale = 1f;
    public float mutantStrengthScale = 1.25f;
    public float obstacleStrengthScale = 1f;

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.FireGrenade;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.FireGrenade;
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.ScalesWithStrengthSplash;
    }

    public override string GetDetailedDamageString()
    {
        if (characterStateController != null)
        {
            string displayStr = ScriptLocalization.Power_Damage.AttributeSplashDetail;
            displayStr = displayStr.Replace("<Organic>", GetDamageAmount(CharacterRace.ORGANIC).ToString());
            displayStr = displayStr.Replace("<Cyber>", GetDamageAmount(CharacterRace.CYBER).ToString());
            displayStr = displayStr.Replace("<Mutant>", GetDamageAmount(CharacterRace.OUTSIDER).ToString());
            return displayStr;
        }
        return GetDamageString();
    }

    public override string GetRangeString()
    {
        return ScriptLocalization.Power.UnlimitedRange;
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        characterStateController.characterModelRef.ShowSpecialPowerFX(true);

        yield return new WaitForSeconds(0.5f);
        characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);

        yield return new WaitForSeconds(characterStateController.weapon.weaponImpactDelay);

        int damageAmount = GetDamageAmount(targetCharacter.characterRace);
        molotov.Activate(characterStateController.weapon.weaponRender.transform.position, characterStateController, targetCharacter, damageAmount, "", 0f, 6);

        // Waits for the projectile to finish before the closing 2 s pause, so the whole flight
        // happens inside PowerAction.
        while (molotov.isActive)
        {
            yield return null;
        }

        yield return new WaitForSeconds(2f);
    }

    public int GetDamageAmount(CharacterRace race)
    {
        if (characterStateController != null)
        {
            if (race == CharacterRace.CYBER)
            {
                return Mathf.RoundToInt(cyberStrengthScale * characterStateController.GetStrength());
            }
            else if (race == CharacterRace.ORGANIC)
            {
                return Mathf.RoundToInt(organicStrengthScale * characterStateController.GetStrength());
            }
            else if (race == CharacterRace.OUTSIDER)
            {
                return Mathf.RoundToInt(mutantStrengthScale * characterStateController.GetStrength());
            }
            else if (race == CharacterRace.OBSTACLE)
            {
                return Mathf.RoundToInt(obstacleStrengthScale * characterStateController.GetStrength());
            }
        }
        return 0;
    }
}

/// <summary>
/// Blinds the chosen unit and plays optional dirt FX at the target's preferred attack point.
/// </summary>
public class SpecialFistfulOfDirt : SpecialPowerSelectUnit
{
    public TriggerStandard dirtFX;
    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.FistfulOfDirt;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.FistfulOfDirt;
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);

        yield return new WaitForSeconds(0.5f);

        // The FX is optional; the blind below is applied even when no dirtFX is assigned.
        if (dirtFX)
        {
            dirtFX.transform.position = targetCharacter.characterModelRef.preferredAttackTransform.position;
            dirtFX.Activate();
        }

        targetCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Blind, true);
        yield return new WaitForSeconds(2f);
    }
}

/// <summary>
/// Throws a grenade at the chosen unit for agility-based damage, then blinds hostile units near
/// that target. Destructible barriers are left out.
/// </summary>
public class SpecialFlashGrenade : SpecialPowerSelectUnit
{
    public Projectile molotov;
    public int blindRange = 1;
    /// <summary>
    /// Blind duration for each race; GetBlindDuration returns 1 for races not listed.
    /// </summary>
    public int blindDurationOrganic = 1;
    public int blindDurationCyber = 1;
    public int blindDurationMutant = 1;
    public float agilityScale = 0.5f;
    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.FlashGrenade;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.FlashGrenade;
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.ScalesWithAgilitySplash;
    }

    public override string GetDetailedDamageString()
    {
        // The HPSplash template takes one number, substituted for "#".
        return ScriptLocalization.Power_Damage.HPSplash.Replace("#", GetDamageAmount().ToString());
    }

    public override string GetRangeString()
    {
        return ScriptLocalization.Power.UnlimitedRange;
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        characterStateController.characterModelRef.ShowSpecialPowerFX();

        // Hostility and range are judged here, before the throw, using positions at that moment.
        List<CharacterStateControl> allEnemies = MasterControl.instance.characterTurnList;
        List<CharacterStateControl> inRange = new List<CharacterStateControl>();

        for (int i = 0; i < allEnemies.Count; i++)
        {
            // Distance is tested against the target's field element, not the caster's, with
            // blindRange as the range.
            if (allEnemies[i].IsHostile(characterStateController) &&
                !(allEnemies[i] is DestructibleBarrierStateControl) &&
                    FieldElementInRange(allEnemies[i].characterFieldElement, targetCharacter.characterFieldElement, blindRange) &&
                    !inRange.Contains(allEnemies[i]))
            {
                inRange.Add(allEnemies[i]);
            }
        }

        yield return new WaitForSeconds(0.5f);
        characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);

        yield return new WaitForSeconds(characterStateController.weapon.weaponImpactDelay);

        // Damage does not depend on race: agility 9 times 0.5 is 4.5, which rounds to the even 4.
        int damageAmount = GetDamageAmount();
        
        molotov.Activate(characterStateController.weapon.weaponRender.transform.position, characterStateController, targetCharacter, damageAmount, "", 0f, 6);

        while (molotov.isActive)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        // Blind lands only after the projectile finishes and a further second passes.
        for (int i = 0; i < inRange.Count; ++i)
        {
            int dur = GetBlindDuration(inRange[i].characterRace);
            inRange[i].persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Blind, dur);
        }

        yield return new WaitForSeconds(0.5f);
    }

    public int GetDamageAmount()
    {
        if (characterStateController != null)
        {
            return Mathf.RoundToInt(agilityScale * characterStateController.GetAgility());
        }
        return 0;
    }
    private int GetBlindDuration(CharacterRace race)
    {
        if (race == CharacterRace.ORGANIC)
        {
            return blindDurationOrganic;
        }
        else if (race == CharacterRace.CYBER)
        {
            return blindDurationCyber;
        }
        else if (race == CharacterRace.OUTSIDER)
        {
            return blindDurationMutant;
        }

        return 1;
    }
}
