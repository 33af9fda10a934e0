/*
 * Plays the game's conversations headlessly and checks what the speech bubbles show. It also scans
 * the sources under src for localization terms that have no English text. The first test opens the
 * chapter-one map once. For each named conversation it starts the dialogue through
 * DialogueController2, steps frames with Play.Until while pressing Submit now and then, and
 * compares every bubble line seen through OnScreen with the lines in that conversation's JSON
 * resource. The second test finds the solution folder, matches each ScriptLocalization term use
 * with a regular expression and reads that term's property by reflection with the language set to
 * English.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using I2.Loc;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConversationTests
{
	// The conversations src/ names by a string.
	static readonly string[] Named = {
		"Comic/Tutorial-RoseRemembers", "Comic/Tutorial-RoseSeesGrid", "Comic/Ch1/0.00.A", "Comic/Ch1/0.00.B", "Comic/Ch1/0.00.C", "Comic/Ch1/0.00.D",
		"Comic/Ch1/0.00.E", "Comic/Ch1/1.00.CHAT", "Comic/Ch1/1.03.C2", "Comic/Ch1/1.03.D", "Chapter1-JusticeTutorialPowerMelee",
		"Comic/Ch1/1.03.E", "Comic/Ch1/1.03.F", "Comic/Ch1/1.03.G", "Comic/Ch1/1.03.H", "Comic/Ch1/1.07.C", "Comic/Ch1/1.07.D",
		"Comic/Ch1/1.07.P1", "Comic/Ch1/1.07.P2", "Comic/Ch1/1.07.E", "Comic/Ch1/1.07.G", "Comic/Ch1/4.24.F",
		"4.05.A", "4.05.B", "4.05.D", "4.05.E", "4.05.F", "4.24.A", "4.24.B", "4.24.C", "4.24.D", "4.24.E", "4.24.F" };

	// What the panels show: "<panel> <speaker>: <line>" for each bubble whose texts are on screen.
	internal static IEnumerable<string> OnScreen()
	{
		foreach (DialoguePanel panel in DialogueController2.instance.panels.Values)
			foreach (SpeechBubbleLookup b in panel.speechBubbleRefs)
			{
				Text line = b.bubble.dialogueText, speaker = b.bubble.speakerText;
				// A bubble counts only when both texts are enabled, the line's object is active in
				// the hierarchy and the line is not empty, so hidden or cleared bubbles are left
				// out.
				if (line.enabled && speaker.enabled && line.gameObject.activeInHierarchy && line.text != "")
					yield return panel.id + " " + speaker.text + ": " + line.text;
			}
	}

	[Fact]
	public void EveryConversationTheCodeNamesPlaysEachLineOnItsPanelThenShowsNothing()
	{
		// The map is opened once, and the conversations run one after another in the same scene,
		// each starting after the previous one has ended.
		MapScene.Open(Chapter.Chapter1);
		foreach (string name in Named)
		{
			List<DialogueLine> lines = JsonConvert.DeserializeObject<List<DialogueLine>>(Resources.Load<TextAsset>("Dialogues/" + name).text);
			List<string> shown = new List<string>();
			bool ended = false;
			int frames = 0;
			DialogueController2.instance.LoadDialogue(name, () => ended = true);
			Play.Until(() =>
			{
				// Adds each string the first time it appears, so the list keeps the order of first
				// sight, and a string equal to one already seen is not added again.
				shown.AddRange(OnScreen().Where(s => !shown.Contains(s)).ToList());
				// Holds Submit only on every 40th frame (frames 40, 80, 120 and so on), which
				// gives each line time to show before the conversation moves on.
				Input.SetButton("Submit", ++frames % 40 == 0);
				return ended;
			});
			// Releases the button so that the next conversation does not begin with Submit held.
			Input.SetButton("Submit", false);
			Assert.Equal(lines.Select(l => l.PanelStyle + " " + l.CharacterName + ": " + l.Dialogue), shown);
			// After 30 more frames every panel must show nothing.
			Play.Frames(30);
			Assert.Empty(OnScreen());
		}
	}

	// Every term src/ reads through the generated ScriptLocalization classes has an English text.
	[Fact]
	public void EveryTermTheCodeReadsHasAnEnglishText()
	{
		string root = System.AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.sln"))) root = Path.GetDirectoryName(root);
		LocalizationManager.CurrentLanguage = "English";
		SortedSet<string> missing = new SortedSet<string>();
		foreach (string file in Directory.GetFiles(Path.Combine(root, "src"), "*.cs", SearchOption.AllDirectories))
			foreach (Match m in Regex.Matches(File.ReadAllText(file), @"ScriptLocalization\.(\w+)\.(\w+)"))
			{
				System.Type terms = typeof(ScriptLocalization).GetNestedType(m.Groups[1].Value);
				if (terms == null) continue;
				// A term counts as missing when its static property returns an empty string;
				// matched class names with no nested type are skipped at the line above.
				if ((string)terms.GetProperty(m.Groups[2].Value).GetValue(null) == "") missing.Add(m.Value);
			}
		Assert.Empty(missing);
	}
}
