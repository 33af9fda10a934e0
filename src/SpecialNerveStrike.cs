using System.Collections;
using UnityEngine;

/// <summary>
/// Arms the hero's next attack: that attack gets a per-race multiplier and leaves a Weaken effect
/// on its target, then the power switches off.
/// </summary>
public class SpecialNerveStrike: SpecialPower {

	public float organicDamageMultiplier = 1f;
	public float cyberDamageMultiplier = 1f;
	public float mutantDamageMultiplier = 1f;

	//Control when power symbol shows up above character
	public override bool ShouldShowPowerDisplay(){
		return isActive;
	}
	
	//COMMON STRINGS
	//Use these properties to localize description strings
	public override string GetPowerName(){
		return I2.Loc.ScriptLocalization.Power_Name.NerveStrike;
	}
	
	public override string GetDescription(){
		return I2.Loc.ScriptLocalization.Power_Desc.NerveStrike;
	}

	public override string GetDamageString(){
		return I2.Loc.ScriptLocalization.Power_Damage.AttackPower;
	}
	
	public override string GetDurationString(){
		return I2.Loc.ScriptLocalization.Power.NextAttackDuration;
	}
	//---------------------------------------
	
	public override IEnumerator CharacterPowerActivated(){
		//Invoked on character when it activates power
		//CALL THIS to charge the characters power cost and update things before power begins
		PayCost();
		
		characterStateController.weapon.PowerDisplayOn();
		isActive = true;
		
		yield break;
	}
	
	public override IEnumerator CharacterTurnBegins(){
		//Invoked on character when turn BEGINS
		yield break;
	}
	
	public override IEnumerator CharacterMovementInit(){
		//Invoked on character before movement input is possible
		yield break;
	}
	
	public override IEnumerator CharacterPointsCollected(CollectibleType type, int number=1){
		//Invoked on character when it collects points
		yield break;
	}
	
	public override IEnumerator CharacterMovement(){
		yield break;
	}
	
	public override IEnumerator CharacterMovementCompleted(){
		//Invoked on character after player move distance is reached
		yield break;
	}
	
	public override IEnumerator CharacterAttackInit(CharacterStateControl attackThisCharacter){
		//Invoked on active character before an attack happens
		if (isActive){
			UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateController.characterModelRef,GetPowerName().ToUpper(),false);
		}
		yield break;
	}
	
	/// <summary>
	/// isActive is cleared here rather than at attack init, so the multiplier still applies while
	/// the attack resolves and Weaken lands only once.
	/// </summary>
	public override IEnumerator CharacterAttackExecuted(CharacterStateControl attackThisCharacter){
		//Invoked on active character after an attack (if possible)
		if (isActive){
			//only run this once on power activate
			isActive = false;
			attackThisCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Weaken,true);
			characterStateController.weapon.PowerDisplayOff();
		}
		
		yield break;
	}
	
	public override IEnumerator CharacterTurnEnds(){
		yield break;
	}
	
	public override void CharacterAttackStrengthAdjustments(CharacterStateControl attackThisCharacter, out float attackAddition, out float attackMultipler){
		attackAddition = 0;
		attackMultipler = 1;
		
		if (isActive &&  attackThisCharacter != null){
			// A DestructibleBeaterStateControl obstacle is treated as cyber, so it takes the cyber
			// multiplier instead of the plain obstacle one.
			if (attackThisCharacter.characterRace == CharacterRace.CYBER || (attackThisCharacter.characterRace == CharacterRace.OBSTACLE && attackThisCharacter is DestructibleBeaterStateControl)){
				attackMultipler = GetDamageBonus(CharacterRace.CYBER, attackMultipler);
			}else if (attackThisCharacter.characterRace == CharacterRace.ORGANIC){
				attackMultipler = GetDamageBonus(CharacterRace.ORGANIC, attackMultipler);
			}else if (attackThisCharacter.characterRace == CharacterRace.OUTSIDER){
				attackMultipler = GetDamageBonus(CharacterRace.OUTSIDER, attackMultipler);
			}else if (attackThisCharacter.characterRace == CharacterRace.OBSTACLE){
				attackMultipler = GetDamageBonus(CharacterRace.OBSTACLE, attackMultipler);
			}
		}
	}
	
	/// <summary>
	/// Races not listed, or no owning character, give 0.
	/// </summary>
	protected float GetDamageBonus(CharacterRace race, float multiplier){
		if (characterStateController != null){
			if (race == CharacterRace.CYBER){
				return multiplier * cyberDamageMultiplier;
			}else if (race == CharacterRace.ORGANIC){
				return multiplier * organicDamageMultiplier;
			}else if (race == CharacterRace.OUTSIDER){
				return multiplier * mutantDamageMultiplier;
			}else if (race == CharacterRace.OBSTACLE){
				// Obstacles keep the incoming multiplier unchanged, which is 1 from the caller.
				return multiplier;
			}
		}
		return 0;
	}
}
