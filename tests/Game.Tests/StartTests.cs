using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstRunPlaysThePrologueThenTheTitleAndLaterRunsGoStraightToTheTitle()
	{
		Play.NewProgram();
		SceneManager.LoadScene("Splash");
		Assert.Equal(new[] { "Splash", "LoadingScene", "Prologue", "LoadingScene", "Start" }, Play.Until(() => UnityEngine.Object.FindObjectOfType<TitleScreen>() != null));

		Play.NewProgram(keepSave: true);
		SceneManager.LoadScene("Splash");
		Assert.Equal(new[] { "Splash", "LoadingScene", "Start" }, Play.Until(() => UnityEngine.Object.FindObjectOfType<TitleScreen>() != null));
	}

	// The retail demo's logo ends at a click on its skip button: the retail message shows at once.
	[Fact]
	public void TheRetailDemoLogoIsSkippedByAClick()
	{
		Play.NewProgram();
		SceneManager.LoadScene("Splash_RetailDemo");
		Play.Until(() => UnityEngine.Object.FindObjectOfType<SplashScreen_RetailDemo>() != null);
		SplashScreen_RetailDemo splash = UnityEngine.Object.FindObjectOfType<SplashScreen_RetailDemo>();
		Play.Click(splash.skipButton, 1);
		Assert.Equal(Color.white, splash.messageImage.color);
	}

	// The README's example input, given to the program on its standard input, plays from the splash through a new
	// profile and the first mission, won, back to the map.
	[Fact]
	public void TheReadmeExampleInputPlaysTheFirstMissionFromTheSplashAndComesBackToTheMap()
	{
		Play.NewProgram();
		string readme = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../README.md"));
		StringWriter screen = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(screen);
		Console.SetIn(new StringReader(Regex.Match(readme, "```\n(# the splash.*?)```", RegexOptions.Singleline).Groups[1].Value));
		try { Assert.Equal(0, Program.Main(new string[0])); }
		finally { Console.SetOut(stdout); }
		List<string> scenes = new List<string>();
		foreach (Match m in Regex.Matches(screen.ToString(), "^scene (\\S+):", RegexOptions.Multiline)) scenes.Add(m.Groups[1].Value);
		Assert.Equal(new[] { "Splash", "LoadingScene", "Prologue", "LoadingScene", "Start", "LoadingScene", "CutScene-Ch1-1-RoseIntro",
			"LoadingScene", "Map", "LoadingScene", "Puzzle", "LoadingScene", "CutScene-Ch1-2-WolfIntro", "LoadingScene", "Map" }, scenes);
		Assert.True(SaveControl.instance.GetLevelComplete("Ch1-Mission1"));
		Assert.Contains("Evac Settlement", screen.ToString());
	}

	// The host's direct start ("Puzzle") plays the mission the save names; won, it goes on to the map of the save's
	// chapter (chapter 1's end unlocked the second).
	[Fact]
	public void AMissionStartedDirectlyAndWonGoesOnToItsChaptersMap()
	{
		Play.NewProgram();
		SaveControl.instance.currentLevelControlResource = MissionTests.Level;
		SaveControl.instance.SetChapterUnlocked(Chapter.Chapter2);
		SaveControl.SaveAll();
		Play.NewProgram(keepSave: true);
		Console.SetIn(new StringReader("quit"));
		Assert.Equal(0, Program.Main(new[] { "Puzzle" }));
		Play.WinMission(Play.BeginMission());
		Assert.Equal(Chapter.Chapter2, SessionSettings.instance.currentChapter);
	}
}
