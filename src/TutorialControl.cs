/*
 * Runs scripted in-level tutorials and a one-time live-help hint for a grid-based turn game,
 * holding back player input until the player does what each step asks. GeneratePaths first builds
 * pathInfo, a set of named, ordered tile paths, from the per-path indices stored on every field
 * element. TurnBegins reads the level's tutorial name once and starts the coroutine with that
 * name. Each coroutine shows messages, reveals a named path or marks a target, and then polls
 * canAdvanceTutorial. Gameplay code asks AcceptSelection and AcceptAttack whether a move or attack
 * is allowed; on success they set canAdvanceTutorial, which releases the waiting coroutine.
 * GeneratePaths must run before any call that reads pathInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using I2.Loc;
using DarkTonic.MasterAudio;

public class TutorialControl : MonoBehaviour {

	/// <summary>
	/// Pairs a field element with its position in one named path, so the elements can be sorted by
	/// that position before only the elements are kept.
	/// </summary>
	public struct PathCreationHelper {
		public FieldElement fieldElement;
		public int index;
		public PathCreationHelper(FieldElement fieldElement, int index) {
			this.index = index;
			this.fieldElement = fieldElement;
		}
	}

	/// <summary>
	/// Read by turn-ordering code through CheckForCustomRoundSort; the tutorials set
	/// FirstTurnBiasPlayers, and nothing in this class sets it back to None.
	/// </summary>
	public enum CustomTurnOrder {
		None,
		FirstTurnBiasPlayers
	};


	/// <summary>
	/// Decides how AcceptSelection and AcceptAttack respond. DISABLED lets every move and attack
	/// through. AWAITING_PATH accepts only a matching path, and AWAITING_ATTACK accepts only the
	/// marked target. AcceptSelection rejects every selection in AWAITING_COLLECT_ITEM, and
	/// AcceptAttack also returns false in that state.
	/// </summary>
	public enum TutorialState {
		DISABLED,
		AWAITING_PATH,
		AWAITING_ATTACK,
		AWAITING_COLLECT_ITEM
	}

	static TutorialControl pInstance;
	/// <summary>
	/// Lazy singleton: it returns the cached component, otherwise finds one in the scene, and only
	/// if none exists does it instantiate the prefab from Resources. OnDisable clears the cache, so
	/// the next access searches again.
	/// </summary>
	public static TutorialControl instance {
		get {
			if(pInstance) {
				return pInstance;
			}
			pInstance = GameObject.FindObjectOfType<TutorialControl>();
			if(!pInstance) {
				pInstance = (Instantiate(Resources.Load("Prefabs/TutorialControl/TutorialControl")) as GameObject).GetComponent<TutorialControl>();
			}
			return pInstance;
		}
	}

	[HideInInspector]
	public bool liveHelpEnabled;
	[HideInInspector]
	public CustomTurnOrder customTurnOrder;
	public Color fadeColor;
	/// <summary>
	/// Written by ActivateTutorialPath(string), ActivateTutorialTarget, DeactivateCurrentPath,
	/// DeactivateTarget and the ends of the later tutorials; read by the Accept methods.
	/// </summary>
	public TutorialState currentState = TutorialState.DISABLED;
	CharacterStateControl currentTutorialTarget;
	/// <summary>
	/// Path name mapped to its elements in ascending index order; built by GeneratePaths, and null
	/// until that runs.
	/// </summary>
	Dictionary<string, List<FieldElement>> pathInfo;
	bool debug;
	bool hasInit;
	bool tutorialCompleted;
	/// <summary>
	/// Handshake flag: a coroutine clears it before revealing a step, AcceptSelection or
	/// AcceptAttack sets it when the player complies, and the coroutine's wait loop then moves on.
	/// </summary>
	bool canAdvanceTutorial;
	bool showAttackScorePulse;
	/// <summary>
	/// Once true, TestSelectionForLiveHelpActivate does nothing more, so live help is offered at
	/// most once per instance.
	/// </summary>
	bool hasAlreadyDoneLiveHelp;
	/// <summary>
	/// Counts consecutive turns in which the player moved two tiles or fewer while the pathfinder
	/// could have gone further; a move longer than two tiles resets it.
	/// </summary>
	int numTimesHasMovedOneTile;
	List<FieldElement> liveHelpPath;
	bool showLiveHelp;



	/// <summary>
	/// Clearing the cached instance keeps the instance property from returning a disabled object
	/// after a scene change.
	/// </summary>
	void OnDisable() {
		pInstance = null;
	}

	public void Init() {
		liveHelpEnabled = SaveControl.instance.LiveHelpEnabled() && !MasterControl.instance.currLevelControl.neverAllowLiveHelp;
	}
	
	/// <summary>
	/// Scans every grid cell row by row. Each element's tutorialPathInfo maps a path name to that
	/// element's position in the path, and the element is added to that name's helper list. For
	/// example, cells carrying "Tutorial1" with indices 2, 0 and 1 end up ordered 0, 1, 2.
	/// Rebuilding replaces pathInfo completely. List.Sort is not stable, so elements sharing an
	/// index in one path come out in no fixed order.
	/// </summary>
	public void GeneratePaths() {
		GameField gameField = GameField.instance;
		int cols = gameField.GameFieldCols;
		int rows = gameField.GameFieldRows;
		Dictionary<string, List<PathCreationHelper>> paths = new Dictionary<string, List<PathCreationHelper>>();
		for(int r=0;r<rows;r++) {
			for(int c=0;c<cols;c++) {
				FieldElement fieldElement = gameField.fieldElements[c,r];
				if(fieldElement) {
					foreach(var info in fieldElement.tutorialPathInfo) {
						if(!paths.ContainsKey(info.Key)) {
							paths.Add(info.Key, new List<PathCreationHelper>());
						}
						paths[info.Key].Add(new PathCreationHelper(fieldElement, info.Value));
					}
				}
			}
		}
		foreach(var entry in paths) {
			entry.Value.Sort(SortListOfPathHelpers);
		}
		pathInfo = new Dictionary<string, List<FieldElement>>();
		foreach(var p in paths) {
			List<FieldElement> elements = new List<FieldElement>();
			for(int c=0;c<p.Value.Count;c++) {
				elements.Add(p.Value[c].fieldElement);
			}
			pathInfo.Add(p.Key, elements);
		}
	}

	/// <summary>
	/// Ascending comparison on index only; the element plays no part in the ordering.
	/// </summary>
	int SortListOfPathHelpers(PathCreationHelper h1, PathCreationHelper h2) {
		if(h1.index < h2.index) {
			return -1;
		}
		if(h1.index == h2.index) {
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// True when every selected element has a non-negative index in the named path; an empty
	/// selection yields true. The order of the elements is not checked.
	/// </summary>
	bool GetAreAllOnPath(string path, List<FieldElement> selection) {
		foreach(FieldElement e in selection) {
			if(e.GetTutorialPathIndex(path) == -1) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Gate for a player's drawn path. While a path is awaited, only the start and end tiles must
	/// match the revealed path, so any route between them is accepted. A match hides the path, sets
	/// state back to DISABLED through DeactivateCurrentPath and releases the waiting coroutine.
	/// During AWAITING_ATTACK every move is refused.
	/// </summary>
	public bool AcceptSelection(List<FieldElement> selection) {
		if(currentState == TutorialState.DISABLED) {
			return true;
		}
		if(currentState == TutorialState.AWAITING_ATTACK) {
			return false;
		}
		if(currentState == TutorialState.AWAITING_PATH) {
			if(SelectionRoughlyMatchesPath(selection, currentTutorialPath)) {
				DeactivateCurrentPath();
				if(!canAdvanceTutorial) {
					canAdvanceTutorial = true;
				}
				return true;
			}
			else {
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Gate for an attack. While a target is marked, only an attack on that exact character is
	/// accepted. This sets canAdvanceTutorial but leaves the state unchanged; DeactivateTarget
	/// resets it.
	/// </summary>
	public bool AcceptAttack(CharacterStateControl character) {
		if(currentState == TutorialState.DISABLED) {
			return true;
		}
		if(currentState == TutorialState.AWAITING_ATTACK) {
			if(character == currentTutorialTarget) {
				if(!canAdvanceTutorial) {
					canAdvanceTutorial = true;
				}
				return true;
			}
			else {
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Decides after each move whether to offer live help. A move of five or more tiles shows the
	/// player has learned to drag long paths, so help is switched off for good. Otherwise the
	/// character's pathfinder proposes a move. If it proposes five or more tiles and the player
	/// used two or fewer, help shows at once. If it proposes three or four and the player used two
	/// or fewer, the counter grows, and the third such turn shows help. For example, proposals of 4
	/// tiles against moves of 1, 2 and 1 reach a count of 3.
	/// </summary>
	public void TestSelectionForLiveHelpActivate(List<FieldElement> selection) {
		if(!hasAlreadyDoneLiveHelp) {
			showLiveHelp = false;
			if(selection.Count >= 5) {
				hasAlreadyDoneLiveHelp = true;
			}
			else {
				// Without an EnemyPathFinder on the current character no proposal can be made, so
				// nothing changes.
				EnemyPathFinder pathFinder = MasterControl.instance.currCharacter.GetComponent<EnemyPathFinder>();
				if(pathFinder) {
					liveHelpPath = pathFinder.GenerateMove();
					if(liveHelpPath.Count >= 5 && selection.Count <= 2) {
						showLiveHelp = true;
						return;
					}
					if(liveHelpPath.Count > 2 && selection.Count <= 2) {
						numTimesHasMovedOneTile++;
						if(numTimesHasMovedOneTile >= 3) {
							showLiveHelp = true;
							return;
						}
					}
					else if(selection.Count > 2) {
						numTimesHasMovedOneTile = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the live help that TestSelectionForLiveHelpActivate armed; it does nothing unless
	/// showLiveHelp is set. The flags are consumed first so the hint cannot repeat.
	/// </summary>
	public IEnumerator TestForLiveHelpYield() {
		if(showLiveHelp) {
			hasAlreadyDoneLiveHelp = true;
			showLiveHelp = false;
			UITransitionGame.instance.Disable();
			yield return new WaitForSeconds(0.2f);
			bool actionComplete = false;
			Action actionCompleteDelegate = () => {
				actionComplete = true;
			};
			// Viewport y runs from 0 at the bottom of the screen to 1 at the top. A character
			// below the middle, for example at y 0.3, gets its text placed high so the text does
			// not cover it; otherwise the text goes low.
			Vector3 viewPosition = CameraControl.instance.gameCamera.WorldToViewportPoint(MasterControl.instance.currCharacter.characterModelRef.transform.position);
			string msg = ScriptLocalization.Tutorial.LiveHelp_1;
			string title = ScriptLocalization.Tutorial.Title_Movement;
			if(viewPosition.y < 0.5f) {
				UITutorial.instance.ShowTextHigh(msg, title, actionCompleteDelegate, true);
			}
			else {
				UITutorial.instance.ShowTextLow(msg, title, actionCompleteDelegate, true);
			}
			while(!actionComplete) {
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
			// Reveals the proposed move without entering AWAITING_PATH, so the player's next move
			// is not restricted to it.
			if(liveHelpPath != null) {
				ActivateTutorialPath(liveHelpPath);
				actionComplete = false;
				msg = ScriptLocalization.Tutorial.LiveHelp_2;
				if(viewPosition.y < 0.5f) {
					UITutorial.instance.ShowTextHigh(msg, title, actionCompleteDelegate, true);
				}
				else {
					UITutorial.instance.ShowTextLow(msg, title, actionCompleteDelegate, true);
				}
				while(!actionComplete) {
					yield return null;
				}
				DeactivateAllPaths();
				FadeGrid(false);
			}
			yield return new WaitForSeconds(0.75f);
			UITransitionGame.instance.Enable(true);
			UITransitionGame.instance.EnablePlayerInfo();
		}
	}

	/// <summary>
	/// Checks only the endpoints: the first tiles must be the same object and so must the last
	/// tiles. A selection A-X-C matches the path A-B-C.
	/// </summary>
	bool SelectionRoughlyMatchesPath(List<FieldElement> selection, string pathName) {
		if(!pathInfo.ContainsKey(pathName)) {
			return false;
		}
		List<FieldElement> path = pathInfo[pathName];
		if(path[0] != selection[0]) {
			return false;
		}
		if(path[path.Count-1] != selection[selection.Count-1]) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Strict variant: same length and the same element at every position, in order.
	/// </summary>
	bool SelectionMatchesPath(List<FieldElement> selection, string pathName) {
		if(!pathInfo.ContainsKey(pathName)) {
			return false;
		}
		List<FieldElement> path = pathInfo[pathName];
		if(path.Count != selection.Count) {
			return false;
		}
		for(int c=0;c<path.Count;c++) {
			if(path[c] != selection[c]) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the first path whose length equals the selection's and which contains every selected
	/// element, or an empty string when none qualifies. Dictionary enumeration order decides which
	/// path wins when several fit.
	/// </summary>
	string GetValidPath(List<FieldElement> selection) {
		string validPath = "";
		List<string> possiblePaths = new List<string>();
		foreach(var entry in pathInfo) {
			if(entry.Value.Count == selection.Count) {
				possiblePaths.Add(entry.Key);
			}
		}
		if(possiblePaths.Count > 0) {
			foreach(string path in possiblePaths) {
				if(GetAreAllOnPath(path, selection)) {
					validPath = path;
					break;
				}
			}
		}
		return validPath;
	}

	public void Test() {
		Debug.Log("TutorialControl test");
	}



	string currentTutorialPath = "";
	string currentTutorial = "";
	/// <summary>
	/// StartCoroutine with a string starts the coroutine method of that name on this component, so
	/// the level's tutorialName must exactly match one of the IEnumerator methods below.
	/// </summary>
	public void BeginTutorial() {
		if(!string.IsNullOrEmpty(currentTutorial)) {
			StartCoroutine(currentTutorial);
		}
	}

	/// <summary>
	/// Timed, non-interactive version of live help. It runs only if the current character has a
	/// pathfinder, and it reveals the proposed move for 2.5 seconds without gating input.
	/// </summary>
	IEnumerator LiveHelp() {
		EnemyPathFinder pathFinder = MasterControl.instance.currCharacter.GetComponent<EnemyPathFinder>();
		if(pathFinder) {
			UITransitionGame.instance.Disable();
			yield return new WaitForSeconds(1f);
			UITutorial.instance.ShowTextHigh("Need some help?" + Environment.NewLine + "Drag a path to move around.", "", null, false);
			yield return new WaitForSeconds(2.5f);
			UITutorial.instance.HideAll();
			yield return new WaitForSeconds(1f);
			List<FieldElement> activatedPath = pathFinder.GenerateMove();
			if(activatedPath.Count > 0) {
				ActivateTutorialPath(activatedPath);
			}
			yield return new WaitForSeconds(2.5f);
			DeactivateAllPaths();
			FadeGrid(false);
			yield return new WaitForSeconds(0.5f);
			UITutorial.instance.ShowTextHigh("The longer the path, the more damage your next attack will do.", "", null, false);
			yield return new WaitForSeconds(2.5f);
			UITutorial.instance.HideAll();
			yield return new WaitForSeconds(1f);
			UITransitionGame.instance.Enable(true);
		}
	}

	/// <summary>
	/// Returns false and a null path when the name is unknown; otherwise it returns the stored list
	/// itself, not a copy.
	/// </summary>
	public bool GetTutorialPath(string pathName, out List<FieldElement> thePath) {
		thePath = null;
		if(!pathInfo.ContainsKey(pathName)) {
			return false;
		}
		thePath = pathInfo[pathName];
		return true;
	}

	/// <summary>
	/// Affects only the controllers MasterControl reports as active when this is called.
	/// </summary>
	void DisablePlayerInput() {
		List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();
		for(int c=0;c<players.Count;c++) {
			players[c].disablePlayerInput = true;
		}
	}

	void EnablePlayerInput() {
		List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();
		for(int c=0;c<players.Count;c++) {
			players[c].disablePlayerInput = false;
		}
	}

	/// <summary>
	/// Scripted first tutorial. It plays dialogue, spawns collectibles, then walks through four
	/// forced paths and two forced attacks. Before each step it clears canAdvanceTutorial, reveals
	/// the step and re-enables input, then waits for the Accept methods to set the flag. Between
	/// steps it waits for the turn's EvaluateTurn state or for the turn to leave the players and
	/// come back.
	/// </summary>
	IEnumerator FirstTutorial() {
		UIEnemyStatus.instance.disabled = true;
		// Biases the first round toward players so the player moves before enemies act.
		customTurnOrder = CustomTurnOrder.FirstTurnBiasPlayers;
		DisablePlayerInput();
		UITransitionGame.instance.Disable();
		yield return new WaitForSeconds(0.75f);
		bool dialogueComplete = false;
		Action dialogueEndDelegate = () => {
			dialogueComplete = true;
		};
		DialogueController2.instance.LoadDialogue("Comic/Tutorial-RoseRemembers", dialogueEndDelegate);
		while(!dialogueComplete) {
			yield return null;
		}
		UITransitionGame.instance.Enable(false);
		yield return new WaitForSeconds(1f);
		bool actionComplete = false;
		Action actionCompleteDelegate = () => {
			actionComplete = true;
		};
		// Turns off manual spawning, then waits until the collectibles have finished spawning.
		MasterControl.instance.currLevelControl.manualSpawnCollectibleGrid = false;
		CollectibleControl.instance.SpawnCollectibles(actionCompleteDelegate);
		while(!actionComplete) {
			yield return null;
		}
		UITransitionGame.instance.Disable();
		dialogueComplete = false;
		DialogueController2.instance.LoadDialogue("Comic/Tutorial-RoseSeesGrid", dialogueEndDelegate);
		while(!dialogueComplete) {
			yield return null;
		}
		UITransitionGame.instance.Enable(true);
		yield return new WaitForSeconds(0.5f);
		actionComplete = false;
		UITutorial.instance.ShowTextHigh(ScriptLocalization.Tutorial.Melee_1, ScriptLocalization.Tutorial.Title_Actions, actionCompleteDelegate, true);
		while(!actionComplete) {
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		// Cleared before the path is revealed so the wait below cannot end on an earlier, stale
		// acceptance.
		canAdvanceTutorial = false;
		ActivateTutorialPath("Tutorial1");
		UITutorial.instance.ShowTextHigh(ScriptLocalization.Tutorial.Melee_2, "", null, false);
		EnablePlayerInput();
		while(!canAdvanceTutorial) {
			yield return null;
		}
		UITutorial.instance.HideAll();
		DisablePlayerInput();
		UITransitionGame.instance.Disable();
		yield return new WaitForSeconds(0.1f);
		// Waits until the move finishes resolving and the character reaches EvaluateTurn before
		// the next path is shown.
		while(MasterControl.instance.currCharacter.state != CharacterStateControl.State.EvaluateTurn) {
			yield return null;
		}
		yield return new WaitForSeconds(0.4f);
		canAdvanceTutorial = false;
		ActivateTutorialPath("Tutorial2");
		UITutorial.instance.ShowTextHigh(ScriptLocalization.Tutorial.Melee_3, "", null, false);
		EnablePlayerInput();
		UITransitionGame.instance.Enable(true);
		while(!canAdvanceTutorial) {
			yield return null;
		}
		UITutorial.instance.HideAll();
		// Two loops: the first waits for the turn to pass to a non-player, the second for control
		// to return to a player, so the next step starts on a fresh player turn.
		while(MasterControl.instance.currCharacter is PlayerStateControl) {
			yield return null;
		}
		while(!(MasterControl.instance.currCharacter is PlayerStateControl)) {
			yield return null;
		}
		DisablePlayerInput();
		yield return new WaitForSeconds(0.5f);
		UITutorial.instance.ShowTextLow(ScriptLocalization.Tutorial.Melee_4, ScriptLocalization.Tutorial.Title_MeleeCombat, null, false);
		canAdvanceTutorial = false;
		ActivateTutorialPath("Tutorial3");
		EnablePlayerInput();
		while(!canAdvanceTutorial) {
			yield return null;
		}
		UITutorial.instance.HideAll();
		yield return new WaitForSeconds(0.1f);
		while(MasterControl.instance.currCharacter.state != CharacterStateControl.State.EvaluateTurn) {
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		UITutorial.instance.ShowTextLow(ScriptLocalization.Tutorial.Melee_5, ScriptLocalization.Tutorial.Title_MeleeCombat, null, false);
		canAdvanceTutorial = false;
		LevelControlManageTutorialEnemies levelControlManageEnemies = MasterControl.instance.currLevelControl.GetComponent<LevelControlManageTutorialEnemies>();
		ActivateTutorialTarget(levelControlManageEnemies.roach0);
		// Also ends if the roach dies by other means, so the tutorial cannot stall on a dead
		// target.
		while(!canAdvanceTutorial && levelControlManageEnemies.roach0.IsAlive()) {
			yield return null;
		}
		UITutorial.instance.HideAll();
		while(MasterControl.instance.currCharacter is PlayerStateControl) {
			yield return null;
		}
		while(!(MasterControl.instance.currCharacter is PlayerStateControl)) {
			yield return null;
		}
		DisablePlayerInput();
		yield return new WaitForSeconds(1f);
		UITutorial.instance.ShowTextMidLeft(ScriptLocalization.Tutorial.Melee_6, "", null, false);
		canAdvanceTutorial = false;
		ActivateTutorialPath("Tutorial4");
		EnablePlayerInput();
		while(!canAdvanceTutorial) {
			yield return null;
		}
		UITutorial.instance.HideAll();
		while(MasterControl.instance.currCharacter.state != CharacterStateControl.State.EvaluateTurn) {
			yield return null;
		}
		yield return new WaitForSeconds(0.75f);
		UITransitionGame.instance.Enable(false);
		UITransitionGame.instance.EnablePlayerInfo();
		UITransitionGame.instance.EnableTurnInfo();
		yield return new WaitForSeconds(2f);
		// Highlights the attack score while the player makes the second forced attack, and hides
		// it again once that attack is accepted.
		UITransitionGame.instance.uiActiveCharacter.attackGroup.ShowAttackScoreCallout(true);
		UITutorial.instance.ShowTextMidLeft(ScriptLocalization.Tutorial.Melee_7, "", null, false);
		canAdvanceTutorial = false;
		ActivateTutorialTarget(levelControlManageEnemies.roach1);
		while(!canAdvanceTutorial && levelControlManageEnemies.roach1.IsAlive()) {
			yield return null;
		}
		UITransitionGame.instance.uiActiveCharacter.attackGroup.ShowAttackScoreCallout(false);
		DeactivateTarget();
		UITutorial.instance.HideAll();
		while(MasterControl.instance.currCharacter is PlayerStateControl) {
			yield return null;
		}
		while(!(MasterControl.instance.currCharacter is PlayerStateControl)) {
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		actionComplete = false;
		PlayerStateControl player = MasterControl.instance.currCharacter as PlayerStateControl;
		// Shown only when the player still has two or more actions. It closes when the player
		// dismisses it or once the remaining actions drop below two.
		if(player && player.numActionsRemainThisTurn >= 2) {
			UITutorial.instance.ShowTextMid(ScriptLocalization.Tutorial.Melee_8, "", actionCompleteDelegate, true);
			while(!actionComplete && player.numActionsRemainThisTurn >= 2) {
				yield return null;
			}
		}
		UIEnemyStatus.instance.disabled = false;
		// Wait for the last roach to be dead
		while(levelControlManageEnemies.roach2.IsAlive()) {
			yield return null;
		}
		// Marked complete only after the last roach is dead; GetTutorialCompleted reports this
		// flag.
		tutorialCompleted = true;
	}

	/// <summary>
	/// If the saved flag says this tutorial is done, it only re-enables the HUD panels it would
	/// otherwise unlock. Otherwise it teaches ranged attacks with one forced path, and it stores
	/// completion only after the last message is dismissed.
	/// </summary>
	IEnumerator RangedTutorial() {
		if(SaveControl.instance.GetRangedTutorialCompleted()) {
			UITransitionGame.instance.EnablePlayerInfo();
			UITransitionGame.instance.EnableTurnInfo();
			MasterControl.instance.currLevelControl.manualActivatePlayerInfo = false;
		}
		else {
			UIEnemyStatus.instance.disabled = true;
			customTurnOrder = CustomTurnOrder.FirstTurnBiasPlayers;
			DisablePlayerInput();
			yield return new WaitForSeconds(0.2f);
			bool actionComplete = false;
			Action actionCompleteDelegate = () => {
				actionComplete = true;
			};
			actionComplete = false;
			UITutorial.instance.ShowTextHigh(ScriptLocalization.Tutorial.Ranged_1, ScriptLocalization.Tutorial.Title_RangedCombat, actionCompleteDelegate, true);
			while(!actionComplete) {
				yield return null;
			}
			yield return new WaitForSeconds(0.2f);
			for(int c=0;c<MasterControl.instance.characterTurnList.Count;c++) {
				// Brightens the vision display of player characters that have one, and is turned
				// off again after the path is accepted.
				if(MasterControl.instance.characterTurnList[c] is PlayerStateControl && MasterControl.instance.characterTurnList[c].characterVision) {
					MasterControl.instance.characterTurnList[c].characterVision.TutorialCharacterVisionColorBright(true);
				}
			}
			canAdvanceTutorial = false;
			ActivateTutorialPath("RangedPath");
			UITutorial.instance.ShowTextHigh(ScriptLocalization.Tutorial.Ranged_2, ScriptLocalization.Tutorial.Title_RangedCombat, null, false);
			EnablePlayerInput();
			while(!canAdvanceTutorial) {
				yield return null;
			}
			UITutorial.instance.HideAll();
			DisablePlayerInput();
			for(int c=0;c<MasterControl.instance.characterTurnList.Count;c++) {
				if(MasterControl.instance.characterTurnList[c] is PlayerStateControl && MasterControl.instance.characterTurnList[c].characterVision) {
					MasterControl.instance.characterTurnList[c].characterVision.TutorialCharacterVisionColorBright(false);
				}
			}
			while(MasterControl.instance.currCharacter.state != CharacterStateControl.State.EvaluateTurn) {
				yield return null;
			}
			yield return new WaitForSeconds(0.2f);
			actionComplete = false;
			UITutorial.instance.ShowTextLow(ScriptLocalization.Tutorial.Ranged_3, ScriptLocalization.Tutorial.Title_RangedCombat, actionCompleteDelegate, true);
			while(!actionComplete) {
				yield return null;
			}
			EnablePlayerInput();
			UITransitionGame.instance.EnablePlayerInfo();
			UITransitionGame.instance.EnableTurnInfo();
			SaveControl.instance.SetRangedTutorialCompleted();
			UIEnemyStatus.instance.disabled = false;
			MasterControl.instance.currLevelControl.manualActivatePlayerInfo = false;
		}
	}

	/// <summary>
	/// The first-time branch introduces the combat powers with the grid dimmed and the buttons
	/// locked. It falls through to the shared ending, which unlocks them and saves completion. When
	/// already completed, it returns early, so that ending runs only after the first-time branch.
	/// </summary>
	public IEnumerator PowerTutorial() {
		if(SaveControl.instance.GetPowerTutorialCompleted()) {
			UITransitionGame.instance.EnablePlayerInfo();
			UITransitionGame.instance.EnableTurnInfo();
			MasterControl.instance.currLevelControl.manualActivatePlayerInfo = false;
			UIOpenOptions.instance.disable = false;
			UIOpenOptions.instance.Activate();
			yield break;
		}
		else {
			UIOpenOptions.instance.Deactivate();
			UIEnemyStatus.instance.disabled = true;
			customTurnOrder = CustomTurnOrder.FirstTurnBiasPlayers;
			DisablePlayerInput();
			yield return new WaitForSeconds(0.2f);
			bool actionComplete = false;
			Action actionCompleteDelegate = () => {
				actionComplete = true;
			};
			actionComplete = false;
			UITutorial.instance.ShowTextActivePlayer(ScriptLocalization.Tutorial.Power_1, ScriptLocalization.Tutorial.Title_CombatPowers, actionCompleteDelegate, true);
			while(!actionComplete) {
				yield return null;
			}
			FadeGridAll(true);
			// Slots 0 to 3 are the combat powers. Their ready effects start at staggered delays of
			// 0.5, 0.7, 0.9 and 1.1 seconds, while the buttons stay non-interactive.
			// uiSpecialPowers must hold at least five entries, because slot 4 is used next.
			for(int c=0;c<4;c++) {
				UITransitionGame.instance.uiSpecialPowers[c].Activate(MasterControl.instance.currCharacter);
				UITransitionGame.instance.uiSpecialPowers[c].SetButtonInteractable(false);
				UITransitionGame.instance.uiSpecialPowers[c].ForceActivateReadyFX(0.5f + c*0.2f);
			}
			yield return new WaitForSeconds(1.5f);
			actionComplete = false;
			UITutorial.instance.ShowTextActivePlayer(ScriptLocalization.Tutorial.Power_2, "", actionCompleteDelegate, true);
			while(!actionComplete) {
				yield return null;
			}
			UITransitionGame.instance.uiSpecialPowers[4].Activate(MasterControl.instance.currCharacter);
			UITransitionGame.instance.uiSpecialPowers[4].SetButtonInteractable(false);
			UITransitionGame.instance.uiSpecialPowers[4].ForceActivateAlternateFX(0.5f);
			yield return new WaitForSeconds(1f);
			actionComplete = false;
			UITutorial.instance.ShowTextActivePlayer(ScriptLocalization.Tutorial.Power_3, ScriptLocalization.Tutorial.Title_JusticePowers, actionCompleteDelegate, true);
			while(!actionComplete) {
				yield return null;
			}
			yield return new WaitForSeconds(0.2f);
			actionComplete = false;
			string msg = ScriptLocalization.Tutorial.Power_4;
			// Every "#" in the localized text is replaced with the path length constant before
			// display.
			msg = msg.Replace("#", CharacterStateControl.SpawnJusticeCoinPathLength.ToString());
			UITutorial.instance.ShowTextActivePlayer(msg, "", actionCompleteDelegate, true);
			while(!actionComplete) {
				yield return null;
			}
		}
		UITransitionGame.instance.EnablePlayerInfo();
		UITransitionGame.instance.EnableTurnInfo();
		yield return new WaitForSeconds(1f);
		FadeGridAll(false);

		EnablePlayerInput();
		// Unlocks all five power buttons that the first-time branch locked.
		for(int c=0;c<5;c++) {
			UITransitionGame.instance.uiSpecialPowers[c].SetButtonInteractable(true);
		}
		UITutorial.instance.powerMessage.ActivateAsNeeded();
		SaveControl.instance.SetPowerTutorialCompleted();
		UIEnemyStatus.instance.disabled = false;
		UIOpenOptions.instance.disable = false;
		UIOpenOptions.instance.Activate();
		MasterControl.instance.currLevelControl.manualActivatePlayerInfo = false;
	}

	/// <summary>
	/// When not yet done, it waits frame by frame until a player character is active, then shows
	/// two hard-coded messages with input off. The shared ending restores input, the HUD and
	/// options, sets currentState to DISABLED and marks the tutorial complete for this level.
	/// </summary>
	public IEnumerator JusticeTerminalTutorial() {
		if(SaveControl.instance.GetJusticeTerminalTutorialComplete()) {
			UITransitionGame.instance.EnablePlayerInfo();
			UITransitionGame.instance.EnableTurnInfo();
			MasterControl.instance.currLevelControl.manualActivatePlayerInfo = false;
			UIOpenOptions.instance.disable = false;
			UIOpenOptions.instance.Activate();
			yield break;
		}
		else {
			while(MasterControl.instance.currCharacter.characterType != CharacterType.Player_Char) {
				yield return new WaitForEndOfFrame();
			}
			UIOpenOptions.instance.Deactivate();
			UITransitionGame.instance.Disable();
			UIEnemyStatus.instance.disabled = true;
			DisablePlayerInput();
			yield return new WaitForSeconds(0.2f);
			bool actionComplete = false;
			Action actionCompleteDelegate = () => {
				actionComplete = true;
			};
			UITutorial.instance.ShowTextMidLeft("To complete this mission, you must use Prime's Prisoner Transfer power on each Justice Terminal.", "PRIME", actionCompleteDelegate, true);
			while(!actionComplete) {
				yield return null;
			}
			actionComplete = false;
			UITutorial.instance.ShowTextMidLeft("Prisoner Transfer is charged like a combat power.\nWhen charged, move Prime next to a Terminal and target the Terminal with that power.", "PRIME", actionCompleteDelegate, true);
			yield return new WaitForSeconds(0.3f);
			while(!actionComplete) {
				yield return null;
			}
		}
		UITransitionGame.instance.Enable(true);
		UITransitionGame.instance.EnablePlayerInfo();
		UITransitionGame.instance.EnableTurnInfo();
		yield return new WaitForSeconds(0.5f);
		FadeGridAll(false);
		EnablePlayerInput();
		EnvironmentControl.instance.activeObjectFX.Activate();
		UIEnemyStatus.instance.disabled = false;
		UIOpenOptions.instance.disable = false;
		UIOpenOptions.instance.Activate();
		MasterControl.instance.currLevelControl.manualActivatePlayerInfo = false;
		tutorialCompleted = true;
		currentState = TutorialState.DISABLED;
		yield return null;
	}

	/// <summary>
	/// Same structure as the other once-only tutorials. The first time, it reveals the path named
	/// "cover" 0.3 seconds into the second message. The shared ending hides every path, restores
	/// the HUD and input, saves completion and sets currentState to DISABLED.
	/// </summary>
	public IEnumerator CoverTutorial() {
		if(SaveControl.instance.GetCoverTutorialCompleted()) {
			UITransitionGame.instance.EnablePlayerInfo();
			UITransitionGame.instance.EnableTurnInfo();
			MasterControl.instance.currLevelControl.manualActivatePlayerInfo = false;
			UIOpenOptions.instance.disable = false;
			UIOpenOptions.instance.Activate();
			yield break;
		}
		else {
			while(MasterControl.instance.currCharacter.characterType != CharacterType.Player_Char) {
				yield return new WaitForEndOfFrame();
			}
			UIOpenOptions.instance.Deactivate();
			UITransitionGame.instance.Disable();
			UIEnemyStatus.instance.disabled = true;
			DisablePlayerInput();
			yield return new WaitForSeconds(0.2f);
			bool actionComplete = false;
			Action actionCompleteDelegate = () => {
				actionComplete = true;
			};
			actionComplete = false;
			UITutorial.instance.ShowTextMidLeft(ScriptLocalization.Tutorial.Cover_1, ScriptLocalization.Tutorial.Title_TakeCover, actionCompleteDelegate, true);
			while(!actionComplete) {
				yield return null;
			}
			actionComplete = false;
			UITutorial.instance.ShowTextMidLeft(ScriptLocalization.Tutorial.Cover_2, ScriptLocalization.Tutorial.Title_TakeCover, actionCompleteDelegate, true);
			yield return new WaitForSeconds(0.3f);
			// This also sets AWAITING_PATH, so only a path matching "cover" is accepted until the
			// ending resets currentState.
			ActivateTutorialPath("cover");
			while(!actionComplete) {
				yield return null;
			}
		}
		DeactivateAllPaths();
		UITransitionGame.instance.Enable(true);
		UITransitionGame.instance.EnablePlayerInfo();
		UITransitionGame.instance.EnableTurnInfo();
		yield return new WaitForSeconds(0.5f);
		FadeGridAll(false);
		EnablePlayerInput();
		EnvironmentControl.instance.activeObjectFX.Activate();
		SaveControl.instance.SetCoverTutorialCompleted();
		UIEnemyStatus.instance.disabled = false;
		UIOpenOptions.instance.disable = false;
		UIOpenOptions.instance.Activate();
		MasterControl.instance.currLevelControl.manualActivatePlayerInfo = false;
		tutorialCompleted = true;
		currentState = TutorialState.DISABLED;
		yield return null;
	}

	/// <summary>
	/// Same structure as the other once-only tutorials, except that it dims the level while keeping
	/// non-player character models visible.
	/// </summary>
	public IEnumerator SevenTutorial() {
		if(SaveControl.instance.GetSevenTutorialCompleted()) {
			UITransitionGame.instance.EnablePlayerInfo();
			UITransitionGame.instance.EnableTurnInfo();
			MasterControl.instance.currLevelControl.manualActivatePlayerInfo = false;
			UIOpenOptions.instance.disable = false;
			UIOpenOptions.instance.Activate();
			yield break;
		}
		else {
			while(MasterControl.instance.currCharacter.characterType != CharacterType.Player_Char) {
				yield return new WaitForEndOfFrame();
			}
			UIOpenOptions.instance.Deactivate();
			UITransitionGame.instance.Disable();
			UIEnemyStatus.instance.disabled = true;
			DisablePlayerInput();
			List<CharacterStateControl> characters = MasterControl.instance.characterTurnList;
			// Models of every non-player character in the turn list are excluded from the fade so
			// they stand out; FadeGridAll(false) in the shared ending restores colour and health
			// bars.
			List<GameObject> exceptions = new List<GameObject>();
			for(int c=0;c<characters.Count;c++) {
				if(!(characters[c] is PlayerStateControl)) {
					exceptions.Add(characters[c].characterModelRef.gameObject);
				}
			}
			FadeGridAllExcept(exceptions);
			yield return new WaitForSeconds(0.2f);
			bool actionComplete = false;
			Action actionCompleteDelegate = () => {
				actionComplete = true;
			};
			actionComplete = false;
			UITutorial.instance.ShowTextMid(ScriptLocalization.Tutorial.Seven_1, ScriptLocalization.Tutorial.Title_Seven, actionCompleteDelegate, true);
			while(!actionComplete) {
				yield return null;
			}
			actionComplete = false;
			UITutorial.instance.ShowTextMid(ScriptLocalization.Tutorial.Seven_2, ScriptLocalization.Tutorial.Title_Seven, actionCompleteDelegate, true);
			yield return new WaitForSeconds(0.3f);
			while(!actionComplete) {
				yield return null;
			}
		}
		UITransitionGame.instance.Enable(true);
		UITransitionGame.instance.EnablePlayerInfo();
		UITransitionGame.instance.EnableTurnInfo();
		yield return new WaitForSeconds(0.5f);
		FadeGridAll(false);
		EnablePlayerInput();
		EnvironmentControl.instance.activeObjectFX.Activate();
		SaveControl.instance.SetSevenTutorialCompleted();
		UIEnemyStatus.instance.disabled = false;
		UIOpenOptions.instance.disable = false;
		UIOpenOptions.instance.Activate();
		MasterControl.instance.currLevelControl.manualActivatePlayerInfo = false;
		tutorialCompleted = true;
		currentState = TutorialState.DISABLED;
		yield return null;
	}

	/// <summary>
	/// Reveals each element with a delay growing along the path: the first at 0.2 seconds, the
	/// second at 0.4, the third at 0.6, so the path appears to draw itself. It dims lightmapped
	/// geometry and plays a sound. It does not change currentState, so callers decide whether input
	/// is gated.
	/// </summary>
	public void ActivateTutorialPath(List<FieldElement> elements) {
		int i = 0;
		foreach(FieldElement e in elements) {
			EnvironmentControl.instance.activeObjectFX.Disable();
			e.ShowTutorialPath(0.2f + i*0.2f);
			i++;
		}
		FadeGrid(true);
		MasterAudio.PlaySound("Path Revealed");
	}

	/// <summary>
	/// Records the name and enters AWAITING_PATH before looking up the path, so AcceptSelection
	/// compares later moves against this name.
	/// </summary>
	public void ActivateTutorialPath(string pathName) {
		currentTutorialPath = pathName;
		currentState = TutorialState.AWAITING_PATH;
		if(pathInfo.ContainsKey(pathName)) {
			ActivateTutorialPath(pathInfo[pathName]);
		}
		else {
			Debug.Log("TutorialControl: tried to activate a path, but none found with name: " + pathName);
		}
	}

	/// <summary>
	/// Searches the whole scene rather than pathInfo, so it also clears list-based reveals such as
	/// live help. Only elements with a floor piece are hidden. It does not change state or the
	/// fade.
	/// </summary>
	public void DeactivateAllPaths() {
		FieldElement[] fieldElements = GameObject.FindObjectsOfType<FieldElement>();
		foreach(FieldElement e in fieldElements) {
			if(e.floorPieceRef) {
				e.HideTutorialPath();
			}
		}
	}

	/// <summary>
	/// Undoes ActivateTutorialPath(string): it returns to DISABLED, hides only that path's
	/// elements, clears the name and restores scene colour over 0.3 seconds.
	/// </summary>
	public void DeactivateCurrentPath() {
		currentState = TutorialState.DISABLED;
		if(pathInfo.ContainsKey(currentTutorialPath)) {
			foreach(FieldElement e in pathInfo[currentTutorialPath]) {
				e.HideTutorialPath();
			}
		}
		currentTutorialPath = "";
		FadeGrid(false);
	}

	public void ActivateTutorialTarget(CharacterStateControl target) {
		currentTutorialTarget = target;
		currentState = TutorialState.AWAITING_ATTACK;
	}

	/// <summary>
	/// Clears the target and returns to DISABLED, so later attacks are no longer restricted.
	/// </summary>
	public void DeactivateTarget() {
		currentTutorialTarget = null;
		currentState = TutorialState.DISABLED;
	}

	/// <summary>
	/// Fades only lightmapped geometry to fadeColor over 0.3 seconds, or resets the colour; health
	/// bars are left alone.
	/// </summary>
	void FadeGrid(bool on) {
		if(on) {
			FlashFXControl.instance.FadeToColor(fadeColor, 0.3f, FlashFXControl.ColorBehaviour.Blend, FlashFXControl.RenderBehaviour.LightmappedGeo);
		}
		else {
			FlashFXControl.instance.ResetColor(0.3f);
		}
	}

	/// <summary>
	/// Fades everything using the overlay behaviour and hides health bars, which would otherwise
	/// show above the dimmed scene; off restores both.
	/// </summary>
	void FadeGridAll(bool on) {
		if(on) {
			FlashFXControl.instance.FadeToColor(fadeColor, 0.3f, FlashFXControl.ColorBehaviour.Blend, FlashFXControl.RenderBehaviour.OverlayAll);
			SetHealthBarVisibility(false);
		}
		else {
			FlashFXControl.instance.ResetColor(0.3f);
			SetHealthBarVisibility(true);
		}
	}

	void FadeGridAllExcept(List<GameObject> exceptions) {
		FlashFXControl.instance.SetupSpecialCaseOcclusion(exceptions, true);
		FlashFXControl.instance.FadeToColor(fadeColor, 0.3f, FlashFXControl.ColorBehaviour.Blend, FlashFXControl.RenderBehaviour.LightmappedGeo);
		SetHealthBarVisibility(false);
	}

	/// <summary>
	/// Skips entries that are null or dead, so only living characters get their health bar toggled.
	/// </summary>
	void SetHealthBarVisibility(bool isVisible) {
		for(int c=0;c<MasterControl.instance.characterTurnList.Count;c++) {
			CharacterStateControl characterControl = MasterControl.instance.characterTurnList[c];
			if(characterControl && characterControl.IsAlive()) {
				if(!isVisible) {
					characterControl.characterModelRef.HealthBarDeactivate();
				}
				else {
					characterControl.characterModelRef.HealthBarActivate();
				}
			}
		}
	}

	/// <summary>
	/// Runs its body only on the first call for this instance. A level without a tutorial name
	/// starts nothing.
	/// </summary>
	public void TurnBegins() {
		if(!hasInit) {
			hasInit = true;
			currentTutorial = MasterControl.instance.currLevelControl.tutorialName;
			if(!string.IsNullOrEmpty(currentTutorial)) {
				BeginTutorial();
			}
		}
	}

	public CustomTurnOrder CheckForCustomRoundSort() {
		return customTurnOrder;
	}

	/// <summary>
	/// Set at the end of FirstTutorial and the three tutorials that share the JusticeTerminal
	/// ending; RangedTutorial and PowerTutorial never set it.
	/// </summary>
	public bool GetTutorialCompleted() {
		return tutorialCompleted;
	}

}
