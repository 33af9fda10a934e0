/*
 * Extends the straight-line projectile so that hitting a player plays a tile drain effect, drains
 * each special power whose type is in typesToDrain, and shows drainText over the player. The
 * normal impact from ProjectileObject, including damage and clearing isActive, then runs and is
 * waited on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectilePowerDrain : ProjectileObject
{
    public List<SpecialPower.SpecialType> typesToDrain;
    public string drainText;

    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix)
    {
        CharacterStateControl targetCharacter = target.GetCharacterStateControl();
        if (targetCharacter && targetCharacter is PlayerStateControl)
        {
            PlayerStateControl targetPlayer = targetCharacter as PlayerStateControl;

            TriggerTileDrainFX drainTileFX = EnvironmentControl.instance.GetTileDrainFX();
            if(drainTileFX)
            {
                drainTileFX.transform.position = targetPlayer.characterFieldElement.GetLocator().position;
                // A type-specific drain effect plays only when exactly one type is listed; an
                // empty list or several types fall back to the generic effect.
                if (typesToDrain != null && typesToDrain.Count == 1)
                {
                    drainTileFX.Activate(typesToDrain[0]);
                }
                else
                {
                    //Generic drain
                    drainTileFX.Activate();
                }
            }

            for (int i = 0; i < targetPlayer.specialPowers.Length - 1; ++i)
            {
                //determine what kind of power this is

                //specialPowers.Length - 1 since the last slot is a generic power that is a consumable
                SpecialPower power = targetPlayer.specialPowers[i];
                if (power != null)
                {
                    // A null list drains nothing, but the drain popup below still shows.
                    if (typesToDrain != null && typesToDrain.Contains(power.GetPowerType()))
                    {
                        power.Drain();
                    }
                }
            }

            UIPowerInfoSwipe.instance.ActivateOnCharacter(targetPlayer.characterModelRef, drainText, true);

        }
        else
        {
            Debug.LogWarning("ProjectilePowerDrain impacted a target which is not a PlayerStateControl. This shouldn't happen. why?");
        }

        // Runs for every target, player or not, so damage and deactivation still happen after the
        // warning.
        yield return base.StartCoroutine(base.AtTargetRoutine(startPosition, source, target, damage, damageUIPrefix));
    }
}
