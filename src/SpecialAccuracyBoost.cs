/*
 * A power that pays its cost, waits 0.1 s and gives the owner the Focus effect for durationRounds
 * rounds. It then waits another 0.5 s before finishing. The duration text shows the same round
 * count.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;

public class SpecialAccuracyBoost : SpecialPower
{
    public int durationRounds = 3; 

	public override bool ShouldShowPowerDisplay()
	{
		// The power display shows only while the base class's isActive flag is set.
		return isActive;
	}

	public override string GetPowerName()
	{
        return ScriptLocalization.Power_Name.AccuracyBoost;
	}

	public override string GetDescription()
	{
        return ScriptLocalization.Power_Desc.AccuracyBoost;
	}

    public override string GetDurationString()
    {
        return FormatRoundDurationString(durationRounds);
    }

    public override IEnumerator CharacterPowerActivated()
    {
        PayCost();
        
        yield return new WaitForSeconds(0.1f);

        // The duration is passed straight to the persistent effect, so changing durationRounds
        // changes both the effect and the duration text.
        characterStateController.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Focus, durationRounds, true);
        yield return new WaitForSeconds(0.5f);

    }

}
