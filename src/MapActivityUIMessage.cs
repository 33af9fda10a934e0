/*
 * Shows a titled text message once as an auto activity, registering with the chapter sequence
 * until it is complete and evaluating its children afterwards.
 */
using UnityEngine;

public class MapActivityUIMessage : MapActivity
{
    public string messageTitle;
    [Multiline]
    public string message;

    public override void EvaluateStatus()
    {
        // No child activities, skip their immediate EvaluateStatus call

        if (IsCompleted() == false)
        {
            MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
        }
        else
        {
            // evaluate any child activities
            for (int i = 0; i < childActivities.Count; i++)
            {
                childActivities[i].EvaluateStatus();
            }
        }
    }


    public override void LaunchActivity()
    {
        base.LaunchActivity();

        UIMapMessages.instance.ShowMessage(messageTitle, message, MessageComplete);
    }

    /// <summary>
    /// Close callback from ShowMessage: completion is recorded only after the message is dismissed,
    /// and then the map is re-evaluated.
    /// </summary>
    private void MessageComplete()
    {
        SaveControl.instance.SetMapActivityComplete(this, true, true);

        MapMasterControl.instance.chapterSequence.EvaluateMap();
    }

    public override bool IsCompleted()
    {
        return SaveControl.instance.GetMapActivityComplete(this);
    }
}
