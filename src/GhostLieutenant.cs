/*
 * Sets up a ghost lieutenant with fixed rotation limits and walk blend strength. Init hides
 * optional head attachments that SetupVisor and SetupEyePiece can show later. AttackInit picks a
 * melee or laser eye attack from the state control's weapon flag.
 */
using UnityEngine;

public class GhostLieutenant : EnemyRootMotion
{
    public GameObject headEyePiece;

    public GameObject headVisor;

    protected override float ROTATION_SPEED_MAX
    {
        get
        {
            return 7.0f;
        }
    }

    protected override float ROTATION_SPEED_MIN
    {
        get
        {
            return 5.0f;
        }
    }

    protected override float walkAddBlendStrength
    {
        get
        {
            return 0.5f;
        }
    }

    public override void Init(CharacterStateControl controlRef)
    {
        base.Init(controlRef);

        // Either attachment may be unassigned; the null checks allow that here and in both setup
        // methods.
        if(headEyePiece)
        {
            headEyePiece.SetActive(false);
        }

        if(headVisor)
        {
            headVisor.SetActive(false);
        }
    }

    public override void AttackInit(Character attackThisCharacter)
    {
        AnimatorResetBools();

        // Needs a GhostLieutenantStateControl. Both branches stop the movement sound and turn
        // toward the target; they differ only in clip and in the ATTACK versus ATTACK_2 sound.
        if((characterStateControl as GhostLieutenantStateControl).usingMeleeWeapon)
        {
            animator.CrossFade("Attack", 0.01f);

            if (sfxHelper)
            {
                sfxHelper.PlaySFX(eSFX.ATTACK);

                sfxHelper.StopSFX(eSFX.MOVE_BEGIN);
            }

            SetRotationFromLookDirection(Character.CreateDirectionVector(transform.position, attackThisCharacter.transform.position), false);
        }
        else
        {
            animator.CrossFade("GangsterLaserEye", 0.01f);

            if (sfxHelper)
            {
                sfxHelper.PlaySFX(eSFX.ATTACK_2);

                sfxHelper.StopSFX(eSFX.MOVE_BEGIN);
            }

            SetRotationFromLookDirection(Character.CreateDirectionVector(transform.position, attackThisCharacter.transform.position), false);
        }
    }

    public void SetupVisor()
    {
        if(headVisor)
        {
            headVisor.SetActive(true);
        }
    }

    public void SetupEyePiece()
    {
        if(headEyePiece)
        {
            headEyePiece.SetActive(true);
        }
    }
}
