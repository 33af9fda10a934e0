/*
 * Pooled void-rift tile effector that hits when placed and then damages the tile's occupant for a
 * set number of rounds. Init resets the countdown, starts the visuals and runs a damage pass that
 * also splashes neighbouring tiles. Later passes, on entry or at turn begin, hit only the
 * occupant. When RoundComplete reaches zero, CleanupAndDestroy detaches it, waits for the visuals
 * and returns it to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using PathologicalGames;
using UnityEngine;

public class FieldElementEffectorVoid : FieldElementEffector
{
    public int damage = 50;
    public int splashDamage = 20;
    public int duration = 3;
    public TriggerStandard vfx;
    public TriggerStandard placeInWorldFX;
    public TriggerStandard damageFX;
    /// <summary>
    /// Rounds left, reset from duration on each Init. With duration 3, the third RoundComplete
    /// removes the effector.
    /// </summary>
    [HideInInspector] public int durationCounter;

    private string damageString
    {
        get
        {
            return "VOID\n";
        }
    }

    public static FieldElementEffectorVoid GetVoid()
    {
        GameObject effector =
            Resources.Load("Prefabs/FieldElementEffectors/EffectorVoid") as GameObject;
        return
            PoolManager.Pools["PooledObjects"].Spawn(effector.transform)
                .GetComponent<FieldElementEffectorVoid>();
    }

    public override void Init(FieldElement parentElement)
    {
        base.Init(parentElement);
        durationCounter = duration;
        vfx.Activate();
        StartCoroutine(DamageCharacterOnMe(true));
        placeInWorldFX.Activate();
    }

    public override IEnumerator ObjectAddedToParent(FieldElementObject fieldElementObject)
    {
        //if a character is added to a tile that has this effector active, they receive damage.  
        if (fieldElementObject is Character)
        {
            yield return StartCoroutine(DamageCharacterOnMe(false));
        }
    }

    public override IEnumerator CharacterOnMeTurnBegins(Character character)
    {
        // Damage runs on its own coroutine while the caller waits a fixed second.
        StartCoroutine(DamageCharacterOnMe(false));
        yield return new WaitForSeconds(1);
    }

    public override void RoundComplete()
    {
        durationCounter--;
        if (durationCounter <= 0)
        {
            CleanupAndDestroy();
        }
    }

    public override void CleanupAndDestroy()
    {
        base.CleanupAndDestroy();

        StartCoroutine(CleanUpAndDestroyRoutine());
    }

    private IEnumerator CleanUpAndDestroyRoutine()
    {
        parentElement.fieldElementEffectors.Remove(this);
        vfx.Deactivate();
        while (!vfx.allTargetsComplete)
        {
            yield return null;
        }

        PoolManager.Pools["PooledObjects"].Despawn(transform);
    }

    public IEnumerator DamageCharacterOnMe(bool doSplashDamage)
    {
        bool activateDamageFX = false;
        // The impact sound plays on every pass, even when the tile is empty.
        MasterAudio.PlaySound("VoidRiftImpact");

        FieldElementObject elementObject = parentElement.GetObject();
        if (elementObject && elementObject is Character)
        {
            Character characterOnMe = elementObject as Character;
            yield return
                StartCoroutine(characterOnMe.characterStateControl.ReceiveDamage(this, transform.position, damage,
                    damageString, false, true, true, true));
            activateDamageFX = true;
        }

        if (doSplashDamage)
        {
            // The parent tile is skipped below if it is in this list, so the occupant never also
            // takes splash damage.
            List<FieldElement> adjacentTiles = GameField.instance.GetCustomGridAsList(parentElement, 1, null);
            for (int i = 0; i < adjacentTiles.Count; i++)
            {
                if (adjacentTiles[i] && adjacentTiles[i] != parentElement && adjacentTiles[i].GetObject() is Character)
                {
                    Character characterOnTile = adjacentTiles[i].GetObject() as Character;
                    if (characterOnTile != null)
                    {
                        // Splash hits are started without waiting, so all neighbours are hit
                        // together and this routine does not wait for them to finish.
                        StartCoroutine(characterOnTile.characterStateControl.ReceiveDamage(this, transform.position,
                            splashDamage, damageString, false, false, true, true));
                    }

                    activateDamageFX = true;
                }
            }

        }

        // One damage effect plays for the whole pass if any character was hit.
        if (activateDamageFX)
        {
            damageFX.Activate();
        }
    }
}
