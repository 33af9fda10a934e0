/*
 * Damages every hostile, non-barrier character within range 3 of the user, with damage from one
 * stat times a per-race scale, and can also stun them. Activation plays the start sound, pays,
 * fixes the target list, waits, plays the effect at the model and waits again. It then starts all
 * damage coroutines together and holds the caller for a final pause. SetDoesStun switches the stun
 * for later activations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DarkTonic.MasterAudio;

/// <summary>
/// SpecialPower which damages and stuns all hostile units in range. Damage scales with a character stat.
/// </summary>
public class SpecialPsychicScream : SpecialPower 
{
	public CharacterStat scaledByStat = CharacterStat.Agility;

	public float damageScaleOrganic = 0.25f;
	public float damageScaleCyber = 0.20f;
	public float damageScaleMutant = 0.25f;
	/// <summary>
	/// This has no default, so obstacles take zero damage unless a value is set in the inspector.
	/// </summary>
	public float damageScaleObstacle;
	
	public TriggerStandard activateFX;
	private bool doesStun = true;

    public override string GetPowerName() { return I2.Loc.ScriptLocalization.Power_Name.PsychicScream; }

    public override string GetRangeString()
    {
		return FormatRangeString(3);
	}

    public override string GetDescription() { return I2.Loc.ScriptLocalization.Power_Desc.PsychicScream; }
    public override string GetDamageString() { return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithAgility; }

    public override string GetDetailedDamageString()
    {
        // GetDamage reads the stat through the controller, so without one the generic text is
        // used.
        if (characterStateController != null)
        {
            string damageString = I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail;
            damageString = damageString.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString());
            damageString = damageString.Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString());
            damageString = damageString.Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
            return damageString;
        }
        else
        {
            return this.GetDamageString();
        }
    }

    /// <summary>
    /// Example: with the stat at 40 and default scales, organic gives 40 × 0.25 = 10 and cyber
    /// gives 40 × 0.20 = 8. Races outside the four listed take the unscaled stat.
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
        else if(race == CharacterRace.OBSTACLE)
        {
            damage *= damageScaleObstacle;
        }
        
		return Mathf.RoundToInt(damage);
	}

    public void SetDoesStun(bool value)
    {
		doesStun = value;
	}
	
	public override IEnumerator CharacterPowerActivated()
	{
		MasterAudio.PlaySoundAndForget(sfxAttackInit, 1f, null, sfxAttackInitDelay);

		PayCost();
		
		List<CharacterStateControl> inRangeCharacters = new List<CharacterStateControl>();
		List<CharacterStateControl> allPlayers = MasterControl.instance.characterTurnList;
		
		for (int i = 0; i < allPlayers.Count; i++)
		{
			if (allPlayers[i].IsHostile(characterStateController) && !(allPlayers[i] is DestructibleBarrierStateControl))
			{
    			// Immune characters only get the immune label and are kept out of the targets.
    			if (allPlayers[i].immuneToPowers)
				{
	        		UIPowerInfoSwipe.instance.ActivateOnCharacter(allPlayers[i].characterModelRef, I2.Loc.ScriptLocalization.Combat.Immune, false);
				}
   				else if (FieldElementInRange(allPlayers[i].characterFieldElement, characterStateController.characterFieldElement, 3))
				{
					inRangeCharacters.Add(allPlayers[i]);
				}
			}
		}
			
		// Targets were fixed before these pauses, so units that move meanwhile are not rechecked.
		yield return new WaitForSeconds(0.4f);

		activateFX.transform.position = characterStateController.characterModelRef.transform.position;
		activateFX.Activate();

		yield return new WaitForSeconds(0.25f);
		
		PersistentEffectSetupData[] stunEffectSetup = null;
		// One array is shared by every target; with stun off, null is passed instead.
		if (doesStun)
        {
            stunEffectSetup = new PersistentEffectSetupData[] {
				new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Stun, 2, true, 0)
			};
		}

		for(int ii = 0; ii < inRangeCharacters.Count; ++ii)
		{
            // Damage is worked out per target at hit time. The coroutines run side by side without
            // being awaited, and the 2.5 second wait below holds anyone yielding on this coroutine
            // while they play.
            StartCoroutine(inRangeCharacters[ii].ReceiveDamage(this, characterStateController.characterModelRef.transform.position, GetDamage(inRangeCharacters[ii].characterRace), "", 
                                                               false, false, true, true, stunEffectSetup));
		}
		
		yield return new WaitForSeconds(2.5f);
	}
}
