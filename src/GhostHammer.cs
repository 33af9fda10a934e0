/*
 * Runs a hammer-armed ghost that can turn its weapon into a stationary mortar. Init hides the head
 * attachments and the mortar. TurnInPlaceMortar rotates the body toward a point while the mortar's
 * wheel motion plays. SetupMortar moves the held weapon onto the mortar mount, hides it and shows
 * and extends the mortar. Damage clips depend on whether the gun is set up, and death and position
 * updates are passed on to the mortar.
 */
using System.Collections;
using UnityEngine;

public class GhostHammer : EnemyRootMotion
{
    public MortarStatic mortarStatic;

    public GameObject headEyePiece;

    public GameObject headVisor;

    public Transform mortarTransform;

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

    public override void Init(CharacterStateControl controlRef)
    {
        // Base setup runs first; the mortar then gets the same control reference and stays hidden
        // until SetupMortar shows it.
        base.Init(controlRef);

        headEyePiece.SetActive(false);

        headVisor.SetActive(false);

        mortarStatic.Init(controlRef);

        mortarStatic.gameObject.SetActive(false);
    }

    /// <summary>
    /// SetupVisor and SetupEyePiece show the head parts that Init hid.
    /// </summary>
    public void SetupVisor()
    {
        headVisor.SetActive(true);
    }

    public void SetupEyePiece()
    {
        headEyePiece.SetActive(true);
    }

    /// <summary>
    /// Same 0.8 dot threshold as a plain turn in place, but it uses shorter crossfades and restores
    /// guided mode before crossfading to Idle.
    /// </summary>
    public IEnumerator TurnInPlace(Vector3 targetDirection)
    {
        rootMotionState = RootMotionState.Free;
        rotationSpeed = 0.0f;

        float dotValue = Vector3.Dot(transform.forward, targetDirection);
        if (dotValue < 0.8f)
        {
            Vector3 leftUnit = new Vector3(-transform.forward.z, 0, transform.forward.x);
            Vector3 rightUnit = new Vector3(transform.forward.z, 0, -transform.forward.x);
            float leftDotValue = Vector3.Dot(leftUnit, targetDirection);
            float rightDotValue = Vector3.Dot(rightUnit, targetDirection);
            if (leftDotValue > rightDotValue)
            {
                animator.CrossFade("TurnInPlaceLeft", 0.05f);
                while (dotValue < 0.8f)
                {
                    dotValue = Vector3.Dot(transform.forward, targetDirection);
                    yield return null;
                }
            }
            else
            {
                animator.CrossFade("TurnInPlaceRight", 0.05f);
                while (dotValue < 0.8f)
                {
                    dotValue = Vector3.Dot(transform.forward, targetDirection);
                    yield return null;
                }
            }

        }

        while (animator.IsInTransition(0))
        {
            yield return null;
        }

        rootMotionState = RootMotionState.Guided;
        animator.CrossFade("Idle", 0.1f);
    }

    /// <summary>
    /// Takes a world position, not a direction, and turns off both rotation while moving and root
    /// motion so that only this loop sets the rotation.
    /// </summary>
    public IEnumerator TurnInPlaceMortar(Vector3 toTarget)
    {
        rotatesWhenMoving = false;
        rootMotionState = RootMotionState.Off;

        Vector3 targetDirection = (toTarget - transform.position).normalized;

        Vector3 startDirection = transform.forward;
        float lerp = 0.0f;
        float turnSpeed = 0.01f;
        float angle = Vector3.Angle(transform.forward, targetDirection);
        // Turn time grows with angle: a 50 degree turn gives speed 1/(0.01*50) = 2 and lasts 0.5
        // s, while a 100 degree turn lasts 1 s.
        float speed = 1.0f / (turnSpeed*angle);
        // Turns of 10 degrees or less do nothing, so a speed computed from a near-zero angle is
        // never used.
        if (angle > 10.0f)
        {
            animator.CrossFade("MiniGunTurnMortar", 0.01f);

            //move rotate wheels animation
            mortarStatic.MoveBegins();

            yield return null; //have to wait one frame for transition to start

            while (animator.IsInTransition(0))
            {
                yield return null;
            }

            while (lerp < 1.0f)
            {
                // Clamp01 makes the last step land exactly on the target direction.
                lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
                transform.rotation = Quaternion.LookRotation(Vector3.Lerp(startDirection, targetDirection, lerp));
                yield return null;
            }

            while (animator.IsInTransition(0))
            {
                yield return null;
            }

            // Wheel motion stops and the mortar idle crossfade starts only once the rotation has
            // finished.
            mortarStatic.MoveEnds();

            animator.CrossFade("MiniGunSetupMortarIdle", 0.1f);
        }
    }

    /// <summary>
    /// Waits 0.66 s into the setup clip, reparents the weapon render under mortarTransform, and
    /// blends it to zero local position and identity rotation over 0.15 s (speed about 6.67 per
    /// second).
    /// </summary>
    public IEnumerator SetupMortar()
    {
        animator.CrossFade("MiniGunSetupMortar", 0.1f);

        yield return new WaitForSeconds(0.66f);

        // The as cast needs the weapon render to be a WeaponRenderGhostHammer, since any other
        // type gives null.
        WeaponRenderGhostHammer weaponHammer = characterStateControl.weapon.weaponRender as WeaponRenderGhostHammer;

        weaponHammer.transform.parent = mortarTransform;

        float lerp = 0.0f;
        float speed = 1.0f / 0.15f;

        Vector3 startPosition = weaponHammer.transform.localPosition;
        Vector3 endPosition = Vector3.zero;

        Quaternion startRotation = weaponHammer.transform.localRotation;
        Quaternion endRotation = Quaternion.identity;

        while (lerp < 1.0f)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            weaponHammer.transform.localPosition = Vector3.Lerp(startPosition, endPosition, lerp);
            weaponHammer.transform.localRotation = Quaternion.Lerp(startRotation, endRotation, lerp);
            yield return null;
        }

        // The seated weapon is hidden and the mortar shown in its place; the last one second wait
        // holds callers after ExtendStand is called.
        weaponHammer.gameObject.SetActive(false);

        mortarStatic.gameObject.SetActive(true);

        mortarStatic.ExtendStand();

        yield return new WaitForSeconds(1.0f);
    }

    public override IEnumerator Damaged(Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
    {
        // Needs a GhostHammerStateControl. A set-up gun uses the mortar damage clip; otherwise
        // movement state picks the moving or standing clip.
        if(!(characterStateControl as GhostHammerStateControl).hasSetupGun)
        {
            if (characterStateControl.state == CharacterStateControl.State.Movement)
            {
                animator.CrossFade("DamageMove", 0.01f);
            }
            else
            {
                animator.CrossFade("Damage", 0.01f);
            }
        }
        else
        {
            animator.CrossFade("MortarDamage", 0.01f);
        }

        if (sfxHelper)
            sfxHelper.PlaySFX(eSFX.TAKE_DAMAGE);

        // Callers yielding on this coroutine resume after 0.2 s.
        yield return new WaitForSeconds(0.2f);
    }

    public override void Killed(Vector3 positionOfKiller, SpecialDeathType specialDeathType)
    {
        base.Killed(positionOfKiller, specialDeathType);

        // The mortar is hidden after base death handling runs.
        mortarStatic.gameObject.SetActive(false);
    }

    public override void SpecialCaseUpdatePosition()
    {
        base.SpecialCaseUpdatePosition();

        // Passes the position update on to the mortar after the base update.
        mortarStatic.UpdateStartPos();
    }
}
