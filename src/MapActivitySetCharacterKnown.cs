/*
 * Marks Wolf, Doc and/or Seven as known to the player the first time the map evaluates this
 * activity, then saves and records completion.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class MapActivitySetCharacterKnown : MapActivity
{

    public bool wolf;
    public bool doc;
    public bool seven;

    /// <summary>
    /// Reports no child types, matching EvaluateStatus never evaluating childActivities.
    /// </summary>
    public override int numberOfChildrenTypes
    {
        get
        {
            return 0; // child cinematics get run manually
        }
    }

    public override void EvaluateStatus()
    {
        // No child activities, skip their immediate EvaluateStatus call
        if (IsCompleted() == false)
        {
            if(wolf)
            {
                SaveControl.instance.SetPlayerIsKnownToUser(PlayerType.Wolf, true, false);
            }
            if(doc)
            {
                SaveControl.instance.SetPlayerIsKnownToUser(PlayerType.Doc, true, false);
            }
            if (seven)
            {
                SaveControl.instance.SetPlayerIsKnownToUser(PlayerType.Seven, true, false);
            }
            // The save happens before SetMapActivityComplete is called.
            SaveControl.instance.Save();
            SaveControl.instance.SetMapActivityComplete(this, true, true);
        }
    }

    public override bool IsCompleted()
    {
        return SaveControl.instance.GetMapActivityComplete(this);
    }

    public override void DebugSetComplete()
    {
        // Applies the character flags through EvaluateStatus if the activity is still incomplete,
        // then runs the base completion handling.
        EvaluateStatus();
        base.DebugSetComplete();
    }

}
