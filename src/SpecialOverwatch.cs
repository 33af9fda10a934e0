using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the character watching after its turn ends and fires at hostiles that come into vision, up
/// to shotLimit shots, one per character.
/// </summary>
public class SpecialOverwatch : SpecialPower{
	public int shotLimit = 4;
	
	private List<CharacterStateControl> hasShotThisCharacter;	// Which characters have already been shot this overwatch.
	private int shotsRemaining;	// The number of shots remaining that the player has for this overwatch.
	private int shotsQueued;	// Shots handed out but not yet fired this overwatch.
	
	//to lock the player from shooting more than one enemy per turn regardless of shot attempts
	private float minTimeBetweenShotsTimer;
	private const float minTimeBetweenShots = 3;
	//---------

	public delegate IEnumerator CustomOverwatchEvent(CharacterStateControl shootTarget);

	internal CustomOverwatchEvent customOverwatch;
       
	//Called on creation of power, put all set up operations here
	public override void Init(CharacterStateControl characterStateController){
		// Cleared before base Init so a custom handler from an earlier use does not carry over.
		customOverwatch = null;
		base.Init(characterStateController);
		hasShotThisCharacter = new List<CharacterStateControl>();
	}

	//COMMON STRINGS
	//Use these properties to localize description strings
	public override bool ShouldShowPowerDisplay(){
		return isActive;
	}

	public override string GetPowerName(){
		return I2.Loc.ScriptLocalization.Power_Name.Overwatch;
	}

	public override string GetDescription(){
		return I2.Loc.ScriptLocalization.Power_Desc.Overwatch.Replace("#", shotLimit.ToString());
	}

	public override string GetDurationString() {
		return I2.Loc.ScriptLocalization.Power.NextTurnDuration;
	}

	public override string GetRangeString() {
		return I2.Loc.ScriptLocalization.Power.WeaponRange;
	}

	public override string GetDamageString() {
		return I2.Loc.ScriptLocalization.Power_Damage.AttackPower;
	}

	public override IEnumerator CharacterPowerActivated(){
		//Pay for power and set the power state to active
		PayCost();
		shotsRemaining = GetNumberOfShots();
		shotsQueued = 0;
		isActive = true;
		// Ending the turn is part of activation; the shots happen during other turns until
		// CharacterTurnBegins turns the power off.
		characterStateController.RequestEndTurn();
		hasShotThisCharacter.Clear();

		//Force the character to show it's vision
		if (characterStateController.characterVision != null){
			yield return StartCoroutine(characterStateController.characterVision.ForceKeepActiveOnAndYield());
		}

		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("ThugGhostTurnBegin");
		
		yield return new WaitForSeconds(1);
	}

	public override IEnumerator CharacterTurnBegins(){
		//Turn the power off
		isActive = false;

		//Deactivate the overwatch anyway - this is for robot overwatch that have a similar function on player turn
		if (characterStateController.characterVision != null){
			characterStateController.characterVision.ForceKeepActive(false);
		}
		hasShotThisCharacter.Clear();
		characterStateController.ResetRoundTileScores();
		yield break;
	}

	public override MasterControl.OverWatchAction CheckForOverwatchAction(CharacterStateControl targetCharacter)	{
		// Overwatch only works if the character is alive, has shots remaining, isn't a destructible barrier and hasn't shot them already this turn.
		if (isActive && characterStateController.characterVision && characterStateController.IsAlive() && characterStateController.IsHostile(targetCharacter) && shotsRemaining > shotsQueued && !(targetCharacter is DestructibleBarrierStateControl) && !hasShotThisCharacter.Contains(targetCharacter)){
			// If the character is in the  overwatch vision...
			if (characterStateController.characterVision.ObjectInRange(targetCharacter.characterFieldElement)){
				// Marked before the immunity check, so an immune target is reported once and never
				// checked again this overwatch.
				hasShotThisCharacter.Add(targetCharacter);
				if (targetCharacter.immuneToPowers){
					UIPowerInfoSwipe.instance.ActivateOnCharacter(targetCharacter.characterModelRef, I2.Loc.ScriptLocalization.Combat.Immune);
				} else {
					// A custom handler replaces the normal shot, and shotsRemaining is not reduced
					// on that path.
					if (customOverwatch != null) {
						return new MasterControl.OverWatchAction(Custom);
					} else {
						shotsQueued++;
						return new MasterControl.OverWatchAction(ShootPlayer);
					}
				}
			}
		}
		return null;
	}

	IEnumerator Custom(CharacterStateControl whichCharacter) {
		yield return StartCoroutine(customOverwatch(whichCharacter));
	}
	

	// Shooting the player, shooting robots - basic. Keeps track of shots remaining after each shot. 
	private IEnumerator ShootPlayer(CharacterStateControl whichCharacter){
		// Waits out the 3 second spacing so two units entering vision together are shot one after
		// another, not at the same moment.
		while (minTimeBetweenShotsTimer>0){
			yield return null;
		}
		
		// Waits until the target is spawned, so shots at units still arriving land on a present
		// model.
		while (!whichCharacter.isSpawned){
			yield return null;
		}
		
		StartCoroutine(StartMinShotTimer());
		
		UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateController.characterModelRef,GetPowerName().ToUpper());
		
		characterStateController.characterModelRef.AttackInit(whichCharacter.characterModelRef);
		
		float impactDelay = characterStateController.weapon.weaponImpactDelay;
		
		characterStateController.weapon.weaponRender.WeaponActivate(whichCharacter);
		yield return new WaitForSeconds(impactDelay);
		
		// Assumes a ranged weapon; any other weapon type throws on this cast.
		WeaponRanged w = (WeaponRanged)characterStateController.weapon;
		Projectile proj = w.GetProjectile();
		proj.Activate(characterStateController.weapon.weaponRender.transform.position, characterStateController, whichCharacter,  characterStateController.CalculateFinalAttackValue(whichCharacter),"",0,6);

		shotsRemaining--;
		shotsQueued--;
		// The vision lock is dropped as soon as the last shot is fired, before the projectile
		// lands.
		if (shotsRemaining <= 0){
			characterStateController.characterVision.ForceKeepActive(false);
            characterStateController.ResetCharacterVision();
        }
        while (proj.isActive){
        	yield return null;
        }
        yield return new WaitForSeconds(0.75f);
	}

	// Gets the number of shots available.
	private int GetNumberOfShots() {
		return shotLimit;
	}
	
	/// <summary>
	/// Counts down by frame time and clamps at 0, so the wait loop in ShootPlayer always ends.
	/// </summary>
	private IEnumerator StartMinShotTimer(){
		minTimeBetweenShotsTimer = minTimeBetweenShots;
		while (minTimeBetweenShotsTimer>0){
			minTimeBetweenShotsTimer=Mathf.Max(0,minTimeBetweenShotsTimer-=Time.deltaTime);
			yield return null;
		}
	}
}
