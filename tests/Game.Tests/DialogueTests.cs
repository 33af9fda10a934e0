using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogueTests
{
	const string RoseRemembers = "Comic/Tutorial-RoseRemembers";
	static readonly string[] RoseLines = { "Where am I? Last thing I remember is the alarm...", "Keep it together. One step at a time." };
	static readonly string[] MapIntroLines = { "The evac settlement. Whatever is left of it.", "Someone is still calling for help down at the docks. I start there." };

	// The Chapter 1 map, whose first activity is the map's own intro conversation, opened from a new program as the title opens it.
	static void NewScene()
	{
		MapScene.Open(Chapter.Chapter1, () => DialogueController2.instance != null && DialogueController2.instance.dialoguePlaying);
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
	public void TheMapsFirstConversationPlaysItsLinesInOrderThenTheMapGoesOn()
	{
		NewScene();
		Assert.Equal(MapIntroLines, Shown(() => UITransitionMapNavigation.instance.isActivated));
		Assert.False(DialogueController2.instance.dialoguePlaying);
		Assert.False(DialogueController2.instance.skipButton.gameObject.activeSelf);
	}

	[Fact]
	public void SkipTapQueueAndMissingFilesEachEndTheConversationOnce()
	{
		NewScene();
		DialogueController2 dc = DialogueController2.instance;
		Play.Until(() => UITransitionMapNavigation.instance.isActivated);
		List<string> ended = new List<string>();
		Bubble().text = "";

		// The skip button during the first line: the rest is not shown, the end comes once.
		dc.LoadDialogue(RoseRemembers, () => ended.Add("skipped"));
		GameObject skip = dc.skipButton.gameObject;
		Assert.Equal(new[] { RoseLines[0] }, Shown(() => ended.Count > 0, () => { if (Bubble().text == RoseLines[0] && ended.Count == 0) Play.Click(dc.skipButton); }));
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
