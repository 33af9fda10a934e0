/*
 * Turns the caster's next movement into a trail of stun tiles. Activation pays the cost and
 * attaches a lightning effect, each movement step stuns the tile the caster just left, and
 * movement completion switches the power off.
 */
using System.Collections;
using UnityEngine;

public class SpecialShockPath : SpecialPower
{
	public TriggerStandard activeLightningFX;

	/// <summary>
	/// Tile occupied at the previous movement step; it is null until the first step, so the
	/// starting tile is only recorded.
	/// </summary>
	private FieldElement previousFieldElement;

	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.ShockPath;
	}

	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.ShockPath;
	}

	public override string GetRangeString()
	{
		return I2.Loc.ScriptLocalization.Power_Range.MovementRange;
	}

	public override string GetDurationString()
	{
		return I2.Loc.ScriptLocalization.Power_Duration.NextGridTraversal;
	}

	public override string GetDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.ShockPath.Replace( "#", "10" );
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		Debug.Log( "Shock Path activated" );
		isActive = true;
		previousFieldElement = null;

		if( activeLightningFX )
        {
			Vector3 originalScale = activeLightningFX.transform.localScale;
			activeLightningFX.transform.SetParent( characterStateController.characterModelRef.transform );
			activeLightningFX.transform.localPosition = Vector3.zero;
			activeLightningFX.transform.localRotation = Quaternion.identity;
			activeLightningFX.transform.localScale = originalScale;
			activeLightningFX.Activate();
		}

		yield break;
	}

	public override IEnumerator CharacterMovementCompleted()
	{
		if (isActive)
		{
			isActive = false;
			Debug.Log("Shock Path deactivated");
			if( activeLightningFX )
            {
				activeLightningFX.Deactivate();
            }
		}
		yield return null;
	}

	public override System.Collections.IEnumerator CharacterMovement()
    {
		if( isActive )
        {
			// apply persistent effects on last element
			if( previousFieldElement != null )
            {
				FieldElementEffectorPersistentEffect pFX = previousFieldElement.AddPersistentEffectToTile( PersistentStateControl.PersistentEffectType.Stun, 2 );
				if( pFX != null )
                {
					// Player characters can cross these tiles without being stunned.
					pFX.playerCharactersImmune = true;
				}
				DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget( "ShockPathPlaceTile" );
			}

			// change previousFieldElement
			FieldElement nextElement = characterStateController.characterFieldElement;
			// The tile is advanced only when the caster has one, so each effect lands one step
			// behind, on the tile the caster has just left.
			if( nextElement )
            {
				previousFieldElement = nextElement;
			}
		}

		yield break;
    }
}
