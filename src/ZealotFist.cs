/*
 * Starts a fist enemy's attack: it restarts the weapon's attack animation from its first frame,
 * plays the attack sound and turns to face the target.
 */
using UnityEngine;

public class ZealotFist : EnemyRootMotion 
{
	public override void AttackInit (Character attackThisCharacter)
	{
		AnimatorResetBools ();
		animator.Play(characterStateControl.weapon.animatorAttackStateName, 0, 0f);

		// Sound FX
		if (sfxHelper)
		{
			sfxHelper.PlaySFX (eSFX.ATTACK);
			sfxHelper.StopSFX (eSFX.MOVE_BEGIN);
		}

        Vector3 directionToTarget = attackThisCharacter.transform.position - transform.position;
        // Zeroing the height keeps the turn on the horizontal plane.
        directionToTarget.y = 0;

        SetRotationSpeedMax();
        SetRotationFromLookDirection(directionToTarget, false);

    }
}
