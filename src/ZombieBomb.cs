/*
 * Bomb zombie that keeps an optional ambient effect running while it is alive. It chooses its hit
 * animation from its movement state, its explode warning and its stun. The ambient effect starts
 * after the base spawn and stops before the base death handling. Stun changes are passed on to
 * ZombieBombStateControl after the base reacts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieBomb : ZombieRoot
{
	public TriggerStandard ambientFX;

    public override void Spawn (System.Action callback)
    {
        base.Spawn(callback);

		if (ambientFX)
		{
			ambientFX.Activate ();
		}
    }

	public override void Killed (Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		if (ambientFX)
		{
			ambientFX.Deactivate ();
		}

		base.Killed (positionOfKiller, specialDeathType);
	}

	public override IEnumerator Damaged (Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
	{
		if (rotateTowardsDamageDealer)
		{
			Vector3 directionToDamageDealer = Character.CreateDirectionVector (transform.position, damageDealerPosition);
			SetRotationFromLookDirection (directionToDamageDealer, true);
		}

		if (characterStateControl.state == CharacterStateControl.State.Movement)
		{
			animator.CrossFade ("DamageMove", 0.01f);
		}
		else
		{
			// Assumes a ZombieBombStateControl; the direct cast throws for any other type.
			bool isWarning = ((ZombieBombStateControl)characterStateControl).showingExplodeWarning;
			bool stunned = characterStateControl.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Stun);

			// A stunned bomb plays the plain Damage reaction even while its warning is showing.
			if (isWarning && !stunned)
			{
				animator.CrossFade ("DamageWarning", 0.01f);
			}
			else
			{
				animator.CrossFade ("Damage", 0.01f);
			}
		}

		if (sfxHelper)
		{
			sfxHelper.PlaySFX (eSFX.TAKE_DAMAGE);
		}

		yield return new WaitForSeconds (0.2f);
	}

    public override void Stunned(bool isStunned)
    {
        base.Stunned(isStunned);

        ((ZombieBombStateControl)characterStateControl).StunStateChanged();
    }
}
