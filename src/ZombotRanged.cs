/*
 * Ranged zombot with hunting behaviour. It can turn toward a grid line that holds a hostile
 * character, or else toward the longest open line. When an advanced variant is first hit by a
 * player, it enters hunting, waits for the damage to land and plays a timed sequence: sounds,
 * screen tint, target marker, info swipe and a pulsing mesh tint. ShowHuntingFXLightWeight plays
 * only the swipe and the pulse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class ZombotRanged : Enemy
{
	[SerializeField]
	private TriggerStandard huntingEffectTrigger;
	public SkinnedMeshRenderer mainMesh;

	public Color huntFlashColor;

    /// <summary>
    /// Plays the weapon's attack state and sounds without turning toward the target.
    /// </summary>
    public override void AttackInit (Character attackThisCharacter)
    {
        animator.CrossFade (characterStateControl.weapon.animatorAttackStateName, 0.01f);

        if (sfxHelper)
        {
            sfxHelper.PlaySFX(eSFX.ATTACK);
            sfxHelper.StopSFX(eSFX.MOVE_BEGIN);
        }
    }

	public void RotateTowardsEmptyGrid(System.Action finished)
	{
		StartCoroutine (RotateTowardsEmptyGridRoutine (finished));
	}

	private IEnumerator RotateTowardsEmptyGridRoutine(System.Action finished)
	{
		// Sets the look direction at once, then waits 0.5 s before calling finished, which must be
		// non-null.
		currentLookDirection = DirectionForLongestGridLine(characterStateControl.characterFieldElement);
		yield return new WaitForSeconds (0.5f);

		finished ();
	}

	/// <summary>
	/// Walks each right-angle direction cell by cell, with x stepping columns and z stepping rows,
	/// until the grid ends or a wall is reached. Characters that are not hostile do not stop the
	/// walk.
	/// </summary>
	private Vector3 DirectionForLongestGridLine(FieldElement startElement)
	{
		int bestIndex = 0;
		int longestLength = 0;

		for (int i = 0; i < movementLookDirectionsRightAngles.Length; i++)
		{
			FieldElement curElement = startElement;
			int length = 0;

			int curRow = startElement.FieldElementRow;
			int curCol = startElement.FieldElementCol;

			while (curElement != null)
			{
				// The length counts the start cell, so three open cells before the edge give a
				// length of 4.
				length++;

				curRow += (int)movementLookDirectionsRightAngles [i].z;
				curCol += (int)movementLookDirectionsRightAngles [i].x;

				curElement = GameField.instance.GetElement (curCol, curRow);

				if (curElement)
				{
					if (curElement.terrain == FieldElement.TerrainType.Wall)
					{
						curElement = null;
					}
					else
					{
						FieldElementObject fieldObject = curElement.GetObject ();

						if (fieldObject is Character)
						{
							Character tempChar = fieldObject as Character;

							if (characterStateControl.IsHostile (tempChar.characterStateControl))
							{
								// A hostile character on any line is chosen at once, whatever the
								// line lengths.
								return movementLookDirectionsRightAngles [i];
							}
						}
					}
				}
			}

			// The strict comparison keeps the earliest direction when lengths tie.
			if (length > longestLength)
			{
				longestLength = length;
				bestIndex = i;
			}
		}

		return movementLookDirectionsRightAngles [bestIndex];
	}

	private IEnumerator FlashMaterial()
	{
		float speed = 2f;
		float wave = 0f;
		Color tintColor = new Color (1f, 1f, 1f, 1f);

		while(gameObject.activeInHierarchy)
		{
			// wave cycles from 0 to 1 every 0.5 s, so the alpha pulses between 0.5 and 1 until the
			// object is deactivated.
			wave = Mathf.Repeat (wave + Time.deltaTime * speed, 1f);
			tintColor.a = (wave + 1f) / 2f;

			mainMesh.material.SetColor ("_Color", tintColor);

			yield return null;
		}
	}

    public override IEnumerator ShowWasAttackedSpecialFX(Character attackedByThis)
    {
        if(!(characterStateControl is ZombotRangedAdvancedStateControl))
        {
            yield break;
        }

        ZombotRangedAdvancedStateControl tempControl = characterStateControl as ZombotRangedAdvancedStateControl;

        if(tempControl.isHunting)
        {
            yield break;
        }

        if (attackedByThis.characterStateControl is PlayerStateControl)
        {
			tempControl.SetHuntingTrue ();

			// Waits until health changes or 0.5 s passes, so the effects follow the hit landing.
			float maxWaitTime = 0.5f;

			int myHP = characterStateControl.currHealth;

			while (myHP == characterStateControl.currHealth && maxWaitTime > 0f) 
			{
				maxWaitTime -= Time.deltaTime;
				yield return null;
			}
                    
			if (characterStateControl.IsAlive ()) 
			{
				huntingEffectTrigger.Activate ();
				MasterAudio.PlaySoundAndForget ("Lasbot Hunting");
				MasterAudio.PlaySoundAndForget ("Zombot2TakeDamage", 1f, null, 1f);

				FlashFXControl.instance.FadeToColor (huntFlashColor, 0.1f, FlashFXControl.ColorBehaviour.Multiply, FlashFXControl.RenderBehaviour.LightmappedGeo, true);
				StartCoroutine (FlashMaterial ());

				// After the tint starts, the target marker shows at 0.5 s, the swipe at 1.5 s, and
				// the tint begins fading at 3.5 s.
				yield return new WaitForSeconds (0.5f);

				EnvironmentControl.instance.ShowTargetFXOnCharacter (attackedByThis);

				yield return new WaitForSeconds (1f);

				UIPowerInfoSwipe.instance.ActivateOnCharacter (this, "HUNTING");

				yield return new WaitForSeconds (2f);

				FlashFXControl.instance.ResetColor (0.5f);
			}
        }
    }

	public void ShowHuntingFXLightWeight()
	{
		StartCoroutine (ShowHuntingFXLightWeightRoutine ());
	}

	private IEnumerator ShowHuntingFXLightWeightRoutine()
	{
		yield return new WaitForSeconds (0.25f);

		if (characterStateControl.IsAlive ())
		{
			UIPowerInfoSwipe.instance.ActivateOnCharacter (this, "HUNTING");
			StartCoroutine (FlashMaterial ());
		}
	}
}
