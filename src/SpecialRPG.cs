/*
 * Fires a grenade-launch power at the selected unit. After short wind-up waits, it computes the
 * attack value against the target. It then hands that value to projectileGrenade, using the weapon
 * render's position as the launch point, and finally holds for two seconds.
 */
using DarkTonic.MasterAudio;
using I2.Loc;
using System.Collections;
using UnityEngine;

public class SpecialRPG : SpecialPowerSelectUnit
{
    public ProjectileGrenade projectileGrenade;


    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.RPG;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.RPG;
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power.WeaponDamageSplash;
    }

    public override string GetRangeString()
    {
        return ScriptLocalization.Power.WeaponRange;
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
        yield return new WaitForSeconds(0.5f);
        characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);

        yield return new WaitForSeconds(0.4f);

        // The value comes from the attacker's CalculateFinalAttackValue against this specific
        // target and is passed to the grenade as its penetration figure.
        int finalAttackPenetration = characterStateController.CalculateFinalAttackValue(targetCharacter);

        projectileGrenade.Activate(characterStateController.weapon.weaponRender.transform.position, characterStateController, targetCharacter, finalAttackPenetration, "", 0, 6);

        // Keeps the coroutine alive two seconds after launch, so whatever waits on PowerAction
        // does not resume at once.
        yield return new WaitForSeconds(2f);
    }
}
