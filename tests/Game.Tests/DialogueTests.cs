using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogueTests
{
	const string RoseRemembers = "Comic/Tutorial-RoseRemembers";
	static readonly string[] RoseLines = { "Where am I? Last thing I remember is the alarm...", "Keep it together. One step at a time." };

	// A scene that holds a DialogueSpawner (and keyboard shortcuts), as the map and mission scenes do.
	static void NewScene()
	{
		Play.NewProgram();
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<KeyboardInputManager>();
		canvas.AddComponent<DialogueSpawner>();
		Play.Frames(1);
	}

	static Text Bubble()
	{
		return DialogueController2.instance.panels["LeftBattle"].GetSpeechBubbleFromLookup("Default").dialogueText;
	}

	// Runs frames until done, noting each new text the bubble shows.
	static List<string> Shown(System.Func<bool> done, System.Action eachFrame = null)
	{
		List<string> shown = new List<string>();
		Play.Until(() =>
		{
			string t = Bubble().text;
			if (!string.IsNullOrEmpty(t) && (shown.Count == 0 || shown[shown.Count - 1] != t)) shown.Add(t);
			if (eachFrame != null) eachFrame();
			return done();
		}, 2000);
		return shown;
	}

	[Fact]
	public void APreMissionConversationPlaysItsLinesInOrderThenLetsTheMissionGoOn()
	{
		NewScene();
		LevelActivityConversation convo = new GameObject("Convo").AddComponent<LevelActivityConversation>();
		convo.conversationFile = RoseRemembers;
		LevelControl level = new GameObject("Level").AddComponent<LevelControl>();
		level.preLevelActivities = new LevelActivity[] { convo };
		bool missionGoesOn = false;
		level.StartCoroutine(Then(level.ActivateAndWaitForPreMissionActivities(), () => missionGoesOn = true));

		Assert.Equal(RoseLines, Shown(() => missionGoesOn));
		Assert.False(DialogueController2.instance.dialoguePlaying);
		Assert.False(DialogueController2.instance.skipButton.gameObject.activeSelf);
	}

	static System.Collections.IEnumerator Then(System.Collections.IEnumerator routine, System.Action after)
	{
		yield return routine;
		after();
	}

	[Fact]
	public void SkipTapQueueAndMissingFilesEachEndTheConversationOnce()
	{
		NewScene();
		DialogueController2 dc = DialogueController2.instance;
		List<string> ended = new List<string>();

		// Cancel (the skip button's key) during the first line: the rest is not shown, the end comes once.
		dc.LoadDialogue(RoseRemembers, () => ended.Add("skipped"));
		GameObject skip = dc.skipButton.gameObject;
		Assert.Equal(new[] { RoseLines[0] }, Shown(() => ended.Count > 0, () => Input.SetButton("Cancel", Bubble().text == RoseLines[0])));
		Input.SetButton("Cancel", false);
		Play.Frames(200);
		Assert.Equal(new[] { "skipped" }, ended);

		// Not skippable: the skip button stays hidden; Submit advances each line long before its 3 s.
		Bubble().text = "";
		int frames = 0;
		dc.LoadDialogue(RoseRemembers, () => ended.Add("tapped"), null, 0f, false, true, false);
		Assert.False(skip.activeSelf);
		Assert.Equal(RoseLines, Shown(() => ended.Count > 1, () => { frames++; Input.SetButton("Submit", frames % 30 == 0); }));
		Input.SetButton("Submit", false);
		Assert.True(frames < 180, "took " + frames + " frames");

		// A missing file still ends; one asked for while another plays waits its turn.
		dc.LoadDialogue("Comic/NoSuchConversation", () => ended.Add("missing"));
		dc.LoadDialogue(RoseRemembers, () => ended.Add("queued"), null, 0f, false, true);
		Assert.True(dc.dialoguePlaying);
		Play.Until(() => ended.Count > 3, 2000);
		Play.Frames(100);
		Assert.Equal(new[] { "skipped", "tapped", "missing", "queued" }, ended);
		Assert.False(dc.dialoguePlaying);
	}
}
