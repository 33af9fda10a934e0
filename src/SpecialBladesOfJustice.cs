/*
 * Strikes every hostile character, other than destructible barriers and beaters, with a fixed
 * damage amount chosen by difficulty. Activation collects the targets first, then plays a timed
 * sequence: sound, hidden UI, world tint, justice symbol, one laser strike per target, and finally
 * restored tint and UI. Immune targets are shown as immune instead of being hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialBladesOfJustice : SpecialPower
{	
	/// <summary>
	/// Damage per target outside Easy difficulty; Easy uses damageIfEasy instead, e.g. 50 versus
	/// 100 with the defaults.
	/// </summary>
	public int damageIfNormal = 50;
	public int damageIfEasy = 100;
	public TriggerPool laserStrikeFXPool;
	public float delayAfterJusticeSymbol = 2f; 
	public Color worldTintColor;
	public float worldTintTime = 0.5f;
	public float worldTintResetTime = 0.5f;
	


	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.BladesOfJustice;
	}
	
	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.BladesOfJustice;
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power.UnlimitedRange;
	}

	public override string GetDamageString()
	{
		string damageString = ScriptLocalization.Power_Damage.HPMultiple;
		int efficientDamage = damageIfNormal;

		if(SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy) 
		{
			efficientDamage = damageIfEasy;
		}

		return damageString.Replace("#", efficientDamage.ToString());
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		List<CharacterStateControl> enemyCharacters = new List<CharacterStateControl>();

		for(int i=0; i<MasterControl.instance.characterTurnList.Count; i++)
		{
			CharacterStateControl testCharacter = MasterControl.instance.characterTurnList[i];

			// Immunity is not filtered here; immune characters stay in the list so they can be
			// labelled as immune during the strikes.
			if(!(testCharacter is DestructibleBarrierStateControl) && !(testCharacter is DestructibleBeaterStateControl) && characterStateController.IsHostile(testCharacter))
			{
				enemyCharacters.Add(testCharacter);
			}
		}

		if(enemyCharacters.Count > 0)
		{
			MasterAudio.PlaySoundAndForget("Justice Power Activation");

			yield return new WaitForSeconds(0.4f);

			HideUI(true);

			FlashFXControl.instance.FadeToColor(worldTintColor, worldTintTime, FlashFXControl.ColorBehaviour.Multiply, FlashFXControl.RenderBehaviour.LightmappedGeo, false);

			yield return new WaitForSeconds(0.4f);

			UIMaster.instance.ShowJusticeSymbol();

			yield return new WaitForSeconds(delayAfterJusticeSymbol); //The delay to get to a good point on the fanfare.

			characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);

			int damage = damageIfNormal;

			if(SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy) 
			{
				damage = damageIfEasy;
			}

			// Walks the list backwards and checks hostility again at strike time, several seconds
			// of waits after the list was built; characters no longer hostile are skipped without
			// any pause.
			for(int i=enemyCharacters.Count - 1; i>-1; i--)
			{
				if(characterStateController.IsHostile(enemyCharacters[i]))
				{
					if(enemyCharacters[i].immuneToJusticePowers || enemyCharacters[i].immuneToPowers)
					{
						UIPowerInfoSwipe.instance.ActivateOnCharacter(enemyCharacters[i].characterModelRef, ScriptLocalization.Combat.Immune, false);

						yield return new WaitForSeconds(0.75f);

						continue;
					}

					TriggerStandard laserStrike = laserStrikeFXPool.GetTrigger();

					laserStrike.transform.position = enemyCharacters[i].characterModelRef.transform.position;

					laserStrike.Activate();

					// Damage runs as its own coroutine, so the next strike starts after only 0.25
					// s instead of waiting for this one to finish.
					StartCoroutine(enemyCharacters[i].ReceiveDamage(this, characterStateController.characterModelRef.transform.position, damage, "", false, true, true, true));

					MasterAudio.PlaySoundAndForget("JusticeBlades");

					yield return new WaitForSeconds(0.25f);
				}
			}

			yield return new WaitForSeconds(1f);

			FlashFXControl.instance.ResetColor(worldTintResetTime);

			yield return new WaitForSeconds(1f);

			ShowUI();
		}
	}
}
