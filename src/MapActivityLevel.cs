/*
 * A map location that launches a playable level. Its completion comes from the saved result of the
 * level prefab loaded from levelResource, and a skipped level also counts as complete. The first
 * time a finished level is seen, the activity is saved complete and its party conversations and
 * bulletins are added. Launching may play a one-time conversation before opening the mission
 * summary, whose cancel callback enables the location buttons again. The debug methods write the
 * level's save state directly, and evaluation has a special case that keeps completed levels on
 * the map.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;


public class MapActivityLevel : MapActivityLocation 
{
	public string levelResource;
	/// <summary>
	/// When set, IsCompleted is always false, so the location stays available and its children are
	/// never reached through it.
	/// </summary>
	public bool neverComplete;
	public string onClickConversation;
	public bool isJusticeMission;
	public MapActivityLocation.ActivityIconType levelIconType = MapActivityLocation.ActivityIconType.Level;
    public bool nagForStoreRatingDisabled;
    public bool mapInfoOverlayEnabled = true;

	#region implemented abstract members of MapActivity

	public override ActivityIconType activityIconType {
		get {
			return levelIconType;
		}
	}

	public override bool IsCompleted ()
	{
		if (neverComplete)
		{
			return false;
		}
		LevelControl levelToLoad = Resources.Load<LevelControl>(levelResource);
		string levelNameToUse = levelToLoad.name;

		bool levelComplete = SaveControl.instance.GetLevelComplete(levelNameToUse);
        // check if level is complete by skip
        if (SaveControl.instance.GetLevelSkipped(levelNameToUse))
        {
            return true;
        }

        if (levelComplete)
		{
			// Guarded by the saved activity flag, so conversations and bulletins are added once
			// rather than on every IsCompleted call.
			if (!SaveControl.instance.GetMapActivityComplete (this))
			{
				SaveControl.instance.SetMapActivityComplete(this, true, true);

				AddConversationsToUIPartyConversation();
				AddBulletinsToUIBulletinTemplate();
			}
			return true;
		}
		
		return false;
	}
	

	public override void LaunchActivity ()
	{
		base.LaunchActivity ();		

		StartCoroutine(LaunchRoutine());		
	}

	public virtual IEnumerator LaunchRoutine()
	{
		if (!string.IsNullOrEmpty(onClickConversation))
		{
			// The conversation's save key is the text after the last '/': "A/B/Talk" gives "Talk".
			// A name with no '/' gives LastIndexOf -1, plus 1 is 0, so the whole string is used.
			string convoName = onClickConversation.Substring(onClickConversation.LastIndexOf('/') + 1);

			if (!SaveControl.instance.GetConversationViewed(convoName))
			{		
				SaveControl.instance.JusticeMissionIntroDone();
				bool dialogueComplete = false;
				System.Action dialogueCompleteEvent = () => dialogueComplete = true;
				DialogueController2.instance.LoadDialogue(onClickConversation, dialogueCompleteEvent, no_end_flash_move_on_ever: true);
				
				while (!dialogueComplete)
				{
					yield return null;
				}
				yield return new WaitForSeconds(0.25f);
			}
		}
		
		UITransitionMapMissionSummary.instance.Activate(levelResource, LevelCancelled);

		yield return null;
	}



	private void LevelCancelled()
	{
		MapMasterControl.instance.chapterSequence.SetLocationButtonsEnabled(true);
	}
	
	public override void DebugSetAllAsComplete ()
	{
		LevelControl levelToLoad = Resources.Load<LevelControl>(levelResource);
        string levelNameToUse = levelToLoad.name;
        // Every mission type except Justice passes noSkip as true.
        bool noSkip = levelToLoad.missionType != LevelControl.MissionType.Justice;
        SaveControl.instance.SetLevelComplete(levelNameToUse, false, true, noSkip);
        base.DebugSetAllAsComplete ();
	}

	public override void DebugSetComplete ()
	{
		base.DebugSetComplete ();
		Debug.Log(levelResource);
		LevelControl levelToLoad = Resources.Load<LevelControl>(levelResource);
        string levelNameToUse = levelToLoad.name;
        bool noSkip = levelToLoad.missionType != LevelControl.MissionType.Justice;
        SaveControl.instance.SetLevelComplete(levelNameToUse, false, true, noSkip);

		AddConversationsToUIPartyConversation();
	}

	public override void DebugSetIncomplete ()
	{
		base.DebugSetIncomplete ();
		LevelControl levelToLoad = Resources.Load<LevelControl>(levelResource);
		string levelNameToUse = levelToLoad.name;
        SaveControl.instance.SetLevelComplete(levelNameToUse, true, false);
    }
	#endregion

	public override void SetupMissionAsActiveLocation ()
	{
		LevelControl level = Resources.Load<LevelControl>(levelResource);
		// If the prefab fails to load, the error is logged and the location is neither registered
		// nor given its map lines.
		if (level != null)
		{
			if (level.missionType == LevelControl.MissionType.Story)
			{
				// Only Story missions update the profile's current-level label.
				SaveControl.selectedPlayerProfile_currentLevel = level.levelNameDisplayText;
			}
			UITransitionMapNavigation.instance.MapInfoOverlayButtonEnabled(mapInfoOverlayEnabled);
			CheckForReviewUI();
			base.SetupMissionAsActiveLocation ();
		}
		else
		{
			Debug.LogError(transform.name + " could not load level: " + levelResource);
		}
	}

	void ClickAndroidReviewButton()
	{
		SaveControl.instance.RecordRatedGame();
	}

	void ClickAndroidReviewCancelButton()
	{
		Debug.Log("cancel");
	}

	public void CheckForReviewUI()
	{

	}

    public override void EvaluateStatus()
    {
        // When the chapter reports all levels incomplete and available, a completed level is still
        // set up as an active location instead of having its lines turned off. It is still marked
        // visited, and its children are evaluated as usual.
        if (MapMasterControl.instance.chapterSequence.allLevelsIncompleteAndAvailable)
        {
            if (IsCompleted ())
            {
                SetupMissionAsActiveLocation();
                mapLocation.locationVisited = true;
                for (int i = 0; i < childActivities.Count; ++i)
                {
                    childActivities[i].EvaluateStatus();
                }
            }
            else
            {
                base.EvaluateStatus();
            }
        }
        else
        {
            base.EvaluateStatus();      
        }
    }
}
