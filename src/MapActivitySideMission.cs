using UnityEngine;

/// <summary>
/// Location that opens the mission summary for a side mission level.
/// </summary>
public class MapActivitySideMission : MapActivityLocation
{
    public string levelResource;
    public PlayerType playerType;
    


    /// <summary>
    /// Icon follows the mission's character; any other player type gets the generic icon.
    /// </summary>
    public override ActivityIconType activityIconType
    {
        get
        {
            switch(playerType)
            {
                case PlayerType.Doc:
                    return ActivityIconType.MissionDoc;
                case PlayerType.Rose:
                    return ActivityIconType.MissionRose;
                case PlayerType.Seven:
                    return ActivityIconType.MissionSeven;
                case PlayerType.Wolf:
                    return ActivityIconType.MissionWolf;
            }
            return ActivityIconType.MissionGeneric;
        }
    }
    
    /// <summary>
    /// Completion is kept per level, named by the loaded asset, not per map activity, so finishing
    /// the level any other way counts as well.
    /// </summary>
    public override bool IsCompleted()
    {
        LevelControl l = Resources.Load<LevelControl>(levelResource);
        string levelID = l.name;

        return SaveControl.instance.GetLevelComplete(levelID);
    }

    public override void LaunchActivity()
    {
        base.LaunchActivity();

        UITransitionMapMissionSummary.instance.Activate(levelResource, LevelLaunchCancelled);
    }

    /// <summary>
    /// Runs if the player backs out of the summary, giving the other map locations their buttons
    /// back.
    /// </summary>
    private void LevelLaunchCancelled()
    {
        MapMasterControl.instance.chapterSequence.SetLocationButtonsEnabled(true);
    }

    public override void DebugSetAllAsComplete()
    {
        LevelControl l = Resources.Load<LevelControl>(levelResource);
        string levelID = l.name;
        SaveControl.instance.SetLevelComplete(levelID, false, true, false);
        base.DebugSetAllAsComplete();
    }

    public override void DebugSetComplete()
    {
        base.DebugSetComplete();

        // Set this level as complete
        LevelControl l = Resources.Load<LevelControl>(levelResource);
        string levelID = l.name;
        SaveControl.instance.SetLevelComplete(levelID, false, true, false); // do not show messages, and force an override if we've done this level already
    }

    public override void DebugSetIncomplete()
    {
        base.DebugSetIncomplete();

        LevelControl l = Resources.Load<LevelControl>(levelResource);
        string levelID = l.name;
        // tell save control that it should let this level run even on first playethrough!
        SaveControl.instance.SetLevelComplete(levelID, true, false, true); // "block complete" does not reset event data, but allows this to run
    }
}
