/*
 * Runs one mission as a chain of coroutines. Start launches MissionRoutine, which builds the
 * level, initialises characters once the grid exists, waits for the briefing, then repeats
 * RoundRoutine until levelEnded is set. Each round walks characterTurnList by characterTurnIndex,
 * running CharacterTurn for each living character and then EndOfRound. AddCharacter,
 * CharacterKilled and HandleTurnDelayedRoutine edit that list mid-round and keep the index on the
 * right slot. Activities queued through the Register methods run after each turn or round.
 * CheckLevelStatus, run after every turn and round, sets levelEnded once and starts the victory or
 * defeat routine, which ends by loading another scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

/// <summary>
/// Start class of the mission scene ("Puzzle", "Puzzle_AR"): loads the level, runs the briefing and
/// the rounds of character turns with their level hooks, and ends the mission in victory or defeat.
/// </summary>
public class MasterControl : MonoBehaviour
{
	public delegate IEnumerator OverWatchAction(CharacterStateControl whichCharacter);
	public enum LevelEndType { Victory, Defeat, Restart, Quit }

	static MasterControl pInstance;
	/// <summary>
	/// Falls back to a scene search when Awake has not run or the cached object was destroyed, and
	/// caches what it finds.
	/// </summary>
	public static MasterControl instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<MasterControl>();
			}
			return pInstance;
		}
	}

	// Parent of everything spawned at runtime (scaled in AR).
	public GameObject sceneRootObject;
	/// <summary>
	/// Set in Awake when the active scene is Puzzle_AR; RestartLevel reloads the scene this flag
	/// selects.
	/// </summary>
	public bool inARMode;
	public UITransitionGame uiTransitionGame;
	public UITransitionGameBegins uiTransitionGameBegins;
	public UITransitionGameBeginsTokens uiTransitionGameBeginsTokens;
	public UITransitionGameComplete uiTransitionGameComplete;
	public UITransitionGameCompleteTokens uiTransitionGameCompleteTokens;
	public UITransitionGameFailed uiTransitionGameFailed;
	public UITransitionGameFail uiTransitionGameFail;
	public UITransitionOptions uiTransitionOptions;
	/// <summary>
	/// Makes CheckLevelStatus report the level as completed at its next call, which comes at the
	/// end of the current turn.
	/// </summary>
	public bool debugNextTurnIsVictory;
	public bool debugDisableDelayTurn;

	[NonSerialized] public LevelControl currLevelControl;
	/// <summary>
	/// The order of the current round, re-sorted at mission start and after each round. Mid-round
	/// edits must keep characterTurnIndex pointing at the acting character.
	/// </summary>
	[NonSerialized] public List<CharacterStateControl> characterTurnList = new List<CharacterStateControl>();
	/// <summary>
	/// Holds only deaths counted through CharacterKilled, each character once and in order of
	/// death; GameOverPlayer reads it from the end.
	/// </summary>
	[NonSerialized] public List<CharacterStateControl> charactersKilled = new List<CharacterStateControl>();
	[NonSerialized] public List<LevelActivity> endPlayerActionActivities = new List<LevelActivity>();
	[NonSerialized] public CharacterStateControl currCharacter;
	[NonSerialized] public CharacterStateControl nextCharacter;
	/// <summary>
	/// Slot of the character acting now; FindNextCharacter searches after it and AddCharacter
	/// inserts right after it.
	/// </summary>
	[NonSerialized] public int characterTurnIndex;
	// 0 before the first round.
	[NonSerialized] public int roundCount;
	public bool isPaused { get; private set; }

	/// <summary>
	/// Raised for every turn, including when a delayed turn resumes. turnCompletedEvents is raised
	/// only for turns that end without being delayed.
	/// </summary>
	public Action<CharacterStateControl> turnStartedEvents;
	public Action<CharacterStateControl> turnCompletedEvents;
	public Action optionsOpenedEvents;
	public Action optionsClosedEvents;

	/// <summary>
	/// Run and emptied after each turn that is not delayed.
	/// </summary>
	List<LevelActivity> turnCompleteActivities = new List<LevelActivity>();
	/// <summary>
	/// Run and emptied at the end of each round.
	/// </summary>
	List<LevelActivity> roundCompleteActivities = new List<LevelActivity>();
	/// <summary>
	/// Run at the end of every round and never removed.
	/// </summary>
	List<LevelActivity> roundCompleteActivitiesNeverClear = new List<LevelActivity>();
	/// <summary>
	/// True only while RoundRoutine walks the list; AddCharacter and CharacterKilled adjust
	/// positions by the index only then.
	/// </summary>
	bool roundInProgress;
	/// <summary>
	/// Set once by CheckLevelStatus; it stops both the turn loop and the round loop.
	/// </summary>
	bool levelEnded;
	/// <summary>
	/// Shown on the next character to start a turn, then cleared.
	/// </summary>
	string turnBeginMessage;

	void Awake()
	{
		// Claims the singleton here, because every Awake in the scene runs before any Start, so
		// other scripts can rely on instance.
		pInstance = this;
		if (uiTransitionGame == null)
		{
			uiTransitionGame = UITransitionGame.instance;
		}
		if (SceneManager.GetActiveScene().name == "Puzzle_AR")
		{
			inARMode = true;
		}
	}

	void OnDestroy()
	{
		if (pInstance == this)
		{
			pInstance = null;
		}
		// Restores normal time, so leaving while paused does not freeze the next scene.
		Time.timeScale = 1f;
	}

	void Start()
	{
		StartCoroutine(MissionRoutine());
	}

	#region mission

	IEnumerator MissionRoutine()
	{
		LoadLevel();
		currLevelControl.Init();
		currLevelControl.SetupLevel();
		TutorialControl.instance.Init();
		// Prop tiles create their controllers at the end of the frame the grid was built.
		yield return null;
		yield return null;
		// A copy is walked, because a List changed during foreach throws if InitAfterGrid alters
		// the turn list.
		foreach (CharacterStateControl character in new List<CharacterStateControl>(characterTurnList))
		{
			// Wards set up their effectors themselves in Init; mines once the grid has appeared (below).
			if (!(character is HoverMineStateControl) && !(character is PsychicWardStateControl))
			{
				character.InitAfterGrid();
			}
		}
		// The first ordering, made once the starting characters exist; later rounds re-sort in
		// EndOfRound.
		SortTurnList();
		uiTransitionGame.InitGame();

		bool briefingDone = false;
		Action briefingCallback = () => { briefingDone = true; };
		// The token briefing takes priority over the plain one. With neither present, the wait is
		// skipped.
		if (uiTransitionGameBeginsTokens)
		{
			uiTransitionGameBeginsTokens.Activate(briefingCallback);
		}
		else if (uiTransitionGameBegins)
		{
			uiTransitionGameBegins.Activate(briefingCallback);
		}
		else
		{
			briefingDone = true;
		}
		while (!briefingDone)
		{
			yield return null;
		}
		// The grid has appeared behind the briefing: each mine sets its effectors on the tiles around it that hold a collectible.
		foreach (CharacterStateControl character in characterTurnList)
		{
			if (character is HoverMineStateControl)
			{
				character.InitAfterGrid();
			}
		}
		yield return StartCoroutine(currLevelControl.ActivateAndWaitForPreMissionActivities());
		yield return StartCoroutine(SpawnNewCharacters());
		SyncTurnListPortraits();
		uiTransitionGame.Activate();
		// Each pass is one round. Once levelEnded is set, this coroutine finishes while the
		// victory or defeat routine runs on its own.
		while (!levelEnded)
		{
			yield return StartCoroutine(RoundRoutine());
		}
	}

	void LoadLevel()
	{
		string resource = SaveControl.instance.currentLevelControlResource;
		// Without a resource name, or when nothing loads under it, the LevelControl already in the
		// scene is used.
		LevelControl prefab = string.IsNullOrEmpty(resource) ? null : Resources.Load<LevelControl>(resource);
		if (prefab)
		{
			currLevelControl = Instantiate(prefab);
			// Saves and objectives know the level by its name.
			currLevelControl.name = prefab.name;
			if (sceneRootObject != null)
			{
				Vector3 scale = currLevelControl.transform.localScale;
				// SetParent keeps the world scale by default, which would change localScale under
				// a scaled AR root. Putting the prefab's local scale back makes the level follow
				// the root's scale.
				currLevelControl.transform.SetParent(sceneRootObject.transform);
				currLevelControl.transform.localScale = scale;
			}
		}
		else
		{
			currLevelControl = FindObjectOfType<LevelControl>();
		}
	}

	// Highest agility acts first; the tutorial may put the players first.
	void SortTurnList()
	{
		// Indices are sorted rather than characters, because List.Sort is not stable: ties fall
		// back to the earlier slot. For example, with playersFirst a player of agility 3 acts
		// before an enemy of agility 9, and two enemies of agility 5 in slots 2 and 4 keep that
		// order.
		bool playersFirst = TutorialControl.instance.CheckForCustomRoundSort() == TutorialControl.CustomTurnOrder.FirstTurnBiasPlayers;
		List<CharacterStateControl> sorted = new List<CharacterStateControl>(characterTurnList);
		List<int> order = new List<int>();
		for (int i = 0; i < sorted.Count; i++)
		{
			order.Add(i);
		}
		order.Sort((a, b) => {
			int groupA = playersFirst && sorted[a] is PlayerStateControl ? 0 : 1;
			int groupB = playersFirst && sorted[b] is PlayerStateControl ? 0 : 1;
			if (groupA != groupB)
			{
				return groupA - groupB;
			}
			// b minus a puts higher agility first.
			int agility = sorted[b].GetAgility() - sorted[a].GetAgility();
			return agility != 0 ? agility : a - b;
		});
		characterTurnList.Clear();
		for (int i = 0; i < order.Count; i++)
		{
			characterTurnList.Add(sorted[order[i]]);
		}
	}

	IEnumerator RoundRoutine()
	{
		if (roundCount == 0)
		{
			roundCount = 1;
		}
		yield return null;
		UITransitionRoundCounter roundCounter = UITransitionRoundCounter.instance;
		if (roundCounter)
		{
			bool shown = false;
			// Shows the round number and objective status, and waits until the counter calls back.
			roundCounter.Activate(roundCount, currLevelControl.GetPrimaryObjectiveStatusUpdate(), () => { shown = true; });
			while (!shown)
			{
				yield return null;
			}
		}
		roundInProgress = true;
		characterTurnIndex = 0;
		// The count is re-read on every pass, because turns can insert, remove or move characters.
		while (characterTurnIndex < characterTurnList.Count && !levelEnded)
		{
			CharacterStateControl character = characterTurnList[characterTurnIndex];
			// Dead or destroyed entries stay in the list and are stepped over.
			if (character && character.IsAlive())
			{
				yield return StartCoroutine(CharacterTurn(character));
			}
			// A character killed or delayed during its turn has already left this slot.
			if (characterTurnIndex < characterTurnList.Count && characterTurnList[characterTurnIndex] == character)
			{
				// For example, with A,B,C and B waiting, the list becomes A,C,B. Slot 1 now holds
				// C, so the index stays at 1, and B is reached again in slot 2 to resume.
				characterTurnIndex++;
			}
		}
		roundInProgress = false;
		if (!levelEnded)
		{
			yield return StartCoroutine(EndOfRound());
		}
	}

	IEnumerator CharacterTurn(CharacterStateControl character)
	{
		currCharacter = character;
		nextCharacter = FindNextCharacter();
		// A resumed delayed turn skips the pre-turn activities and the level's turn-begin hooks,
		// which already ran when the turn first began.
		bool resuming = character.resumeDelayedTurn;
		if (!resuming)
		{
			yield return StartCoroutine(RunMidLevelActivities(currLevelControl.midLevelActivitiesPreTurn));
		}
		if (!string.IsNullOrEmpty(turnBeginMessage) && UIPowerInfoSwipe.instance)
		{
			UIPowerInfoSwipe.instance.ActivateOnCharacter(character.characterModelRef, turnBeginMessage);
			turnBeginMessage = null;
		}
		if (turnStartedEvents != null)
		{
			turnStartedEvents(character);
		}
		if (!resuming)
		{
			yield return StartCoroutine(currLevelControl.CharacterTurnBegins(character));
			currLevelControl.MissionObjectivesCharacterTurnBegins(character);
		}
		uiTransitionGame.CharacterTurnBegins(character);
		if (character is PlayerStateControl)
		{
			yield return StartCoroutine(TutorialControl.instance.TestForLiveHelpYield());
		}
		TutorialControl.instance.TurnBegins();

		bool turnDone = false;
		// TakeTurn hands control to the character; its callback releases the wait below.
		character.TakeTurn(() => { turnDone = true; });
		// A character destroyed or switched off mid-turn never reports back.
		while (!turnDone && character && character.gameObject.activeInHierarchy)
		{
			yield return null;
		}
		if (!character)
		{
			// A destroyed character ends the turn without completion hooks or a level-status
			// check.
			yield break;
		}
		// Holds the turn open until no character in the list is reviving.
		while (characterTurnList.Exists(c => c && c.reviving))
		{
			yield return null;
		}
		if (character.delayedTurnTillLater)
		{
			// Wait: the rest of this turn comes at the end of the round.
			character.delayedTurnTillLater = false;
			// previouslyDelayedTurnTillLater blocks a second wait this round and is cleared in
			// EndOfRound. resumeDelayedTurn makes the later CharacterTurn skip the turn-begin
			// hooks.
			character.previouslyDelayedTurnTillLater = true;
			character.resumeDelayedTurn = true;
			uiTransitionGame.CharacterTurnComplete();
			yield return StartCoroutine(SpawnNewCharacters());
			yield break;
		}
		if (turnCompletedEvents != null)
		{
			turnCompletedEvents(character);
		}
		uiTransitionGame.CharacterTurnComplete();
		currLevelControl.MissionObjectivesTurnComplete();
		yield return StartCoroutine(HandleMidTurnConversations());
		// Looked up again after the conversations, so it reflects the list as it now stands.
		nextCharacter = FindNextCharacter();
		yield return StartCoroutine(RunMidLevelActivities(currLevelControl.midLevelActivities));
		yield return StartCoroutine(RunAndClear(turnCompleteActivities));
		// The level is refilled and new arrivals spawned before the status check, so the check
		// sees them.
		currLevelControl.RepopulateLevel();
		yield return StartCoroutine(SpawnNewCharacters());
		CheckLevelStatus();
	}

	IEnumerator EndOfRound()
	{
		currLevelControl.RoundEnded();
		yield return StartCoroutine(RunAndClear(roundCompleteActivities));
		// A copy is walked, so the list can gain entries while its activities run without breaking
		// the foreach.
		foreach (LevelActivity activity in new List<LevelActivity>(roundCompleteActivitiesNeverClear))
		{
			yield return StartCoroutine(RunActivity(activity));
		}
		currLevelControl.MissionObjectivesRoundComplete();
		GameField.instance.GameRoundComplete();
		currLevelControl.RepopulateLevel(true);
		yield return StartCoroutine(SpawnNewCharacters());
		if (CheckLevelStatus())
		{
			// A finished level stops here, so roundCount and the characters' turn states are left
			// as they were.
			yield break;
		}
		SortTurnList();
		foreach (CharacterStateControl character in characterTurnList)
		{
			character.currTurnPhase = CharacterStateControl.TurnPhase.NONE;
			character.previouslyDelayedTurnTillLater = false;
			// Only characters that finished their turn are made to wait again; any other state is
			// kept.
			if (character.state == CharacterStateControl.State.TurnComplete)
			{
				character.state = CharacterStateControl.State.WaitingForTurn;
			}
		}
		// The count moves on before the HUD shows it, so it reads as the round about to start.
		roundCount++;
		uiTransitionGame.RoundComplete();
	}

	/// <summary>
	/// Returns the first living entry after the current slot, or null when the acting character is
	/// the last one alive this round.
	/// </summary>
	CharacterStateControl FindNextCharacter()
	{
		for (int i = characterTurnIndex + 1; i < characterTurnList.Count; i++)
		{
			if (characterTurnList[i] && characterTurnList[i].IsAlive())
			{
				return characterTurnList[i];
			}
		}
		return null;
	}

	// Characters placed since the last turn appear now.
	IEnumerator SpawnNewCharacters()
	{
		// The set is taken once, so characters added while waiting are spawned by a later call.
		List<CharacterStateControl> spawning = characterTurnList.FindAll(c => c && !c.isSpawned && c.IsAlive());
		foreach (CharacterStateControl character in spawning)
		{
			// Characters already in the Spawn state are only waited for, not initialised twice.
			if (character.state != CharacterStateControl.State.Spawn)
			{
				character.SpawnInit();
			}
		}
		while (spawning.Exists(c => c && !c.isSpawned && c.IsAlive()))
		{
			yield return null;
		}
	}

	IEnumerator RunActivity(LevelActivity activity)
	{
		if (activity == null)
		{
			yield break;
		}
		// yieldToActivity decides whether the caller waits for the activity or lets it run
		// alongside the rest of the flow.
		if (activity.yieldToActivity)
		{
			yield return StartCoroutine(activity.StartActivity());
		}
		else
		{
			StartCoroutine(activity.StartActivity());
		}
	}

	IEnumerator RunMidLevelActivities(LevelActivity[] activities)
	{
		if (activities == null)
		{
			yield break;
		}
		foreach (LevelActivity activity in activities)
		{
			// Only activities whose CheckMidLevelActivation passes at this moment run, in array
			// order, one after another.
			if (activity != null && activity.CheckMidLevelActivation())
			{
				yield return StartCoroutine(RunActivity(activity));
			}
		}
	}

	IEnumerator RunAndClear(List<LevelActivity> activities)
	{
		// The list is copied and emptied before running. An activity that registers again
		// therefore lands in the list for the next turn or round instead of being refused by
		// AddOnce or run twice now.
		List<LevelActivity> toRun = new List<LevelActivity>(activities);
		activities.Clear();
		foreach (LevelActivity activity in toRun)
		{
			yield return StartCoroutine(RunActivity(activity));
		}
	}

	public IEnumerator HandleMidTurnConversations()
	{
		List<LevelActivity> conversations = currLevelControl.midTurnConversations;
		// Takes from the front of the level's queue until it is empty, so conversations added
		// while one plays also run before this returns.
		while (conversations != null && conversations.Count > 0)
		{
			LevelActivity conversation = conversations[0];
			conversations.RemoveAt(0);
			yield return StartCoroutine(RunActivity(conversation));
		}
	}

	#endregion

	#region turn list

	internal void AddCharacter(CharacterStateControl character)
	{
		// Adding a character already in the list does nothing.
		if (characterTurnList.Contains(character))
		{
			return;
		}
		// Placed during a round, it acts next.
		if (roundInProgress && characterTurnIndex < characterTurnList.Count)
		{
			// For example, during slot 2's turn a new character goes to slot 3 and acts next.
			// Between rounds it is appended and placed by the next sort.
			characterTurnList.Insert(characterTurnIndex + 1, character);
		}
		else
		{
			characterTurnList.Add(character);
		}
		// Those placed before the first round are shown as it begins.
		if (uiTransitionGame && roundCount > 0)
		{
			SyncTurnListPortraits();
		}
	}

	// The HUD's portraits: the turn list less those who have taken their turn this round.
	void SyncTurnListPortraits()
	{
		uiTransitionGame.uiTurnList.uiTurnListPortraits.InitializeList();
		uiTransitionGame.uiTurnList.uiTurnListPortraits.TurnTaken();
	}

	// countAsKill false: the character only leaves the battle (teleported away), nobody is told of a death.
	public void CharacterKilled(CharacterStateControl character, bool countAsKill = true)
	{
		int index = characterTurnList.IndexOf(character);
		if (index >= 0)
		{
			characterTurnList.RemoveAt(index);
			// Removing an entry before the current slot shifts the acting character down one, so
			// the index follows. Killing slot 1 while slot 3 acts leaves the actor at 2; removal
			// at or after the index needs no change.
			if (roundInProgress && index < characterTurnIndex)
			{
				characterTurnIndex--;
			}
		}
		if (uiTransitionGame)
		{
			uiTransitionGame.CharacterKilled(character);
		}
		// Counted once, so the level's kill handling runs once per character.
		if (countAsKill && !charactersKilled.Contains(character))
		{
			charactersKilled.Add(character);
			currLevelControl.CharacterKilled(character);
		}
		if (nextCharacter == character)
		{
			// Keeps nextCharacter from pointing at a character no longer in the list.
			nextCharacter = FindNextCharacter();
		}
	}

	// An exited character stays in the list (objectives count it) but is off the board and the HUD's turn list.
	internal void CharacterExited(CharacterStateControl character)
	{
		character.excludeFromTurnList = true;
		if (uiTransitionGame)
		{
			uiTransitionGame.CharacterKilled(character);
		}
		currLevelControl.PlayerExited(character);
		foreach (LevelActivity activity in currLevelControl.midLevelActivities)
		{
			activity.CharacterExited(character);
		}
		foreach (LevelActivity activity in currLevelControl.newRoundLevelActivities_neverCleared)
		{
			activity.CharacterExited(character);
		}
	}

	public List<PlayerStateControl> GetActivePlayerControllers()
	{
		return GetActiveControllers<PlayerStateControl>();
	}

	public List<EnemyStateControl> GetActiveEnemyControllers()
	{
		return GetActiveControllers<EnemyStateControl>();
	}

	// The living characters of the turn list that are a T, in turn order.
	List<T> GetActiveControllers<T>() where T : CharacterStateControl
	{
		List<T> found = new List<T>();
		foreach (CharacterStateControl character in characterTurnList)
		{
			if (character is T && character.IsAlive())
			{
				found.Add((T)character);
			}
		}
		return found;
	}

	// inVisionRangeOnly: only those the character's vision reaches.
	public List<CharacterStateControl> GetActiveHostileCharacters(CharacterStateControl character, bool inVisionRangeOnly = false)
	{
		List<CharacterStateControl> hostiles = new List<CharacterStateControl>();
		foreach (CharacterStateControl other in characterTurnList)
		{
			if (other && other != character && other.IsAlive() && character.IsHostile(other))
			{
				// When vision range is asked for, a character without characterVision gets no
				// hostiles.
				if (!inVisionRangeOnly || (character.characterVision && character.characterVision.ObjectInRange(other.characterFieldElement)))
				{
					hostiles.Add(other);
				}
			}
		}
		return hostiles;
	}

	public PlayerStateControl GetNearestPlayerToPosition(Vector3 position)
	{
		PlayerStateControl nearest = null;
		float nearestDistance = Mathf.Infinity;
		foreach (PlayerStateControl player in GetActivePlayerControllers())
		{
			// Straight-line distance to each living player's model. Ties keep the earlier player
			// in turn order, and the result is null when no player is alive.
			float distance = Vector3.Distance(position, player.characterModelRef.transform.position);
			if (distance < nearestDistance)
			{
				nearestDistance = distance;
				nearest = player;
			}
		}
		return nearest;
	}

	public bool IsFinalEntryInTurnList(PlayerStateControl player)
	{
		// A player missing from the list gives -1, so the whole list is checked.
		int index = characterTurnList.IndexOf(player);
		for (int i = index + 1; i < characterTurnList.Count; i++)
		{
			if (characterTurnList[i] && characterTurnList[i].IsAlive())
			{
				return false;
			}
		}
		return true;
	}

	// Wait button: the current player acts again at the end of this round.
	public IEnumerator HandleTurnDelayedRoutine()
	{
		PlayerStateControl player = currCharacter as PlayerStateControl;
		// Refused for non-players, for a second wait in the same round, for a player who has
		// already acted, and for one with nobody alive after them.
		if (player == null || player.previouslyDelayedTurnTillLater || player.HasMadeAnAction() || IsFinalEntryInTurnList(player) || debugDisableDelayTurn)
		{
			yield break;
		}
		uiTransitionGame.DeactivateEndTurnButton();
		uiTransitionGame.HideWaitButton();
		player.selectionControlRef.SetActive(SelectionControl.ActiveState.Disabled);
		player.HandleWaitTurn();
		characterTurnList.Remove(player);
		// Moving the player to the end lets RoundRoutine reach them again at the end of the round;
		// the slot they left now holds the next character.
		characterTurnList.Add(player);
		SyncTurnListPortraits();
		yield return null;
	}

	public void SetTurnBeginMessage(string message)
	{
		turnBeginMessage = message;
	}

	public void RegisterTurnCompleteActivity(LevelActivity activity)
	{
		AddOnce(turnCompleteActivities, activity);
	}

	public void RegisterRoundCompleteActivity(LevelActivity activity)
	{
		AddOnce(roundCompleteActivities, activity);
	}

	public void RegisterRoundCompleteActivity_NeverClear(LevelActivity activity)
	{
		AddOnce(roundCompleteActivitiesNeverClear, activity);
	}

	public void RegisterPlayerActionEndActivity(LevelActivity activity)
	{
		AddOnce(endPlayerActionActivities, activity);
	}

	static void AddOnce(List<LevelActivity> list, LevelActivity activity)
	{
		// Nulls and entries already queued are ignored.
		if (activity != null && !list.Contains(activity))
		{
			list.Add(activity);
		}
	}

	#endregion

	#region end of mission

	bool CheckLevelStatus()
	{
		// Any status other than Playing or LevelCompleted counts as defeat.
		LevelControl.LevelStatus status = debugNextTurnIsVictory ? LevelControl.LevelStatus.LevelCompleted : currLevelControl.CheckLevelStatus();
		if (levelEnded || status == LevelControl.LevelStatus.Playing)
		{
			// After the end has begun, this returns true and never starts a second routine.
			return levelEnded;
		}
		levelEnded = true;
		// The end routine runs on its own while the round loop unwinds through levelEnded.
		StartCoroutine(status == LevelControl.LevelStatus.LevelCompleted ? VictoryRoutine() : DefeatRoutine());
		return true;
	}

	IEnumerator VictoryRoutine()
	{
		uiTransitionGame.DeactivatePlayerCharacterUI();
		uiTransitionGame.Deactivate();
		yield return StartCoroutine(currLevelControl.ActivateAndWaitForPreVictoryActivities());
		SaveControl.instance.ResetNumTimesFailedLevel();
		RCAchievements.instance.LevelCompleted(currLevelControl);
		SessionSettings.instance.wonLastMission = true;
		AnalyticsLevelEndEvent(LevelEndType.Victory);
		bool done = false;
		Action callback = () => { done = true; };
		if (uiTransitionGameCompleteTokens)
		{
			// The victory screen awards rewards and saves the completion.
			uiTransitionGameCompleteTokens.Activate(callback);
		}
		else if (uiTransitionGameComplete)
		{
			uiTransitionGameComplete.Activate(callback);
			SaveLevelCompleted(true);
		}
		else
		{
			// With no completion screen, the completion is saved at once and the wait is skipped.
			SaveLevelCompleted(true);
			done = true;
		}
		while (!done)
		{
			yield return null;
		}
		// After the victory screen has paid the objectives done for the first time (it reads the saved ones).
		currLevelControl.SaveCompleteMissions();
		SaveControl.instance.Save();
		yield return StartCoroutine(currLevelControl.ActivateAndWaitForPostMissionActivities());
		string scene = currLevelControl.customPostLevelSuccessScene;
		// Falls back to the Map scene when the level names no success scene.
		UITransitionLevelLoad.instance.Activate(string.IsNullOrEmpty(scene) ? "Map" : scene);
	}

	IEnumerator DefeatRoutine()
	{
		uiTransitionGame.DeactivatePlayerCharacterUI();
		uiTransitionGame.Deactivate();
		SessionSettings.instance.wonLastMission = false;
		AnalyticsLevelEndEvent(LevelEndType.Defeat);
		yield return StartCoroutine(currLevelControl.ActivateAndWaitForPostMissionFailActivities());
		// The fail count rises only after the post-fail activities have finished.
		SaveControl.instance.GetNumTimesFailedLevelAndIncrement(currLevelControl.name);
		string dialogue = currLevelControl.GetGameOverDialogue(GameOverPlayer());
		bool done = false;
		Action callback = () => { done = true; };
		if (!string.IsNullOrEmpty(dialogue))
		{
			DialogueController2.instance.LoadDialogue(dialogue, callback);
			while (!done)
			{
				yield return null;
			}
			// The same flag serves the next wait, so it is reset after the dialogue.
			done = false;
		}
		if (uiTransitionGameFailed)
		{
			uiTransitionGameFailed.Activate(callback);
			while (!done)
			{
				yield return null;
			}
		}
		if (uiTransitionGameFail)
		{
			// The fail screen hands the choice to the player: RestartLevel or
			// QuitGame_UserRequested.
			uiTransitionGameFail.Activate(RestartLevel, QuitGame_UserRequested);
		}
		else
		{
			QuitGame_UserRequested();
		}
	}

	// The last player to fall speaks the game-over line; otherwise the first of the party.
	PlayerType GameOverPlayer()
	{
		for (int i = charactersKilled.Count - 1; i >= 0; i--)
		{
			if (charactersKilled[i] is PlayerStateControl)
			{
				return ((PlayerStateControl)charactersKilled[i]).playerType;
			}
		}
		PlayerStateControl[] players = currLevelControl.players;
		// Undefined when the level has no players or its first slot is empty.
		return players != null && players.Length > 0 && players[0] ? players[0].playerType : PlayerType.Undefined;
	}

	void RestartLevel()
	{
		Time.timeScale = 1f;
		// Reloads the mission scene that matches inARMode, with time running normally.
		UITransitionLevelLoad.instance.Activate(inARMode ? "Puzzle_AR" : "Puzzle");
	}

	public void QuitGame_UserRequested()
	{
		isPaused = false;
		Time.timeScale = 1f;
		UITransitionLevelLoad.instance.Activate("Map");
	}

	public void SaveLevelCompleted(bool saveNow)
	{
		// Levels marked dontSaveCompleted are never recorded as complete.
		if (!currLevelControl.dontSaveCompleted)
		{
			// Unread chats are cleared the first time the level is won only.
			SaveControl.instance.SetLevelComplete(currLevelControl.name, saveNow, true, !SaveControl.instance.GetLevelComplete(currLevelControl.name));
		}
	}

	// The players who fought keep their stats (health, perks, weapon) in the save and count the win: those of the
	// turn list (the party and any placed since) and the fallen.
	public void SetPlayersFought(bool fought)
	{
		// With false, nothing is saved.
		if (!fought)
		{
			return;
		}
		List<CharacterStateControl> characters = new List<CharacterStateControl>(characterTurnList);
		// Killed players were removed from the turn list, so both lists are joined to cover
		// everyone who took part.
		characters.AddRange(charactersKilled);
		foreach (CharacterStateControl character in characters)
		{
			PlayerStateControl player = character as PlayerStateControl;
			if (player)
			{
				SaveControl.instance.SavePlayerStats(player, false);
				SaveControl.instance.AddVictory(player.playerType);
			}
		}
	}

	public void AnalyticsLevelEndEvent(LevelEndType endType)
	{
		Dictionary<string, object> values = new Dictionary<string, object>();
		values["level"] = currLevelControl ? currLevelControl.name : "";
		values["endType"] = endType.ToString();
		// The round reached is sent; a defeat reports the round in which it happened.
		values["round"] = roundCount;
		Analytics.CustomEvent("gameLevelEnd", values);
	}

	#endregion

	#region pause and options

	public void Pause()
	{
		isPaused = true;
		// A timeScale of 0 stops scaled time, but coroutines that wait a frame keep running.
		Time.timeScale = 0f;
	}

	public void UnPause()
	{
		isPaused = false;
		Time.timeScale = 1f;
	}

	public void OptionsOpened()
	{
		Pause();
		if (uiTransitionOptions)
		{
			uiTransitionOptions.Activate();
		}
		if (optionsOpenedEvents != null)
		{
			optionsOpenedEvents();
		}
	}

	public void OptionsClosed()
	{
		UnPause();
		// After the level has ended, the game HUD stays off. Otherwise it returns, with the player
		// panel only when a living player is acting.
		if (!levelEnded)
		{
			uiTransitionGame.Activate();
			if (currCharacter is PlayerStateControl && currCharacter.IsAlive())
			{
				uiTransitionGame.ActivatePlayerCharacterUI(currCharacter);
			}
		}
		if (optionsClosedEvents != null)
		{
			optionsClosedEvents();
		}
	}

	#endregion
}
