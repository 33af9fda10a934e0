/*
 * Drives a two-phase boss objective. The first phase requires four weak-spot kills. When a turn
 * ends with at least four destroyed, the objective switches phase, starts core effects and sounds,
 * registers destroyedWeakSpotsActivity and sets every power core hostile. In the second phase,
 * killing a power core completes the objective and shuts down the level's effects, sounds, pickups
 * and character models. RoundComplete places objective markers over whichever targets belong to
 * the current phase.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class MissionObjectivePowerCorePrimary : MissionObjective
{
    public bool debugNextPhaseAfterOneWeakSpot = false;

    /// <summary>
    /// Only moves forward, from DestroyWeakSpots to DestroyMainCore; nothing switches it back.
    /// </summary>
    private enum MissionPhase
    {
        DestroyWeakSpots,
        DestroyMainCore
    }

    /// <summary>
    /// Registered as a turn-complete activity at the moment the phase switches.
    /// </summary>
    public LevelActivity destroyedWeakSpotsActivity;

    private MissionPhase missionPhase = MissionPhase.DestroyWeakSpots;
    private bool isCompleted = false;
    /// <summary>
    /// Nothing here sets this, so CheckIsFailed stays false unless other code changes it.
    /// </summary>
    private bool isFailed = false;
    private int numWeakSpotsDestroyed = 0;


    public override string GetUIMissionName ()
    {
        if (missionPhase == MissionPhase.DestroyWeakSpots)
        {
            // These strings are written out in English here, not looked up through localization.
            return "Expose the Core";
        }

        return "Destroy the Core";
    }

    public override string GetUIMissionProgress ()
    {
        if (missionPhase == MissionPhase.DestroyWeakSpots)
            return "Destroyed " + numWeakSpotsDestroyed + " of 4 Transformer Couplings"; 
        else
            return base.GetUIMissionProgress ();
    }

    public override string GetUIStatusUpdate ()
    {
        if (missionPhase == MissionPhase.DestroyWeakSpots)
            return this.GetUIMissionProgress ();
        else
            return this.GetUIMissionName ();
    }

    public override bool CheckIsCompleted ()
    {
        return isCompleted;
    }

    public override bool CheckIsFailed ()
    {
        return isFailed;
    }

    public override void TurnComplete ()
    {
        base.TurnComplete ();

        if (missionPhase == MissionPhase.DestroyWeakSpots)
        {
            // The transition happens only at turn end, so a fourth kill mid-turn switches phase
            // once the turn completes.
            int numWeakSpotsNeeded = 4;

            if (numWeakSpotsDestroyed >= numWeakSpotsNeeded)
            {
                // move on to the next phase
                missionPhase = MissionPhase.DestroyMainCore;

                // This is null when the level render is not a power-core render, and the effects
                // call is then skipped.
                LevelRenderPowerCore c = EnvironmentControl.instance.levelRender as LevelRenderPowerCore;
                if (c)
                {
                    c.ActivatePowerCoreFX ();
                }

                // The last argument is the delay, so the machinery sound starts 0.33 seconds after
                // the flare.
                MasterAudio.PlaySoundAndForget ("PowerCore_Machinery", 1f, null, 0.33f);
                MasterAudio.PlaySoundAndForget ("PowerCore_Flare", 1f, null, 0.0f);
                MasterAudio.PlaySoundAndForget ("PowerCore_Exposed_Electricity");

                CameraAnimControl.instance.StartJitter ();

                MasterControl.instance.RegisterTurnCompleteActivity(destroyedWeakSpotsActivity);
                // Every PowerCoreStateControl in the turn list is made hostile at the phase
                // change.
                for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
                {
                    if (MasterControl.instance.characterTurnList[i] is PowerCoreStateControl)
                    {
                        ((PowerCoreStateControl)MasterControl.instance.characterTurnList[i]).SetAsHostile ();
                    }
                }
            }
        }
    }

    public override void RoundComplete ()
    {
        if (missionPhase == MissionPhase.DestroyWeakSpots)
        {
            // Markers are staggered by 0.1 seconds each, so four weak spots get durations of 2.0,
            // 2.1, 2.2 and 2.3 seconds.
            float displayEnd = 2.0f;
            for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
            {
                if (MasterControl.instance.characterTurnList[i] is PowerCoreWeakSpotStateControl)
                {
                    UIInfo.instance.ShowPrimaryObjectiveUI(MasterControl.instance.characterTurnList[i].characterModelRef.preferredAttackTransform, displayEnd, Vector3.up);
                    displayEnd += 0.1f;
                }
            }
        }
        else if (missionPhase == MissionPhase.DestroyMainCore)
        {
            for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
            {
                if (MasterControl.instance.characterTurnList[i] is PowerCoreStateControl)
                {
                    UIInfo.instance.ShowPrimaryObjectiveUI(MasterControl.instance.characterTurnList[i].characterModelRef.preferredAttackTransform, 2f, Vector3.up);
                }
            }
        }
    }

    public override void CharacterKilled(CharacterStateControl character)
    {
        // Weak-spot kills count only in the first phase, and a power-core death during that phase
        // is ignored.
        if (missionPhase == MissionPhase.DestroyWeakSpots)
        {
            if (character is PowerCoreWeakSpotStateControl)
            {
                numWeakSpotsDestroyed++;
                LevelRenderPowerCore c = EnvironmentControl.instance.levelRender as LevelRenderPowerCore;
                if (c != null)
                {
                    c.WeakSpotDestroyed (character);
                }
            }
        }
        else if (missionPhase == MissionPhase.DestroyMainCore)
        {
            // destroyed the main core
            if (character is PowerCoreStateControl)
            {
                // This completes on the first power-core death, even if there are several cores.
                isCompleted = true;

                // condition FX 
                LevelRenderPowerCore c = EnvironmentControl.instance.levelRender as LevelRenderPowerCore;
                if (c)
                {
                    c.DeactivatePowerCoreFX ();
                    c.ExplodeLevel ();
                }

                // hide all the objectives
                for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
                {
                    // This hides every character in the turn list, players included, not just the
                    // objective targets.
                    MasterControl.instance.characterTurnList[i].characterModelRef.HideInstant ();
                }

                EnvironmentControl.instance.activeObjectFX.Deactivate ();

                CameraAnimControl.instance.EndJitter ();

                PickupControl.instance.ClearAllPickupsImmediately ();
                // Stops new pickups from appearing after the existing ones are cleared.
                PickupControl.instance.lockPickupSpawning = true;

                // stop the looping sfx
                MasterAudio.StopAllOfSound ("PowerCore_Exposed_Electricity");
                MasterAudio.StopAllOfSound ("AmbientReactor_PowerCore");
                MasterAudio.StopAllOfSound ("AmbientReactorExposed_Loop");

                UITransitionGame.instance.Deactivate();

                MasterControl.instance.currLevelControl.manualActivatePlayerInfo = true; ; // prevent reactivation of players

                // stop any routine sfx being played in short bursts
                for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
                {
                    // Silences short repeating sound bursts on every character model so none play
                    // after the core is destroyed.
                    MasterControl.instance.characterTurnList[i].characterModelRef.SuppressAllSFX();
                }
            }
        }
    }
}
