/*
 * Makes the owner's next attack a guaranteed critical hit. Activation pays the cost, turns on the
 * blade effect and sets isActive. While isActive is set, ForceCriticalHit answers true and the
 * power display stays visible. CharacterAttackExecuted then clears the flag and turns the effect
 * off, so the flow is activate, attack resolves, flag drops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialBladeFocus : SpecialPower
{
	public override bool ShouldShowPowerDisplay()
	{
		if(isActive)
		{
			return true;
		}

		return false;
	}

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.BladeFocus;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.BladeFocus;
	}

	public override string GetDurationString()
	{
		return ScriptLocalization.Power.NextAttackDuration;
	}


	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.CriticalAttack;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();

		//Small hack as we have two blades.
		if(characterStateController.weapon.weaponRender is WeaponRenderDoc)
		{
			((WeaponRenderDoc)characterStateController.weapon.weaponRender).CriticalStrikeFX(true);
		}
		else if(characterStateController.weapon.weaponRender is WeaponRenderBasicSword)
		{
			((WeaponRenderBasicSword)characterStateController.weapon.weaponRender).CriticalStrikeFX(true);
		}

		isActive = true;
		yield break;
	}

	public override IEnumerator CharacterAttackExecuted(CharacterStateControl attackThisCharacter)
	{
		if(isActive)
		{
			// Cleared before the effect is switched off, so one activation covers exactly one
			// executed attack.
			isActive = false;

			//Small hack as we have two blades.
			if(characterStateController.weapon.weaponRender is WeaponRenderDoc)
			{
			((WeaponRenderDoc)characterStateController.weapon.weaponRender).CriticalStrikeFX(false);
			}
			else if(characterStateController.weapon.weaponRender is WeaponRenderBasicSword)
			{
				((WeaponRenderBasicSword)characterStateController.weapon.weaponRender).CriticalStrikeFX(false);
			}
		}
		yield break;
	}

	public override bool ForceCriticalHit(CharacterStateControl targetCharacter)
	{
		if(isActive)
		{
			return true;
		}

		return false;
	}
}
