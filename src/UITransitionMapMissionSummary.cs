/*
 * Shows the pre-mission summary for a level loaded from Resources: its name, visible objectives
 * with completion tokens from save data, enemy preview icons or text, and the shard bucket
 * preview. Activate loads the LevelControl and stores the resource path and callbacks. The show
 * methods, the begin handlers and the cancel handler all read that stored state, so Activate must
 * run before any button is used. Beginning runs a coroutine that waits for an optional begin
 * callback, a pre-launch conversation and a game tip, then saves the chosen level and opens party
 * selection. Mouse buttons and gamepad submit and cancel share the same begin and cancel paths,
 * and gamepad focus is held only while the panel is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using I2.Loc;



/// <summary>
/// Displays the mission objectives, the enemy preview and the shard bucket
/// </summary>
public class UITransitionMapMissionSummary : UITransition
{	

	/// <summary>
	/// Cached instance. OnEnable sets it, OnDisable clears it, and the getter falls back to a scene
	/// search when it is null.
	/// </summary>
	static UITransitionMapMissionSummary pInstance;
	/// <summary>
	/// Returns the enabled instance. When the cache is empty it searches the scene, and
	/// FindObjectOfType returns null if no active instance exists.
	/// </summary>
	public static UITransitionMapMissionSummary instance
	{
		get
		{
			if(pInstance == null)
			{
				pInstance = FindObjectOfType<UITransitionMapMissionSummary>();
			}
			return pInstance;
		}
	}

	public UIButtonSimple closeButton;
	public Text missionName;
	public Text[] objectives;
	/// <summary>
	/// Index 0 is the primary objective's token. Indices from 1 follow the optional objectives in
	/// listed order, the same indexing used by objectives, tokenImages and tokenNotCompletedImages.
	/// </summary>
	public TriggerStandard[] tokens;
	/// <summary>
	/// Shown in place of tokens[0] for Justice missions.
	/// </summary>
	public TriggerStandard justiceSymbol;
	public UIButtonSimple beginButton;
	public UIButtonSimple backButton;
	/// <summary>
	/// Hidden in both branches of Activate, so it only works if something else shows it.
	/// </summary>
	public UIButtonSimple cheatBeginArButton;

	public UIButtonSimple arModeBeginButton;
	public UIButtonSimple arModeBackButton;
	public UIButtonSimple arModeBeginArButton;

	/// <summary>
	/// Row i is shown only when at least i + 1 non-secret objectives exist.
	/// </summary>
	public GameObject[] objectiveGroups;
	public GameObject noOptionalObjectivesGroup;
	public GameObject nitriumshardsGroup;
	
	public Text enemyPreview;
	public UIEnemyTypeToken[] enemyTokenIcons;

	public Sprite spriteTalentToken;
	public Sprite spriteTalentTokenGray;
	public Sprite spriteTick;
	public Sprite spriteNoTick;
	public Image[] tokenImages;
	public Image[] tokenNotCompletedImages;
	public GameObject missionLimitJusticeTokensGroup;
	/// <summary>
	/// Filled by ShowLevelJusticeCoinAllocation, but Activate hides the whole group.
	/// </summary>
	public GameObject[] missionLimitJusticeTokens;

	private LevelControl levelControl;

	/// <summary>
	/// Stored by Activate and saved as the current level resource in BeginRoutine.
	/// </summary>
	private string levelResource;
	/// <summary>
	/// Invoked by MissionCancelled and also passed on to party selection.
	/// </summary>
	private System.Action missionCancelledCallback;
	private System.Action missionBeginCallback;


	void OnDisable()
	{
		pInstance = null;
	}

	void OnEnable()
	{
		pInstance = this;
	}

	protected override void Awake()
	{
		base.Awake();
		// Close and back share MissionCancelled. Awake subscribes once per object lifetime, so
		// repeated activations do not stack handlers.
		this.closeButton.clickEvents += this.MissionCancelled;
		this.beginButton.clickEvents += this.BeginClicked;
		this.backButton.clickEvents += this.MissionCancelled;
		
        // Both AR begin buttons go through BeginARClicked, which always launches in AR mode.
        this.cheatBeginArButton.clickEvents += this.BeginARClicked;
        this.arModeBeginButton.clickEvents += this.BeginClicked;

        this.arModeBackButton.clickEvents += this.MissionCancelled;
        this.arModeBeginArButton.clickEvents += this.BeginARClicked;
    }




    /// <summary>
    /// Resets the panel for one level, picks the button set, fills the mission details, then takes
    /// gamepad focus from the map icon picker. isReplay is written to the session before the level
    /// loads, even if the load fails.
    /// </summary>
    public void Activate(string levelResource, System.Action a_missionCancelledCallback = null, System.Action a_missionBeginCallback = null, bool isReplay = false)
    {
        SessionSettings.instance.isReplayLevel = isReplay;
        this.missionCancelledCallback = a_missionCancelledCallback;
        this.missionBeginCallback = a_missionBeginCallback;
        // Resources.Load gives null for an unknown path. In that case objective setup is skipped
        // and an error is logged.
        this.levelControl = Resources.Load<LevelControl>(levelResource);
        this.levelResource = levelResource;

        // Clears completion marks left over from the previously shown mission before the
        // objectives are evaluated.
        for(int i = 0; i < this.tokens.Length; i++)
	    {
	        this.tokens[i].Deactivate();
	    }
        this.justiceSymbol.Deactivate();

        var isARSupported = false;
        var isDeviceSupported = false;



		if(SessionSettings.instance.isARSupported)
		{
			isARSupported = true;
		}
		else
        {
            isARSupported = false;
        }



		// AR buttons need all three conditions: an AR-capable session, a replay, and a level that
		// allows AR replay. For example, a first play on an AR device still gets the standard
		// buttons.
		if(isARSupported)
            {
                if(isReplay)
                {
                    if(this.levelControl)
                    {
                        if(levelControl.supportARReplay)
                        {
                            isDeviceSupported = true;
                        }
                    }
                }
            }



        // Exactly one button set is visible after this. The cheat AR button is hidden either way.
        if(!isDeviceSupported)
        {
            this.beginButton.gameObject.SetActive(true);
            this.backButton.gameObject.SetActive(true);

            this.arModeBeginButton.gameObject.SetActive(false);
            this.arModeBackButton.gameObject.SetActive(false);
            this.arModeBeginArButton.gameObject.SetActive(false);
            
            this.cheatBeginArButton.gameObject.SetActive(false);
        }
        else
        {
            this.beginButton.gameObject.SetActive(false);
            this.backButton.gameObject.SetActive(false);

            this.cheatBeginArButton.gameObject.SetActive(false);
            
            this.arModeBeginButton.gameObject.SetActive(true);
            this.arModeBackButton.gameObject.SetActive(true);
            this.arModeBeginArButton.gameObject.SetActive(true);
        }
        

	

        



	    // base.Activate only runs when the level loaded. Gamepad focus below is still taken when
	    // it did not.
	    if(this.levelControl)
	    {
	        base.Activate();

			// Assign mission details
	        if (string.IsNullOrEmpty(this.levelControl.levelNameDisplayText)) 
	        {
	            // Fallback text when the level has no display name.
	            this.missionName.text =  "placeholder mission name.";
	        } else 
	        {
	            this.missionName.text = this.levelControl.levelNameDisplayText.ToUpper();
	        }	        
	                
	        // Objectives come from the components on the level prefab, in component order, and
	        // that order decides the rows.
	        List<MissionObjective> allObjectives = new List<MissionObjective>(levelControl.GetComponents<MissionObjective>());
			List<MissionObjective> objectiveList = new List<MissionObjective>();

            // Secret objectives are not listed
            for (int i = 0; i < allObjectives.Count; i++)
            {
                if (!allObjectives[i].secret)
                {
                    objectiveList.Add(allObjectives[i]);
                }
            }

            // Counts optional objectives already placed. The next one goes in row
            // otherOptionalCounter + 1 because row 0 is reserved for the primary.
            int otherOptionalCounter = 0;
            for(int i=0; i < objectiveGroups.Length; i++)
            {
                // For example, 3 visible objectives and 5 groups show groups 0 to 2 and hide
                // groups 3 and 4.
                if (objectiveList.Count >= i + 1)
                {
                    objectiveGroups[i].SetActive(true);
                }
                else
                {
                    objectiveGroups[i].SetActive(false);
                }
            
            }

            // Shown only when exactly one objective is visible. With zero or several it stays
            // hidden.
            if (objectiveList.Count == 1)
            {
                noOptionalObjectivesGroup.SetActive(true);
            }
            else
            {
                noOptionalObjectivesGroup.SetActive(false);
            }


                    
        

                for (int i = 0; i < objectiveList.Count; i++)
                {

                    // Every primary objective writes to row 0, so if more than one is marked
                    // primary, the last one listed supplies the text.
                    if (objectiveList[i].isPrimaryObjective)
                    {
                        this.objectives[0].text = objectiveList[i].GetUIMissionName();

                        // check vs save data if it is completed
                        if (SaveControl.instance.GetLevelComplete(this.levelControl.name))
                        {
                            this.tokenNotCompletedImages[0].gameObject.SetActive(false);
                            if (this.levelControl.missionType == LevelControl.MissionType.Justice)
                            {
                                this.justiceSymbol.Activate();
                            }
                            else
                            {
                                this.tokens[0].Activate();
                            }
                        }
                        else
                        {
                            // special case for Justice missions - if you resign all primary mission objectives
                            // are completed

                            if (this.levelControl.missionType == LevelControl.MissionType.Justice)
                            {
                                this.tokenNotCompletedImages[0].gameObject.SetActive(false);
                                this.justiceSymbol.Activate();
                            }

                            else
                            {
                                this.tokenNotCompletedImages[0].gameObject.SetActive(true);
                            }

                        }
                    }
                    else
                    {
                        // Optional objectives beyond the available rows are skipped without
                        // advancing the counter. With 4 objective rows, only the first three
                        // optional objectives are shown.
                        if ((otherOptionalCounter + 1) < this.objectives.Length)
                        {
                            this.objectives[(otherOptionalCounter + 1)].text = objectiveList[i].GetUIMissionName();
                            // Objectives that give reward tokens use the talent-token sprites.
                            // Others use tick sprites, for both the grey not-completed image and
                            // the completed token image.
                            if (objectiveList[i].rewardTokens > 0)
                            {
                                this.tokenNotCompletedImages[(otherOptionalCounter + 1)].sprite = this.spriteTalentTokenGray;
                                this.tokenImages[(otherOptionalCounter + 1)].sprite = this.spriteTalentToken;
                            }
                            else
                            {
                                this.tokenNotCompletedImages[(otherOptionalCounter + 1)].sprite = this.spriteNoTick;
                                this.tokenImages[(otherOptionalCounter + 1)].sprite = this.spriteTick;
                            }

                            // check vs save data if it is completed
                            if (objectiveList[i].GetMissionSavedComplete(this.levelControl.name))
                            {
                                this.tokenNotCompletedImages[(otherOptionalCounter + 1)].gameObject.SetActive(false);
                                this.tokens[(otherOptionalCounter + 1)].Activate();
                            }
                            else
                            {
                                this.tokenNotCompletedImages[(otherOptionalCounter + 1)].gameObject.SetActive(true);
                                if (this.tokens[(otherOptionalCounter + 1)].isActivated)
                                {
                                    this.tokens[(otherOptionalCounter + 1)].Deactivate();
                                }
                            }

                            otherOptionalCounter++;
                        }
                    }

                }
            

	    } else
	    {       
	        Debug.LogError("Couldn't find levelControl prefab for resource: " + levelResource);
	    }
        
        // These run whether or not the level loaded, and each checks levelControl itself.
        this.ShowLevelEnemies();
        this.missionLimitJusticeTokensGroup.SetActive(false);
	    this.ShowLevelShards();
        //gamepad
        this.TakeGamepadFocus();
        UITransitionMapIconPickerGamepad.instance.LoseGamepadFocus();

	}




	/// <summary>
	/// Releases gamepad focus. Both begin and cancel reach this.
	/// </summary>
	public override void Deactivate ()
	{
		base.Deactivate ();		
		//gamepad
        this.LoseGamepadFocus();
	}	
		
	
	/// <summary>
	/// The AR demo level always launches in AR mode, even from the standard begin button or gamepad
	/// submit.
	/// </summary>
	public void BeginClicked()
	{
        if(!this.levelControl.isARDemoLevel)
        {
            this.StartCoroutine(this.BeginRoutine());
        }
        // launch in AR mode if this is the AR demo level
        else
        {
            this.StartCoroutine(this.BeginRoutine(true));
        }
    }

    public void BeginARClicked()
    {
        this.StartCoroutine(this.BeginRoutine(true));
    }


    /// <summary>
    /// Pre-launch sequence. It hides the panel first, then runs each optional step in turn and
    /// waits for it to finish before saving launch settings and opening party selection.
    /// </summary>
    IEnumerator BeginRoutine(bool arMode = false)
    {
        this.Deactivate();
        
        UITransitionMapNavigation.instance.ResetAmbienceVolume();
        
        // With a begin callback the sequence waits 2 seconds in total, 0.5 before the call and 1.5
        // after. Without one there is no delay.
        if(this.missionBeginCallback != null)
        {
            // Allow time for the platform and warning to evolve in vertically
            yield return new WaitForSeconds(0.5f);
            this.missionBeginCallback();
            yield return new WaitForSeconds(1.5f);
        }
        
        

        if (!string.IsNullOrEmpty(this.levelControl.preLaunchConversation))
        {
            if (!string.IsNullOrEmpty(this.levelControl.preLaunchConversationMusic))
            {
                MasterAudio.TriggerPlaylistClip(this.levelControl.preLaunchConversationMusic);
            }

            // The local flag is captured by the closure, and the loop below checks it once per
            // frame until the dialogue invokes the callback.
            bool dialogueComplete = false;
            System.Action zDialogueComplete = delegate ()
            {
                dialogueComplete = true;
            };

            DialogueController2.instance.LoadDialogue(
                this.levelControl.preLaunchConversation,
                zDialogueComplete
            );

            while (!dialogueComplete)
            {
                yield return null;
            }
        }

        // Check to see if we should show a game tip
        if (!string.IsNullOrEmpty(levelControl.preLaunchTipKey) &&
            !SaveControl.instance.GetGameTipsDisabled() &&
            !SaveControl.instance.GetLevelComplete(levelControl.name) && 
            SaveControl.instance.GetNumTimesFailedLevel(levelControl.name) < 2)
        {
            // The tip shows only if the level has a tip key, tips are enabled, the level is not
            // complete and it has failed fewer than 2 times. With 0 or 1 failures it appears; with
            // 2 it does not.
            yield return new WaitForSeconds(0.3f);
            bool tipComplete = false;
            System.Action zTipComplete = delegate ()
            {
                tipComplete = true;
            };
            // The tip key is resolved through I2 localization before display.
            string gameTip = ScriptLocalization.Get(levelControl.preLaunchTipKey);
            TutorialGameTip.instance.Activate(gameTip, zTipComplete);

            while (!tipComplete)
            {
                yield return null;
            }
        }
        
        // Launch settings and the current level are saved only after every pre-launch step has
        // finished.
        SessionSettings.instance.launchInARMode = arMode;
        SaveControl.instance.currentLevelControlResource = this.levelResource;        
        SaveControl.instance.Save();


        // Passes the cancel callback on so party selection can use it when the player backs out.
        UITransitionMapSelectParty.instance.EvaluateAndActivate(this.levelControl, this.missionCancelledCallback);
    }


    /// <summary>
    /// Runs the cancel callback before hiding the panel, then returns gamepad focus to the map icon
    /// picker, the reverse of what Activate did.
    /// </summary>
    private void MissionCancelled()
    {     
        if(this.missionCancelledCallback != null)
        {
            this.missionCancelledCallback();
        }
        this.Deactivate();    
        UITransitionMapIconPickerGamepad.instance.TakeGamepadFocus();
    }

    public UIGemShardPreviewController gemShardsController;

	 private Dictionary<Gem.GemColour, GameObject> shardIcons;
    
   
    /// <summary>
    /// On a level's first view, the bucket saved under levelNameKey is seeded from PickupControl's
    /// default. The shard controller's result then decides whether the shard group is visible.
    /// Completion checks elsewhere key on levelControl.name instead.
    /// </summary>
    private void ShowLevelShards()
    {
        if(this.levelControl)
        {
            PickupControl pickupControl = this.levelControl.GetComponent<PickupControl>();
            List<Gem.GemColour> gemBucket = new List<Gem.GemColour>();
            // If the data hasn't been initialised from a save file, use this default set!
            if(!SaveControl.instance.GetShardBucketInitialised(levelControl.levelNameKey))
            {                
                SaveControl.instance.SetLevelControlGemBucket(levelControl.levelNameKey, pickupControl.defaultShardBucket);
            }

            List<GemSpawn> existingGemBucket = SaveControl.instance.GetLevelControlGemBucket(levelControl.levelNameKey);
            bool notEmptyBucket = this.gemShardsController.ShowShards(existingGemBucket);
            if(notEmptyBucket)
            {
                this.nitriumshardsGroup.SetActive(true);
            }
            else
            {
                this.nitriumshardsGroup.SetActive(false);
            }
        }
        else
        {
            Debug.LogWarning("No level resource set for MapMissionSummary! Why?");
        }
    }

    // Icons are filled in a fixed order, based on the order of the preview flags
	private void ShowLevelEnemies()
    {
        // Each set preview flag takes the next free icon slot in a fixed order: obstacle, organic,
        // cyber, mutant, freezing, sniper. For example, organic plus sniper puts organic in slot 0
        // and sniper in slot 1 and hides the rest. The array needs one slot per set flag, up to
        // six.
        if(this.levelControl)
        {
            int numberOfIcons = enemyTokenIcons.Length;
            int iconIndex = 0;

            if(levelControl.enemyPreviewObstacle)
            {
                enemyTokenIcons[iconIndex].gameObject.SetActive(true);
                enemyTokenIcons[iconIndex].SetEnemyType(CharacterRace.OBSTACLE);
                iconIndex++;
            }
            if(levelControl.enemyPreviewOrganic)
            {
                enemyTokenIcons[iconIndex].gameObject.SetActive(true);
                enemyTokenIcons[iconIndex].SetEnemyType(CharacterRace.ORGANIC);
                iconIndex++;
            }
            if(levelControl.enemyPreviewCyber)
            {
                enemyTokenIcons[iconIndex].gameObject.SetActive(true);
                enemyTokenIcons[iconIndex].SetEnemyType(CharacterRace.CYBER);
                iconIndex++;
            }
            if(levelControl.enemyPreviewMutant)
            {
                enemyTokenIcons[iconIndex].gameObject.SetActive(true);
                // The mutant flag maps to CharacterRace.OUTSIDER.
                enemyTokenIcons[iconIndex].SetEnemyType(CharacterRace.OUTSIDER);
                iconIndex++;
            }
            if(levelControl.enemyPreviewFreezingCold)
            {
                enemyTokenIcons[iconIndex].gameObject.SetActive(true);
                enemyTokenIcons[iconIndex].SetSpecialType("freezing");
                iconIndex++;
            }
            if(levelControl.enemyPreviewSniper)
            {
                enemyTokenIcons[iconIndex].gameObject.SetActive(true);
                enemyTokenIcons[iconIndex].SetSpecialType("sniper");
                iconIndex++;
            }

            // If we haven't populated any icons for enemy previews
            // show the string alternative
            if(iconIndex == 0)
            {
                // The text preview is used only when no flag produced an icon.
                this.enemyPreview.text = levelControl.enemyPreview;
                this.enemyPreview.gameObject.SetActive(true);
            }
            else
            {
                this.enemyPreview.gameObject.SetActive(false);
            }

            // Hides every slot from the first unused index to the end.
            for(;iconIndex < numberOfIcons; iconIndex++)
            {
                enemyTokenIcons[iconIndex].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Activates the first justiceCoinAllocation tokens and hides the rest. With an allocation of 2
    /// and 5 tokens, tokens 0 and 1 show and 2 to 4 are hidden. Zero or less hides all, and a value
    /// above the array length shows all.
    /// </summary>
    private void ShowLevelJusticeCoinAllocation()
    {
        if(this.levelControl)
        {
            int usedTokens = levelControl.justiceCoinAllocation;
            
            for(int i=0; i < this.missionLimitJusticeTokens.Length; i++)
            {
                if(i < usedTokens)
                {
                    this.missionLimitJusticeTokens[i].SetActive(true);
                }
                else
                {
                    this.missionLimitJusticeTokens[i].SetActive(false);
                }
            }
        }
    }
    
    
    //gamepad
    public override void TakeGamepadFocus()
    {
        // Unsubscribing first leaves exactly one subscription per handler however often focus is
        // taken. Removing a delegate that is not subscribed does nothing in C#.
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
        
        //subscribe to events
        GamepadInputManagerMap.instance.submitEvent += KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
    }


    //gamepad
    public override void LoseGamepadFocus()
    {
        // Drops both handlers so gamepad input no longer reaches this panel.
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
    }


    //gamepad   
    public void KeySubmit()
    {
        // Gamepad submit always uses the standard begin path, so outside the AR demo level it
        // launches without AR even when the AR buttons are shown.
        this.BeginClicked();
    }
    //gamepad   
    public void KeyCancel()
    {
        // Gamepad cancel uses the same path as the close and back buttons.
        this.MissionCancelled();
    }
}
