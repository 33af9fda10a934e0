using System.Collections;
using UnityEngine;

/// <summary>
/// The Kurtz Orderly is a two-level enemy which has a very different behavior after its weapon is dropped
/// </summary>
public class KurtzOrderly : EnemyRootMotion
{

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

    /// <summary>
    /// Custom "TurnBegins" function based on if the character is unarmed or not
    /// </summary>
    /// <returns></returns>
    public override IEnumerator TurnBegins()
    {
        // The turn-begin sound is skipped once right after spawning, and the flag is then cleared.
        if (sfxHelper && !playSpawnSFXOnly)
        {
            sfxHelper.PlaySFX(eSFX.TURN_BEGIN);
        }
        if (playSpawnSFXOnly == true)
        {
            playSpawnSFXOnly = false;
        }

        turnBeginsCounter++;
        // Only the first turn uses the plain animation. Every later turn expands the nightstick
        // baton.
        if (turnBeginsCounter == 1)
        {
            animator.CrossFade("TurnBegins", 0.05f);
        }
        else
        {
            if (characterStateControl.IsAlive())
            {
                animator.CrossFade("TurnBeginsBaton", 0.05f);

                (characterStateControl.weapon.weaponRender as WeaponRenderNightStick).Expand(0.508f);

                yield return new WaitForSeconds(1.1f);
            }
        }
    }

    public override IEnumerator TurnComplete()
    {
        // The retract animation only plays if the baton is still expanded and the character is
        // alive.
        if (characterStateControl.IsAlive() && (characterStateControl.weapon.weaponRender as WeaponRenderNightStick).isExpanded)
        {
            animator.CrossFade("TurnComplete", 0.05f);
            (characterStateControl.weapon.weaponRender as WeaponRenderNightStick).RetractSyncWithAnim();
        }
        yield break;
    }
}
