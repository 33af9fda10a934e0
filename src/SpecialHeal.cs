/*
 * A power aimed at one unit that heals the target by a caster stat (Vitality by default) times
 * healScalar. An enum chooses which of two localized names is shown. The description fills in the
 * stat name and the scalar. Crate types are rejected, and the action turns the caster, plays the
 * FX, heals, then shows a flash and a "+N HP" label.
 */
using UnityEngine;
using System.Collections;

public class SpecialHeal : SpecialPowerSelectUnit
{
	public CharacterStat scaledByStat = CharacterStat.Vitality;
	/// <summary>
	/// Has no initializer, so it is 0 until assigned, and at 0 every heal is 0.
	/// </summary>
	public float healScalar;

	public PowerNameOptions powerName;
	/// <summary>
	/// Affects only which localized name GetPowerName returns.
	/// </summary>
	public enum PowerNameOptions
	{
		Heal,
		HealBeta
	}





	public override string GetPowerName()
	{
		if(powerName == PowerNameOptions.HealBeta){
			return I2.Loc.ScriptLocalization.Power_Name.HealBeta;
		}
		else
		{
			return I2.Loc.ScriptLocalization.Power_Name.Heal;
		}
	}

	public override string GetDescription()
	{
		// "@" becomes the stat's enum name, e.g. "Vitality", and "#" becomes the scalar, e.g.
		// "1.5".
		return I2.Loc.ScriptLocalization.Power_Desc.Heal.Replace("@", scaledByStat.ToString()).Replace("#", healScalar.ToString());
	}
	
	public override string GetDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithVitality;
	}
	public override string GetDetailedDamageString()
	{
		if(characterStateController != null)
		{
			// The amount comes only from the caster's stat, so it is the same whoever the target
			// is.
			return I2.Loc.ScriptLocalization.Power_Damage.HealMyselfDetail.Replace("#", GetHealAmount().ToString());
		}
		else
		{
			return GetDamageString();
		}
	}
	/// <summary>
	/// Has no null check on the caster controller. Example: Vitality 9 × 1.5 = 13.5, which
	/// Mathf.RoundToInt rounds to 14.
	/// </summary>
	public int GetHealAmount()
	{
		return Mathf.RoundToInt(characterStateController.GetStat(scaledByStat) * healScalar);
	}

	protected override bool IsValidTarget(CharacterStateControl characterState)
	{
		CharacterType charType = characterState.characterType;
		if(charType == CharacterType.NitriumBox
		|| charType == CharacterType.GemCrate
		|| charType == CharacterType.JusticeCrate)
		{
			return false;
		}

		return base.IsValidTarget(characterState);
	}

	protected override IEnumerator PowerAction()
	{
		//wait a moment to show off the power fx
		yield return new WaitForSeconds(.25f);
		
		if(targetCharacter != characterStateController)
		{
			Vector3 targetLookPos = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
			targetLookPos.y = 0;
			
			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection(targetLookPos, false);
		}
		
		//activate the special power FX
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		
		//wait a moment
		yield return new WaitForSeconds(.5f);

		// Computed from the caster's stat, not from the target's missing health, so it can be more
		// than the target is missing.
		int healAmount = GetHealAmount();
		targetCharacter.ModifyHealth(healAmount, true);

		//show that the affected unit was healed
		WaitForSeconds waitableFlashHappensConvoResumes = new WaitForSeconds(.7f);
		yield return waitableFlashHappensConvoResumes;
		
		//flash fx
		TriggerStandard flashFX = EnvironmentControl.instance.GetHealthFlashFX();
		flashFX.transform.position = targetCharacter.characterModelRef.transform.position;
		flashFX.Activate();
		
		yield return new WaitForSeconds(.25f);
		
		string dmgString = "+" + healAmount.ToString() + " HP";
		targetCharacter.characterModelRef.DisplayUIInfo(dmgString);
		
		//wait a moment
		yield return new WaitForSeconds(1.0f);
	}


}
