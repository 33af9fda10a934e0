/*
 * Runs a single level. Init finds the scene's MasterControl and GameField, initialises the
 * attached ManageEnemies, seeds any saved gem bucket and registers the permanent round activities.
 * SetupLevel then loads the level file, spawns the roster and prepares objectives and activities,
 * so Init must run first because SetupLevel uses the references it stores. During play, callers
 * report events through the forwarding methods, which pass each event to the MissionObjective
 * components and LevelActivity arrays. CheckLevelStatus turns primary-objective state and player
 * survival into a LevelStatus. Coroutines run the pre-level, pre-victory and post-level activity
 * lists, and static helpers map PlayerType to prefab paths and instantiate players.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class LevelControl : MonoBehaviour
{
	// Debug only
	public string comment;

	public string levelNameKey;
	public string levelName;

	public enum LevelStatus
	{
		Playing,
		LevelCompleted,
		LevelFailed
	}

	public enum MissionType : int
	{
		Story = 0,
		Justice = 1
	}

	public MissionType missionType;
	public string replayPrefix = "";

	[Header("Audio")]
	public string musicTrackName;
	
	[Space(10f)]
	public string enemyPreview = "Unknown";
	public bool enemyPreviewOrganic;
	public bool enemyPreviewCyber;
	public bool enemyPreviewMutant;
	public bool enemyPreviewObstacle;
	public bool enemyPreviewFreezingCold;
	public bool enemyPreviewSniper;
	
	/// <summary>
	/// Builds the localisation key from the trimmed levelNameKey, so a key of " Ch1 " looks up
	/// "LevelName/Ch1".
	/// </summary>
	public string levelNameDisplayText
	{
		get { return ScriptLocalization.Get("LevelName/" + levelNameKey.Trim()); }		
	}

	/// <summary>
	/// Assigned once in Init from the ManageEnemies component on this GameObject. SetupLevel,
	/// RepopulateLevel and CharacterDamaged all depend on it.
	/// </summary>
	public ManageEnemies levelControlManageEnemies { get; protected set; }

	/// <summary>
	/// Fixed to true for every level; the getter reads no other state.
	/// </summary>
	public bool allowExplosiveDeathForOrganics
	{
		get { return true; }
	}

	public MissionObjectiveType objectiveType;

	public bool canChangeCharacters;
	public bool doNotSpawnJusticeCoinsDuringStory;

	[System.Serializable] public class PowerUnlock
	{
		public PlayerType[] player;
		public string power;
	}

	/// <summary>
	/// Inspector-tuned per-level values that this class stores but never reads; other systems
	/// consume them.
	/// </summary>
	public int justiceCoinAllocation = 3;
	public int teleportDeployCost = 100;
	public bool secondWindEnabled = true;
	public PlayerType mandatoryCharacter = PlayerType.Undefined;
	public string tutorialName = "";

	public LevelActivity[] preLevelActivities;
	public LevelActivity[] postLevelActivities;
	public LevelActivity[] postLevelFailActivities;
	[Header("These are evaluated at the end of a characters turn:")]
	public LevelActivity[] midLevelActivities;
	[Header("These are evaluated before a characters turn.")]
	public LevelActivity[] midLevelActivitiesPreTurn;

	public LevelActivity[] preVictoryLevelActivities;

	[Header("These are evaluated just before every round ends")]
	public LevelActivity[] newRoundLevelActivities_neverCleared;
	public LevelActivity[] newRoundLevelActivities;

	public List<LevelActivity> midTurnConversations;

	public string customPostLevelSuccessScene;
	public int spawnPointCooldown;
	public string levelTextResource;
	public bool allPlayersMustSurvive;

	public MissionObjective[] missionObjectives;

	/// <summary>
	/// Found or assigned in Init and used from SetupLevel onward.
	/// </summary>
	protected GameField gameFieldRef;
	protected MasterControl masterControlRef;
	protected CollectibleControl collectibleSpawner;

	public string levelRenderResource;
	public string levelRenderResourceHI;
	public string levelRenderResourceAR;

	/// <summary>
	/// Resources path of the floating AR arena render, shared by every level as a constant.
	/// </summary>
	public const string levelRenderFloatingAR = "Prefabs/LevelRender/ArenaCube-AR";

	[HideInInspector]
	public PlayerStateControl[] players;

	[Header("Optionally assign to have a custom script control what happens when a character dies")]
	public string[] levelDeathDialogueRose;
	public string[] levelDeathDialogueWolf;
	public string[] levelDeathDialogueDoc;
	public string[] levelDeathDialogueSeven;

	public List<PlayerType> allowedCharacters;
	public List<PlayerType> unknownCharacters;

	public int partyMaxSize;
	public bool prespawnPlayerCharacters;

	/// <summary>
	/// Running total of coin value picked up this level, increased only by PickedUpItem.
	/// </summary>
	public int coinsPickedUpThisLevel = 0;
	/// <summary>
	/// Created empty in Init and appended to by GemPickedUp.
	/// </summary>
	public List<GemInfo> gemsPickedUpThisLevel;

	public string specialPowerResourcePath;

	public bool manualSpawnCollectibleGrid;
	public bool manualActivatePlayerInfo;
	public bool manualActivateTurnInfo;

	public bool disableGameUI;
	public bool neverAllowCritical;
	public bool neverAllowLiveHelp;

	public bool disableOptionsButton;

	[Header("Set to key in localised strings to display tip pre-launch")]
	public string preLaunchTipKey;

	public bool dontSaveCompleted;
	public UnityEngine.Transform[] exitPointRunToPositions;
	public TriggerPool enemySpawnedFXPool;

	[Space(10f)]
	public string preLaunchConversation;
	public string preLaunchConversationMusic;

	public bool debugSetDefaultGemBucketOnLoad;

	[FormerlySerializedAs("isARLevel")] public bool isARDemoLevel;

	public bool alwaysShowSickFidget;

	[Header("This will fade out the victory screen even more, and add a delay to showing this victory screen.")]
	public bool isDarkVictory;

	[Header("This will make the victory screen say 'VICTORY?' instead of 'VICTORY'")]
	public bool isQuestionableVictory;
	public bool supportARReplay = false;

	/// <summary>
	/// Increased once per RepopulateLevel call.
	/// </summary>
	private int turnCount = 0;

	/// <summary>
	/// Order matters here: gameFieldRef.Init and levelControlManageEnemies.Init must run before
	/// SetupLevel, which loads the field and populates enemies through them.
	/// </summary>
	public virtual void Init()
	{
		masterControlRef = GameObject.FindObjectOfType<MasterControl>();
		gameFieldRef = GameObject.FindObjectOfType<GameField>();
		gameFieldRef.Init();

		levelControlManageEnemies = GetComponent<ManageEnemies>();


		if (!levelControlManageEnemies)
		{
			Debug.LogError("Each level control needs an accompanying levelcontrolmanageenemies component!");
		}

		// Init the manage enemies to know what prefabs are incoming, this is a one-time operation.
		levelControlManageEnemies.Init();

		collectibleSpawner = CollectibleControl.instance;
		if (collectibleSpawner == null)
		{
			Debug.LogError("BasicLevelControl.SetupLevel() - CollectibleSpawner component not found on the BasicLevelControl GameObject!");
		}

		EnvironmentControl.instance.Init (this);

		if (disableOptionsButton) {
			UIOpenOptions.instance.disable = true;
		}

		// Reads the objectives from this GameObject's components, which replaces any array set in
		// the inspector.
		missionObjectives = gameObject.GetComponents<MissionObjective> ();
		gemsPickedUpThisLevel = new List<GemInfo> ();


		// Level completion is saved under the GameObject name, not levelNameKey. Once the level is
		// completed, a replay skips the custom success scene.
		if (SaveControl.instance.GetLevelComplete(gameObject.name)) {
			customPostLevelSuccessScene = "";
		}

		// If there's a collector for gemstones, ensure it has the right gemstones during level launch.
		PickupControl pickupControl = GetComponent<PickupControl> ();
		if (pickupControl) {
			
			// Gem buckets are saved under levelNameKey, the same key SetupGemCrates later reads.
			string lcToGemKey = levelNameKey;

			// If debug default is set or we have elements in the default bucket, spawn a fresh (can't claim in debug) bucket in
			if (debugSetDefaultGemBucketOnLoad || (pickupControl.defaultShardBucket != null && pickupControl.defaultShardBucket.Count > 0)) {
				// Store the default debug bucket in the save control
				if (!SaveControl.instance.GetShardBucketInitialised (lcToGemKey)) {
					// The default bucket is written only if the save has no bucket for this key
					// yet, so a bucket already in progress survives later launches. With the debug
					// flag set, the bucket is written even when the default is empty.
					SaveControl.instance.SetLevelControlGemBucket (lcToGemKey, pickupControl.defaultShardBucket);
				}
			}
		}

		// These activities go to MasterControl unconditionally, once per Init. RoundEnded
		// registers the ordinary round activities only when they activate.
		if (newRoundLevelActivities_neverCleared != null) {
			for (int i = 0; i < newRoundLevelActivities_neverCleared.Length; i++) {
				MasterControl.instance.RegisterRoundCompleteActivity_NeverClear (newRoundLevelActivities_neverCleared[i]);
			}
		}
	}

	public virtual void SetupLevel()
	{
		// The level file must load before players are placed, because FindFieldElementForPlayer
		// searches the loaded field.
		gameFieldRef.LoadLevelFile(levelTextResource);
		CreatePlayerArray();

		// Init all the objectives with the player array
		for (int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].Init ();
		}

		int count = players.Length;
		for (int i = 0 ; i < count ; i++) {
			// Each call asks for the next free player element. If none is found, that player is
			// left without Init and is not placed.
			FieldElement toPlace = gameFieldRef.FindFieldElementForPlayer ();
			if (toPlace != null) {
				players[i].Init (toPlace);
			}
		}

		// Enemies and collectibles are populated only after the players have been placed.
		levelControlManageEnemies.PopulateEnemies ();

		collectibleSpawner.Init();

		// Copies the saved gem bucket, which Init may have just seeded, into the pickup control.
		SetupGemCrates ();

		RCAchievements.instance.LevelBegin (this);

		// Make sure all level activities are setup and ready to go
		for (int i = 0 ; i < preLevelActivities.Length; i++) {
			// postLevelActivities, postLevelFailActivities and preVictoryLevelActivities are not
			// initialised here; only these four lists are.
			preLevelActivities[i].Init ();
		}
		for (int i = 0 ; i < newRoundLevelActivities_neverCleared.Length; i++) {
			newRoundLevelActivities_neverCleared[i].Init ();
		}
		for (int i = 0 ; i < midLevelActivities.Length; i++) {
			midLevelActivities[i].Init ();
		}
		for (int i = 0 ; i < midLevelActivitiesPreTurn.Length; i++) {
			midLevelActivitiesPreTurn[i].Init ();
		}
	}

	/// <summary>
	/// Returns the primary objective first, followed by up to three visible secondaries, for four
	/// entries at most. Example: one primary, two secret and five other objectives yields the
	/// primary plus the first three non-secret ones in component order.
	/// </summary>
	public MissionObjective[] GetOrderedMissionArray()
	{
		List<MissionObjective> objectives = new List<MissionObjective> ();

		// The lookup is lazy, so this method also works before Init has filled the array.
		if (missionObjectives == null || missionObjectives.Length == 0) {
			missionObjectives = gameObject.GetComponents<MissionObjective> ();
		}

		// Primary mission
		for(int i = 0 ; i < missionObjectives.Length ;i++)
		{
			if (missionObjectives [i] != null) {
				if (missionObjectives [i].isPrimaryObjective) {
					objectives.Add (missionObjectives [i]);
					// Only the first primary found is kept.
					break;
				}
			} else {
				Debug.Log ("TODO - Mission objective is null why?!");
			}
		}

		// Because of the break above, the list holds zero or one entry at this point. This branch
		// therefore runs when no primary was found, and it returns an empty array.
		if(objectives.Count != 1)
		{
			Debug.LogError(this.name);
			Debug.LogError("No primary objective found, or multiple primary objectives found in missionobjectives! This will certainly break things!");
			return objectives.ToArray();
		}

		// Secondary missions
		for(int i = 0 ; i < missionObjectives.Length ;i++)
		{
			if (missionObjectives [i] != null) {				
				if (!missionObjectives [i].secret && !missionObjectives [i].isPrimaryObjective) {
					objectives.Add (missionObjectives [i]);
					// The cap counts the primary, so at most three secondaries are added.
					if (objectives.Count >= 4) {
						break;
					}
				}
			}
		}

		return objectives.ToArray();
	}

	/// <summary>
	/// Returns the first objective flagged as primary, or null when there is none.
	/// </summary>
	public MissionObjective GetPrimaryObjective()
	{
		for(int i = 0 ; i < missionObjectives.Length ;i++)
		{
			if(missionObjectives[i].isPrimaryObjective)
			{
				return missionObjectives[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Returns an empty string, not null, when no objective is primary.
	/// </summary>
	public string GetPrimaryObjectiveStatusUpdate()
	{
		for(int i = 0 ; i < missionObjectives.Length ;i++)
		{
			if(missionObjectives[i].isPrimaryObjective)
			{
				return missionObjectives[i].GetUIStatusUpdate();
			}
		}

		return "";
	}

	/// <summary>
	/// Checks in priority order: a completed primary wins over a failed one, then a killed player
	/// when all must survive, then an empty turn list. Each fail path records its reason in
	/// TipsController before returning.
	/// </summary>
	public virtual LevelStatus CheckLevelStatus()
	{
		if(CheckPrimaryObjectiveComplete())
		{
			return LevelStatus.LevelCompleted;
		}
		else if(CheckPrimaryObjectiveFailed())
		{
			return LevelStatus.LevelFailed;
		}
		// Check at the end of every character's turn if there are any players remaining alive, even for levels without missions.
		else
		{
			if(allPlayersMustSurvive)
			{
				// Any PlayerStateControl in MasterControl's killed list fails the level, even if
				// that player was later revived.
				foreach(CharacterStateControl killed in MasterControl.instance.charactersKilled)
				{
					if(killed is PlayerStateControl)
					{
						TipsController.instance.SetLevelFailedReason(TipsController.LevelFailReason.PLAYER_KILLED);
						return LevelStatus.LevelFailed;
					}
				}
			}
			// Counts the players still in the turn order. Zero means every player is gone, and the
			// level fails even when it has no objectives.
			int count = masterControlRef.characterTurnList.Count;
			int playerCount = 0;
			for(int i = 0 ; i < count ;i++)
			{
				if(masterControlRef.characterTurnList[i] is PlayerStateControl)
				{
					playerCount++;
				}
			}

			if(playerCount == 0)
			{
				TipsController.instance.SetLevelFailedReason(TipsController.LevelFailReason.ALL_PLAYERS_KILLED);
				return LevelStatus.LevelFailed;
			}
		}

		return LevelStatus.Playing;
	}

	/// <summary>
	/// Re-runs the full status check, so it can also record a fail reason in TipsController as a
	/// side effect.
	/// </summary>
	public virtual bool isCompletedOrFailed()
	{
		LevelStatus status = CheckLevelStatus ();
		return status == LevelStatus.LevelCompleted || status == LevelStatus.LevelFailed;
	}

	/// <summary>
	/// Called between turns, or with isEndOfRound at the end of a round. It advances turnCount and
	/// refills enemies and collectibles.
	/// </summary>
	public virtual void RepopulateLevel(bool isEndOfRound = false)
	{
		turnCount++;
		levelControlManageEnemies.PopulateEnemies (isEndOfRound: isEndOfRound);

		// Collectible spawner is defined in the editor, not in code 
		collectibleSpawner.RespawnCollectibles();
	}

	public void MissionObjectivesTurnComplete()
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].TurnComplete();
		}
	}

	public void MissionObjectivesRoundComplete()
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].RoundComplete();
		}
	}

	public void MissionObjectivesCharacterTurnBegins(CharacterStateControl characterStateControl)
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].CharacterTurnBegins(characterStateControl);
		}
	}

	/// <summary>
	/// Only activities whose CheckMidLevelActivation returns true are queued with MasterControl,
	/// and they are checked again at every round end.
	/// </summary>
	public void RoundEnded()
	{
		for (int i = 0 ; i < newRoundLevelActivities.Length ; i++) {
			if (newRoundLevelActivities [i].CheckMidLevelActivation ()) {
				MasterControl.instance.RegisterRoundCompleteActivity (newRoundLevelActivities[i]);
			}
		}
	}

	public void SpecialPowerUsed(SpecialPower power, PlayerStateControl playerWhoUsedPower)
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].SpecialPowerUsed(power, playerWhoUsedPower);
		}
	}

	public void SpecialPowerCostPaid(SpecialPower power, PlayerStateControl playerWhoUsedPower)
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].SpecialPowerCostPaid(power, playerWhoUsedPower);
		}
	}

	public void SpecialPowerUsedOnTarget(SpecialPower power, CharacterStateControl target)
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].SpecialPowerUsedOnTarget(power, target);
		}
	}

	/// <summary>
	/// Only the mid-level and permanent round activities hear about new characters; the objectives
	/// do not.
	/// </summary>
	public void CharacterInstantiated(CharacterStateControl character)
	{
		for (int i = 0; i < midLevelActivities.Length; i++) {
			midLevelActivities [i].CharacterInstantiated (character);
		}

		for (int i = 0; i < newRoundLevelActivities_neverCleared.Length; i++) {
			newRoundLevelActivities_neverCleared [i].CharacterInstantiated (character);
		}
	}

	public void CharacterKilled(CharacterStateControl character)
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].CharacterKilled(character);
		}

		for (int i = 0 ; i < midLevelActivities.Length ; i++) {
			midLevelActivities[i].CharacterKilled (character);
		}

		for (int i = 0; i < newRoundLevelActivities_neverCleared.Length; i++) {
			newRoundLevelActivities_neverCleared [i].CharacterKilled (character);
		}

		// Conversations added by ShowMidTurnConversation are also told of deaths. This requires
		// the list to be non-null, whether from serialisation or from that method.
		for (int i = 0 ; i < midTurnConversations.Count ; i++) {
			midTurnConversations[i].CharacterKilled (character);
		}
	}

	public void CharacterRevived(CharacterStateControl character)
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].CharacterRevived(character);
		}
	}

	public void PlayerExited(CharacterStateControl characterExited)
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].PlayerExited(characterExited);
		}
	}

	public void PlayerKilledCharacter(PlayerStateControl player, CharacterStateControl victim)
	{
		for (int i = 0; i < midLevelActivities.Length; i++) {
			midLevelActivities [i].PlayerKilledCharacter (player, victim);
		}
	}

	public void EffectAdded(CharacterStateControl target, PersistentStateControl.PersistentEffectType effectType)
	{
		for (int i = 0; i < midLevelActivities.Length; i++) {
			midLevelActivities [i].EffectAdded (target, effectType);
		}
	}

	/// <summary>
	/// Each objective sees the pickup first; coin value is then added by size using the PickupCoin
	/// constants, and other pickup types add nothing.
	/// </summary>
	public void PickedUpItem(PickupControl.PickupType pickupType)
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].PickedUpItem(pickupType);
		}

		// Track coins picked up this level
		if (pickupType == PickupControl.PickupType.Coin) {
			// Example: one small and one large coin add coinValueSmall plus coinValueLarge to the
			// total.
			coinsPickedUpThisLevel += PickupCoin.coinValueSmall;
		} else if (pickupType == PickupControl.PickupType.Coin_Med) {
			coinsPickedUpThisLevel += PickupCoin.coinValueMed;
		} else if (pickupType == PickupControl.PickupType.Coin_Large) {
			coinsPickedUpThisLevel += PickupCoin.coinValueLarge;
		}
	}

	/// <summary>
	/// The enemy manager is told first, then the objectives. Only the mid-level activities receive
	/// the damage source.
	/// </summary>
	public void CharacterDamaged(CharacterStateControl character, UnityEngine.MonoBehaviour damageSource)
	{
		levelControlManageEnemies.CharacterDamaged(character);

		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].CharacterDamaged(character);
		}

		for (int i = 0; i < midLevelActivities.Length; i++) {
			midLevelActivities [i].CharacterDamaged (character, damageSource);
		}
	}

	/// <summary>
	/// Forwards to the objectives under a different method name, GotWarm. EvadedSniper does the
	/// same with SniperEvaded.
	/// </summary>
	public void AvoidedCold(PlayerStateControl player)
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].GotWarm(player);
		}
	}

	public void EvadedSniper(PlayerStateControl player)
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].SniperEvaded(player);
		}
	}

	/// <summary>
	/// Runs each activity's turn-begin routine one after another, waiting for each to finish.
	/// Callers must run this as a coroutine to get that ordering.
	/// </summary>
	public IEnumerator CharacterTurnBegins(CharacterStateControl character)
	{
		for (int i = 0; i < midLevelActivities.Length; i++) {
			yield return StartCoroutine (midLevelActivities [i].CharacterTurnBeginsRoutine (character));
		}

		for (int i = 0; i < newRoundLevelActivities_neverCleared.Length; i++) {
			yield return StartCoroutine (newRoundLevelActivities_neverCleared [i].CharacterTurnBeginsRoutine (character));
		}
	}

	/// <summary>
	/// Copies the saved bucket into a new list so that changes to currentShardBucket do not alter
	/// the list held by SaveControl. A null or empty bucket leaves the current bucket as it is.
	/// </summary>
	public void SetupGemCrates () {

		PickupControl pickupControl = GetComponent<PickupControl> ();
		if (pickupControl) {

			string lcToGemKey = levelNameKey;
			List<GemSpawn> gemBucket = SaveControl.instance.GetLevelControlGemBucket (lcToGemKey);
			if (gemBucket != null && gemBucket.Count > 0) {
				pickupControl.currentShardBucket = new List<GemSpawn> (gemBucket);
			}
		}

	}

    /// <summary>
    /// The first gem picked up across saves triggers a one-time conversation. The flag is set and
    /// saved at once, so the conversation does not repeat in later levels.
    /// </summary>
    public void GemPickedUp(GemInfo gemInfo)
    {
        gemsPickedUpThisLevel.Add(gemInfo);
        if (!SaveControl.instance.HasDoneGemsPickupConvo())
        {
            SaveControl.instance.SetHasDoneGemsPickupConvo(true);
            ShowMidTurnConversation("Comic/Ch1/0.00.A");
            SaveControl.instance.Save();
        }
    }

	public void CollectedTile (CollectibleType collectibleType)
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			missionObjectives[i].CollectedTile(collectibleType);
		}
	}

	/// <summary>
	/// Creates a conversation activity as a child of this level and adds it to
	/// midTurnConversations, creating the list on first use. The delay defaults to one second.
	/// </summary>
	public void ShowMidTurnConversation (string conversationFile, float delay = 1f)
	{
		GameObject followToGO = new GameObject();
		followToGO.AddComponent<LevelActivityMidLevelConversation>();
		followToGO.transform.name = "MidTurnConversation";
		followToGO.transform.SetParent (this.transform);

		LevelActivityMidLevelConversation mid = followToGO.GetComponent<LevelActivityMidLevelConversation> ();
		mid.conversationFile = conversationFile;
		mid.yieldToActivity = true;
		mid.midLevel = true;
		mid.delay = delay;

		if (midTurnConversations == null) {
			midTurnConversations = new List<LevelActivity> ();
		}

		midTurnConversations.Add (mid);
	}

	/// <summary>
	/// Unlike ShowMidTurnConversation, this appends the conversation to midLevelActivities by
	/// rebuilding the array, so it runs with the activities evaluated at the end of a character's
	/// turn. No delay is set on it.
	/// </summary>
	public void ShowEndTurnConversation (string conversationFile)
	{
		GameObject followToGO = new GameObject();
		followToGO.AddComponent<LevelActivityMidLevelConversation>();
		followToGO.transform.name = "MidLevelConversation";
		followToGO.transform.SetParent (this.transform);

		LevelActivityMidLevelConversation mid = followToGO.GetComponent<LevelActivityMidLevelConversation> ();
		mid.conversationFile = conversationFile;
		mid.yieldToActivity = true;
		mid.midLevel = true;

		List<LevelActivity> acts = new List<LevelActivity> (midLevelActivities);
		acts.Add (mid);
		midLevelActivities = acts.ToArray ();


	}

	public void CreatePlayerArray ()
	{
		// The roster comes from the save. If it is empty, Rose is added to the returned list so
		// that at least one player spawns.
		List<PlayerType> rosterTypes = SaveControl.instance.currentLevelRoster;

		if (rosterTypes.Count == 0) {
			Debug.LogWarning ("Roster is empty.. Loading Blade Face by default.");
			rosterTypes.Add (PlayerType.Rose);
		}

		players = new PlayerStateControl[rosterTypes.Count];
		for (int i = 0; i < rosterTypes.Count; i++) {
			// AR demo levels request the AR prefabs, which fall back to the standard path for
			// types without an AR variant.
			players [i] = InstantiatePlayer (rosterTypes [i], isARDemoLevel);
		}
	}

	/// <summary>
	/// Clones the given prefab instead of loading one by type, then parents it the same way
	/// InstantiatePlayer does.
	/// </summary>
	public static PlayerStateControl InstantiatePlayerByRef (GameObject refPlayer) {

		GameObject playerToInstantiate = GameObject.Instantiate (refPlayer) as GameObject;

		if (MasterControl.instance.sceneRootObject != null) {
			
			// SetParent keeps world scale by default and so rewrites localScale. Restoring the
			// saved value keeps the prefab's own scale relative to the scene root.
			Vector3 defaultScale = playerToInstantiate.transform.localScale;
			
			playerToInstantiate.transform.SetParent(MasterControl.instance.sceneRootObject.transform);
			playerToInstantiate.transform.localScale = defaultScale;
		}

		return playerToInstantiate.GetComponent<PlayerStateControl> ();

	}

	public static PlayerStateControl InstantiatePlayer(PlayerType playerType, bool useARPlayers = false)
	{
		GameObject newPlayerGameObject = null;
		string playerPath;

		if (useARPlayers)
		{
			// PlayerResourcePathAR returns null for Servitor and Prime, so the ?? falls back to
			// their standard paths.
			playerPath = PlayerResourcePathAR(playerType) ?? PlayerResourcePath(playerType);
		}
		else
		{
			playerPath = PlayerResourcePath(playerType);
		}
		

		// Resources.Load returns null for unmapped types (heroes without an AR path use the
		// standard path), and Instantiate then fails on that null.
		newPlayerGameObject = Resources.Load(playerPath) as GameObject;
		newPlayerGameObject = GameObject.Instantiate(newPlayerGameObject) as GameObject;

		if(MasterControl.instance.sceneRootObject != null)
		{
			Vector3 defaultScale = newPlayerGameObject.transform.localScale;

			newPlayerGameObject.transform.SetParent(MasterControl.instance.sceneRootObject.transform);
			newPlayerGameObject.transform.localScale = defaultScale;
		}

		return newPlayerGameObject.GetComponent<PlayerStateControl>();
	}

	/// <summary>
	/// Returns a Resources path for each of the six hero types and null for any other PlayerType.
	/// </summary>
	public static string PlayerResourcePath(PlayerType playerType)
	{
		switch(playerType)
		{
		case PlayerType.Rose:
			return "Prefabs/PlayerControl/RosePlayerControl";
		case PlayerType.Doc:
			return "Prefabs/PlayerControl/DocPlayerControl";
		case PlayerType.Wolf:
			return "Prefabs/PlayerControl/WolfPlayerControl";
		case PlayerType.Seven:
			return "Prefabs/PlayerControl/SevenPlayerControl";
		case PlayerType.Servitor:
			return "Prefabs/PlayerControl/ServitorPlayerControl";
		case PlayerType.Prime:
			return "Prefabs/PlayerControl/PrimePlayerControl";
		}

		return null;
	}

	/// <summary>
	/// Only Rose, Doc, Wolf and Seven have AR prefabs; every other type returns null.
	/// </summary>
	public static string PlayerResourcePathAR(PlayerType playerType)
	{
		switch (playerType)
		{
			case PlayerType.Rose:
				return "Prefabs/PlayerControl/RosePlayerControlAR";
			case PlayerType.Doc:
				return "Prefabs/PlayerControl/DocPlayerControlAR";
			case PlayerType.Wolf:
				return "Prefabs/PlayerControl/WolfPlayerControlAR";
			case PlayerType.Seven:
				return "Prefabs/PlayerControl/SevenPlayerControlAR";
		}

		return null;
	}

	#region PRIVATE
	
	/// <summary>
	/// Returns true if any primary objective reports completion, which covers the case of several
	/// objectives flagged as primary.
	/// </summary>
	private bool CheckPrimaryObjectiveComplete()
	{
		foreach(MissionObjective mo in missionObjectives)
		{
			if(mo.isPrimaryObjective)
			{
				if(mo.CheckIsCompleted())
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The first failed primary sets PRIMARY_FAILED and stops the search.
	/// </summary>
	private bool CheckPrimaryObjectiveFailed()
	{
		foreach(MissionObjective mo in missionObjectives)
		{
			if(mo.isPrimaryObjective)
			{
				if(mo.CheckIsFailed())
				{
					Debug.Log("level failed because of : " + mo.name);
					TipsController.instance.SetLevelFailedReason(TipsController.LevelFailReason.PRIMARY_FAILED);
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Returns one entry per spawned player, in the same order as the players array.
	/// </summary>
	public List<CharacterInfo> GetCharacterInfo()
	{
		List<CharacterInfo> data = new List<CharacterInfo>();
		foreach(PlayerStateControl psc in players)
		{
			data.Add(psc.GetCharacterInfo());
		}

		return data;
	}
	#endregion

	/// <summary>
	/// Picks a random line for the dying hero. Random.Range with int bounds excludes the maximum,
	/// so a three-line array yields index 0, 1 or 2. An empty array, or any other player type,
	/// returns null.
	/// </summary>
	public virtual string GetGameOverDialogue(PlayerType player)
	{
		switch (player)
		{
			case PlayerType.Rose:
                if (levelDeathDialogueRose.Length == 0)
                {
                    return null;
                } else
                {
				    return levelDeathDialogueRose[UnityEngine.Random.Range(0, levelDeathDialogueRose.Length)];
                }

			case PlayerType.Doc:
                if (levelDeathDialogueDoc.Length == 0)
                {
                    return null;
                }
                else
                {
				    return levelDeathDialogueDoc[UnityEngine.Random.Range(0, levelDeathDialogueDoc.Length)];
                }

			case PlayerType.Seven:
                if (levelDeathDialogueSeven.Length == 0)
                {
                    return null;
                }
                else
                {
				    return levelDeathDialogueSeven[UnityEngine.Random.Range(0, levelDeathDialogueSeven.Length)];
                }

            case PlayerType.Wolf:
                if (levelDeathDialogueWolf.Length == 0)
                {
                    return null;
                }
                else
                {
				    return levelDeathDialogueWolf[UnityEngine.Random.Range(0, levelDeathDialogueWolf.Length)];
                }
        }
        return null;
	}

	/// <summary>
	/// Saves each objective that currently reports completion, keyed by the GameObject name, which
	/// is the key Init uses for level completion.
	/// </summary>
	public void SaveCompleteMissions()
	{
		for(int i = 0 ; i < missionObjectives.Length ; i++)
		{
			if (missionObjectives [i].CheckIsCompleted ()) {
				missionObjectives [i].SaveMissionComplete (gameObject.name);
			}
		}
	}

	/// <summary>
	/// Activities that set yieldToActivity block the loop until they finish. The others start and
	/// run alongside later ones, and this coroutine can end while they are still running.
	/// </summary>
	public IEnumerator ActivateAndWaitForPreMissionActivities()
	{
		for(int i = 0 ; i < preLevelActivities.Length ; i++)
		{
			if (preLevelActivities[i].yieldToActivity) {
				yield return StartCoroutine(preLevelActivities[i].StartActivity());
			} else {
				StartCoroutine(preLevelActivities[i].StartActivity());
			}
		}
	}

	public IEnumerator ActivateAndWaitForPostMissionActivities()
	{
		for(int i = 0 ; i < postLevelActivities.Length ; i++)
		{
			if (postLevelActivities[i].yieldToActivity) {
				yield return StartCoroutine(postLevelActivities[i].StartActivity());
			} else {
				StartCoroutine(postLevelActivities[i].StartActivity());
			}
		}
	}

	public IEnumerator ActivateAndWaitForPostMissionFailActivities()
	{
		for(int i = 0 ; i < postLevelFailActivities.Length ; i++)
		{
			if (postLevelFailActivities[i].yieldToActivity) {
				yield return StartCoroutine(postLevelFailActivities[i].StartActivity());
			} else {
				StartCoroutine(postLevelFailActivities[i].StartActivity());
			}
		}
	}

	/// <summary>
	/// Uses the same yield-or-fire pattern as the pre-mission list, applied to
	/// preVictoryLevelActivities.
	/// </summary>
	public IEnumerator ActivateAndWaitForPreVictoryActivities()
	{
		for(int i = 0 ; i < preVictoryLevelActivities.Length ; i++)
		{
			if (preVictoryLevelActivities[i].yieldToActivity) {
				yield return StartCoroutine(preVictoryLevelActivities[i].StartActivity());
			} else {
				StartCoroutine(preVictoryLevelActivities[i].StartActivity());
			}
		}
	}

	/// <summary>
	/// Removes every objective flagged as primary, iterating backwards so that RemoveAt does not
	/// skip entries. It then puts newPrimary at index 0 so that ordered lookups meet it first.
	/// </summary>
	public void SwapPrimaryObjective(MissionObjective newPrimary)
	{
		List<MissionObjective> temp = new List<MissionObjective> (missionObjectives);

		for (int i = temp.Count - 1; i > -1; i--) {
			if (temp [i].isPrimaryObjective) {
				temp.RemoveAt (i);
			}
		}

		newPrimary.AddedAsNewPrimary ();

		temp.Insert (0, newPrimary);

		missionObjectives = temp.ToArray ();
	}

	/// <summary>
	/// Returns the closest run-to point, or null when the array is null or empty. The strict
	/// comparison keeps the earlier point on equal distances.
	/// </summary>
	public Transform GetNearestExitRunToPoint(Vector3 referencePoint)
	{
		Transform nearestPoint = null;
		if (exitPointRunToPositions != null) {
			float distance = Mathf.Infinity;
			for (int i = 0; i < exitPointRunToPositions.Length; i++) {
				float point_distance = Vector3.Distance (exitPointRunToPositions [i].position, referencePoint);
				if (point_distance < distance) {
					distance = point_distance;
					nearestPoint = exitPointRunToPositions [i];
				}
			}
		}
		return nearestPoint;
	}

	/// <summary>
	/// Returns the first LevelSpecificPowersForPlayer component on this GameObject whose player
	/// matches, or null when none does.
	/// </summary>
	public LevelSpecificPowersForPlayer GetLevelSpecificPowersForPlayer (PlayerType p)
	{
		LevelSpecificPowersForPlayer[] powers = GetComponents<LevelSpecificPowersForPlayer> ();
		if (powers != null && powers.Length > 0) {
			for (int i = 0; i < powers.Length; i++) {
				if (powers [i].player == p) {
					return powers [i];
				}
			}
		}

		return null;
	}
}
