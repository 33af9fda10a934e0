/*
 * Charges the caster's next attack. Activation pays the cost and lights the weapon display, the
 * attack then gains a flat bonus from the scaled stat, and once it lands the target is stunned and
 * the charge is spent.
 */
using System.Collections;
using UnityEngine;

public class SpecialShockStrike : SpecialPower
{
    public override bool ShouldShowPowerDisplay()
    {
        return isActive;
    }
    public CharacterStat scaledByStat = CharacterStat.Vitality;
    /// <summary>
    /// Keeps values saved under the old field name when loading.
    /// </summary>
    [UnityEngine.Serialization.FormerlySerializedAs("vitalityScale")]
    public float statScalar = 0.5f;
    public int stunDuration = 2;

    public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.ShockStrike;
	}

	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.ShockStrike;
	}

	public override string GetDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.AttackPlusVitality;
	}

	public override string GetDetailedDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.AttackPlusBonusDetail.Replace( "#", GetDamageBonus().ToString() );
	}

	public override string GetDurationString()
	{
		return I2.Loc.ScriptLocalization.Power.NextAttackDuration;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		characterStateController.weapon.PowerDisplayOn();
		isActive = true;
		yield break;
	}

	public override IEnumerator CharacterAttackInit( CharacterStateControl attackThisCharacter )
	{
		if( isActive )
		{
			UIPowerInfoSwipe.instance.ActivateOnCharacter( characterStateController.characterModelRef, GetPowerName().ToUpper(), false );
		}

		yield break;
	}

	/// <summary>
	/// Adds the bonus only while charged; the multiplier stays 1.
	/// </summary>
	public override void CharacterAttackStrengthAdjustments( CharacterStateControl attackThisCharacter, out float attackAddition, out float attackMultipler )
	{
		attackAddition = 0;
		attackMultipler = 1;

		if( isActive )
		{
			attackAddition = GetDamageBonus();
		}
	}

	public override IEnumerator CharacterAttackExecuted( CharacterStateControl attackThisCharacter )
	{
		if( isActive )
		{
			// Clearing isActive here limits the bonus and the stun to a single attack.
			attackThisCharacter.persistentStateControl.AddEffectToCharacter( PersistentStateControl.PersistentEffectType.Stun, stunDuration, true );
			isActive = false;

			characterStateController.weapon.PowerDisplayOff();
			characterStateController.characterModelRef.ShowSpecialPowerFX( true, false );
		}

		yield break;
	}

	/// <summary>
	/// With the default 0.5 scalar, a Vitality of 10 adds 5.
	/// </summary>
	protected int GetDamageBonus()
    {
		return Mathf.RoundToInt( statScalar * characterStateController.GetStat( scaledByStat ) );
	}
}
