/*
 * Drives a blade enemy's attacks, choosing between a normal swing that turns to face the target
 * and a special strike that places an impact effect at the target's position. SpecialBegin and
 * SpecialRun play the special's wind-up and run animations. AttackInit reads the special flag from
 * ZealotBladeStateControl.
 */
using UnityEngine;

public class ZealotBlade : EnemyRootMotion 
{
	public TriggerStandard specialAttackFX;
	public TriggerStandard specialImpactFX;

    public void SpecialBegin()
    {
		animator.CrossFade ("ZealotSpecialPrepare", 0.1f);        
    }

	public void SpecialRun()
	{
		specialAttackFX.Activate ();
		animator.CrossFade ("ZealotSpecialRun", 0.1f);        
	}

	public override void AttackInit (Character attackThisCharacter)
	{
		// Assumes the state control is a ZealotBladeStateControl; otherwise the cast yields null
		// and reading the flag throws.
		ZealotBladeStateControl tempControl = characterStateControl as ZealotBladeStateControl;
		AnimatorResetBools ();

		if (!tempControl.specialAttackActive)
        {
            animator.CrossFade (characterStateControl.weapon.animatorAttackStateName, 0.01f);

            Vector3 directionToTarget = attackThisCharacter.transform.position - transform.position;
            directionToTarget.y = 0;

            SetRotationSpeedMax ();
            SetRotationFromLookDirection (directionToTarget, false);
                    
        }
        else
        {
			animator.CrossFade ("ZealotSpecialAttack", 0.005f);

			specialImpactFX.transform.position = attackThisCharacter.transform.position;
			specialImpactFX.Activate ();
        }

		// Sound FX
		if (sfxHelper)
		{
			sfxHelper.PlaySFX (eSFX.ATTACK);
			sfxHelper.StopSFX (eSFX.MOVE_BEGIN);
		}
	}
}
