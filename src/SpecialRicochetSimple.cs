/*
 * Fires a ricochet shot that hits the selected unit and then bounces to up to numRicochets other
 * hostiles. IsReady and GetReadyStatus apply the same gate: base readiness, at least two hostiles
 * in the turn list, and any hostile in vision range. PowerAction draws bounce candidates from the
 * active hostiles minus the main target, sorted with non-barrier units first and then nearest
 * first. It passes them to the ranged weapon, or makes a plain attack when none are left.
 * numRicochets also switches the shown name and description between the single and super variants.
 */
using DarkTonic.MasterAudio;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialRicochetSimple : SpecialPowerSelectUnit
{
    private const float ricochetDamageMultiplier = 0.5f;

    /// <summary>
    /// A value of 1 selects the single name and description, and any other value the super ones;
    /// PowerAction takes at most this many bounce targets, or fewer if not enough hostiles remain.
    /// </summary>
    public int numRicochets = 1;

    public override void Init(CharacterStateControl characterStateController)
    {
        base.Init(characterStateController);
    }

    public override string GetPowerName()
    {
        if (numRicochets == 1)
        {
            return ScriptLocalization.Power_Name.Ricochet;
        }
        return ScriptLocalization.Power_Name.RicochetSuper;
    }

    public override string GetDescription()
    {
        if (numRicochets == 1)
        {
            return ScriptLocalization.Power_Desc.Ricochet;
        }
        return ScriptLocalization.Power_Desc.RicochetSuper;
    }

    public override string GetRangeString()
    {
        return ScriptLocalization.Power.WeaponRange;
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.Ricochet;
    }

    public override bool IsReady()
    {
        // Hostiles are counted over the whole turn list, not just those in range, and range is
        // checked separately by AnyHostileInRange; for example, two hostiles with only one of them
        // visible still pass.
        if (base.IsReady())
        {
            int hostileCount = 0;
            List<CharacterStateControl> aliveCharacters = MasterControl.instance.characterTurnList;
            for (int i = 0; i < aliveCharacters.Count; ++i)
            {
                if (characterStateController.IsHostile(aliveCharacters[i]))
                {
                    hostileCount += 1;
                }
            }

            // Need to have at least one other potental target aside from the selected target to be enabled
            if (hostileCount >= 2)
            {
                if (characterStateController.characterVision.AnyHostileInRange())
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Follows IsReady step for step. When the base check fails, the base status is passed through
    /// unchanged so its reason is kept; otherwise the result is Ready or NoTarget.
    /// </summary>
    public override void GetReadyStatus(out ReadyStatusInfo statusInfo)
    {
        ReadyStatusInfo readyStatusInfo = new ReadyStatusInfo();
        if (!base.IsReady())
        {
            base.GetReadyStatus(out readyStatusInfo);
            statusInfo = readyStatusInfo;
            return;
        }

        int hostileCount = 0;
        List<CharacterStateControl> aliveCharacters = MasterControl.instance.characterTurnList;
        for (int i = 0; i < aliveCharacters.Count; ++i)
        {
            if (characterStateController.IsHostile(aliveCharacters[i]))
            {
                hostileCount += 1;
            }
        }

        // Need to have at least one other potental target aside from the selected target to be enabled
        if (hostileCount >= 2)
        {
            if (characterStateController.characterVision.AnyHostileInRange())
            {
                readyStatusInfo.status = ReadyStatus.Ready;
                statusInfo = readyStatusInfo;
                return;
            }
        }

        // Reached both when fewer than two hostiles exist and when none is in range, so both cases
        // report NoTarget.
        readyStatusInfo.status = ReadyStatus.NoTarget;
        statusInfo = readyStatusInfo;
    }

    protected override IEnumerator PowerAction()
    {
        // Only a WeaponRanged can fire ricochets; with any other weapon or none, the coroutine
        // just yields once and ends.
        if (characterStateController.weapon && characterStateController.weapon is WeaponRanged)
        {
            WeaponRanged rangedWeapon = characterStateController.weapon as WeaponRanged;

            yield return new WaitForSeconds(0.25f);

            characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
            yield return new WaitForSeconds(0.5f);
            characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);

            int finalAttackPenetration = characterStateController.CalculateFinalAttackValue(targetCharacter);

            List<CharacterStateControl> ricochetTargetList = MasterControl.instance.GetActiveHostileCharacters(characterStateController, false);

            // Get rid of the main target as a possible ricochet target
            ricochetTargetList.Remove(targetCharacter);

            // Sorting puts the preferred bounce targets at the front, so the loop below can simply
            // take entries from index 0 upward.
            ricochetTargetList.Sort(SortByDistanceAndIsDestructible);

            // Pick out the number of ricochets needed
            List<CharacterStateControl> selectedRicochetTargets = new List<CharacterStateControl>();
            // Takes the first numRicochets sorted entries; for example, numRicochets 2 with one
            // candidate gives one target, and with zero candidates it gives none.
            for (int i = 0; i < numRicochets; ++i)
            {
                if (ricochetTargetList.Count > i)
                {
                    selectedRicochetTargets.Add(ricochetTargetList[i]);
                }
            }

            // With no bounce targets the weapon gets the plain attack call instead of an empty
            // ricochet list.
            if (selectedRicochetTargets.Count > 0)
            {
                rangedWeapon.CharacterAttackInitWithRicochet(targetCharacter, finalAttackPenetration, "", selectedRicochetTargets);
            }
            else
            {
                rangedWeapon.CharacterAttackInit(targetCharacter, finalAttackPenetration, "");
            }

            MasterAudio.PlaySound("WolfRicochet");
            characterStateController.ResetRoundTileScores(true, false);

            yield return new WaitForSeconds(2f);
        }

        yield return null;
    }

    /// <summary>
    /// Comparator for List.Sort. A DestructibleBarrierStateControl sorts after any non-barrier
    /// unit, and units of the same kind are ordered by squared distance from this character's
    /// model. Squared distance orders like real distance without a square root; for example,
    /// squared distances 4 and 9 return -1, so the first unit is picked before the second.
    /// </summary>
    private int SortByDistanceAndIsDestructible(CharacterStateControl c1, CharacterStateControl c2)
    {
        if (c1 is DestructibleBarrierStateControl)
        {
            if (c2 is DestructibleBarrierStateControl == false)
            {
                return 1;
            }
        }
        else if (c2 is DestructibleBarrierStateControl)
        {
            return -1;
        }

        float sqrDist1 = (characterStateController.characterModelRef.transform.position - c1.characterModelRef.transform.position).sqrMagnitude;
        float sqrDist2 = (characterStateController.characterModelRef.transform.position - c2.characterModelRef.transform.position).sqrMagnitude;

        if (sqrDist1 < sqrDist2)
        {
            return -1;
        }

        if (sqrDist1 == sqrDist2)
        {
            return 0;
        }

        return 1;
    }
}
