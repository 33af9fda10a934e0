/*
 * Fires a cannon ball at a selected unit, then deals stat-scaled damage to that unit and smaller
 * splash damage to the occupants of the surrounding cells. PowerAction plays the charge effects
 * and waits for ShootCannonBallRoutine to fly the ball to the target and start the explosion. It
 * then starts the direct hit and each splash hit without waiting on them. Direct damage uses the
 * damageScale fields and splash uses the splashDamageScale fields, both multiplying the user's
 * scaledByStat value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialCannonFist : SpecialPowerSelectUnit 
{
	public CharacterStat scaledByStat = CharacterStat.Agility;
	/// <summary>
	/// Direct-hit multipliers per race. A race without its own multiplier here, such as OBSTACLE,
	/// takes the raw stat.
	/// </summary>
	public float damageScaleOrganic = 1.5f;
	public float damageScaleCyber = 1.75f;
	public float damageScaleMutant = 1.5f;
	
	/// <summary>
	/// Splash multipliers. With a stat of 12, 0.25 gives 3 damage to each splashed unit.
	/// </summary>
	public float splashDamageScaleOrganic = 0.25f;
	public float splashDamageScaleCyber = 0.25f;
	public float splashDamageScaleMutant = 0.25f;
	public float splashDamageScaleObstacle = 0.25f;
	public TriggerStandard cannonBall;
	public TriggerStandard explosion;
	
	//---------------------------------------------------------------------------------------
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.CannonFist;
	}
		
	//---------------------------------------------------------------------------------------
	public override string GetDescription() 
	{
		return I2.Loc.ScriptLocalization.Power_Desc.CannonFist;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetDamageString() 
	{
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithAgilitySplash;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetDetailedDamageString()
	{
		if (characterStateController != null)
		{
			// Fills the Cyber, Organic and Mutant placeholders with live numbers, and the Mutant
			// figure is computed for CharacterRace.OUTSIDER. Without a controller no stat can be
			// read, so the generic text is returned.
			return I2.Loc.ScriptLocalization.Power_Damage.AttributeSplashDetail.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).
					Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).
					Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		}
		return GetDamageString();		
	}
	
	//---------------------------------------------------------------------------------------
	protected int GetDamage(CharacterRace race)
	{
		// Example: Agility 12 gives 18 against ORGANIC, 21 against CYBER and 12 against any race
		// with no multiplier here.
		float damage = characterStateController.GetStat(scaledByStat);
		if (race == CharacterRace.ORGANIC)
		{
			damage = damage * damageScaleOrganic;
		}
		else if (race == CharacterRace.CYBER)
		{
			damage = damage * damageScaleCyber;
		}
		else if (race == CharacterRace.OUTSIDER)
		{
			damage = damage * damageScaleMutant;
		}
		return Mathf.RoundToInt(damage);	
	}
	
	//---------------------------------------------------------------------------------------
	protected int GetSplashDamage(CharacterRace race)
	{
		// Unlike GetDamage, OBSTACLE has its own multiplier here. Races not listed keep the raw
		// stat.
		float damage = characterStateController.GetStat(scaledByStat);
		if (race == CharacterRace.ORGANIC)
		{
			damage = damage * splashDamageScaleOrganic;
		}
		else if (race == CharacterRace.CYBER)
		{
			damage = damage * splashDamageScaleCyber;
		}
		else if (race == CharacterRace.OUTSIDER)
		{
			damage = damage * splashDamageScaleMutant;
		}
		else if (race == CharacterRace.OBSTACLE)
		{
			damage = damage * splashDamageScaleObstacle;
		}
		return Mathf.RoundToInt(damage);	
	}
	
	//---------------------------------------------------------------------------------------
	protected override IEnumerator PowerAction()
	{
		yield return new WaitForSeconds(0.25f);
		
		// Activate the special power FX and audio
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("DocAttackChargeHeavy");
		yield return new WaitForSeconds(0.5f);
		
		// Awaited so that damage is applied only once the ball has reached the target and the
		// explosion has started.
		yield return StartCoroutine(ShootCannonBallRoutine());
		
		// Damage the target first.
		StartCoroutine(targetCharacter.ReceiveDamage(this, 
													 characterStateController.characterModelRef.transform.position, 
													 GetDamage(targetCharacter.characterRace), 
													 "", 
													 false, //shakeScreen 
													 false, 
													 true,
													 true));
	
		
		// Splash damage their surrounding space.
		List<FieldElement> splashZone = GameField.instance.GetCustomGridAsList(targetCharacter.characterFieldElement, 1);
		// Null cells from the grid are skipped, and only cells holding a Character take splash
		// damage.
		for (int i = 0; i < splashZone.Count; i++)
		{
			if (splashZone[i])
			{
				FieldElementObject occupant = splashZone[i].GetObject();
				if (occupant is Character) 
				{
					Character character = occupant as Character;
					StartCoroutine(character.characterStateControl.ReceiveDamage(this, 
																				 characterStateController.characterModelRef.transform.position,
																				 GetSplashDamage(character.characterStateControl.characterRace),
																				 "",
																				 false,  //shakeScreen
																				 false,
																				 true,
																				 true));					
				}
			}
		}
		// The damage coroutines run on their own, and this wait keeps the power's action open
		// while they play.
		yield return new WaitForSeconds(2.0f);
	}
	
	//---------------------------------------------------------------------------------------
	IEnumerator ShootCannonBallRoutine()
	{
		characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);
		
		// Stop the charge sound and wait until the impact delay wherein the cannon ball is thrown.
		DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("DocAttackCharge");		
		float attackImpactDelay = characterStateController.weapon.weaponImpactDelay;
		// The ball leaves at three quarters of the weapon's impact delay: a 0.4 s delay gives a
		// 0.3 s wait.
		yield return new WaitForSeconds(attackImpactDelay * 0.75f);
		
		// Activate/start the cannon ball 
		Vector3 cannonBallPosition = characterStateController.characterModelRef.weaponAttachmentPoint.position;
		cannonBall.transform.position = cannonBallPosition;
		cannonBall.Activate();
		Vector3 targetPosition = targetCharacter.characterModelRef.preferredAttackTransform.position;
		// The ball advances 15 units per second. MoveTowards returns the target exactly once it is
		// within one step, so the equality test ends the loop.
		while (cannonBallPosition != targetPosition)
		{
			cannonBallPosition = Vector3.MoveTowards(cannonBallPosition, targetPosition, 15.0f * Time.deltaTime);
			cannonBall.transform.position = cannonBallPosition;
			yield return null;
		}
		cannonBall.Deactivate();
		
		// Activate the explosion
		explosion.transform.position = targetCharacter.characterModelRef.transform.position;
		explosion.Activate();
	}
}
