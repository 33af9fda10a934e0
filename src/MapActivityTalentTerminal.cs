/*
 * A map location that opens the talent terminal and re-enables location buttons when the terminal
 * reports it has closed.
 */
using UnityEngine;

public class MapActivityTalentTerminal : MapActivityLocation
{
    public override int numberOfChildrenTypes
    {
        get
        {
            return 0; // child cinematics get run manually
        }
    }

    public override ActivityIconType activityIconType
    {
        get
        {
            return ActivityIconType.TalentTerminal;
        }
    }

    /// <summary>
    /// Always false, so the terminal never counts as completed.
    /// </summary>
    public override bool IsCompleted()
    {
        return false;
    }

    public override void LaunchActivity()
    {
        base.LaunchActivity();
        UITalentTerminal.instance.Activate(TalentTerminalClosed);
    }

    /// <summary>
    /// Passed to Activate as the close callback.
    /// </summary>
    private void TalentTerminalClosed()
    {
        MapMasterControl.instance.chapterSequence.SetLocationButtonsEnabled(true);
    }
}
