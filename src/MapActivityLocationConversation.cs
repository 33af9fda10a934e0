/*
 * A map location that plays a conversation over a background sprite when launched. When the
 * dialogue ends, it saves itself complete and evaluates the map again. The inherited evaluation
 * then turns its lines off and passes to its children.
 */
using UnityEngine;

public class MapActivityLocationConversation : MapActivityLocation
{
	public ActivityIconType icon = ActivityIconType.BroadcastTower;
	public string conversationName;
	public Sprite conversationBackground;

	#region implemented abstract members of MapActivity

	public override ActivityIconType activityIconType {
		get {
			return icon;
		}
	}

	public override void LaunchActivity ()
	{
		base.LaunchActivity ();

		DialogueController2.instance.LoadDialogue(conversationName, DialogueComplete, conversationBackground, 0f, false, no_end_flash_move_on_ever: true);		
	}

	void DialogueComplete()
	{
		SaveControl.instance.SetMapActivityComplete(this, true, true);
		
		MapMasterControl.instance.chapterSequence.EvaluateMap();
	}

	public override bool IsCompleted ()
	{
		return SaveControl.instance.GetMapActivityComplete(this);
	}
	#endregion
}
