/*
 * Builds one button in a replay-missions list from cached level information and launches that
 * level when clicked. Init sets the name and character icon and shows one star slot per mission
 * name, with a token or tick sprite marked complete or incomplete. It also adds each slot's tokens
 * to the caller's running totals, places and fills the gem shard preview, and shows the AR marker
 * only when both the device and the level support it. ButtonClicked closes the replay, talent and
 * character-switcher screens and opens the mission summary for the stored level path. If that
 * launch is cancelled, LaunchCancelled reopens the character switcher and the replay list. Init
 * must run first, because levelResource is set only there.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIReplayMissionButton : UIButtonSimpleAnim {

	public Text missionName;

	public TriggerStandard[] starTriggers;
	public UnityEngine.UI.Image[] starTriggerImages;

	public TriggerStandard playerIconTrigger;
	public UnityEngine.UI.Image playerIcon;
	/// <summary>
	/// Resources path built from "Prefabs/LevelData/" plus the level name. Both the shard preview
	/// load and the launch use it.
	/// </summary>
	private string levelResource;

	public Sprite spriteTokenComplete;
	public Sprite spriteTokenIncomplete;

	public Sprite spriteTickComplete;
	public Sprite spriteTickIncomplete;

	public Sprite spriteRose;
	public Sprite spriteWolf;
	public Sprite spriteDoc;
	public Sprite spriteSeven;
	public Sprite spriteServitor;

	public Sprite spriteRoseWolf;
	public Sprite spriteRoseDoc;
	public Sprite spriteRoseSeven;
	public Sprite spriteWolfDoc;
	public Sprite spriteWolfSeven;
	public Sprite spriteDocSeven;

	public Sprite spriteRoseServitor;
	public Sprite spriteWolfServitor;
	public Sprite spriteDocServitor;

	public Sprite spriteRoseWolfDoc;
	public Sprite spriteRoseWolfSeven;
	public Sprite spriteRoseDocSeven;
	public Sprite spriteWolfDocSeven;
	public Sprite spriteServitorRoseWolf;

	public Sprite spriteRoseWolfDocSeven;
	public Sprite spriteGeneric;
	public Sprite spriteServitorRoseWolfDoc;

	public UIGemShardPreviewController gemShardPreview;
	public Transform shardsRootStory;
	public Transform shardsRootJustice;

	public TriggerStandard supportsARTrigger;

	/// <summary>
	/// tokensCollected and tokensTotal are passed by reference and only added to, so a caller can
	/// sum them across every button it initializes.
	/// </summary>
	public void Init(SessionSettings.CachedLevelInformation levelInformation, ref int tokensCollected, ref int tokensTotal)
	{
		levelResource = "Prefabs/LevelData/" + levelInformation.levelName;
		missionName.text = levelInformation.levelNameDisplayText;

		SetupPlayerIcon(levelInformation);

		// The slot count comes from starTriggers, so mission names beyond its length are ignored,
		// and slots past the number of names are hidden. missionTokensAwarded and
		// starTriggerImages need an entry for each slot shown.
		for (int i = 0; i < starTriggers.Length; i ++)
		{
			if (i >= levelInformation.uiMissionNames.Count)
			{
				starTriggers[i].gameObject.SetActive(false);
			}
			else
			{
				starTriggers[i].gameObject.SetActive(true);

				bool missionAwardsTokenForCompletion;
				// For a Story mission, slot 0 is always worth one token, whatever
				// missionTokensAwarded[0] holds. Other slots are worth their awarded count and
				// show a tick instead of a token when that count is zero. For example, awarded
				// [0,2,0] with the level complete and slot 1 done gives a total of 3 and a
				// collected count of 3.
				if (i == 0 && levelInformation.missionType == LevelControl.MissionType.Story)
				{
					tokensTotal += 1; 
					missionAwardsTokenForCompletion = true;
				}
				else
				{
					tokensTotal += levelInformation.missionTokensAwarded[i];
					missionAwardsTokenForCompletion = levelInformation.missionTokensAwarded[i] > 0;
				}

				bool isMissionComplete = false;
				// Slot 0 counts as complete when the whole level is complete; later slots look up
				// their own mission by name in the save data.
				if (i == 0)
				{
					if (SaveControl.instance.GetLevelComplete(levelInformation.levelName))
					{
						if (levelInformation.missionType == LevelControl.MissionType.Story)
						{
							tokensCollected += 1;
						}
						else
						{
							tokensCollected += levelInformation.missionTokensAwarded[i];
						}
						isMissionComplete = true;
					}
				}
				else
				{
					if (SaveControl.instance.GetMissionComplete(levelInformation.levelName, levelInformation.uiMissionNames[i]))
					{
						tokensCollected += levelInformation.missionTokensAwarded[i];
						isMissionComplete = true;
					}
				}

				if (isMissionComplete)
				{
					if (missionAwardsTokenForCompletion)
						starTriggerImages[i].sprite = spriteTokenComplete;
					else
						starTriggerImages[i].sprite = spriteTickComplete;
				}
				else
				{
					if (missionAwardsTokenForCompletion)
						starTriggerImages[i].sprite = spriteTokenIncomplete;
					else
						starTriggerImages[i].sprite = spriteTickIncomplete;
				}

				// The trigger is activated for every visible slot, complete or not; only the
				// sprite differs.
				starTriggers[i].Activate();
			}
		}
		
		// The shard bucket is keyed by levelNameKey, while levelResource was built from levelName.
		ShowGemShardPreview(levelInformation.levelNameKey, levelInformation.missionType == LevelControl.MissionType.Justice);

		// A marker that is already active is deactivated before it is hidden, so re-initializing a
		// reused button for a level without AR clears it.
		if(SessionSettings.instance.isARSupported && levelInformation.supportArReplay)
		{
			supportsARTrigger.gameObject.SetActive(true);
			supportsARTrigger.Activate();
		}
		else
		{
			if(supportsARTrigger.isActivated)
			{
				supportsARTrigger.Deactivate();
			}
			supportsARTrigger.gameObject.SetActive(false);
		}
	}

	public void ShowGemShardPreview(string levelName, bool isJusticeMission)
	{
		// The first time a level is previewed, its prefab is loaded and the default shard bucket
		// from its PickupControl is stored in save data. If the prefab or the component is
		// missing, nothing is stored, and the preview shows whatever GetLevelControlGemBucket
		// returns.
		if (!SaveControl.instance.GetShardBucketInitialised(levelName))
		{
			GameObject levelGO = Resources.Load(levelResource) as GameObject;

			if (levelGO)
			{
				PickupControl pickupControl = levelGO.GetComponent<PickupControl>();

				if (pickupControl)
				{
					SaveControl.instance.SetLevelControlGemBucket(levelName, pickupControl.defaultShardBucket);
				}
			}
		}

		// Justice missions place the preview at shardsRootJustice's local position and all other
		// types at shardsRootStory's.
		gemShardPreview.transform.localPosition = isJusticeMission ? shardsRootJustice.localPosition : shardsRootStory.localPosition;

		List<GemSpawn> shardBucket = SaveControl.instance.GetLevelControlGemBucket(levelName);
		gemShardPreview.ShowShards(shardBucket);
	}

	public void SetupPlayerIcon(SessionSettings.CachedLevelInformation levelInfo)
	{
		// This level key is checked before any roster rule, so that level always gets the
		// Servitor-Rose-Wolf icon whatever its allowed players are.
		if(levelInfo.levelNameKey == "3-10-Overrun")
        {
			playerIcon.sprite = spriteServitorRoseWolf;
		}
		else if (levelInfo.allowedPlayers.Contains(PlayerType.Prime) && levelInfo.allowedPlayers.Contains(PlayerType.Rose))
		{
			playerIcon.sprite = spriteRose;
		}
		else if(levelInfo.allowedPlayers.Count == 1)
		{
			PlayerType type = levelInfo.allowedPlayers[0];

			if(type == PlayerType.Prime)
			{
				playerIcon.sprite = spriteRose;
			}
			else if(type == PlayerType.Wolf)
			{
				playerIcon.sprite = spriteWolf;
			}
			else if (type == PlayerType.Doc)
			{
				playerIcon.sprite = spriteDoc;
			}
			else if (type == PlayerType.Seven)
			{
				playerIcon.sprite = spriteSeven;
			}
			else if (type == PlayerType.Servitor)
			{
				playerIcon.sprite = spriteServitor;
			}
		}
		else if(levelInfo.allowedPlayers.Count == 2)
		{
			if(levelInfo.allowedPlayers.Contains(PlayerType.Rose) && levelInfo.allowedPlayers.Contains(PlayerType.Wolf))
			{
				playerIcon.sprite = spriteRoseWolf;
			}
			else if (levelInfo.allowedPlayers.Contains(PlayerType.Rose) && levelInfo.allowedPlayers.Contains(PlayerType.Doc))
			{
				playerIcon.sprite = spriteRoseDoc;
			}
			else if (levelInfo.allowedPlayers.Contains(PlayerType.Rose) && levelInfo.allowedPlayers.Contains(PlayerType.Seven))
			{
				playerIcon.sprite = spriteRoseSeven;
			}
			else if (levelInfo.allowedPlayers.Contains(PlayerType.Wolf) && levelInfo.allowedPlayers.Contains(PlayerType.Doc))
			{
				playerIcon.sprite = spriteWolfDoc;
			}
			else if (levelInfo.allowedPlayers.Contains(PlayerType.Wolf) && levelInfo.allowedPlayers.Contains(PlayerType.Seven))
			{
				playerIcon.sprite = spriteWolfSeven;
			}
			else if (levelInfo.allowedPlayers.Contains(PlayerType.Doc) && levelInfo.allowedPlayers.Contains(PlayerType.Seven))
			{
				playerIcon.sprite = spriteDocSeven;
			}
			else if (levelInfo.allowedPlayers.Contains(PlayerType.Servitor) && levelInfo.allowedPlayers.Contains(PlayerType.Rose))
			{
				playerIcon.sprite = spriteRoseServitor;
			}
			else if (levelInfo.allowedPlayers.Contains(PlayerType.Servitor) && levelInfo.allowedPlayers.Contains(PlayerType.Doc))
			{
				playerIcon.sprite = spriteDocServitor;
			}
			else if (levelInfo.allowedPlayers.Contains(PlayerType.Servitor) && levelInfo.allowedPlayers.Contains(PlayerType.Wolf))
			{
				playerIcon.sprite = spriteWolfServitor;
			}
		}
		else if (levelInfo.allowedPlayers.Count == 3)
        {
			if (levelInfo.allowedPlayers.Contains(PlayerType.Rose) && levelInfo.allowedPlayers.Contains(PlayerType.Wolf) && levelInfo.allowedPlayers.Contains(PlayerType.Doc))
            {
				playerIcon.sprite = spriteRoseWolfDoc;
			}
			else if(levelInfo.allowedPlayers.Contains(PlayerType.Rose) && levelInfo.allowedPlayers.Contains(PlayerType.Wolf) && levelInfo.allowedPlayers.Contains(PlayerType.Seven))
            {
				playerIcon.sprite = spriteRoseWolfSeven;
			}
			else if (levelInfo.allowedPlayers.Contains(PlayerType.Wolf) && levelInfo.allowedPlayers.Contains(PlayerType.Doc) && levelInfo.allowedPlayers.Contains(PlayerType.Seven))
			{
				playerIcon.sprite = spriteWolfDocSeven;
			}
			else if (levelInfo.allowedPlayers.Contains(PlayerType.Servitor) && levelInfo.allowedPlayers.Contains(PlayerType.Rose) && levelInfo.allowedPlayers.Contains(PlayerType.Wolf))
			{
				playerIcon.sprite = spriteServitorRoseWolf;
			}
		}
		else if (levelInfo.allowedPlayers.Count == 4)
        {
			// Any four-player roster other than Servitor, Rose, Wolf and Doc falls back to the
			// Rose-Wolf-Doc-Seven icon.
			if(levelInfo.allowedPlayers.Contains(PlayerType.Servitor) && levelInfo.allowedPlayers.Contains(PlayerType.Rose) && levelInfo.allowedPlayers.Contains(PlayerType.Wolf) && levelInfo.allowedPlayers.Contains(PlayerType.Doc))
            {
				playerIcon.sprite = spriteServitorRoseWolfDoc;
			}
            else
            {
				playerIcon.sprite = spriteRoseWolfDocSeven;
			}
		}
	}

	/// <summary>
	/// Pads to two digits: 7 gives "07" and 12 gives "12".
	/// </summary>
	string FormatInt(int index)
	{
		if (index < 10)
		{
			return "0"+index;
		}
		else return index.ToString();
	}

	public void Click()
	{
		ButtonClicked();
	}

	protected override void ButtonClicked()
	{
		if(UITransitionMapMissionSummary.instance.isActivated)
		{
			//already transitioning to a level. Spamming buttons causes crash
			return;
		}

		base.ButtonClicked();
		UIReplayMissions.instance.Deactivate();
		UITalentTerminal.instance.Deactivate();
		UITransitionCharacterSwitcher.instance.Deactivate();
		// LaunchCancelled is the cancel callback, so backing out of the summary reopens the
		// screens closed just above.
		UITransitionMapMissionSummary.instance.Activate(levelResource, LaunchCancelled, null, true);
	}

	void LaunchCancelled()
	{
		// Reopens the switcher in its Crystal/Solar special case before the replay list comes
		// back.
		UITransitionCharacterSwitcher.instance.ActivateSpecialCase(UITransitionCharacterSwitcher.SpecialCaseCharacter.Crystal, UITransitionCharacterSwitcher.CharacterBackground.Solar);
		UIReplayMissions.instance.Activate();
	}

	/// <summary>
	/// Select and Deselect reuse the base class's manual pointer enter and exit, so code can
	/// highlight the button without a pointer.
	/// </summary>
	public void Select()
	{
		ManualPointerEnter();
	}

	public void Deselect()
	{
		ManualPointerExit();
	}
}
