/*
 * Lifts one selected unit into the air, drops it back, and then damages it. PowerAction waits for
 * LevitateCharacter to finish the rise, hover and fall before applying stat-scaled damage, so the
 * hit lands on impact. Whether a unit qualifies depends on immunity and canBeLevitated, and for
 * destructible barriers also on isPowerTarget.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using DarkTonic.MasterAudio;

public class SpecialLevitate : SpecialPowerSelectUnit {

	public CharacterStat scaledByStat = CharacterStat.Willpower;
	public float damageScaleOrganic = 1.5f;
	public float damageScaleCyber = 2.0f;
	public float damageScaleMutant = 1.25f;
	/// <summary>
	/// Defaults to 0, so OBSTACLE-race targets take no damage unless this is set.
	/// </summary>
	public float damageScaleObstacle;

	public TriggerStandard landFX;
	
	public override string GetPowerName() {
		return ScriptLocalization.Power_Name.Levitate;
	}
	public override string GetDescription() {
		return ScriptLocalization.Power_Desc.Levitate;
	}
	/// <summary>
	/// Barriers skip the hostile and friendly checks entirely; they qualify only when both of their
	/// flags allow it.
	/// </summary>
	protected override bool IsValidTarget (CharacterStateControl characterState) {
		if(characterState.immuneToPowers) {
			return false;
		}
		if(characterState is DestructibleBarrierStateControl) {
			DestructibleBarrierStateControl destructibleBarrier = characterState as DestructibleBarrierStateControl;
			if(destructibleBarrier.isPowerTarget && destructibleBarrier.canBeLevitated) {
				return true;
			}
			else {
				return false;
			}
		}
		if(characterState.canBeLevitated) { 
			if(target == Target.Hostile) {
				return characterStateController.IsHostile(characterState);
			}
			else if(target == Target.Friendly) {
				return !characterStateController.IsHostile(characterState);
			}
			return true;
		}
		return false;
	}

	public override string GetDamageString() {
		return ScriptLocalization.Power_Damage.ScalesWithWill;
	}

	public override string GetDetailedDamageString() {
		if(characterStateController != null) {
			return ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		}
		else {
			return GetDamageString();
		}
	}
	/// <summary>
	/// Races not listed keep the raw stat. Example: a willpower of 10 deals 15 to organic, 20 to
	/// cyber and 12 to mutant, since Mathf.RoundToInt rounds 12.5 to the even 12.
	/// </summary>
	protected int GetDamage (CharacterRace race) {
		float damage = characterStateController.GetStat(scaledByStat);
		if(race == CharacterRace.ORGANIC) {
			damage *= damageScaleOrganic;
		}
		else if(race == CharacterRace.CYBER) {
			damage *= damageScaleCyber;
		}
		else if (race == CharacterRace.OUTSIDER) {
			damage *= damageScaleMutant;
		}
		else if (race == CharacterRace.OBSTACLE) {
			damage *= damageScaleObstacle;
		}
		return Mathf.RoundToInt(damage);
	}

	protected override IEnumerator PowerAction () {
		yield return new WaitForSeconds(0.25f);
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		yield return new WaitForSeconds(0.05f);
		
		yield return StartCoroutine(LevitateCharacter(targetCharacter));
		// Damage is applied even when the target has no model to animate, because
		// LevitateCharacter then returns at once. The hit's origin is the controller's transform,
		// not its model.
		StartCoroutine(targetCharacter.ReceiveDamage(this, characterStateController.transform.position, GetDamage(targetCharacter.characterRace), "", false, false));
		yield return new WaitForSeconds(1.0f);
	}

	/// <summary>
	/// Raises the model 3 units over one second with a circular ease-out and holds it for 0.25 s.
	/// It then drops the model back to its starting point in 0.25 s with an exponential ease-in.
	/// </summary>
	IEnumerator LevitateCharacter (CharacterStateControl characterStateControl) {
		Character character = characterStateControl.characterModelRef;
		if(character) {
			MasterAudio.PlaySoundAndForget("Levitate");
			character.DangleInAir();
			Vector3 startPosition = character.transform.position;
			Vector3 endPosition = startPosition + (Vector3.up * 3.0f);
			float lerpSpeed = 1.0f;
			float lerpValue = 0.0f;
			while (lerpValue < 1.0f) {
				lerpValue = Mathf.Clamp01(lerpValue + (Time.deltaTime * lerpSpeed));
				float tweenValue = EaseHelper.GetTweenValue(0f, 1f, lerpValue, EaseHelper.EaseType.easeOutCirc);
				character.transform.position = Vector3.Lerp(startPosition, endPosition, tweenValue);
				yield return null;
			}
			yield return new WaitForSeconds(0.25f);
			lerpValue = 0.0f;
			lerpSpeed = 4.0f;
			while (lerpValue < 1.0f) {
				lerpValue = Mathf.Clamp01(lerpValue + (Time.deltaTime * lerpSpeed));
				float tweenValue = EaseHelper.GetTweenValue(0f, 1f, lerpValue, EaseHelper.EaseType.easeInExpo);
				character.transform.position = Vector3.Lerp(endPosition, startPosition, tweenValue);
				yield return null;
			}
			// Cyber and obstacle units land with the metal impact sound; every other race uses the
			// flesh one.
			if(character.characterStateControl.characterRace == CharacterRace.CYBER || character.characterStateControl.characterRace == CharacterRace.OBSTACLE) {
				MasterAudio.PlaySoundAndForget("LevitateImpactMetal");
			}
			else {
				MasterAudio.PlaySoundAndForget("LevitateImpactFlesh");
			}
			// The landing FX sits at the original ground position, where the final lerp step puts
			// the model exactly.
			landFX.transform.position = startPosition;
			landFX.Activate();
			character.DangleInAirCancel();
		}
	}
}
