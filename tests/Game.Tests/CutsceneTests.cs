using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The cutscene scenes (CutsceneSceneController with its steps), reached as the program reaches them and gone through
// with the player's input.
public class CutsceneTests
{
	[Fact]
	public void ThePrologueAfterTheFirstSplashGoesOnAtASubmitOrByItselfAndItsLastStepLeadsToTheTitle()
	{
		Play.NewProgram();
		SceneManager.LoadScene("Splash");
		Play.Until(() => Object.FindObjectOfType<CutsceneController>() != null);
		CutsceneController prologue = Object.FindObjectOfType<CutsceneController>();
		// After 4 seconds on the first step the prompt shows; a first run offers no skip.
		Play.Frames(250);
		Assert.Equal(1, prologue.elementIndex);
		Assert.True(prologue.tapToContinue.isActivated);
		Assert.False(prologue.GetComponent<CutsceneSceneController>().skipButton.gameObject.activeSelf);

		Play.Press("Submit", 61);
		Assert.Equal(2, prologue.elementIndex);
		Assert.False(prologue.tapToContinue.isActivated);
		// The last step goes on by itself.
		Assert.Equal(new[] { "LoadingScene", "Start" }, Play.Until(() => Object.FindObjectOfType<TitleScreen>() != null, 600));
		Assert.True(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch1-Prologue"));
	}

	[Fact]
	public void ASkipEndsAReplayedCutsceneBeforeItsLastStepAndTheTitleFollows()
	{
		Play.NewProgram();
		SceneManager.LoadScene("Start");
		Play.Until(() => TitleScreen.instance != null);
		SessionSettings.instance.playerProfileIsSelected = true;
		Play.Press("Submit");
		Play.Until(() => TitleScreen.instance.pcMacButtonGroup.interactable);
		Play.Click(TitleScreen.instance.pcMoviesButton, 1);
		Play.Click(UITransitionTitleMoviePlayer.instance.PrologueButton, 1);
		Play.Until(() => Object.FindObjectOfType<CutsceneSceneController>() != null);
		CutsceneSceneController cutscene = Object.FindObjectOfType<CutsceneSceneController>();
		Play.Frames(120);
		Assert.Equal("CutScene-Ch1-Prologue", SceneManager.GetActiveScene().name);

		Play.Click(cutscene.skipButton, 1);
		Assert.Equal(new[] { "LoadingScene", "Start" }, Play.Until(() => Object.FindObjectOfType<TitleScreen>() != null));
		Assert.True(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch1-Prologue"));
		// The replay's way back is used once: the next cutscene goes on to its own next scene.
		Assert.Equal("", SessionSettings.instance.sceneToLoadAfterMovie);
	}

	// The world map's cutscene (the Chapter 2 story starts there): its conversation plays, its animator reaches the idle
	// state the scene waits for, and a press then goes on to Doc's introduction.
	[Fact]
	public void TheWorldMapCutsceneReachesItsIdleStateThenGoesOnToDocsIntroduction()
	{
		Play.NewProgram();
		SceneManager.LoadScene("CutScene-Ch2-0-WorldMap");
		Play.Until(() => Object.FindObjectOfType<WorldMapControl>() != null);
		Play.Until(() => ConversationTests.OnScreen().Any(s => s.EndsWith("Wolf: The settlement is behind us. Zero's jackals will not follow us this far.")));
		Animator animator = Object.FindObjectOfType<WorldMapControl>().animator;
		Play.PressUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("WorldMapCutsceneIdle"));
		WorldMapControl worldMap = Object.FindObjectOfType<WorldMapControl>();
		Play.Until(() => worldMap.hoursText.text == "7 hrs" && worldMap.timeText.text.StartsWith("21:"));
		Play.Press("Submit");
		Play.Until(() => SceneManager.GetActiveScene().name == "CutScene-Ch2-1-DocIntro");
	}
}
