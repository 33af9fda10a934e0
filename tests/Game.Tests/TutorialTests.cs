using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The first lesson (TutorialControl.FirstTutorial), which the map's first mission runs, and the live help of a mission.
public class TutorialTests
{
	// The lesson as the player plays it: each prompt (a Tutorial/ term), then what it waits for: a press, the pad's moves
	// along the marked path (Right, Left, Up, Down) or a strike at a roach.
	static readonly string[][] Lesson = {
		new[] { "Melee_1", "press" },
		new[] { "Melee_2", "RR" },
		new[] { "Melee_3", "UL" },
		new[] { "Melee_4", "LURRRRR" },
		new[] { "Melee_5", "roach0" },
		new[] { "Melee_6", "DLLDRRD" },
		new[] { "Melee_7", "roach1" },
		new[] { "Melee_8", "LLDRRDR roach2" } };

	// The text of the tutorial box on screen ("" when none is).
	internal static string Prompt()
	{
		UITransition box = Array.Find(UITutorial.instance.GetComponentsInChildren<UITransition>(), t => t.isActivated);
		return box ? box.GetComponentInChildren<Text>().text : "";
	}

	// Runs frames until done, pressing through each conversation on the way.
	static void Until(Func<bool> done)
	{
		Play.Until(() => {
			if (DialogueController2.instance.dialoguePlaying) Play.Press("Submit");
			return done();
		});
	}

	static void Answer(MasterControl mc, string answer)
	{
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		if (answer == "press") {
			Play.Press("Submit");
			return;
		}
		Until(() => !DialogueController2.instance.dialoguePlaying && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		if (answer.StartsWith("roach")) {
			LevelControlManageTutorialEnemies roaches = mc.currLevelControl.GetComponent<LevelControlManageTutorialEnemies>();
			CharacterStateControl roach = answer == "roach0" ? roaches.roach0 : answer == "roach1" ? (CharacterStateControl)roaches.roach1 : roaches.roach2;
			rose.selectionControlRef.ForceClickOn(roach.characterFieldElement);
			Until(() => !roach.IsAlive());
			return;
		}
		for (int i = 0; i < answer.Length; i++) {
			char d = answer[i];
			MissionTests.DrawPath(rose, d == 'R' ? 1f : d == 'L' ? -1f : 0f, d == 'U' ? 1f : d == 'D' ? -1f : 0f, i + 1);
		}
		Play.Press("Submit");
	}

	// Plays the lesson from the first turn of the mission to its victory screen; onPrompt sees each step's prompt up.
	static void PlayLesson(MasterControl mc, Action<int> onPrompt = null)
	{
		for (int step = 0; step < Lesson.Length; step++) {
			string prompt = ScriptLocalization.Get("Tutorial/" + Lesson[step][0]);
			Until(() => Prompt().EndsWith(prompt));
			if (onPrompt != null) onPrompt(step);
			foreach (string answer in Lesson[step][1].Split(' ')) Answer(mc, answer);
		}
		Until(() => mc.uiTransitionGameCompleteTokens.isActivated);
	}

	static FieldElement PathEnd(string path)
	{
		List<FieldElement> tiles;
		Assert.True(TutorialControl.instance.GetTutorialPath(path, out tiles));
		return tiles[tiles.Count - 1];
	}

	[Fact]
	public void TheFirstMissionFromTheMapTeachesItsLessonStepByStepAndIsWonAtItsEnd()
	{
		MasterControl mc = Play.StartMission(Chapter.Chapter1, "Docks");
		Assert.Equal(ScriptLocalization.ObjectiveName.LearnTheBasics, mc.currLevelControl.GetPrimaryObjective().GetUIMissionName());
		PlayerStateControl rose = mc.GetActivePlayerControllers()[0];
		LevelControlManageTutorialEnemies roaches = mc.currLevelControl.GetComponent<LevelControlManageTutorialEnemies>();
		PlayLesson(mc, step => {
			if (step == 1) {
				// The first move is marked, and a move elsewhere is refused.
				Assert.Equal(TutorialControl.TutorialState.AWAITING_PATH, TutorialControl.instance.currentState);
				FieldElement start = rose.characterFieldElement;
				Answer(mc, "D");
				Play.Frames(30);
				Assert.Same(start, rose.characterFieldElement);
				Assert.Equal(TutorialControl.TutorialState.AWAITING_PATH, TutorialControl.instance.currentState);
			}
			if (step == 3) {
				// Round two: the roaches walked their paths to the plants they bite.
				Assert.Equal(2, mc.roundCount);
				Assert.Same(PathEnd("Tutorial2"), rose.characterFieldElement);
				Assert.Same(PathEnd("EnemyPath0"), roaches.roach0.characterFieldElement);
				Assert.Same(PathEnd("EnemyPath1"), roaches.roach1.characterFieldElement);
			}
			if (step == 4) Assert.Same(PathEnd("Tutorial3"), rose.characterFieldElement);
			if (step == 7) {
				// Both roaches fell to one strike each; the last one came once they had.
				Assert.Same(PathEnd("Tutorial4"), rose.characterFieldElement);
				Assert.Same(GameField.instance.FindFieldElementWithTag("EnemySpawn2"), roaches.roach2.characterFieldElement);
			}
		});
		Assert.True(TutorialControl.instance.GetTutorialCompleted());
		Assert.True(mc.currLevelControl.GetPrimaryObjective().CheckIsCompleted());
		// Wolf's introduction, then the map.
		Play.PressUntil(() => SceneManager.GetActiveScene().name == "Map");
		Assert.True(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch1-2-WolfIntro"));
	}

	[Fact]
	public void AHeroWhoStepsOneTileWhereALongPathLeadsToTheEnemyGetsLiveHelpAtHerNextTurn()
	{
		// "P....E", four sword tiles between Rose and a training dummy: her path finder would take all four.
		MasterControl mc = Play.StartMission("Prefabs/LevelData/Tutorial-LiveHelp");
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		Play.Walk(rose, 1f, 0f, 1);
		Play.Click(mc.uiTransitionGame.uiTurnList.buttonEndTurn, 1);
		Play.Until(() => Prompt().EndsWith(ScriptLocalization.Tutorial.LiveHelp_1));
		Assert.StartsWith("<color=#FF0000>" + ScriptLocalization.Tutorial.Title_Movement, Prompt());
		Play.Press("Submit");
		// The path her path finder would take is marked on the board.
		Play.Until(() => Prompt().EndsWith(ScriptLocalization.Tutorial.LiveHelp_2));
		Assert.True(GameField.instance.fieldElements.Cast<FieldElement>().Count(fe => fe && fe.tutorialPath) >= 5);
		Play.Press("Submit");
		Play.Until(() => Prompt() == "" && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
	}
}
