/*
 * A directional power: the caster picks one of four arrows, and the strike hits along that line
 * and the opposite one. It damages living, hostile, non-immune characters and stops each line
 * after a Barrier. Init creates the arrow and wave-blade objects once and keeps them hidden.
 * CharacterPowerActivated shows the arrows, hides the UI and subscribes to arrow clicks, then
 * waits for a click or a cancel. A click pays the cost, gathers both lines, plays the animation,
 * sound and effect, and applies damage. waitingForArrowClick and clickedArrowDirection are shared
 * between that coroutine and the click handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class SpecialGroundPunch : SpecialPower
{
	public GameObject GameFieldArrowPrefab;
	public GameObject WaveBladeEffectPrefab;

	public CharacterStat scaledByStat = CharacterStat.Strength;
	/// <summary>
	/// Per-race multipliers on the scaled stat; the obstacle scale never appears in the detailed
	/// damage text.
	/// </summary>
	public float damageScaleOrganic = 2f;
	public float damageScaleCyber = 2f;
	public float damageScaleMutant = 1.7f;
	public float damageScaleObstacle = 1.5f;

	protected GameObject arrowGO;
	protected GameFieldArrow arrowRef;

	/// <summary>
	/// Set true by the coroutine and cleared only by HandleGameFieldArrowClicked, which is how a
	/// click ends the wait loop.
	/// </summary>
	protected bool waitingForArrowClick;
	protected GameFieldArrow.ArrowDirection clickedArrowDirection;

	protected GameObject waveBladeGO;
	protected TriggerStandard waveBladeTrigger;
	

	/// <summary>
	/// Each call creates new arrow and effect objects, so Init is meant to run once per power
	/// instance; both are built before base.Init runs.
	/// </summary>
	public override void Init(CharacterStateControl characterStateController)
	{
		//spawn the arrows for the click
		arrowGO = Instantiate(GameFieldArrowPrefab) as GameObject;
		arrowRef = arrowGO.GetComponent<GameFieldArrow>();
		waitingForArrowClick = false;
		arrowGO.SetActive(false);

		//spawn the FX
		waveBladeGO = Instantiate(WaveBladeEffectPrefab) as GameObject;
		waveBladeTrigger = waveBladeGO.GetComponentInChildren<TriggerStandard>();
		waveBladeGO.SetActive(false);
	

		//let base
		base.Init(characterStateController);
	}

	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.GroundPunch;
	}
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.GroundPunch;
	}
	public override string GetDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithStrength;
	}
	public override string GetDetailedDamageString()
	{
		if(characterStateController != null)
		{
			return I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		}
		else
		{
			return GetDamageString();
		}
	}
	/// <summary>
	/// Example: Strength 10 gives 20 against ORGANIC or CYBER, 17 against OUTSIDER and 15 against
	/// OBSTACLE. Any other race gets the raw stat.
	/// </summary>
	protected int GetDamage(CharacterRace race)
	{
		float baseDmg = characterStateController.GetStat(scaledByStat);
		if(race == CharacterRace.ORGANIC)
		{
			baseDmg *= damageScaleOrganic;
		}
		else if(race == CharacterRace.CYBER)
		{
			baseDmg *= damageScaleCyber;
		}
		else if(race == CharacterRace.OUTSIDER)
		{
			baseDmg *= damageScaleMutant;
		}
		else if(race == CharacterRace.OBSTACLE)
		{
			baseDmg *= damageScaleObstacle;
		}

		return Mathf.RoundToInt(baseDmg);
	}

	public override string GetRangeString()
	{
		return I2.Loc.ScriptLocalization.Power_Range.OneRowOrColumn;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		isActive = true;

		// Only the four straight directions are offered; ShowArrows also hides any of them that
		// IsDirectionValid rejects.
		ShowArrows(true, true, true, true, false, false, false, false);

		HideUI();

		ShowSpecialInfo(I2.Loc.ScriptLocalization.Power_Instruction.ChooseDirection, CreateListOfAllCharactersExceptCaster());

		FieldElementTracker elementTracker = characterStateController.GetComponent<FieldElementTracker>();
		// The caster's field element tracker is switched off while choosing and switched back on
		// at the end, on both the cancel path and the hit path.
		if(elementTracker) elementTracker.DeactivateImmediately();

		bool cancelButtonClicked = false;
		// The lambda captures the local flag, so the cancel button can end the wait loop below.
		System.Action cancelButtonClickedDelegate = ()=>{cancelButtonClicked = true;};
		UITransitionSpecialCancel.instance.Activate(cancelButtonClickedDelegate);

		waitingForArrowClick = true;
		// The handler unsubscribes itself on the first click it accepts.
		arrowRef.ArrowClickedEvent += HandleGameFieldArrowClicked;
	
		// Polls once per frame until an arrow click clears the flag or the cancel button sets its
		// flag.
		while( waitingForArrowClick && !cancelButtonClicked)
		{
			yield return 0;
		}

		HideSpecialInfo();
		
		UITransitionSpecialCancel.instance.Deactivate();

		// On a click the handler has already hidden the arrows; on a cancel they are hidden here,
		// and no cost is paid.
		if(cancelButtonClicked)
		{			
			HideArrows();
		}
		else
		{
			PayCost();

			// Both lines start from the caster's own cell: "Up" follows the clicked direction and
			// "Down" its opposite.
			List<FieldElement> affectedFieldElementsUp = GameField.instance.GetFieldElementLine(clickedArrowDirection, characterStateController.characterFieldElement.FieldElementRow, characterStateController.characterFieldElement.FieldElementCol);
			List<FieldElement> affectedFieldElementsDown = GameField.instance.GetFieldElementLine(arrowRef.GetOppositeDirection(clickedArrowDirection), characterStateController.characterFieldElement.FieldElementRow, characterStateController.characterFieldElement.FieldElementCol);

			if(affectedFieldElementsUp.Count > 0 || affectedFieldElementsDown.Count > 0)
			{
				MasterAudio.PlaySoundAndForget("DocAttackChargeHeavy");

				Character c = characterStateController.characterModelRef;
				Vector3 characterModelPos = c.gameObject.transform.position;
				// The caster turns to face the first cell of the clicked direction's line.
				Vector3 lookVector = Character.CreateDirectionVector(characterModelPos, affectedFieldElementsUp[0].gameObject.transform.position);
				c.SetRotationSpeedMax();
				c.SetRotationFromLookDirection(lookVector);

				
				characterStateController.characterModelRef.animator.CrossFade("GroundPound", .01f);
				// Damage and the wave effect start 0.85 s after the GroundPound crossfade begins.
				yield return new WaitForSeconds(.85f); 

				ActivateParticleEffect();

				bool hitObstacle = false;

				// Cells without a Character are skipped without ending the line. An immune
				// character shows the Immune label and takes no damage. A Barrier still goes
				// through the damage check but ends the loop after it. Each hit runs as its own
				// coroutine, so the damage is not awaited here.
				for(int i=0; !hitObstacle && i<affectedFieldElementsUp.Count; i+=1)
				{
					FieldElementObject fieldObject = affectedFieldElementsUp[i].GetObject();
					if(fieldObject is Character)
					{
						CharacterStateControl targetSCU = ((Character)fieldObject).characterStateControl;
						
						if(targetSCU.immuneToPowers)
						{
							UIPowerInfoSwipe.instance.ActivateOnCharacter(targetSCU.characterModelRef, I2.Loc.ScriptLocalization.Combat.Immune, false);
						}
						else
						{
							if(targetSCU.IsAlive() && characterStateController.IsHostile(targetSCU))
							{
								StartCoroutine(targetSCU.ReceiveDamage(this, characterModelPos, GetDamage(targetSCU.characterRace), "", true, true, true, true));
							}
						}

						if(targetSCU.characterType == CharacterType.Barrier)
						{
							hitObstacle = true;
						}
					}
				}

				// Reset so a Barrier in the first line does not block the opposite line.
				hitObstacle = false;

				for(int i=0; !hitObstacle && i<affectedFieldElementsDown.Count; i+=1)
				{
					FieldElementObject fieldObject = affectedFieldElementsDown[i].GetObject();
					if(fieldObject is Character)
					{
						CharacterStateControl targetSCU = ((Character)fieldObject).characterStateControl;

						if(targetSCU.immuneToPowers)
						{
							UIPowerInfoSwipe.instance.ActivateOnCharacter(targetSCU.characterModelRef, I2.Loc.ScriptLocalization.Combat.Immune, false);
						}
						else if(targetSCU.IsAlive() && characterStateController.IsHostile(targetSCU))
						{
							StartCoroutine(targetSCU.ReceiveDamage(this, characterModelPos, GetDamage(targetSCU.characterRace), "", true, true, true, true));
						}

						if(targetSCU.characterType == CharacterType.Barrier)
						{
							hitObstacle = true;
						}
					}
				}

				yield return new WaitForSeconds(1.0f); 
			}
		}




		// Runs on every path, including cancel and the case where both lines are empty.
		ShowUI();
		if(elementTracker) elementTracker.Activate(characterStateController);
		isActive = false;
	}
	
	/// <summary>
	/// Ignores clicks once the selection is over; otherwise it records the direction, unsubscribes,
	/// hides the arrows and releases the wait loop.
	/// </summary>
	private void HandleGameFieldArrowClicked(GameFieldArrow.ArrowDirection arrowDirection)
	{
		if(waitingForArrowClick)
		{
			clickedArrowDirection = arrowDirection;
			
			arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
			waitingForArrowClick = false;

			HideArrows();
		}
	}

	/// <summary>
	/// Setting parent keeps the world transform, which would change localScale, so the scale saved
	/// beforehand is restored after reparenting under the caster.
	/// </summary>
	protected void ActivateParticleEffect()
	{
		waveBladeGO.SetActive(true);
		Vector3 tempScale = waveBladeGO.transform.localScale;
		waveBladeGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
		waveBladeGO.transform.localPosition = Vector3.zero;
		waveBladeGO.transform.localEulerAngles = Vector3.zero;
		waveBladeGO.transform.localScale = tempScale;
		
		waveBladeTrigger.Activate();
	}
	
	/// <summary>
	/// Parameters default to false, so only the directions passed as true are shown. eulerAngles is
	/// set in world space, which keeps the arrows on the world axes whatever way the caster faces.
	/// The overlay camera turned on here is turned off by HideArrows.
	/// </summary>
	protected void ShowArrows(bool up = false, bool down = false, bool left = false, bool right = false, bool upLeft = false, bool upRight = false, bool downLeft = false, bool downRight = false)
	{
		arrowGO.SetActive(true);
		
		arrowRef.TakeGamepadFocus();
		
		Vector3 tempScale = arrowGO.transform.localScale;
		arrowGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
		arrowGO.transform.localPosition = Vector3.zero;
		arrowGO.transform.eulerAngles = Vector3.zero;
		arrowGO.transform.localScale = tempScale;
		
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Up, (up && IsDirectionValid(GameFieldArrow.ArrowDirection.Up)));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Down, (down && IsDirectionValid(GameFieldArrow.ArrowDirection.Down)));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Left, (left && IsDirectionValid(GameFieldArrow.ArrowDirection.Left)));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Right, (right && IsDirectionValid(GameFieldArrow.ArrowDirection.Right)));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpLeft, (upLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.UpLeft)));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpRight, (upRight && IsDirectionValid(GameFieldArrow.ArrowDirection.UpRight)));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownLeft, (downLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.DownLeft)));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownRight, (downRight && IsDirectionValid(GameFieldArrow.ArrowDirection.DownRight)));

		CameraControl.instance.ActivateOverlayCamera();
	}
	
	/// <summary>
	/// Checks only the neighboring cell one step in dir. It is invalid if it lies outside the
	/// field, is null or is a Wall. Example: a caster in row 0 with a direction whose row modifier
	/// is -1 gets checkRow -1, so the result is false.
	/// </summary>
	protected bool IsDirectionValid(GameFieldArrow.ArrowDirection dir)
	{
		GameField gameField = GameField.instance;
		int curRow = characterStateController.characterFieldElement.FieldElementRow;
		int curCol = characterStateController.characterFieldElement.FieldElementCol;
		int rowModifier;
		int colModifier;
		
		GameFieldArrow.DirectionToInt(dir, out rowModifier, out colModifier);
		
		int checkRow = curRow + rowModifier;
		int checkCol = curCol + colModifier;
		
		if(checkRow < 0 || checkRow >= gameField.GameFieldRows)
		{
			return false;
		}
		else if(checkCol < 0 || checkCol >= gameField.GameFieldCols)
		{
			return false;
		}
		else
		{
			// The element grid is indexed column first, then row.
			FieldElement e = gameField.fieldElements[checkCol, checkRow];
			
			if(e == null)
			{
				return false;
			}
			else if(e.terrain == FieldElement.TerrainType.Wall)
			{
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Undoes what ShowArrows did: the active arrows, the gamepad focus and the overlay camera.
	/// </summary>
	protected void HideArrows()
	{
		arrowGO.SetActive(false);
		arrowRef.LoseGamepadFocus();
		
		
		CameraControl.instance.DeactivateOverlayCamera();
		
	}
}
