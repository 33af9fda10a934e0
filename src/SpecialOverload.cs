/*
 * A targeted power whose damage is one of the caster's stats times a per-race factor. It turns the
 * caster toward the chosen unit and plays its effects. It then gathers hostile units within one
 * field element of the target and hits the target whatever its race. Every gathered cyber unit,
 * the target included, is damaged and stunned for stunDuration, while non-cyber neighbours are
 * untouched. GetDetailedDamageString fills the per-race figures through the same GetDamage used in
 * combat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialOverload : SpecialPowerSelectUnit{
	/// <summary>
	/// The stat is read from the caster each time damage is computed, so changes to it alter both
	/// the dealt damage and the UI text.
	/// </summary>
	public CharacterStat scaledByStat = CharacterStat.Agility;
	public float damageScaleOrganic = 0.75f;
	public float damageScaleCyber = 1.5f;
	public float damageScaleMutant = 0.75f;
	/// <summary>
	/// Zero means obstacles take no damage from this power.
	/// </summary>
	public float damageScaleObstacle = 0;
	public int stunDuration = 3;
	public TriggerStandard pkEnergyBlastFX;
	
	//COMMON STRINGS
	//Use these properties to localize description strings
	public override string GetPowerName(){
		return I2.Loc.ScriptLocalization.Power_Name.Overload;
	}
	
	public override string GetDescription(){
		return I2.Loc.ScriptLocalization.Power_Desc.Overload;
	}
	
	//Section used by character UI GUI to display damage strings
	public override string GetDamageString(){
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithAgilitySplash;
	}
	
	public override string GetDetailedDamageString(){
		if (characterStateController != null){
			// Needs the owning character because GetDamage reads its stat; without one, the plain
			// damage string is shown instead.
			return I2.Loc.ScriptLocalization.Power_Damage.AttributeSplashDetail.Replace("<Cyber>",GetDamage(CharacterRace.CYBER).ToString()).Replace("<Organic>",GetDamage(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>",GetDamage(CharacterRace.OUTSIDER).ToString());
		}else{
			return GetDamageString();
		}
	}
	
	/// <summary>
	/// Example: a stat of 20 gives 30 against cyber (×1.5) and 15 against organic or outsider
	/// (×0.75). A race outside the four listed keeps the raw stat.
	/// </summary>
	protected int GetDamage(CharacterRace race){
		float chacterStat = characterStateController.GetStat(scaledByStat);
		if (race == CharacterRace.ORGANIC){
			chacterStat = chacterStat*damageScaleOrganic;
		}else if (race == CharacterRace.CYBER){
			chacterStat = chacterStat*damageScaleCyber;
		}else if (race == CharacterRace.OUTSIDER){
			chacterStat = chacterStat*damageScaleMutant;
		}else if (race == CharacterRace.OBSTACLE){
			chacterStat = chacterStat*damageScaleObstacle;
		}
		
		return Mathf.RoundToInt(chacterStat);
	}
	//---------------------------------------
	
	//Do your power thang!
	protected override IEnumerator PowerAction(){
		yield return new WaitForSeconds(0.25f);
		
		// Turning is skipped when the caster is its own target, since the look direction would
		// then be zero. The y component is flattened so the model only turns around the vertical
		// axis.
		if (targetCharacter != characterStateController){
			Vector3 lookDir = targetCharacter.characterModelRef.transform.position-characterStateController.characterModelRef.transform.position;
			lookDir.y=0;
			
			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection(lookDir);
		}
		
		List<CharacterStateControl> inRangeCharacters = new List<CharacterStateControl>();
		List<CharacterStateControl> cList = MasterControl.instance.characterTurnList;
		for (int i=0;i<cList.Count;i++){
			// The range of 1 is measured around the target, not the caster. The target itself is
			// gathered only if it is hostile to the caster, so a non-hostile target takes no
			// damage.
			if (!(cList[i] is DestructibleBarrierStateControl) && FieldElementInRange(cList[i].characterFieldElement, targetCharacter.characterFieldElement, 1) && cList[i].IsHostile(characterStateController)){
				inRangeCharacters.Add(cList[i]);
			}
		}
		
		characterStateController.characterModelRef.ShowSpecialPowerFX();
		yield return new WaitForSeconds(0.5f);
		
		// Built once and shared by every unit stunned in this cast.
		PersistentEffectSetupData[] stunnedEffect = new PersistentEffectSetupData[] {new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Stun, stunDuration)};
		
		pkEnergyBlastFX.transform.position = targetCharacter.characterModelRef.transform.position;
		pkEnergyBlastFX.Activate();
		
		yield return new WaitForSeconds(0.1f);
		for (int i=0;i<inRangeCharacters.Count;i++){
			if (inRangeCharacters[i] == targetCharacter){
				if (inRangeCharacters[i].characterRace == CharacterRace.CYBER){
					StartCoroutine(inRangeCharacters[i].ReceiveDamage(this, characterStateController.characterModelRef.transform.position, GetDamage(inRangeCharacters[i].characterRace),"",true,true,true,true,stunnedEffect));
				}else{
					StartCoroutine(inRangeCharacters[i].ReceiveDamage(this, characterStateController.characterModelRef.transform.position, GetDamage(inRangeCharacters[i].characterRace),"",true,true,true,true));
				}
			}else{
				if (inRangeCharacters[i].characterRace == CharacterRace.CYBER){
					StartCoroutine(inRangeCharacters[i].ReceiveDamage(this, characterStateController.characterModelRef.transform.position, GetDamage(inRangeCharacters[i].characterRace),"",true,true,true,true,stunnedEffect));
				}
			}
		}
		
		yield return new WaitForSeconds(2.0f);
	}
}
