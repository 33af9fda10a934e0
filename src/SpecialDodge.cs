/*
 * Implements a power that makes its caster invulnerable, shown in the UI as lasting until the next
 * damage received. IsReady refuses while the Invulnerable effect is already present.
 * CharacterPowerActivated pays, hides the crosshair, plays the shield FX and sound, and adds the
 * effect. CharacterTurnBegins replays the shield FX at each turn start.
 */
using UnityEngine;
using System.Collections;

public class SpecialDodge : SpecialPower
{
	/// <summary>
	/// Selects which character-specific description GetDescription returns; any other value gives
	/// the generic one.
	/// </summary>
	public PlayerType character;
	
	// this is the text the special panel uses
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.Dodge;
	}
	
	// this is the description text at the bottom of the special panel
	public override string GetDescription()
	{
		if (character == PlayerType.Rose) {
			return I2.Loc.ScriptLocalization.Power_Desc.DodgeRose;	
		} else if (character == PlayerType.Wolf) {
			return I2.Loc.ScriptLocalization.Power_Desc.DodgeWolf;
		} else if (character == PlayerType.Doc) {
			return I2.Loc.ScriptLocalization.Power_Desc.DodgeDoc;
		} else if (character == PlayerType.Seven) {
			return I2.Loc.ScriptLocalization.Power_Desc.DodgeSeven;
		}
		return I2.Loc.ScriptLocalization.Power_Desc.Dodge;
	}
	
	public override string GetDurationString()
	{
		return I2.Loc.ScriptLocalization.Power.NextDamageReceivedDuration;
	}
	
	public override IEnumerator CharacterTurnBegins()
	{
		yield return new WaitForSeconds(0.75f);
		characterStateController.characterModelRef.ShowShieldActivateFX();
	}
		
	public override bool IsReady()
	{
		// do not allow if we already have invulnerability
		if(characterStateController.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Invulnerable)) {
			return false;
		}
			
		return base.IsReady();
	}
	
	public override IEnumerator CharacterPowerActivated()
	{
		// deduct power points
		PayCost();
		
		// deactivate crosshair
		characterStateController.characterVision.Deactivate(0.1f, false);
		
		yield return new WaitForSeconds(0.25f);
		
		characterStateController.characterModelRef.ShowSpecialPowerFX();
		
		yield return new WaitForSeconds(0.5f);

		// The second argument is true only when the caster is a MortarBot2.
		characterStateController.characterModelRef.ShowShieldActivateFX("", characterStateController.characterType == CharacterType.MortarBot2);
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Shield");
		// Added with the arguments -1 and true; IsReady checks this same effect, so the power
		// cannot be used again while it holds.
		characterStateController.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Invulnerable, -1, true);
		
		yield return new WaitForSeconds(1.0f);
	}
	
}
