/*
 * Implements a single-target power that teleports the chosen character to another field element.
 * IsValidTarget excludes a configurable list of character types on top of the base rules.
 * PowerAction turns the caster and plays the departure FX. It then asks the game field for a
 * destination and, if one is found, moves the character there and respawns collectibles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialDismiss : SpecialPowerSelectUnit
{
	// other configs
	public TriggerStandard teleportFXOut;
	public TriggerStandard teleportFXIn;
	
	/// <summary>
	/// Null or empty means no type is excluded beyond the base rules.
	/// </summary>
	public List<CharacterType> immuneCharacterTypes;
	
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.Dismiss;
	}
	
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.Dismiss;
	}
	
	protected override bool IsValidTarget(CharacterStateControl characterState)
	{
		if(immuneCharacterTypes != null && immuneCharacterTypes.Contains(characterState.characterType)) {
			return false;
		} else {
			return base.IsValidTarget(characterState);
		}
	}
	
	protected override IEnumerator PowerAction()
	{		
		yield return new WaitForSeconds(0.25f);
		
		if(targetCharacter != characterStateController) {
			Vector3 lookDir = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
			lookDir.y = 0;
			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection(lookDir);
		}
		
		characterStateController.characterModelRef.ShowSpecialPowerFX();
		
		yield return new WaitForSeconds(0.5f);
		
		// fx at current position
		if(teleportFXIn) {
			DarkTonic.MasterAudio.MasterAudio.PlaySound("Teleport");
			
			// teleportFXIn plays at the target's current spot, before the move.
			teleportFXIn.transform.position = targetCharacter.characterModelRef.transform.position;
			teleportFXIn.Activate();
		}
		
		yield return new WaitForSeconds(0.25f);

		// When no destination is returned nothing moves, and the coroutine still waits out its
		// final 2 s.
		FieldElement fe = GameField.instance.FindFieldElementForDismiss(targetCharacter.characterFieldElement);
		if(fe) {
			// Order matters: the character leaves its old element, the destination's collectible
			// is picked up, then the character is assigned and placed, and collectibles respawn
			// only after placement finishes.
			targetCharacter.characterFieldElement.RemoveObject();
			
			// in case we are relocating to a collectible position
			Collectible collectible = fe.GetCollectible();
			if(collectible)  {
				collectible.PickedUp();
			}
				
			// place in new spot
			targetCharacter.SetCharacterFieldElement(fe);
			yield return StartCoroutine( fe.PlaceObject(targetCharacter.characterModelRef) );
			
			// re-position collectibles
			CollectibleControl.instance.RespawnCollectibles();		
			
			// fx at new position
			if(teleportFXOut) {
				// teleportFXOut marks the destination.
				teleportFXOut.transform.position = fe.transform.position;
				teleportFXOut.Activate();
			}
			
			yield return new WaitForSeconds(0.25f);
		}

		yield return new WaitForSeconds(2f);
	}
	
}
