using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NavigationTests
{
	TitleScreen title;
	UIButtonSimple[] menu;

	// The title scene with its desktop menu laid out top down; a player profile was chosen earlier this session.
	void Title()
	{
		Play.NewProgram();
		SceneManager.LoadScene("Start");
		Play.Until(() => TitleScreen.instance != null);
		title = TitleScreen.instance;
		menu = new[] { title.pcNewGameButton, title.pcProfileButton, title.pcSettingsButton, title.pcMoviesButton, title.pcCreditsButton,
			title.pcPreviewButton, title.pcRecapButton, title.pcExitButton };
		SessionSettings.instance.playerProfileIsSelected = true;
		Play.Frames(2);
	}

	UIButtonSimple Focused()
	{
		Vector3 at = title.currentUIIndicator.transform.position;
		return System.Array.Find(menu, b => b.transform.position == at);
	}

	[Fact]
	public void OnTheTitleMenuDownMovesTheFocusAndSubmitClicksTheFocusedButton()
	{
		Title();
		Play.Press("Submit");
		Play.Until(() => title.pcMacButtonGroup.interactable, 120);
		Assert.Same(title.pcNewGameButton, Focused());

		Play.Stick(0f, -1f);
		Assert.Same(title.pcProfileButton, Focused());
		for (int i = 0; i < 3; i++) Play.Stick(0f, -1f);
		Assert.Same(title.pcCreditsButton, Focused());
		// Preview and recap are hidden on a new save: down goes past them to Exit.
		Play.Stick(0f, -1f);
		Assert.Same(title.pcExitButton, Focused());

		Assert.False(title.quitConfirmTransition.isActivated);
		Play.Press("Submit");
		Assert.True(title.quitConfirmTransition.isActivated);
	}

	[Fact]
	public void EdgesHeldDirectionsAndTheSecondSubmit()
	{
		Title();
		Play.Press("Submit");
		Play.Until(() => title.pcMacButtonGroup.interactable, 120);
		// Up at the top keeps the focus where it is.
		Play.Stick(0f, 1f);
		Assert.Same(title.pcNewGameButton, Focused());

		// A held direction moves once, then repeats after the delay (0.4 s, then every 0.15 s).
		Play.Stick(0f, -1f, 20);
		Assert.Same(title.pcProfileButton, Focused());
		Play.Stick(0f, -1f, 30);
		Assert.Same(title.pcMoviesButton, Focused());
		Play.Stick(0f, -1f, 60);
		Assert.Same(title.pcExitButton, Focused());
		Play.Stick(0f, -1f, 10);
		Assert.Same(title.pcExitButton, Focused());

		// Up from Exit goes back past the hidden buttons; Submit now clicks, it does not begin the title again.
		Play.Stick(0f, 1f);
		Assert.Same(title.pcCreditsButton, Focused());
		Play.Press("Submit");
		Play.Until(() => Engine.requestedScene == "CutScene-Credits", 600);
	}

	// New Game by pad on a new save asks for the difficulty: both labels show, the chosen one set apart.
	[Fact]
	public void NewGameOpensTheDifficultyWithBothLabelsShown()
	{
		Title();
		Play.Press("Submit");
		Play.Until(() => title.pcMacButtonGroup.interactable, 120);
		Play.Press("Submit", 30);
		UIDifficulty difficulty = UIDifficulty.instance;
		Assert.True(difficulty.isActivated);
		Assert.Equal(new[] { "Easy", "Normal" }, new[] { difficulty.buttonEasyText.text, difficulty.buttonNormalText.text });
		Assert.True(difficulty.buttonEasyText.color.a > 0f && difficulty.buttonNormalText.color.a > 0f);
		Assert.NotEqual(difficulty.buttonEasyText.color, difficulty.buttonNormalText.color);
	}

	// Settings by pad: the focus starts on the resolution and Down walks every control in screen order; Submit locks on
	// a dropdown (Down picks the next quality) or a slider (Left turns the volume down) and Submit lets go.
	[Fact]
	public void InTheSettingsThePadReachesEveryControlAndSetsTheQualityAndAVolume()
	{
		Title();
		Play.Press("Submit");
		Play.Until(() => title.pcMacButtonGroup.interactable, 120);
		Play.Stick(0f, -1f);
		Play.Stick(0f, -1f);
		Play.Press("Submit", 30);
		UITransitionPCMacSettings settings = UITransitionPCMacSettings.instance;
		Assert.True(settings.isActivated);
		Component[] order = { settings.resolutionDropdown, settings.fullscreenToggle, settings.qualityDropdown, settings.antialiasingDropdown,
			settings.blurFXToggle, settings.audioToggle, settings.audioSlider, settings.musicToggle, settings.musicSlider, settings.gameTipsToggle };
		int quality = QualitySettings.GetQualityLevel();
		for (int i = 0; i < order.Length; i++)
		{
			if (i > 0) Play.Stick(0f, -1f);
			Assert.Equal(order[i].transform.position, settings.currentUIIndicator.transform.position);
			if (order[i] != settings.qualityDropdown && order[i] != settings.audioSlider) continue;
			Play.Press("Submit");
			Play.Stick(order[i] == settings.audioSlider ? -1f : 0f, order[i] == settings.audioSlider ? 0f : -1f);
			Play.Press("Submit");
		}
		Assert.Equal(quality + 1, QualitySettings.GetQualityLevel());
		Play.Press("Cancel", 30);
		Assert.False(settings.isActivated);
		Assert.Equal(0.9f, SaveControl.GetAudioVolume(), 3);
	}
}
