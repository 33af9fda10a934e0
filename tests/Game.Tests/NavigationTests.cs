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
}
