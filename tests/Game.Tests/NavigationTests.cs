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

	static void Press(string button)
	{
		Input.SetButton(button, true);
		Play.Frames(1);
		Input.SetButton(button, false);
		Play.Frames(1);
	}

	static void Push(float vertical, int frames = 1)
	{
		Input.SetAxis(RCInput.Keyboard_Vertical, vertical);
		Play.Frames(frames);
		Input.SetAxis(RCInput.Keyboard_Vertical, 0f);
		Play.Frames(1);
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
		Press("Submit");
		Play.Until(() => title.pcMacButtonGroup.interactable, 120);
		Assert.Same(title.pcNewGameButton, Focused());

		Push(-1f);
		Assert.Same(title.pcProfileButton, Focused());
		for (int i = 0; i < 3; i++) Push(-1f);
		Assert.Same(title.pcCreditsButton, Focused());
		// Preview and recap are hidden on a new save: down goes past them to Exit.
		Push(-1f);
		Assert.Same(title.pcExitButton, Focused());

		Assert.False(title.quitConfirmTransition.isActivated);
		Press("Submit");
		Assert.True(title.quitConfirmTransition.isActivated);
	}

	[Fact]
	public void EdgesHeldDirectionsAndTheSecondSubmit()
	{
		Title();
		Press("Submit");
		Play.Until(() => title.pcMacButtonGroup.interactable, 120);
		// Up at the top keeps the focus where it is.
		Push(1f);
		Assert.Same(title.pcNewGameButton, Focused());

		// A held direction moves once, then repeats after the delay (0.4 s, then every 0.15 s).
		Push(-1f, 20);
		Assert.Same(title.pcProfileButton, Focused());
		Push(-1f, 30);
		Assert.Same(title.pcMoviesButton, Focused());
		Push(-1f, 60);
		Assert.Same(title.pcExitButton, Focused());
		Push(-1f, 10);
		Assert.Same(title.pcExitButton, Focused());

		// Up from Exit goes back past the hidden buttons; Submit now clicks, it does not begin the title again.
		Push(1f);
		Assert.Same(title.pcCreditsButton, Focused());
		Press("Submit");
		Play.Until(() => Engine.requestedScene == "CutScene-Credits", 600);
	}
}
