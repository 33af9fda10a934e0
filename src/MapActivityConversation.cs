/*
 * An auto activity that plays a named dialogue. Launching loads the background sprite from
 * Resources when none is assigned, then passes the dialogue, background, delay and music cue to
 * DialogueController2. When the dialogue ends, DialogueComplete marks the activity complete and
 * re-evaluates the map, either at once or after postConversationDelay seconds. It also triggers
 * the closing music clip if one is named.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapActivityConversation : MapActivity 
{
	public string conversationName;
	public Sprite conversationBackground;
	public string conversationBackgroundPath;
	public float conversationDelay = 1.5f;
	public float postConversationDelay;

	public string musicConvo;
	public string musicConvoDone;


	public override void EvaluateStatus()
	{
		if (!IsCompleted()) 
		{
			MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
		}
		else
		{
			for (int a = 0; a < childActivities.Count; a++) 
			{
				childActivities [a].EvaluateStatus ();
			}
		}
	}

	public override void LaunchActivity()
	{
		base.LaunchActivity ();

		// if we are not passed the background directly, try to load it!
		if (conversationBackground == null && !string.IsNullOrEmpty(conversationBackgroundPath))
		{
			Sprite backgroundSprite = Resources.Load<Sprite> (conversationBackgroundPath);
			if (backgroundSprite)
			{
				conversationBackground = backgroundSprite;
			}
		}

		DialogueController2.instance.LoadDialogue (conversationName,DialogueComplete,conversationBackground,conversationDelay,false,false,true, musicConvo);
	}

	void DialogueComplete()
	{
		// Whenever a path is set the sprite is cleared, so a later launch loads it from the path
		// again.
		if (!string.IsNullOrEmpty(conversationBackgroundPath))
			conversationBackground = null;
		
		SaveControl.instance.SetMapActivityComplete(this,true,true);

		// Zero re-evaluates within this call; any other value waits in a coroutine first.
		if (postConversationDelay == 0.0f)
		{
			MapMasterControl.instance.chapterSequence.EvaluateMap();
		}
		else
		{
			StartCoroutine(PostConversationDelay());
		}

		if (!string.IsNullOrEmpty(musicConvoDone))
		{
			DarkTonic.MasterAudio.MasterAudio.TriggerPlaylistClip (musicConvoDone);
		}
	}

	public override bool IsCompleted()
	{
		return SaveControl.instance.GetMapActivityComplete(this);
	}

	IEnumerator PostConversationDelay()
	{
		yield return new WaitForSeconds (postConversationDelay);
		MapMasterControl.instance.chapterSequence.EvaluateMap();
	}
}
