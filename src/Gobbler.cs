/*
 * Controls the gobbler enemy. AttackInit picks a melee or ranged clip from the state control's
 * weapon flag and turns toward the target at max rotation speed. Stunned fades a Stunned animator
 * float in or out over about 0.3 s. SpawnRoutine faces a spawn direction, optionally plays a hole
 * effect, then plays the spawn clip before calling back.
 */
using System.Collections;
using UnityEngine;

public class Gobbler : Enemy
{
    public TriggerStandard bugHole;

    private bool isStunned;

    public override void AttackInit(Character attackThisCharacter)
    {
        AnimatorResetBools();

        // Needs an EnemyGobblerStateControl; the two branches differ only in the clip name.
        if((characterStateControl as EnemyGobblerStateControl).usingMeleeWeapon)
        {
            animator.CrossFade("MeleeAttack", 0.01f);

            if (sfxHelper)
            {
                sfxHelper.PlaySFX(eSFX.ATTACK);

                sfxHelper.StopSFX(eSFX.MOVE_BEGIN);
            }

            SetRotationFromLookDirection(Character.CreateDirectionVector(transform.position, attackThisCharacter.transform.position), false);
            SetRotationSpeedMax();
        }
        else
        {
            animator.CrossFade("Attack", 0.01f);

            if (sfxHelper)
            {
                sfxHelper.PlaySFX(eSFX.ATTACK);

                sfxHelper.StopSFX(eSFX.MOVE_BEGIN);
            }

            SetRotationFromLookDirection(Character.CreateDirectionVector(transform.position, attackThisCharacter.transform.position), false);
            SetRotationSpeedMax();
        }

    }

    public override void Stunned(bool isStunned)
    {
        // Repeating the current value returns early, so a fade starts only on an actual change.
        if (this.isStunned == isStunned)
            return;

        this.isStunned = isStunned;

        if(this.isStunned)
        {
            StartCoroutine(StunnedOn());
        }
        else
        {
            StartCoroutine(StunnedOff());
        }
    }

    //fade in fade out stunned anim state
    private IEnumerator StunnedOn()
    {
        float speed = 1.0f / 0.3f;
        float goalStrength = 0.0f;

        // The fade always starts from 0 and reaches 1 in 0.3 s; checking isStunned lets a later
        // StunnedOff stop it part way.
        while(goalStrength < 1.0f && isStunned)
        {
            goalStrength = Mathf.Clamp01(goalStrength + Time.deltaTime * speed);

            animator.SetFloat("Stunned", goalStrength);

            yield return null;
        }
    }

    private IEnumerator StunnedOff()
    {
        float speed = 1.0f / 0.3f;
        float goalStrength = 1.0f;

        // Mirror of StunnedOn: it starts from 1 and stops early if stun is set again.
        while (goalStrength > 0.0f && !isStunned)
        {
            goalStrength = Mathf.Clamp01(goalStrength - Time.deltaTime * speed);

            animator.SetFloat("Stunned", goalStrength);

            yield return null;
        }
    }

    protected override IEnumerator SpawnRoutine(System.Action callback)
    {
        // The default direction runs from the field element's locator toward the world origin;
        // customSpawnDirection replaces it when enabled.
        Vector3 spawnDir = Character.CreateDirectionVectorRightAngles(characterStateControl.characterFieldElement.GetLocator().position, Vector3.zero);
        if(useCustomSpawnDirection)
        {
            spawnDir = customSpawnDirection;
        }

        SetRotationFromLookDirection(spawnDir, true);

        //spawn into hole animation
        if(bugHole != null)
        {
            // The model stays hidden for 0.2 s while the hole effect starts.
            scaleNode.gameObject.SetActive(false);
            bugHole.Activate();
            yield return new WaitForSeconds(0.2f);
        }

        scaleNode.gameObject.SetActive(true);

        animator.Play("GobblerSpawn", 0);

        if (sfxHelper)
            sfxHelper.PlaySFX(eSFX.SPAWN);

        yield return new WaitForSeconds(0.25f);

        // The callback fires 0.25 s after the spawn clip starts, or 0.45 s in total with a hole.
        callback();
    }
}
