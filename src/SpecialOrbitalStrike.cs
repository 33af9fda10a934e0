/*
 * Spends the power's cost, gathers every hostile unit in the turn list other than destructible
 * barriers and beaters, and, if there are any, plays a timed sequence (sound, world tint, justice
 * symbol, charge) before striking each of them in turn. Each strike deals a fixed damage chosen by
 * difficulty. Immune targets are skipped with an on-screen notice. Afterwards it restores the
 * character's vision, the game UI and the world colour. GetDamageString uses the same difficulty
 * rule as the strike, so the stated and dealt damage match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;
using Random = UnityEngine.Random;

public class SpecialOrbitalStrike : SpecialPower {
	public int damageNormal = 50;
	public int damageIfEasy = 100;
	/// <summary>
	/// Seconds held on the justice symbol. With the fixed waits of 0.4, 0.4 and 1.2, the first
	/// strike lands this plus 2 seconds after activation, which is 4 seconds at the default of 2.
	/// </summary>
	public float delayAfterJusticeSymbol = 2f;
	public TriggerPool laserStrikeFXPool;
	public float worldTintTime = 0.5f;
	public float worldTintResetTime = 0.5f;
	public Color worldTintColor;

	//COMMON STRINGS
	//Use these properties to localize description strings
	public override string GetPowerName(){
		return ScriptLocalization.Power_Name.OrbitalStrike;
	}
	
	public override string GetDescription(){
		return ScriptLocalization.Power_Desc.OrbitalStrike;
	}
	
	public override string GetRangeString(){
		return ScriptLocalization.Power.UnlimitedRange;
	}
	
	public override string GetDamageString(){
		// The localized text holds a "#" placeholder that is replaced with the damage figure, e.g.
		// 100 on Easy with the defaults.
		string baseString = ScriptLocalization.Power_Damage.HPMultiple;
		int outCome = damageNormal;

		if (SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy) {
			outCome = damageIfEasy;
		}
		
		return baseString.Replace("#", outCome.ToString());
	}
	//---------------------------------------

	public override IEnumerator CharacterPowerActivated(){
		//Invoked on character when it activates power
		//CALL THIS to charge the characters power cost and update things before power begins
		PayCost();

		// Barriers and beaters are filtered out here, so they are never struck even when hostile.
		List<CharacterStateControl> enemyCharacters = new List<CharacterStateControl>();
		for (int i=0;i<MasterControl.instance.characterTurnList.Count;i++){
			if (characterStateController.IsHostile(MasterControl.instance.characterTurnList[i]) && !(MasterControl.instance.characterTurnList[i] is DestructibleBarrierStateControl) && !(MasterControl.instance.characterTurnList[i] is DestructibleBeaterStateControl)){
				enemyCharacters.Add(MasterControl.instance.characterTurnList[i]);
			}
		}
		
		// With no qualifying target, the coroutine ends right after paying the cost, with no
		// effects or UI changes.
		if (enemyCharacters.Count > 0){
			//PLAY THE POWER HERE

			MasterAudio.PlaySoundAndForget("Justice Power Activation");
			yield return new WaitForSeconds(0.4f);
			
			if (characterStateController.characterVision != null){
				characterStateController.characterVision.Deactivate(0.1f);
			}
			
			FlashFXControl.instance.FadeToColor(worldTintColor, worldTintTime, FlashFXControl.ColorBehaviour.Multiply, FlashFXControl.RenderBehaviour.LightmappedGeo);
			yield return new WaitForSeconds(0.4f);
			
			UIMaster.instance.ShowJusticeSymbol();
			yield return new WaitForSeconds(delayAfterJusticeSymbol);
			
			characterStateController.characterModelRef.ShowSpecialPowerFX();
			
			UITransitionGame.instance.Deactivate();
			
			MasterAudio.PlaySoundAndForget("JusticeOrbitalStrikeCharge");
			yield return new WaitForSeconds(1.2f);

			int damage = damageNormal;
			if (SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy) {
				damage = damageIfEasy;
			}

			// Rechecks hostility at strike time, so a unit no longer hostile by then is passed
			// over without any pause.
			for (int i=enemyCharacters.Count-1;i>-1;i--){
				if (characterStateController.IsHostile(enemyCharacters[i])) {
					if (enemyCharacters[i].immuneToJusticePowers || enemyCharacters[i].immuneToPowers) {
						UIPowerInfoSwipe.instance.ActivateOnCharacter(enemyCharacters[i].characterModelRef, ScriptLocalization.Combat.Immune);
						yield return new WaitForSeconds(0.75f);
						continue;
					}
					
					TriggerStandard trig = laserStrikeFXPool.GetTrigger();
					trig.transform.position = enemyCharacters[i].characterModelRef.transform.position;
					trig.Activate();
					// Damage runs as its own coroutine and is not awaited; the one-second wait
					// below paces the strikes instead.
					StartCoroutine(enemyCharacters[i].ReceiveDamage(this, characterStateController.characterModelRef.transform.position, damage, "", false, true, true, true));
					MasterAudio.PlaySound3DAtTransformAndForget("JusticeOrbitalStrike", trig.transform);
					yield return new WaitForSeconds(1.0f);
				}
			}

			// This is the final pause before vision, the game UI and the tint are restored. These
			// restore steps run only on the path where targets were found, matching the setup done
			// above.
			yield return new WaitForSeconds(2.5f);
			characterStateController.ResetCharacterVision();
			UITransitionGame.instance.Activate();
			UITransitionGame.instance.ActivatePlayerCharacterUI(characterStateController);
			
			FlashFXControl.instance.ResetColor(worldTintResetTime);
		}
	}
}
