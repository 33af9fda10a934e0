/*
 * A three-round defensive buff. On activation it pays the cost, plays an optional trigger effect,
 * and clears bleed, fire, poison and nitrium poison from the owner, granting 3 rounds of immunity
 * to each. While active, incoming damage is multiplied by 0.5, and each turn end counts down until
 * the buff switches off.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;

public class SpecialIronShirt : SpecialPower
{
	private const int numberOfRounds = 3;

	public TriggerStandard triggerActivate;

	private int roundsCounter;

	public override bool ShouldShowPowerDisplay()
	{
		return isActive;
	}

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.IronShirt;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.IronShirt;
	}

	public override string GetDurationString()
	{
		return FormatRoundDurationString(3);
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		isActive = true;
		// The trigger effect is optional; if it is not assigned, the cleansing and immunities
		// still happen.
		if (triggerActivate)
		{
			triggerActivate.transform.position = characterStateController.characterModelRef.preferredAttackTransform.position;
			triggerActivate.Activate();
		}
		characterStateController.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Bleed);
		characterStateController.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Fire);
		characterStateController.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Poison);
		characterStateController.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.NitriumPoison);
		characterStateController.persistentStateControl.AddTemporaryImmunity(PersistentStateControl.PersistentEffectType.Fire, 3);
		characterStateController.persistentStateControl.AddTemporaryImmunity(PersistentStateControl.PersistentEffectType.Poison, 3);
		characterStateController.persistentStateControl.AddTemporaryImmunity(PersistentStateControl.PersistentEffectType.Bleed, 3);
		characterStateController.persistentStateControl.AddTemporaryImmunity(PersistentStateControl.PersistentEffectType.NitriumPoison, 3);
		yield return new WaitForSeconds(0.5f);
		// Starting at 3 means the third turn end after activation switches the buff off.
		roundsCounter = 3;
	}

	/// <summary>
	/// While active, returns 0.5 for any dealer and amount and leaves the damage UI visible; when
	/// inactive, the base decides both.
	/// </summary>
	public override float GetDamageMultiplier(MonoBehaviour damageDealer, int damage, out bool hideDamageUI)
	{
		if (isActive)
		{
			hideDamageUI = false;
			return 0.5f;
		}
		return base.GetDamageMultiplier(damageDealer, damage, out hideDamageUI);
	}

	public override IEnumerator CharacterTurnEnds()
	{
		if (isActive)
		{
			// Counting happens only while active, so turn ends outside the buff leave the counter
			// alone.
			roundsCounter--;
			if (roundsCounter <= 0)
			{
				isActive = false;
			}
		}
		yield break;
	}
}
