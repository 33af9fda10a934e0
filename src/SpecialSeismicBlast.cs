/*
 * Implements a directional shockwave power. Activation shows up to four grid-aligned arrows around
 * the caster and waits each frame until an arrow is clicked or the cancel button fires. On a click
 * it pays the cost and sweeps a wave across the board: one lane for each cell of the full line
 * through the caster that is perpendicular to the chosen direction, and each lane is walked in the
 * chosen direction until a Barrier stops it. Damage is the scaled stat times a per-race factor.
 * The arrow object is created once in Init and reused, so Init must run before activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialSeismicBlast : SpecialPower
{
	public GameObject GameFieldArrowPrefab;
	public CharacterStat scaledByStat = CharacterStat.Agility;
	/// <summary>
	/// Multipliers applied to the scaledByStat value in GetDamage; a race with no matching branch
	/// takes the unscaled stat.
	/// </summary>
	public float damageScaleOrganic = 3f;
	public float damageScaleCyber = 3f;
	public float damageScaleMutant = 2.5f;
	public float damageScaleObstacle = 2.5f;

	/// <summary>
	/// Pool supplying one wave effect per swept lane, placed on that lane's first cell.
	/// </summary>
	public TriggerPool seismicBlastFX;

	/// <summary>
	/// Created once in Init and parented to the caster's model each time the arrows are shown.
	/// </summary>
	protected GameObject arrowGO;
	protected GameFieldArrow arrowRef;

	/// <summary>
	/// True from when the coroutine starts listening until HandleGameFieldArrowClicked records a
	/// direction; the wait loop polls it each frame.
	/// </summary>
	protected bool waitingForArrowClick;
	protected GameFieldArrow.ArrowDirection clickedArrowDirection;

	public override void Init( CharacterStateControl characterStateController )
    {
		// Instantiating here and hiding it at once keeps one arrow instance per power, so
		// ShowArrows and HideArrows only toggle it.
		arrowGO = Instantiate( GameFieldArrowPrefab );
		arrowRef = arrowGO.GetComponent< GameFieldArrow >();
		waitingForArrowClick = false;
		arrowGO.SetActive( false );

		base.Init( characterStateController );
	}

    public override string GetPowerName()
    {
		return I2.Loc.ScriptLocalization.Power_Name.SeismicBlast;
    }

    public override string GetDescription()
    {
		return I2.Loc.ScriptLocalization.Power_Desc.SeismicBlast;
	}

    public override string GetRangeString()
    {
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}

	public override string GetDamageString()
    {
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithAgility;
	}

	public override string GetDetailedDamageString()
	{
		// Without a bound controller GetDamage cannot read a stat, so the generic text is returned
		// instead.
		if( characterStateController != null )
        {
			// The Mutant placeholder is filled from the OUTSIDER race, and obstacle damage is not
			// listed.
			return I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail
				.Replace( "<Cyber>", GetDamage( CharacterRace.CYBER ).ToString() )
				.Replace( "<Organic>", GetDamage( CharacterRace.ORGANIC ).ToString() )
				.Replace( "<Mutant>", GetDamage( CharacterRace.OUTSIDER ).ToString() );
		}

		return GetDamageString();
	}

	/// <summary>
	/// Reads the chosen stat, scales it by the race factor and rounds to the nearest integer; with
	/// the defaults an Agility of 6 gives 18 against ORGANIC or CYBER and 15 against OUTSIDER or
	/// OBSTACLE.
	/// </summary>
	protected int GetDamage( CharacterRace race )
    {
		float damage = characterStateController.GetStat( scaledByStat );
		if( race == CharacterRace.ORGANIC )
        {
			damage *= damageScaleOrganic;
        }
		else if( race == CharacterRace.CYBER )
        {
			damage *= damageScaleCyber;
        }
		else if( race == CharacterRace.OUTSIDER )
        {
			damage *= damageScaleMutant;
        }
		else if(race == CharacterRace.OBSTACLE )
        {
			damage *= damageScaleObstacle;
        }

		return Mathf.RoundToInt( damage );
    }

    public override IEnumerator CharacterPowerActivated()
	{
		isActive = true;

		// Only the four straight directions are offered, and ShowArrows also hides any of them
		// whose adjacent cell is off the board, missing or a wall.
		ShowArrows( true, true, true, true, false, false, false, false );

		HideUI( true );

		ShowSpecialInfo( I2.Loc.ScriptLocalization.Power_Instruction.ChooseDirection, CreateListOfAllCharactersExceptCaster() );

		// The tracker is switched off while the power runs and reactivated at the end, on both the
		// cancel path and the attack path.
		FieldElementTracker elementTracker = characterStateController.GetComponent< FieldElementTracker >();
		if( elementTracker )
        {
			elementTracker.DeactivateImmediately();
        }

		bool cancelButtonClicked = false;
		// The lambda captures the local flag, so the cancel UI can end the wait loop below.
		System.Action onCancelButtonClicked = () => 
		{
			cancelButtonClicked = true;
		};
		UITransitionSpecialCancel.instance.Activate( onCancelButtonClicked );

		waitingForArrowClick = true;
		// Subscribed just before polling so a click arrives while this activation is waiting; the
		// handler unsubscribes itself.
		arrowRef.ArrowClickedEvent += HandleGameFieldArrowClicked;
		// Yields one frame at a time and exits on whichever comes first, a click or a cancel.
		while( waitingForArrowClick && !cancelButtonClicked )
        {
			yield return 0;
        }

		HideSpecialInfo();

		UITransitionSpecialCancel.instance.Deactivate();

		// Cancel leaves the cost unpaid and only hides the arrows, which a click would already
		// have done in the handler.
		if( cancelButtonClicked )
        {
			HideArrows();
		}
		else
        {
			PayCost();

			// perform the action by hand because it requires specific conditions
			var linePerpendicularElements = GameField.instance.GetFieldElementEntireLine( arrowRef.GetPerpendicularDirection( clickedArrowDirection ), characterStateController.characterFieldElement.FieldElementRow, characterStateController.characterFieldElement.FieldElementCol );
			// Each cell of the perpendicular line starts one lane running in the clicked
			// direction; a missing perpendicular cell leaves a null lane that the damage loop
			// skips.
			FieldElement[][] linesOfElementsFromDirection = new FieldElement[ linePerpendicularElements.Count ][];
			for( int i = 0; i < linesOfElementsFromDirection.Length; i++ )
            {
				FieldElement lineElement = linePerpendicularElements[ i ];
				if( lineElement )
                {
					linesOfElementsFromDirection[ i ] = GameField.instance.GetFieldElementLine( clickedArrowDirection, lineElement.FieldElementRow, lineElement.FieldElementCol ).ToArray();
				}
			}

			// Grid deltas become a world look direction with the column step on x and the row step
			// on z, so a row step of 1 and a column step of 0 gives (0, 0, 1).
			GameFieldArrow.DirectionToInt( clickedArrowDirection, out int directionRow, out int directionCol );
			Vector3 lookDirection = new Vector3( (float)directionCol, 0f, (float)directionRow ).normalized;

			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection( lookDirection, true );
			characterStateController.characterModelRef.animator.CrossFade( "GroundPound", 0.01f );
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget( "DocAttackChargeHeavy" );
			// The pause lets the ground-pound animation reach its impact before any damage is
			// dealt.
			yield return new WaitForSeconds( 0.85f );

			for( int i = 0; i < linesOfElementsFromDirection.Length; i++ )
            {
				bool isSquareBlocked = false;
				FieldElement[] line = linesOfElementsFromDirection[ i ];
				if( line != null )
                {
					// An empty lane is skipped before the effect is placed, since line[0] would
					// not exist.
					if( line.Length == 0 )
                    {
						// no valid field elements, skip
						continue;
					}

					if( line[ 0 ] != null )
                    {
						TriggerStandard triggerStandard = seismicBlastFX.GetTrigger();
						triggerStandard.transform.position = line[ 0 ].GetLocator().position;
						triggerStandard.transform.rotation = Quaternion.LookRotation( lookDirection );
						triggerStandard.Activate();
					}

					// Walks the lane cell by cell and stops after the first Barrier character, so
					// cells beyond it are untouched.
					for( int j = 0; !isSquareBlocked && j < line.Length; j++ )
					{
						FieldElementObject element = line[ j ].GetObject();
						if( element is Character )
                        {
							CharacterStateControl hostileCharacter = ( element as Character ).characterStateControl;

							// handle damage
							if( hostileCharacter.IsAlive() && characterStateController.IsHostile( hostileCharacter ) )
                            {
								// Characters immune to powers take no damage and get an Immune
								// label instead.
								if( !hostileCharacter.immuneToPowers )
                                {
									StartCoroutine( hostileCharacter.ReceiveDamage( this, characterStateController.characterModelRef.transform.position, GetDamage( hostileCharacter.characterRace ) ) );
								}
								else
                                {
									UIPowerInfoSwipe.instance.ActivateOnCharacter( hostileCharacter.characterModelRef, I2.Loc.ScriptLocalization.Combat.Immune, false );
								}
							}

							// handle blocking
							if( hostileCharacter.characterType == CharacterType.Barrier )
                            {
								// This check runs after the damage step, so a hostile barrier is
								// hit itself before it shields the rest of the lane, and a barrier
								// stops the lane whether or not it is hostile.
								isSquareBlocked = true;
							}
						}
					}
				}
			}

			// Keeps the UI hidden for a second while the wave effects and damage play out.
			yield return new WaitForSeconds( 1 );
		}

		ShowUI();
		if( elementTracker )
        {
			elementTracker.Activate( characterStateController );
        }

		isActive = false;
	}

	private void HandleGameFieldArrowClicked( GameFieldArrow.ArrowDirection arrowDirection )
    {
		// Clicks that arrive outside a wait are ignored.
		if( waitingForArrowClick )
        {
			clickedArrowDirection = arrowDirection;

			arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
			waitingForArrowClick = false;
			HideArrows();
		}
    }

	/// <summary>
	/// Parents the arrow to the caster model at its origin but zeroes world rotation, so the arrows
	/// stay aligned to the grid whatever way the character faces. The local scale is saved and
	/// restored because assigning transform.parent keeps world scale and would otherwise change it.
	/// </summary>
	protected void ShowArrows( bool up = false, bool down = false, bool left = false, bool right = false, bool upLeft = false, bool upRight = false, bool downLeft = false, bool downRight = false )
    {
		arrowGO.SetActive( true );
		Vector3 originalScale = arrowGO.transform.localScale;
		arrowGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
		arrowGO.transform.localPosition = Vector3.zero;
		arrowGO.transform.eulerAngles = Vector3.zero;
		arrowGO.transform.localScale = originalScale;

		arrowRef.TakeGamepadFocus();
		arrowRef.ShowArrow( GameFieldArrow.ArrowDirection.Up, up && IsDirectionValid( GameFieldArrow.ArrowDirection.Up ) );
		arrowRef.ShowArrow( GameFieldArrow.ArrowDirection.Down, down && IsDirectionValid( GameFieldArrow.ArrowDirection.Down ) );
		arrowRef.ShowArrow( GameFieldArrow.ArrowDirection.Left, left && IsDirectionValid( GameFieldArrow.ArrowDirection.Left ) );
		arrowRef.ShowArrow( GameFieldArrow.ArrowDirection.Right, right && IsDirectionValid( GameFieldArrow.ArrowDirection.Right ) );
		arrowRef.ShowArrow( GameFieldArrow.ArrowDirection.UpLeft, upLeft && IsDirectionValid( GameFieldArrow.ArrowDirection.UpLeft ) );
		arrowRef.ShowArrow( GameFieldArrow.ArrowDirection.UpRight, upRight && IsDirectionValid( GameFieldArrow.ArrowDirection.UpRight ) );
		arrowRef.ShowArrow( GameFieldArrow.ArrowDirection.DownLeft, downLeft && IsDirectionValid( GameFieldArrow.ArrowDirection.DownLeft ) );
		arrowRef.ShowArrow( GameFieldArrow.ArrowDirection.DownRight, downRight && IsDirectionValid( GameFieldArrow.ArrowDirection.DownRight ) );

		CameraControl.instance.ActivateOverlayCamera();
	}

	/// <summary>
	/// Checks only the single adjacent cell in that direction: it must lie inside the board bounds,
	/// exist and not be a wall. The field array is indexed column first.
	/// </summary>
	protected bool IsDirectionValid( GameFieldArrow.ArrowDirection dir )
    {
		GameField gameField = GameField.instance;
		int row = characterStateController.characterFieldElement.FieldElementRow;
		int col = characterStateController.characterFieldElement.FieldElementCol;
		GameFieldArrow.DirectionToInt( dir, out int directionRow, out int directionCol );
		int newRow = row + directionRow;
		int newCol = col + directionCol;

		if( newRow < 0 || newRow >= gameField.GameFieldRows )
        {
			return false;
		}

		if( newCol < 0 || newCol >= gameField.GameFieldCols )
        {
			return false;
		}

		FieldElement thisElement = gameField.fieldElements[ newCol, newRow ];
		if( thisElement == null )
        {
			return false;
		}

		if( thisElement.terrain == FieldElement.TerrainType.Wall )
        {
			return false;
		}

		return true;
    }

	protected void HideArrows()
    {
		// Reverses ShowArrows by dropping gamepad focus, hiding the arrow and turning the overlay
		// camera off.
		arrowRef.LoseGamepadFocus();
		arrowGO.SetActive( false );
		CameraControl.instance.DeactivateOverlayCamera();
	}
}
