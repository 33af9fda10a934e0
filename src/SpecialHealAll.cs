/*
 * An untargeted power that heals the caster and every non-hostile character in the turn list by
 * the same stat-scaled amount. It pays the cost at once, waits, and plays the optional pulse with
 * its sound. It then handles the characters one at a time: heal, flash, a 0.25 s wait, and a "+N
 * HP" label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialHealAll : SpecialPower
{
	public TriggerStandard pulseTrigger;
	public CharacterStat scaledByStat = CharacterStat.Vitality;
	public float healScalar = 1.5f;
	
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.HealAll;
	}
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.HealAll.Replace("@", scaledByStat.ToString()).Replace("#", healScalar.ToString());
	}
	public override string GetDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithVitality;
	}
	public override string GetDetailedDamageString()
	{
		if(characterStateController != null)
		{
			return I2.Loc.ScriptLocalization.Power_Damage.HealAllDetail.Replace("#", GetHealAmount().ToString());
		}
		else
		{
			return GetDamageString();
		}
	}
	public override string GetRangeString()
	{
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		// The cost is paid before any wait, and there is no cancel path.
		PayCost();

		yield return new WaitForSeconds(1f);

		if(pulseTrigger)
		{
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget(sfxAttackInit);
			pulseTrigger.transform.position = characterStateController.characterModelRef.transform.position;
			pulseTrigger.Activate();
			yield return new WaitForSeconds(.75f);
		}

		List<CharacterStateControl> affectedCharacters = new List<CharacterStateControl>();
		// The caster is added first, and the loop excludes it so it is not added twice.
		affectedCharacters.Add(characterStateController);
		foreach(CharacterStateControl c in MasterControl.instance.characterTurnList)
		{
			if(c != characterStateController && !characterStateController.IsHostile(c))
			{
				affectedCharacters.Add(c);
			}
		}
		// Characters are handled in sequence with a 0.25 s wait each, e.g. four characters take
		// one second.
		foreach(CharacterStateControl c in affectedCharacters)
		{
			// Recomputed for each character from the caster's stat, so every character gets the
			// same amount unless that stat changes during the loop.
			int healAmount = GetHealAmount();
			c.ModifyHealth(healAmount, true);

			TriggerStandard flashFX = EnvironmentControl.instance.GetHealthFlashFX();
			flashFX.transform.position = c.characterModelRef.transform.position;
			flashFX.Activate();

			yield return new WaitForSeconds(.25f); 

			string dmgString = "+" + healAmount.ToString() + " HP";
			c.characterModelRef.DisplayUIInfo(dmgString);
		}
	}
	/// <summary>
	/// Example: Vitality 8 × 1.5 gives 12 HP for each affected character.
	/// </summary>
	public int GetHealAmount()
	{
		return Mathf.RoundToInt(characterStateController.GetStat(scaledByStat) * healScalar);
	}


}
