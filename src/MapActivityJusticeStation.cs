/*
 * A map location whose IsCompleted is always false, so the inherited evaluation keeps registering
 * it as an active location and never reaches any children. Launching opens the justice terminal
 * and disables the location buttons. The terminal's close callback enables them again and hands
 * gamepad focus back.
 */
using UnityEngine;

public class MapActivityJusticeStation : MapActivityLocation
{

	public override int numberOfChildrenTypes {
		get {
			return 0;
		}
	}

	public override ActivityIconType activityIconType {
		get {
			return ActivityIconType.JusticeStation;
		}
	}

	#region implemented abstract members of MapActivity

	public override bool IsCompleted ()
	{
		return false;
	}

	public override void LaunchActivity ()
	{
		base.LaunchActivity ();		

		UIJusticeTerminal.instance.Activate(JusticeStationClosed);

		MapMasterControl.instance.chapterSequence.SetLocationButtonsEnabled(false);
	}

	void JusticeStationClosed()
	{
		MapMasterControl.instance.chapterSequence.SetLocationButtonsEnabled(true);
		ReturnGamepadFocus();
	}
	#endregion
}
