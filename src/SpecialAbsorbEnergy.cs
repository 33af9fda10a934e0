/*
 * A one-round power that turns damage taken into attack score. Activation pays the cost, marks the
 * power active, plays effects and attaches the aura and on-hit triggers to the owner's model.
 * While active, each damage value passed in is multiplied by damageFactor and rounded. The power
 * ends when the owner's next turn begins or when the owner is killed.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;

public class SpecialAbsorbEnergy : SpecialPower
{
    public bool useStandardShieldActivateFX = true;
    public float damageFactor = -2.0f; //hurts twice as much
    public TriggerStandard onHitTrigger;
    public TriggerStandard auraFX;

	public override string GetPowerName()
	{
        return ScriptLocalization.Power_Name.AbsorbEnergy;
	}

	public override string GetDescription()
	{
        return ScriptLocalization.Power_Desc.AbsorbEnergy;
	}

    public override string GetDurationString()
    {
        return FormatRoundDurationString(1);
    }

    public override IEnumerator CharacterTurnBegins()
    {
        if(isActive)
        {
            // Ends the power at the start of the owner's next turn.
            isActive = false;
            Deactivate();
        }

        yield return null;
    }

    public override IEnumerator CharacterKilled(CharacterStateControl killedCharacter)
    {
        // Only the owner's death ends it; other deaths are ignored.
        if(killedCharacter == characterStateController)
        {
            Deactivate();
        }

        yield return null;
    }

    public override IEnumerator CharacterPowerActivated()
    {
        PayCost();
        isActive = true;

        characterStateController.characterVision.Deactivate(0.1f, false);
        yield return new WaitForSeconds(0.25f);
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		yield return new WaitForSeconds(0.5f);

        if (useStandardShieldActivateFX)
        {
			characterStateController.characterModelRef.ShowShieldActivateFX();
		}

        if(auraFX)
        {
            // SetParent keeps world scale by default, which changes localScale, so the authored
            // local scale is saved and restored after parenting.
            var localScale = auraFX.transform.localScale;

			auraFX.transform.SetParent(characterStateController.characterModelRef.transform);
            auraFX.transform.localPosition = Vector3.zero;
            auraFX.transform.localRotation = Quaternion.identity;
            auraFX.transform.localScale = localScale;
            auraFX.Activate();

            // The on-hit trigger is moved only when an aura exists, and it takes the aura's scale.
            onHitTrigger.transform.SetParent(characterStateController.characterModelRef.transform);
            onHitTrigger.transform.localPosition = Vector3.zero;
            onHitTrigger.transform.localRotation = Quaternion.identity;
            onHitTrigger.transform.localScale = localScale;
        }

		yield return new WaitForSeconds(1f);
    }

    public override int GetAttackScoreModificationOnDamage(int damage)
    {
        if(onHitTrigger)
        {
            onHitTrigger.Activate();


			// The shown number is the negated damage, so a damage of -5 shows "+5 ATTACK".
			string attackString = "+" + (-damage).ToString() + " ATTACK";
			UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateController.characterModelRef, attackString, false);
		
        }

		// With the default factor of -2, a damage of -5 returns 10.
		return Mathf.RoundToInt(damage * damageFactor);
    }

    public override void DeactivatePowerIfActive()
    {
        if(isActive)
        {
            Deactivate();
        }
    }

    public void Deactivate()
    {
        // Only the aura is stopped; the on-hit trigger stays attached to the model.
        isActive = false;

        if (auraFX)
        {
            auraFX.Deactivate();
        }
    }

}
