/*
 * Wave Blade lets the caster pick one of eight directions and strikes each living hostile
 * character along that line of tiles, with damage scaled by the caster's agility and the target's
 * race. Init builds the arrow and blade-effect objects once and keeps them hidden.
 * CharacterPowerActivated shows the valid arrows and waits for HandleGameFieldArrowClicked or a
 * cancel. It then gathers targets up to the first barrier, plays the blade effect and applies
 * damage one target at a time. waitingForArrowClick is the shared flag: it is set before the wait,
 * cleared by the click handler, and read afterwards to tell a chosen direction from a cancel. The
 * per-turn hooks do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialWaveBlade : SpecialPower
{
	/// <summary>
	/// Selects which localized name and description pair is shown; it has no effect on damage.
	/// </summary>
	public enum NameOptions { WaveBlade, WaveBladeOmega }
	[SerializeField]
	public NameOptions PowerName = NameOptions.WaveBlade;

	/// <summary>
	/// Per-race multipliers on the caster's agility, read by GetDamageAmount; the mutant scale
	/// serves OUTSIDER.
	/// </summary>
	public float organicAgilityScale = 1.5f;
	public float cyberAgilityScale = 1.5f;
	public float mutantAgilityScale = 1f;
	public float obstacleAgilityScale = 1.5f;
	
	public GameObject GameFieldArrowPrefab;
	public GameObject WaveBladeEffectPrefab;

	/// <summary>
	/// Built once in Init and re-parented to the caster each time ShowArrows runs.
	/// </summary>
	protected GameObject arrowGO;
	protected GameFieldArrow arrowRef;
	/// <summary>
	/// True only while the activation coroutine waits for a direction.
	/// </summary>
	protected bool waitingForArrowClick;
	protected GameFieldArrow.ArrowDirection clickedArrowDirection;

	/// <summary>
	/// The blade-effect instance, with its trigger and collision planes cached in Init for
	/// ActivateParticleEffect.
	/// </summary>
	protected GameObject waveBladeGO;
	protected TriggerStandard waveBladeTrigger;
	private ParticleCollisionPlane[] particleCollision;
	
	public override void Init (CharacterStateControl characterStateController)
	{
		// Init must run before any activation, because ShowArrows and ActivateParticleEffect use
		// these objects. base.Init is called last, once they exist.
		arrowGO = Instantiate (GameFieldArrowPrefab) as GameObject;
		arrowRef = arrowGO.GetComponent<GameFieldArrow>();
		waitingForArrowClick = false;
		arrowGO.SetActive(false);

		waveBladeGO = Instantiate (WaveBladeEffectPrefab) as GameObject;
		waveBladeTrigger = waveBladeGO.GetComponentInChildren<TriggerStandard>();
		particleCollision = waveBladeTrigger.GetComponentsInChildren<ParticleCollisionPlane> ();
		waveBladeGO.SetActive(false);

		base.Init (characterStateController);
	}
	
	
	public override string GetPowerName()
	{
		if (PowerName == NameOptions.WaveBladeOmega) {
			return ScriptLocalization.Power_Name.WaveBladeOmega;
		}
		return ScriptLocalization.Power_Name.WaveBlade;
	}

	public override string GetDescription()
	{
		if (PowerName == NameOptions.WaveBladeOmega) {
			return ScriptLocalization.Power_Desc.WaveBladeOmega;
		}
		return ScriptLocalization.Power_Desc.WaveBlade;
	}
	
	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.ScalesWithAgility;
	}

	public override string GetDetailedDamageString()
	{
		// There is no null guard here; GetDamageAmount itself returns 0 when there is no
		// controller. <Mutant> takes the OUTSIDER value.
		return ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace ("<Cyber>", GetDamageAmount(CharacterRace.CYBER).ToString()).Replace("<Organic>", GetDamageAmount(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>", GetDamageAmount(CharacterRace.OUTSIDER).ToString());
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power_Range.OneRowColumnOrDiagonal;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		// isActive stays true for the whole coroutine and is cleared at its end on both paths.
		isActive = true;
		// All eight directions are requested, and ShowArrows drops those that IsDirectionValid
		// rejects.
		ShowArrows (true, true, true, true, true, true, true, true);
		HideUI (true);
		
		FieldElementTracker elementTracker = characterStateController.GetComponent<FieldElementTracker> ();
		if (elementTracker) {
			elementTracker.DeactivateImmediately();
		}

		ShowSpecialInfo (ScriptLocalization.Power_Instruction.ChooseDirection, CreateListOfAllCharactersExceptCaster(), null, FlashFXControl.RenderBehaviour.LightmappedGeo);

		bool cancelButtonClicked = false;

		System.Action OnCancelClick = delegate() {
			cancelButtonClicked = true;
		};

		UITransitionSpecialCancel.instance.Activate (OnCancelClick);

		waitingForArrowClick = true;
		// Removing before adding guarantees a single subscription even if an earlier activation
		// left the handler attached.
		arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
		arrowRef.ArrowClickedEvent += HandleGameFieldArrowClicked;
		
		// The loop yields each frame until an arrow click or a cancel.
		while (waitingForArrowClick && !cancelButtonClicked) {
			yield return 0;
		}

		HideSpecialInfo ();
		UITransitionSpecialCancel.instance.Deactivate ();

		if (!waitingForArrowClick)  //waiting for arrow click is set to false when the player clicked an arrow - only false if we get here after tough okay
		{
			PayCost();

			// The tiles run from the caster's tile in the chosen direction, and the caster turns
			// to face the first of them.
			List<FieldElement> affectedFieldElements = GameField.instance.GetFieldElementLine (clickedArrowDirection, characterStateController.characterFieldElement.FieldElementRow, characterStateController.characterFieldElement.FieldElementCol);
			int numAffectedFieldElements = affectedFieldElements.Count;

			if (affectedFieldElements != null && numAffectedFieldElements > 0) {
				Character attackCharacterModelRef = characterStateController.characterModelRef;
				Vector3 characterModelPos = attackCharacterModelRef.gameObject.transform.position;
				
				Vector3 attackDirection = Character.CreateDirectionVector (characterModelPos, affectedFieldElements [0].gameObject.transform.position);
				attackCharacterModelRef.SetRotationFromLookDirection (attackDirection, true);

				attackCharacterModelRef.AttackInit (null);

				// The caster's weapon impact delay passes before targets are gathered, so the hit
				// lines up with the attack animation.
				float spellCastDelay = characterStateController.weapon.weaponImpactDelay; 
				yield return new WaitForSeconds (spellCastDelay);
				
				// Keyed by target, so each character is listed once; assigning a key overwrites
				// any earlier value.
				Dictionary<CharacterStateControl, int> targetsAndDamage = new Dictionary<CharacterStateControl, int> ();
				Vector3 earlyStopPos = Vector3.one;
				bool stopParticles = false;

				// The scan stops after the first Barrier character. That barrier is still recorded
				// if it is alive and hostile, and its position is where the particles are cut off.
				for (int i = 0; !stopParticles && i < numAffectedFieldElements; i++) {
					FieldElementObject feo = affectedFieldElements [i].GetObject ();
					if (feo is Character) {
						CharacterStateControl targetCharacterStateControl = (feo as Character).characterStateControl;
						if (targetCharacterStateControl.IsAlive () && characterStateController.IsHostile(targetCharacterStateControl)) {
							int damageAmount = 0;
							// A destructible beater obstacle takes the cyber rate rather than the
							// obstacle rate.
							if (targetCharacterStateControl.characterRace == CharacterRace.CYBER || (targetCharacterStateControl.characterRace==CharacterRace.OBSTACLE && targetCharacterStateControl is DestructibleBeaterStateControl))
							{
								damageAmount = GetDamageAmount(CharacterRace.CYBER);
							}
							else if (targetCharacterStateControl.characterRace == CharacterRace.ORGANIC)
							{
								damageAmount = GetDamageAmount(CharacterRace.ORGANIC);
							}
							else if (targetCharacterStateControl.characterRace == CharacterRace.OUTSIDER)
							{
								damageAmount = GetDamageAmount(CharacterRace.OUTSIDER);
							}
							else if (targetCharacterStateControl.characterRace == CharacterRace.OBSTACLE)
							{
								damageAmount = GetDamageAmount(CharacterRace.OBSTACLE);
							}
							
							targetsAndDamage[targetCharacterStateControl] = damageAmount;
						}

						if (targetCharacterStateControl.characterType == CharacterType.Barrier) {
							stopParticles = true;
							earlyStopPos = targetCharacterStateControl.characterModelRef.transform.position;
						}
					}
				}

				// The effect starts only once all targets are known, and 0.05 s passes before the
				// first damage.
				ActivateParticleEffect (stopParticles, earlyStopPos);
				yield return new WaitForSeconds (0.05f);
				
				// Each target's ReceiveDamage coroutine finishes before the next one starts, with
				// a 0.0075 s gap between them; immune targets only show the Immune label.
				foreach (KeyValuePair<CharacterStateControl, int> dictPair in targetsAndDamage) {
					if (dictPair.Key.immuneToPowers) {
						UIPowerInfoSwipe.instance.ActivateOnCharacter (dictPair.Key.characterModelRef, ScriptLocalization.Combat.Immune, false);
					} else {
						yield return StartCoroutine (dictPair.Key.ReceiveDamage (this, characterModelPos, dictPair.Value));
					}

					yield return new WaitForSeconds (0.0075f);
				}
				
				targetsAndDamage.Clear ();
				
				yield return new WaitForSeconds(1f);
			}
		}
		else
		{
			// On cancel the handler is still subscribed, so it is removed here and the arrows
			// hidden; on a click, the handler did this itself.
			arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
			waitingForArrowClick = false;
			HideArrows ();
		}
		ShowUI ();

		if (elementTracker) {
			elementTracker.Activate(characterStateController);
		}
		isActive = false;
	}

	/// <summary>
	/// Only the first click while waiting counts: it stores the direction, unsubscribes, hides the
	/// arrows and ends the wait loop.
	/// </summary>
	private void HandleGameFieldArrowClicked (GameFieldArrow.ArrowDirection arrowDirection) 
	{
		if (waitingForArrowClick) {
			clickedArrowDirection = arrowDirection;
			arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
			waitingForArrowClick = false;
			
			HideArrows();
		}
	}

	/// <summary>
	/// These turn hooks are no-ops; the power acts only through CharacterPowerActivated.
	/// </summary>
	public override IEnumerator CharacterTurnBegins()
	{
		yield break;
	}
	
	public override IEnumerator CharacterMovementInit()
	{
		yield break;
	}
	
	public override IEnumerator CharacterPointsCollected(CollectibleType type, int number = 1)
	{
		yield break;
	}
	
	public override IEnumerator CharacterMovement()
	{
		yield break;
	}
	
	public override IEnumerator CharacterMovementCompleted()
	{
		yield break;
	}
	
	public override IEnumerator CharacterAttackInit(CharacterStateControl attackThisCharacter)
	{
		yield break;
	}
	
	public override IEnumerator CharacterAttackExecuted(CharacterStateControl attackThisCharacter)
	{
		yield break;
	}
	
	public override IEnumerator CharacterTurnEnds()
	{
		yield break;
	}

	/// <summary>
	/// The effect is parented to the caster model at zero local position and rotation. Local scale
	/// is saved before re-parenting and restored after, because assigning a parent keeps the world
	/// scale and would otherwise change the local one.
	/// </summary>
	protected void ActivateParticleEffect(bool doStopParticles, Vector3 earlyStopPos) 
	{
		waveBladeGO.SetActive(true);
		Vector3 origScale = waveBladeGO.transform.localScale;
		waveBladeGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
		waveBladeGO.transform.localPosition = Vector3.zero;
		waveBladeGO.transform.localEulerAngles = Vector3.zero;
		waveBladeGO.transform.localScale = origScale;
		waveBladeTrigger.Activate ();

		// With a barrier, each collision plane is set between the effect and the barrier's
		// position. Otherwise each plane is moved 50 units below the effect with identity
		// rotation.
		if (doStopParticles) {
			for (int i=0;i<particleCollision.Length;i++) {
				particleCollision[i].SetIntoPosition(waveBladeGO.transform.position, earlyStopPos);
			}
		} else {
			for (int i=0;i<particleCollision.Length;i++) {
				particleCollision[i].SetIntoPosition(waveBladeGO.transform.position + (Vector3.down*50f), Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// Each arrow is shown only if it is requested and IsDirectionValid accepts it. World
	/// eulerAngles, not local, are zeroed, so the arrows stay aligned to the field whatever way the
	/// model faces. Gamepad focus and the overlay camera are turned on here, and HideArrows turns
	/// both off.
	/// </summary>
	protected void ShowArrows(bool up=false, bool down=false, bool left=false, bool right=false, bool upLeft=false, bool upRight=false, bool downLeft=false, bool downRight=false)
	{
		arrowGO.SetActive(true);
		Vector3 origScale = arrowGO.transform.localScale;
		arrowGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
		arrowGO.transform.localPosition = Vector3.zero;
		arrowGO.transform.eulerAngles = Vector3.zero;
		arrowGO.transform.localScale = origScale;
		arrowRef.TakeGamepadFocus();
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Up, up && IsDirectionValid(GameFieldArrow.ArrowDirection.Up));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Down, down && IsDirectionValid(GameFieldArrow.ArrowDirection.Down));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Left, left && IsDirectionValid(GameFieldArrow.ArrowDirection.Left));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Right, right && IsDirectionValid(GameFieldArrow.ArrowDirection.Right));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpLeft, upLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.UpLeft));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpRight, upRight && IsDirectionValid(GameFieldArrow.ArrowDirection.UpRight));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownLeft, downLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.DownLeft));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownRight, downRight && IsDirectionValid(GameFieldArrow.ArrowDirection.DownRight));
		
		CameraControl.instance.ActivateOverlayCamera();
	}

	/// <summary>
	/// Only the adjacent tile is checked: DirectionToInt's offset is added to the caster's row and
	/// column. For example, a caster on row 0 with a row offset of -1 gives checkRow -1, so the
	/// direction is invalid. Out-of-range, missing or wall tiles are rejected.
	/// </summary>
	protected bool IsDirectionValid(GameFieldArrow.ArrowDirection dir) {
		GameField gf = GameField.instance;
		int currRow = characterStateController.characterFieldElement.FieldElementRow;
		int currCol = characterStateController.characterFieldElement.FieldElementCol;

		int dirRow, dirCol;
		GameFieldArrow.DirectionToInt (dir, out dirRow, out dirCol);
		
		int checkRow = currRow + dirRow;
		int checkCol = currCol + dirCol;
		
		if (checkRow < 0 || checkRow >= gf.GameFieldRows) {
			return false;
		}
		
		if (checkCol < 0 || checkCol >= gf.GameFieldCols) {
			return false;
		}
		
		// The field array is indexed column first, then row.
		FieldElement checkFE = gf.fieldElements [checkCol, checkRow];
		
		if (checkFE == null) {
			return false;
		}
		
		if (checkFE.terrain == FieldElement.TerrainType.Wall) {
			return false;
		}
		
		return true;
	}

	protected void HideArrows()
	{
		arrowRef.LoseGamepadFocus();
		arrowGO.SetActive(false);
		CameraControl.instance.DeactivateOverlayCamera();
	}

	/// <summary>
	/// Example: agility 3 gives cyber 1.5 × 3 = 4.5, which rounds to the even value 4, and mutant 1
	/// × 3 = 3. Without a controller, or for any other race, the result is 0.
	/// </summary>
	protected int GetDamageAmount(CharacterRace race)
	{
		if (characterStateController != null) {
			if (race == CharacterRace.CYBER)
			{
				return Mathf.RoundToInt(cyberAgilityScale * characterStateController.GetAgility());
			}
			else if (race == CharacterRace.ORGANIC)
			{
				return Mathf.RoundToInt(organicAgilityScale * characterStateController.GetAgility());
			}
			else if (race == CharacterRace.OUTSIDER)
			{
				return Mathf.RoundToInt(mutantAgilityScale * characterStateController.GetAgility());
			}
			else if (race == CharacterRace.OBSTACLE) {
				return Mathf.RoundToInt(obstacleAgilityScale * characterStateController.GetAgility());
			}
		}
		
		return 0;
	}
}
