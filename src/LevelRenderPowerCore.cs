/*
 * Level render for a power-core stage: Init activates every weak-spot trigger, WeakSpotDestroyed
 * turns off the one nearest a destroyed weak spot, and ExplodeLevel swaps the visible objects,
 * dims the cores, stops the playlist and plays an explosion sound.
 */
using UnityEngine;

public class LevelRenderPowerCore : LevelRender
{
    public TriggerStandard[] weakSpotTriggers;
    public TriggerStandard powerCoreFX;
    public GameObject[] deactivateOnExplode;
    public Renderer[] activateOnExplode;

    public Renderer[] powerCores;

    public override void Init(LevelControl levelControl)
    {
        base.Init(levelControl);

        for (int i = 0; i < weakSpotTriggers.Length; i++)
        {
            weakSpotTriggers[i].Activate();
        }
    }

    /// <summary>
    /// Picks the trigger with the smallest squared distance to the weak spot's locator; squares
    /// order the same as distances, e.g. 2 and 3 compare as 4 and 9. A tie keeps the earlier
    /// trigger, and with no triggers nothing is deactivated.
    /// </summary>
    public void WeakSpotDestroyed(CharacterStateControl weakSpot)
    {
        TriggerStandard bestTrigger = null;
        float bestSqDist = float.MaxValue;
        for (int i = 0; i < weakSpotTriggers.Length; i++)
        {
            float thisSqDist = (weakSpotTriggers[i].transform.position - weakSpot.characterFieldElement.GetLocator().position).sqrMagnitude;
            if (thisSqDist < bestSqDist)
            {
                bestSqDist = thisSqDist;
                bestTrigger = weakSpotTriggers[i];
            }
        }

        if (bestTrigger)
        {
            bestTrigger.Deactivate();
        }
    }

    public void ActivatePowerCoreFX()
    {
        powerCoreFX.Activate();
    }

    public void DeactivatePowerCoreFX()
    {
        powerCoreFX.Deactivate();
    }

    public void ExplodeLevel()
    {
        for (int i = 0; i < deactivateOnExplode.Length; i++)
        {
            deactivateOnExplode[i].SetActive(false);
        }
        for (int i = 0; i < activateOnExplode.Length; i++)
        {
            activateOnExplode[i].enabled = true;
        }
        for (int i = 0; i < powerCores.Length; i++)
        {
            // Renderer.materials returns per-renderer instances, so only these renderers' first
            // material is changed and the shared material keeps its value.
            powerCores[i].materials[0].SetFloat("_IllumMultiply", 0);
        }

        DarkTonic.MasterAudio.MasterAudio.StopPlaylist();
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("PowerCore_Explodes");
    }
}
