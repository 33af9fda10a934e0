/*
 * Drives a turn-based boss enemy that chooses each turn between moving, attacking and one of four
 * special powers: chaos shield, decoys, overwatch and mines. Init loads and attaches the overwatch
 * and minefield power objects and seeds the per-power countdowns. StartPhaseCoroutine counts those
 * timers down each turn, and GetPowerToUse picks a power whose timer has reached zero. The decoy
 * power teleports the boss to a tile no player can see and scatters copies of it on the board. The
 * `decoys` list is shared by the decoy, damage, kill and despawn paths, and each of them despawns
 * and clears it. Init must run before the first turn, because the turn and overwatch code use the
 * power objects it creates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMaladyStateControl:EnemyStateControl {
	
	[HideInInspector] public bool canDecoy;
	public TriggerStandard teleportFXIn;
	public TriggerStandard teleportFXOut;
	public ProjectilePowerDrain powerDrainProjectile;
	public bool runsAwayWhenKilled = true;
	[HideInInspector] public bool wantsToExitLevel = false;
	
	/// <summary>
	/// Each `...Turns` value is the countdown a power's timer is reset to after that power is used.
	/// Each `...InitialWait` value is the countdown the timer starts from in Init.
	/// </summary>
	public int teleportTurns = 3;
	public int teleportInitialWait = 2;
	public int overwatchTurns = 3;
	public int overWatchInitialWait = 2;
	public int minesTurns = 4;
	public int minesInitialWait = 2;
	public int decoyTurns = 4;
	public int decoyInitialWait = 3;
	/// <summary>
	/// Turn count written into chaosShieldTurns when the shield is raised. The shield can be chosen
	/// again only after that counter drops below zero.
	/// </summary>
	public int chaosShieldCoolDown = 2;
	public int powerDrainDamage = 5;
	public int numDecoys = 3;
	
	public string overwatchPowerPath;
	public string minefieldPowerPath;
	public string decoyResourcePath;

	public bool useUberBossTactics = false;
	public bool damageRemovesDecoys = true;
	public float overwatchDistance = 3f;
	
	private SpecialOverwatch specialPowerOverwatch;
	private SpecialMineField specialMineField;
	
	public SpecialChaosShield specialChaosShield;
	/// <summary>
	/// Counts down only on turns when the shield is inactive. With a cooldown of 2 it goes
	/// 2→1→0→-1, so the shield becomes eligible on the third inactive turn.
	/// </summary>
	public int chaosShieldTurns;
	
	private int teleportTimer;
	private int overwatchTimer;
	private int minesTimer;
	private int drainTimer;
	private int decoyTimer;
	private bool didSpecialPower;
	
	/// <summary>
	/// Decoys currently on the board. It stays null until the first decoy power and is cleared
	/// whenever the decoys are despawned.
	/// </summary>
	private List<EnemyMaladyDecoyStateControl> decoys;
	private float previousVisionRange;
	
	public override void Init(FieldElement spawnFieldElement) {
		
		base.Init(spawnFieldElement);
		
		// Powers
		// Overwatch
		GameObject overwatchInstance = Instantiate(Resources.Load(overwatchPowerPath)) as GameObject;
		// Setting `transform.parent` keeps the world transform, which changes localScale under a
		// scaled parent. The prefab's own scale is saved here and restored after parenting.
		Vector3 overwatchScale = overwatchInstance.transform.localScale;
		overwatchInstance.transform.parent = transform;
		overwatchInstance.transform.localPosition = Vector3.zero;
		overwatchInstance.transform.localRotation = Quaternion.identity;
		overwatchInstance.transform.localScale = overwatchScale;
		specialPowerOverwatch = overwatchInstance.GetComponent<SpecialOverwatch>();
		specialPowerOverwatch.Init(this);
		
		// Minefield
		GameObject minefieldInstance = Instantiate(Resources.Load(minefieldPowerPath)) as GameObject;
		Vector3 minefieldScale = minefieldInstance.transform.localScale;
		minefieldInstance.transform.parent = transform;
		minefieldInstance.transform.localPosition = Vector3.zero;
		minefieldInstance.transform.localRotation = Quaternion.identity;
		minefieldInstance.transform.localScale = minefieldScale;
		specialMineField = minefieldInstance.GetComponent<SpecialMineField>();
		specialMineField.Init(this);
		// Uber tactics raise the minefield's mine damage to 40.
		if( useUberBossTactics )
		{
			specialMineField.setMineDamageValue = 40;
		}
		
		// Chaos shield
		if( specialChaosShield ) {
			specialChaosShield.Init(this);
		}
		
		// Set waits
		overwatchTimer = overWatchInitialWait;
		teleportTimer = teleportInitialWait;
		minesTimer = minesInitialWait;
		decoyTimer = decoyInitialWait;		
		canDecoy = true;
	}
	
	/// <summary>
	/// This method contains no yield, so its body runs at once when called and the base phase
	/// enumerator is returned unchanged.
	/// </summary>
	protected override IEnumerator StartPhaseCoroutine() {

		// Restores the normal view distance, undoing any overwatch range extension from the
		// previous turn.
		characterVision.ResetViewDistance();
		
		// Timers count down only while the boss is spawned. The teleport timer is never
		// decremented here.
		if( isSpawned ) {
			overwatchTimer--;
			minesTimer--;
			decoyTimer --;
			if( specialChaosShield && !specialChaosShield.IsActive() ) {
				chaosShieldTurns --;
			}
		}

		StartCoroutine(specialPowerOverwatch.CharacterTurnBegins());
		
		// Outside uber tactics, decoys last only until the boss's next start phase. Uber decoys
		// stay until damage or death removes them.
		if( !useUberBossTactics ) {
			if( decoys != null ) {
				if( decoys.Count > 0 ) {
					for( int i = 0; i < decoys.Count; i++ ) {
						if( decoys[i].IsAlive() ) {
							StartCoroutine(decoys[i].Despawn());
						}
					}
					decoys.Clear();
				}
			}
		}
		
		return base.StartPhaseCoroutine();
	}
	
	protected override IEnumerator EvaluateTurnPhaseCoroutine() {
	
		state = State.EvaluateTurn;
		
		bool finishedEvaluateTurn = false;
		
		while (!finishedEvaluateTurn) {
		
		// The base character methods should call this yield until their own states are complete.
		yield return 0;
			
			// Check for reasons to end the turn.
			if(endTurnRequested) {
				turnEnded = true;
				finishedEvaluateTurn = true;
			}
			else if(!IsAlive()) {
				turnEnded = true;
				finishedEvaluateTurn = true;
			}
			else if(MasterControl.instance.currLevelControl.isCompletedOrFailed()) {
				turnEnded = true;
				finishedEvaluateTurn = true;
			}
			else if(numActionsRemainThisTurn > 0) {
				// The first action of a turn is always spent building a movement path. Powers and
				// attacks are considered only on a later evaluation in the same turn.
				if (!evaluatedMovement) {
					// Move closer to players
					evaluatedMovement = true;
					CreateMovementPath();
					finishedEvaluateTurn = true;
				}
				else {
					// Powers?
					yield return StartCoroutine(DoSpecialPowers());
					
					// Attack or movement happens only when no power was used. A decoy power that
					// found no destination leaves didSpecialPower false and falls through to here.
					if (!didSpecialPower) {
						if (!finishedEvaluateTurn) {
							// Is the player in view? If so, attack it.
							CharacterStateControl targetTopAttack = characterVision.ClosestHostileInRange();
							if (targetTopAttack != null && persistentStateControl.CanAttack()) {
								yield return StartCoroutine(AttackActionCoroutine(targetTopAttack.characterFieldElement, targetTopAttack.characterModelRef));
							}
							else {
								movementPath = null;
								if (persistentStateControl.CanMove()) {
									CreateMovementPath();
								}
								
								// When no path could be built, either because movement is blocked
								// or no route exists, the remaining actions are zeroed so the turn
								// ends.
								if (movementPath == null || movementPath.Count == 0) {
									numActionsRemainThisTurn = 0;
									turnEnded = true;
								}
								else {
									yield return new WaitForSeconds(0.5f);
								}
							}				
						}
					}
					finishedEvaluateTurn = true;
				}
			}
			else {
				turnEnded = true;
				finishedEvaluateTurn = true;
			}
		}
	}
	
	/// <summary>
	/// Power choices used by GetPowerToUse and by the optional fixed `powerOrder` sequence.
	/// </summary>
	public enum MaladyPowers {
		None,
		ChaosShield,
		Overwatch,
		Mines,
		Decoys
	}
	
	public bool useSetPowerOrder;
	public MaladyPowers[] powerOrder;
	private int powerIndex;
	
	/// <summary>
	/// In fixed-order mode, powers are returned in sequence and the index wraps to the start. For
	/// example, with three entries the indices run 0,1,2,0. Otherwise the first eligible power
	/// wins, in this priority: chaos shield (uber only), decoys, overwatch, mines, none.
	/// </summary>
	private MaladyPowers GetPowerToUse( ) {
		
		if( useSetPowerOrder ) {
			if( powerIndex >= powerOrder.Length ) {
				powerIndex = 0;
			}
			MaladyPowers power = powerOrder[powerIndex];
			powerIndex ++;
			return power;
		}
		
		if( specialChaosShield && useUberBossTactics ) {
			if( chaosShieldTurns < 0 ) {
				if( !specialChaosShield.IsActive() ) {
					return MaladyPowers.ChaosShield;
				}
			}
		}
		
		if( canDecoy ) {
			if( decoyTimer <= 0 ) {
				// Decoys are offered only when none are currently on the board.
				if( decoys == null || decoys.Count == 0) {
					return MaladyPowers.Decoys;
				}
			}
		}
		
		if( overwatchTimer <= 0 ) {
			return MaladyPowers.Overwatch;
		}
		
		if( minesTimer <= 0 ) {
			return MaladyPowers.Mines;	
		}
		
		return MaladyPowers.None;
	}
	
	/// <summary>
	/// Sets didSpecialPower, which EvaluateTurnPhaseCoroutine reads to decide whether to attack or
	/// move instead. Every branch that uses a power except the shield also ends the turn.
	/// </summary>
	private IEnumerator DoSpecialPowers() {
		
		didSpecialPower = false;
		
		if( !persistentStateControl.CanUsePower() ) {
			yield break;
		}
		
		MaladyPowers powerToUse = GetPowerToUse();
		
		if( powerToUse == MaladyPowers.ChaosShield ) { 
			// The cooldown is set before the shield coroutine runs, so the countdown starts from
			// the activation turn.
			chaosShieldTurns = chaosShieldCoolDown;
			didSpecialPower = true;
			yield return specialChaosShield.StartCoroutine(specialChaosShield.CharacterPowerActivated());

		}
		else if( powerToUse == MaladyPowers.Decoys ) {
			// With no safe tile, the decoy timer is not reset and no power counts as used, so the
			// power stays eligible for later evaluations.
			FieldElement decoyTeleportDestination = FindTileToTeleport(true);
			if(decoyTeleportDestination) {
				decoyTimer = decoyTurns;
				
				characterVision.Deactivate(0.1f);
				yield return StartCoroutine(((Malady)characterModelRef).FaceScreenForSpecialPower());
				
				// Power activated
				characterModelRef.ShowSpecialPowerFX(true);
				if( !useUberBossTactics ) {
					UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, I2.Loc.ScriptLocalization.Power_Name.MimicField.ToUpper());
				}
				else{
					UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, I2.Loc.ScriptLocalization.Power_Name.MimicField2.ToUpper());
				}
				DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("MaladyDeployDecoy", 1, default(float?), 0.75f);
				yield return new WaitForSeconds(1f);
				
				yield return StartCoroutine(Decoy(decoyTeleportDestination));	
				
				didSpecialPower = true;
				turnEnded = true;
			}
		}
		else if(  powerToUse == MaladyPowers.Overwatch ) {
			// Power activated
			yield return new WaitForSeconds(1f);
			// DO OVERWATCH
			if( movementPath != null ) {
				// Clears any pending path so the boss holds position while on overwatch.
				movementPath.Clear();
			}
			overwatchTimer = overwatchTurns;
	
            yield return StartCoroutine(((Malady)characterModelRef).FaceScreenForSpecialPower());
			
			// Power activated
			characterModelRef.ShowSpecialPowerFX(true);
			UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, I2.Loc.ScriptLocalization.Power_Name.Overwatch.ToUpper());
			
			// Set increased character vision range
			previousVisionRange = weapon.weaponRange;
			// Extends vision to overwatchDistance for this turn. The next start phase resets it
			// through ResetViewDistance.
			characterVision.SetCustomViewDistance(overwatchDistance);
			yield return new WaitForSeconds(1f);			
			
			yield return StartCoroutine(specialPowerOverwatch.CharacterPowerActivated());
			turnEnded = true;
			didSpecialPower = true;

		}
		else if( powerToUse == MaladyPowers.Mines ) { 
			minesTimer = minesTurns;
			yield return StartCoroutine(((Malady)characterModelRef).FaceScreenForSpecialPower());
			
			// Power activated
			characterModelRef.ShowSpecialPowerFX(true);
			UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, I2.Loc.ScriptLocalization.Power_Name.Minefield.ToUpper());
			yield return new WaitForSeconds(1f);
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("MaladyDeployMines", 1, default(float?), 0.75f);
			yield return StartCoroutine(specialMineField.CharacterPowerActivated());
			
			didSpecialPower = true;
			turnEnded = true;
			
		}

		yield return null;
	}
	
	public override IEnumerator ReceiveDamage(MonoBehaviour damageSource, Vector3 positionOfEnemy,
		                                          int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo=true, bool showDamageAnimations=true, PersistentEffectSetupData[] optionalEffects = null,bool ignoreDifficultyAdjustment=false) {
		
		// With uber tactics, any hit on the boss removes every decoy before the damage is applied.
		// Decoys are despawned one at a time, 0.2 seconds apart.
		if( useUberBossTactics && damageRemovesDecoys ) {
			// remove all decoys
			if( decoys != null ) {
				if( decoys.Count > 0 ) {
					// Iterates over a copy, because removals from `decoys` during despawning, such
					// as those made by DecoyDespawned, would otherwise change the list being
					// looped over.
					List<EnemyMaladyDecoyStateControl> decoysToRemove = new List<EnemyMaladyDecoyStateControl>(decoys);
					for( int i = 0; i < decoysToRemove.Count; i++ ) {
						// A decoy hit by the same blow has already despawned itself.
						if( !decoysToRemove[i].IsAlive() ) {
							continue;
						}
						yield return StartCoroutine(decoysToRemove[i].Despawn());
						yield return new WaitForSeconds(0.2f);
					}
					decoys.Clear();
				}
			}
		}
		
		yield return StartCoroutine(base.ReceiveDamage(damageSource, positionOfEnemy, damage, uiPrefex, rotateTowardsDamageDealer, useArmour, showUIInfo, showDamageAnimations, optionalEffects,ignoreDifficultyAdjustment));
	}
	
	/// <summary>
	/// Reaching minimum health only sets the exit flag when runsAwayWhenKilled is on. Nothing here
	/// removes or kills the boss.
	/// </summary>
	public override void OnReachedMinimumHealth() {
		if( runsAwayWhenKilled ) {
			wantsToExitLevel = true;
		}
	}
	
	public override void KillCharacter(MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true) {
		
		// The base kill runs first. Decoy despawns are then started without waiting for them to
		// finish.
		base.KillCharacter(killerIfKnown, positionOfKiller, specialDeathType, informCharacterModel);
		
		// Finally, remove all decoys
		if( decoys != null ) {
			if( decoys.Count > 0 ) {
				for( int i = 0; i < decoys.Count; i++ ) {
					if( decoys[i].IsAlive() ) {
						StartCoroutine(decoys[i].Despawn());						
					}
				}
				decoys.Clear();
			}
		}
	}
	
	/// <summary>
	/// Removes the boss from the level without a normal death. It frees its tile, hides the model,
	/// turns off vision and UI, reports the character as killed, despawns decoys and respawns
	/// collectibles that were under it.
	/// </summary>
	public IEnumerator Despawn() {
		state = State.Killed;
		characterFieldElement.RemoveObject();
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("SixTeleport", 1, default(float?), 0);
		
		if( teleportFXOut ) {
			teleportFXOut.transform.position = characterModelRef.transform.position;
			teleportFXOut.Activate();
		}
		
		// remove all decoys
		if( decoys != null ) {
			if( decoys.Count > 0 ) {
				for( int i = 0; i < decoys.Count; i++ ) {
					if( decoys[i].IsAlive() ) {
						StartCoroutine(decoys[i].Despawn());						
					}
				}
				decoys.Clear();
			}
		}
		
		// Was active?
		if( characterVision.isActive ) {
			characterVision.ForceKeepActive(false);
			characterVision.Deactivate(0.1f);
		}
		
		characterModelRef.gameObject.SetActive(false);
		
		MasterControl.instance.CharacterKilled(this);
		characterModelRef.SetDamageFX(false);
		characterModelRef.DeactivateAndDisableUI();
		persistentStateControl.TargetKilled(this);
		
		// Respawn collectibles under this enemy
		RespawnCollectibles(0.5f);
		
		yield return null;
	}
	
	/// <summary>
	/// Returns null whenever `safe` is false, or when no tile passes the test.
	/// </summary>
	public FieldElement FindTileToTeleport(bool safe) {
		FieldElement fieldElement = null;
		if( safe ) {
			
			PlayerStateControl [] allPlayers = MasterControl.instance.GetActivePlayerControllers().ToArray();
			GameField.IsValidFieldElement test 
				= delegate(FieldElement aFieldElement)
			{
				// A squared distance below 4 rejects tiles within 2 units of the boss's current
				// position, so a teleport always moves it.
				if( (aFieldElement.GetLocator().position - characterModelRef.transform.position).sqrMagnitude < 4f )
				{
					return false;
				}
				
				for( int i = 0; i < allPlayers.Length; i++ )
				{
					// Rejects any tile inside the vision range of an armed player, so the boss
					// reappears out of sight.
					if( allPlayers[i].weapon && allPlayers[i].characterVision.ObjectInRange(aFieldElement) )
					{	
						return false;
					}
				}
				
				return true;
			};
			fieldElement = GameField.instance.GetRandomEmptyFieldElement(test);
		}
		
		return fieldElement;
	}
	
	/// <summary>
	/// Hides the model, moves the boss onto the target tile and, after respawnDelay, shows it again
	/// with the arrival effect. Any collectible on the target tile is picked up by the boss.
	/// </summary>
	private IEnumerator Teleport(FieldElement targetElement, float respawnDelay = 0) {
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("SixTeleport", 1, default(float?), 0);
		teleportFXOut.transform.position = characterModelRef.transform.position;
		teleportFXOut.Activate();
		characterModelRef.gameObject.SetActive(false);
		characterModelRef.HealthBarActivate();
		yield return new WaitForSeconds(0.1f);
		
		// Check for collectibles.
		Collectible thisCollectible = targetElement.GetCollectible();
		if (thisCollectible) {
			thisCollectible.PickedUp();
		}
		
		// Remove me
		targetElement.RemoveObject();
		characterFieldElement.RemoveObject();
		SetCharacterFieldElement(targetElement);		
		yield return StartCoroutine(targetElement.PlaceObject(characterModelRef, true, true));
		
		yield return new WaitForSeconds(respawnDelay);
		teleportFXIn.transform.position = targetElement.GetLocator().position;
		teleportFXIn.Activate();
		
		characterModelRef.gameObject.SetActive(true);
		
		// Re-enables the shield visual on arrival, because the model was hidden while moving.
		if( specialChaosShield && specialChaosShield.IsActive() ) {
			((Malady)characterModelRef).ChaosShieldFXActivate();
		}
		((Malady)characterModelRef).DeactivateSpecialScreen();
		
		characterVision.ResetPositionToCharacter();
		
		CollectibleControl.instance.RespawnCollectibles(null);
		
		yield return new WaitForSeconds(1f);
	}
	
	public EnemyMaladyDecoyStateControl InstantiateDecoy() {
		GameObject decoyInstance = null;
		decoyInstance = Instantiate(Resources.Load(decoyResourcePath)) as GameObject;
		if( decoyInstance ) {
			return decoyInstance.GetComponent<EnemyMaladyDecoyStateControl>();
		}
		return null;
	}
	
	/// <summary>
	/// Starts the boss's teleport without waiting for it. The decoys are therefore placed while the
	/// boss is hidden for the random 1–3 second delay.
	/// </summary>
	private IEnumerator Decoy(FieldElement teleportDestination) {
		characterModelRef.HealthBarDeactivate();
		
		// Remove other decoys if already are there
		if( decoys != null ) {
			if( decoys.Count > 0 ) {
				for( int i = 0; i < decoys.Count; i++ ) {
					StartCoroutine(decoys[i].Despawn());
				}
			}
		}
			
		// A fresh list replaces the old one after the previous decoys have been told to despawn.
		decoys = new List<EnemyMaladyDecoyStateControl>();
		
		float randomTime = Random.Range(1f, 3f);
		StartCoroutine(Teleport(teleportDestination, randomTime));
		
		GameField.IsValidFieldElement decoyTest 
			= delegate(FieldElement aFieldElement)
		{
			foreach( CharacterStateControl character in MasterControl.instance.characterTurnList ) {
				// A decoy tile must be more than 2 units from every character in the turn order.
				if( Vector3.Distance(character.characterModelRef.transform.position, aFieldElement.transform.position) <= 2f ) {
					return false;
				}
			}
			return true;
		};
		
		yield return new WaitForSeconds(0.1f);
		
		FieldElement fieldElement; 
		
		// place decoys
		for( int i = 0; i < numDecoys; i++) {
			fieldElement = GameField.instance.GetRandomEmptyFieldElement(decoyTest);
			
			if( fieldElement == null ) continue;
			
			// Check for collectibles.
			Collectible thisCollectible = fieldElement.GetCollectible();
			if (thisCollectible) {
				thisCollectible.PickedUp();
			}
			fieldElement.RemoveObject();
			
			EnemyMaladyDecoyStateControl maladyExtra = InstantiateDecoy();
			if( maladyExtra ) {
				maladyExtra.Init(fieldElement);
				maladyExtra.owner = this;
				// Decoys copy the boss's health values and health bar. Uber decoys are then reset
				// to full health and marked advanced, while ordinary decoys match the boss's
				// current health.
				maladyExtra.maxHealth = maxHealth;
				maladyExtra.currHealth = currHealth;
				maladyExtra.characterModelRef.uiHealthBar.HealthChanged(this);
				// The shield visual appears on a decoy only when the boss's chaos shield is active
				// at creation.
				maladyExtra.turnOnChaosShieldFXAfterSpawn = false;
				if( specialChaosShield && specialChaosShield.IsActive() ) {
					maladyExtra.turnOnChaosShieldFXAfterSpawn = true;
				}
				
				// Assign decoy attributes based on boss attributes
				if( !useUberBossTactics ) {
					maladyExtra.SetHealth(currHealth);
				}
				else {
					maladyExtra.SetHealth(maladyExtra.maxHealth);
				}
					
				if( useUberBossTactics ) {
					maladyExtra.isAdvancedDecoy = true;	
				}
				
				decoys.Add(maladyExtra);
			}
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(1f);
	}
	
	/// <summary>
	/// Drops a decoy from the list if it is present. Decoys not in the list are ignored.
	/// </summary>
	public void DecoyDespawned(EnemyMaladyDecoyStateControl decoy) {
		if( decoys.Contains(decoy) ) {
			decoys.Remove(decoy);
		}	
	}
	
	private PlayerStateControl FindPowerDrainTarget() {
		// Returns the first player in turn order whose tile is within this boss's vision, or null
		// when there is none.
		for( int i = 0; i < MasterControl.instance.characterTurnList.Count; i++ ) {
			if( MasterControl.instance.characterTurnList[i] is PlayerStateControl &&
				characterVision.ObjectInRange(MasterControl.instance.characterTurnList[i].characterFieldElement ) ){
				return MasterControl.instance.characterTurnList[i] as PlayerStateControl;
			}
		}
		return null;
	}
	
	private IEnumerator PowerDrain(PlayerStateControl target) {
		yield return new WaitForSeconds(0.5f);
		characterModelRef.AttackInit(target.characterModelRef);
		yield return new WaitForSeconds(weapon.weaponImpactDelay);
		
		// Fires the drain projectile from the weapon's render position after the weapon impact
		// delay.
		powerDrainProjectile.Activate(weapon.weaponRender.transform.position, this, target, powerDrainDamage,"",0,6);
		yield return new WaitForSeconds(2f);
		yield return null;
	}
	
	/// <summary>
	/// Adds an overwatch action only when the overwatch power is active and reports an action
	/// against this target.
	/// </summary>
	public override void CheckForOverwatchAgainstTarget(CharacterStateControl targetCharacter, ref List<MasterControl.OverWatchAction> overwatchAction) {
		if( specialPowerOverwatch.IsActive() ) {
			MasterControl.OverWatchAction action = specialPowerOverwatch.CheckForOverwatchAction(targetCharacter);
			if( action != null ) {
				overwatchAction.Add(action);
			}
		}
	}
}
