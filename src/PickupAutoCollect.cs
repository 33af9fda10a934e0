/*
 * Counts collectibles the character picks up while isEnabled is set, and when EvaluateAndHoover
 * runs with that count at or above the character's autoPickupTilesRequired, pulls every active
 * pickup within range toward the character. The character must not have exited or been killed, and
 * the save data must have harvesting enabled for the player type. Init must be called first to
 * hook the pickup event, and the count is cleared at the end of every evaluation whether or not
 * anything was pulled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PickupAutoCollect : MonoBehaviour {

    public bool isEnabled;
    public float range = 5;
    private int tilesCollected;
    private CharacterStateControl characterStateControl;
    private PlayerType playerType;

    public void Init(CharacterStateControl characterStateControl)
    {
        this.characterStateControl = characterStateControl;
        // Non-player characters use PlayerType.Undefined for the save lookups.
        playerType = PlayerType.Undefined;
        if (characterStateControl is PlayerStateControl)
        {
            PlayerStateControl psc = characterStateControl as PlayerStateControl;
            playerType = psc.playerType;
        }
        characterStateControl.collectiblePickedUpEvents += TileCollected;
    }

    public void TileCollected(Collectible collectible)
    {
        if (!isEnabled)
            return;
        tilesCollected++;
    }

    public IEnumerator EvaluateAndHoover()
    {

        if (tilesCollected >= characterStateControl.autoPickupTilesRequired &&
            characterStateControl.state != CharacterStateControl.State.Exited &&
            characterStateControl.state != CharacterStateControl.State.Killed && 
            SaveControl.instance.GetPlayerHarvestEnabled(playerType))
        {
            SaveControl.instance.SetEverUsedAutoHarvester(true);
            characterStateControl.characterModelRef.animator.CrossFade("Idle", 0.1f);

            // lets get some pickups
            int pickupFromIndex = 0;

            bool hasSucked = false;

            for (int i = 0; i < PickupControl.instance.activePickups.Count; i++)
            {
                Pickup p = PickupControl.instance.activePickups[i];
                if (PickupInRange(p) && p.isActive)
                {
                    // Staggered by 0.15 seconds: the first pickup leaves after 0.75, the second
                    // after 0.9, the third after 1.05. The coroutines belong to this component, so
                    // disabling it stops them; each starts with its delay, so activePickups is not
                    // changed while this loop reads it.
                    float delay = 0.75f + (pickupFromIndex * 0.15f);
                    StartCoroutine(p.AutoCollectMoveTo(characterStateControl, delay));

                    pickupFromIndex++;

                    hasSucked = true;
                }
            }

            if (hasSucked)
            {
                

                TriggerStandard pickupAutoCollectFX = EnvironmentControl.instance.GetPickupAutoCollectFX();
                if (pickupAutoCollectFX)
                {
                    pickupAutoCollectFX.transform.position = characterStateControl.characterModelRef.transform.position;
                    pickupAutoCollectFX.Activate();
                    DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("PickupHoover");
                }

                // Holds the caller for two seconds only when something was pulled.
                yield return new WaitForSeconds(2);
            }
        }

        // zero it again.
        tilesCollected = 0;
    }

    bool PickupInRange(Pickup pickup)
    {

        // Compared squared to avoid a square root: with range 5 a pickup counts when its squared
        // distance is at most 25.
        return ((characterStateControl.characterModelRef.transform.position - pickup.transform.position).sqrMagnitude <= range * range);
    }
}
