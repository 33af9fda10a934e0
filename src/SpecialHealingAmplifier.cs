/*
 * A timed buff that raises the owner's bonus health per tile on activation. It counts down one
 * turn at each turn end and removes the same bonus when the count reaches zero. It flashes a
 * health effect at the model when points are collected, and the power display shows only while the
 * buff is active.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;

public class SpecialHealingAmplifier : SpecialPower
{
	public int durationTurns = 5;

	public float bonusPerHealthTile = 1f;

	private int numTurnsRemaining;

	public override bool ShouldShowPowerDisplay()
	{
		return isActive;
	}

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.HealingAmplifier;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.HealingAmplifier;
	}

	public override string GetDurationString()
	{
		return FormatDurationString(5);
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		isActive = true;
		numTurnsRemaining = durationTurns;
		characterStateController.ModifyBonusHealthPerTile(bonusPerHealthTile);
		yield break;
	}

	public override IEnumerator CharacterTurnBegins()
	{
		yield break;
	}

	public override IEnumerator CharacterMovementInit()
	{
		yield break;
	}

	/// <summary>
	/// Type and number are ignored, so any collected points trigger the flash.
	/// </summary>
	public override IEnumerator CharacterPointsCollected(CollectibleType type, int number = 1)
	{
		TriggerStandard healthFlashFX = EnvironmentControl.instance.GetHealthFlashFX();
		healthFlashFX.transform.position = characterStateController.characterModelRef.transform.position;
		healthFlashFX.Activate();
		yield break;
	}

	public override IEnumerator CharacterMovement()
	{
		yield break;
	}

	public override IEnumerator CharacterMovementCompleted()
	{
		yield break;
	}

	public override IEnumerator CharacterAttackInit(CharacterStateControl attackThisCharacter)
	{
		yield break;
	}

	public override IEnumerator CharacterAttackExecuted(CharacterStateControl attackThisCharacter)
	{
		yield break;
	}

	public override IEnumerator CharacterTurnEnds()
	{
		// With durationTurns 5, the fifth turn end after activation reaches zero and ends the
		// buff.
		numTurnsRemaining--;
		if (numTurnsRemaining <= 0)
		{
			isActive = false;
			// Subtracting the same bonusPerHealthTile that activation added undoes the change
			// exactly.
			characterStateController.ModifyBonusHealthPerTile(0f - bonusPerHealthTile);
		}
		yield break;
	}
}
