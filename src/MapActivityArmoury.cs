/*
 * A map location that is never complete and has no child handle. Launching opens the weapon shop,
 * and closing the shop re-enables the location buttons and returns gamepad focus.
 */
using UnityEngine;
using DarkTonic.MasterAudio;


public class MapActivityArmoury : MapActivityLocation 
{
	public override int numberOfChildrenTypes { get { return 0; } }


	public override MapActivityLocation.ActivityIconType activityIconType
	{
		get
		{
			return MapActivityLocation.ActivityIconType.Armoury;
		}
	}



	public override bool IsCompleted()
	{
		return false;
	}


	public override void LaunchActivity()
	{
		base.LaunchActivity ();
		UIWeaponShop.instance.Activate (ArmouryClosed);
	}


	void ArmouryClosed()
	{
		MapMasterControl.instance.chapterSequence.SetLocationButtonsEnabled (true);
		ReturnGamepadFocus();
	}
}
