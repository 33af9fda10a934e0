using System.Collections.Generic;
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
		List<string> scenes = Play.Until(() => Object.FindObjectOfType<CutsceneController>() != null);
		CutsceneTests.Watch();
		scenes.AddRange(Play.Until(() => Object.FindObjectOfType<TitleScreen>() != null));
		Assert.Equal(new[] { "Splash", "LoadingScene", "Prologue", "LoadingScene", "Start" }, scenes);

		Play.NewProgram(keepSave: true);
		SceneManager.LoadScene("Splash");
		Assert.Equal(new[] { "Splash", "LoadingScene", "Start" }, Play.Until(() => Object.FindObjectOfType<TitleScreen>() != null));
	}
}
