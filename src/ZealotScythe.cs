/*
 * Handles a scythe enemy's death and hit reactions. On death it hides the listed objects after the
 * base handling runs. On damage it picks one of three hit animations from the current state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZealotScythe : EnemyRootMotion 
{
	public GameObject[] deactivateWhenKilled;

	public override void Killed (Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		base.Killed (positionOfKiller, specialDeathType);

		for (int i = 0; i < deactivateWhenKilled.Length; i++)
		{
			deactivateWhenKilled [i].SetActive (false);
		}
	}

	public override IEnumerator Damaged (Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
	{
		if (rotateTowardsDamageDealer)
		{
			Vector3 directionToDamageDealer = Character.CreateDirectionVector (transform.position, damageDealerPosition);
			SetRotationFromLookDirection (directionToDamageDealer, true);
		}

		// Movement is checked before the special flag. The cast assumes a ZealotScytheStateControl
		// and throws for any other type.
		if (characterStateControl.state == CharacterStateControl.State.Movement)
		{
			IncreaseTimeAllowedForMovement ();
			animator.Play ("DamageMove", 0, 0f);
		}
		else if (((ZealotScytheStateControl)characterStateControl).specialOn)
		{
			animator.Play ("DamageSpecial", 0, 0f);
		}
		else
		{
			animator.Play ("Damage", 0, 0f);
		}

		if (sfxHelper)
		{
			sfxHelper.PlaySFX (eSFX.TAKE_DAMAGE);
		}

		// Callers yielding on this coroutine wait 0.2 s for the reaction.
		yield return new WaitForSeconds (0.2f);
	}
}
