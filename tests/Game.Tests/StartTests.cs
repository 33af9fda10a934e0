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
		Assert.Equal(new[] { "Splash", "LoadingScene", "Prologue", "LoadingScene", "Start" }, Play.Until(() => Object.FindObjectOfType<TitleScreen>() != null));

		Play.NewProgram(keepSave: true);
		SceneManager.LoadScene("Splash");
		Assert.Equal(new[] { "Splash", "LoadingScene", "Start" }, Play.Until(() => Object.FindObjectOfType<TitleScreen>() != null));
	}
}
