/*
 * Drives the title scene from a fresh program start with simulated keys, clicks and stick input,
 * and checks what it shows and what the saves hold across restarts. StartProgram boots from the
 * splash, waits for the title and caches its dialogs in fields. The helpers then chain:
 * PressStartAndPlay opens the profile picker, creates the profile through CreateProfile and Type
 * if it is missing, and plays it. NewGame then follows the requested scenes past the loading
 * scene. Tests that pass keepSave to a later StartProgram read back in that run what the earlier
 * run saved.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The title screen (scene "Start", desktop) and the saves behind it, driven by keys and clicks from the program's start.
public class TitleTests
{
	/// <summary>
	/// Every field is reassigned by each StartProgram from the newly loaded scene, so after a
	/// restart only these fields, not references held from before, point at the live title objects.
	/// </summary>
	internal TitleScreen title;
	UIPlayerProfile picker;
	UITitleEnterTextBox nameBox;
	UIDifficulty difficulty;
	UITransitionPCMacSettings settings;
	UITransitionTitleConfirmationDialog confirm;
	UITransitionTitleDeleteAllDataConfirmation deleteConfirm;
	UITransitionTitleMessageDialog message;
	internal UITransitionTitleMoviePlayer movies;

	// A new start of the program, from the splash to the title scene, as the host starts it.
	internal void StartProgram(bool keepSave = false)
	{
		// keepSave is true only in restarts that must read back what an earlier run saved with
		// SaveControl.SaveAll or through the UI.
		Play.NewProgram(keepSave);
		SceneManager.LoadScene("Splash");
		// The title appears only after the splash hands over, so the lookups below wait until a
		// TitleScreen exists; looking up earlier would find nothing.
		Play.Until(() => Object.FindObjectOfType<TitleScreen>() != null);
		title = Object.FindObjectOfType<TitleScreen>();
		picker = Object.FindObjectOfType<UIPlayerProfile>();
		nameBox = Object.FindObjectOfType<UITitleEnterTextBox>();
		difficulty = Object.FindObjectOfType<UIDifficulty>();
		settings = Object.FindObjectOfType<UITransitionPCMacSettings>();
		confirm = Object.FindObjectOfType<UITransitionTitleConfirmationDialog>();
		deleteConfirm = Object.FindObjectOfType<UITransitionTitleDeleteAllDataConfirmation>();
		message = Object.FindObjectOfType<UITransitionTitleMessageDialog>();
		movies = Object.FindObjectOfType<UITransitionTitleMoviePlayer>();
		Play.Frames(5);
	}

	static void Type(string text)
	{
		foreach (char ch in text)
		{
			// Unity's letter and space KeyCodes equal their lowercase character codes: 'A' becomes
			// 'a', which is KeyCode.A, with LeftShift held because the character is upper case,
			// while ' ' becomes KeyCode.Space.
			KeyCode key = (KeyCode)char.ToLowerInvariant(ch);
			Input.SetKey(KeyCode.LeftShift, char.IsUpper(ch));
			Input.SetKey(key, true);
			// Each key is held for one frame before release so the text box can read it as a
			// separate press.
			Play.Frames(1);
			Input.SetKey(key, false);
		}
		// Shift is released at the end so a trailing capital does not leave it held for later
		// input.
		Input.SetKey(KeyCode.LeftShift, false);
	}

	List<PlayerProfileSummary> Listed()
	{
		List<PlayerProfileSummary> listed = new List<PlayerProfileSummary>(picker.GetComponentsInChildren<PlayerProfileSummary>());
		// Only summaries active in the hierarchy count as listed profiles, so inactive entries
		// never reach the name assertions.
		listed.RemoveAll(s => !s.gameObject.activeInHierarchy);
		return listed;
	}

	PlayerProfileSummary Listed(string name)
	{
		// Returns null when no listed profile has this name, which is how PressStartAndPlay
		// decides to create one.
		return Listed().Find(s => s.nameText.text == name);
	}

	void CreateProfile(string name)
	{
		Play.Click(picker.GetComponentInChildren<PlayerProfileCreateNew>().createNewButton, 60);
		// The create button must open the name box; otherwise typing would go nowhere.
		Assert.True(nameBox.isActivated);
		Type(name);
		Play.Click(nameBox.OkButton, 60);
	}

	// Press start, pick (or first create) the profile, and wait for the PC menu.
	internal void PressStartAndPlay(string name)
	{
		Play.Press("Submit", 60);
		Assert.True(picker.isActivated);
		// Creating only when absent lets the same name be reused after a keepSave restart without
		// making a duplicate profile.
		if (Listed(name) == null) CreateProfile(name);
		Play.Click(Listed(name).playButton, 60);
		// The PC menu's button group turns interactable once the profile is in play, so the tests
		// wait for it before clicking menu buttons.
		Play.Until(() => title.pcMacButtonGroup.interactable);
	}

	// New game on the PC menu; returns the scene it leads to.
	string NewGame()
	{
		Play.Click(title.pcNewGameButton, 60);
		// The difficulty dialog opens only when the profile has not yet chosen a difficulty;
		// closing it keeps the current choice.
		if (difficulty.isActivated) Play.Click(difficulty.closeButton, 60);
		// Waiting past null and the loading scene returns the real destination, for example "Map"
		// or a cutscene name.
		Play.Until(() => Engine.requestedScene != null && Engine.requestedScene != "LoadingScene");
		return Engine.requestedScene;
	}

	static Chapter Backdrop(TitleScreen t)
	{
		// The title shows a chapter backdrop, and its StartSceneBackdrop's chapter is what the
		// tests compare.
		return t.backdropRoot.GetComponentInChildren<StartSceneBackdrop>().chapter;
	}

	[Fact]
	public void FirstRunPressStartCreatesAProfileAndNewGameChoosesDifficultyThenPlaysTheStory()
	{
		StartProgram();
		Assert.Equal(Chapter.Chapter1, Backdrop(title));
		Assert.True(title.textCh1.activeSelf && !title.textCh2.activeSelf);

		Play.Press("Submit", 60);
		Assert.True(picker.isActivated);
		// No profile is selected yet, so the picker offers no way back.
		Assert.False(picker.buttonBack.gameObject.activeSelf);
		// The save made at the splash went to the default profile.
		Assert.Equal(new[] { "RC DEFAULT" }, Listed().ConvertAll(p => p.nameText.text));
		CreateProfile("Ann");
		// A new profile is listed at the first episode.
		Assert.Equal("Episode 1", Listed("Ann").chapterText.text);
		Play.Click(Listed("Ann").playButton, 60);
		Play.Until(() => title.pcMacButtonGroup.interactable);
		Assert.True(SessionSettings.instance.playerProfileIsSelected);

		Play.Click(title.pcNewGameButton, 60);
		Assert.True(difficulty.isActivated);
		Play.Click(difficulty.buttonEasy, 60);
		Assert.Equal("A gentler challenge for players who want to enjoy the story.", difficulty.descriptionText.text);
		Play.Click(difficulty.closeButton, 60);
		// The prologue played after the splash, so the story goes on with Rose's introduction.
		Assert.Equal(new[] { "LoadingScene" }, Play.Until(() => Engine.requestedScene == "CutScene-Ch1-1-RoseIntro"));
		Assert.True(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch1-Prologue"));
		Assert.Equal(Chapter.Chapter1, SessionSettings.instance.currentChapter);
		Assert.Equal(SaveControl.Difficulty.Easy, SaveControl.instance.GetDifficulty());
	}

	[Fact]
	public void TheProfileItsChoicesAndItsChapterReadBackInTheNextRun()
	{
		StartProgram();
		PressStartAndPlay("Ann");
		NewGame();
		// Difficulty and an unlocked chapter are set directly and persisted with SaveAll so the
		// next run can read them.
		SaveControl.instance.SetDifficulty(SaveControl.Difficulty.Easy);
		SaveControl.instance.SetChapterUnlocked(Chapter.Chapter3);
		SaveControl.SaveAll();

		StartProgram(keepSave: true);
		// Before a profile is picked, the fresh title still shows chapter 1.
		Assert.Equal(Chapter.Chapter1, Backdrop(title));
		PressStartAndPlay("Ann");
		// Picking the profile shows its furthest chapter and keeps it for the next title.
		Assert.Equal(Chapter.Chapter3, Backdrop(title));
		Assert.Equal(SaveControl.Difficulty.Easy, SaveControl.instance.GetDifficulty());
		Play.Click(title.pcNewGameButton, 60);
		// The difficulty was already chosen, so New game skips the dialog.
		Assert.False(difficulty.isActivated);

		StartProgram(keepSave: true);
		Assert.Equal(Chapter.Chapter3, Backdrop(title));
		Assert.True(title.textCh3.activeSelf && !title.textCh1.activeSelf);
		Play.Press("Submit", 60);
		Assert.Equal("Episode 3", Listed("Ann").chapterText.text);
	}

	// A save at chapter 2: the next title names its episode.
	[Fact]
	public void TheTitleNamesTheEpisodeOfTheSavesChapter()
	{
		StartProgram();
		// The title chapter is set without any profile, and SaveAll makes it survive the restart.
		SaveControl.SetStartSceneChapter(Chapter.Chapter2);
		SaveControl.SaveAll();

		StartProgram(keepSave: true);
		// The title group holds exactly one Text, the episode name.
		Assert.Equal(new[] { "Episode 2" }, System.Array.ConvertAll(title.titleGroup.GetComponentsInChildren<Text>(), t => t.text));
	}

	[Fact]
	public void NewGameGoesWhereTheStoryProgressLeads()
	{
		// Each run starts from an empty save, marks the difficulty chosen so NewGame skips the
		// dialog, applies the given progress, and returns where New game goes.
		System.Func<System.Action<SaveControl>, string> run = progress =>
		{
			StartProgram();
			PressStartAndPlay("RC DEFAULT");
			SaveControl.instance.SetPlayerHasSelectedDifficulty(true);
			progress(SaveControl.instance);
			return NewGame();
		};
		Assert.Equal("Map", run(s => s.SetHasPlayedCutscene("CutScene-Ch1-1-RoseIntro", true)));
		Assert.Equal(Chapter.Chapter1, SessionSettings.instance.currentChapter);

		// With chapter 1 complete, chapter 2 starts at its world-map cutscene, and the DocIntro
		// flag set beforehand is cleared again (next asserts).
		Assert.Equal("CutScene-Ch2-0-WorldMap", run(s => { s.SetChapterCompletedStory(Chapter.Chapter1); s.SetHasPlayedCutscene("CutScene-Ch2-1-DocIntro", true); }));
		Assert.Equal(Chapter.Chapter2, SessionSettings.instance.currentChapter);
		Assert.False(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch2-1-DocIntro"));

		Assert.Equal("CutScene-Ch3-1-FreezerBurn", run(s => { s.SetChapterCompletedStory(Chapter.Chapter1); s.SetChapterCompletedStory(Chapter.Chapter2); }));
		Assert.Equal(Chapter.Chapter3, SessionSettings.instance.currentChapter);

		// Chapters 2 and 3 complete without chapter 1 still lead to chapter 4 on the map, so this
		// case does not need every earlier chapter completed.
		Assert.Equal("Map", run(s => { s.SetChapterCompletedStory(Chapter.Chapter2); s.SetChapterCompletedStory(Chapter.Chapter3); }));
		Assert.Equal(Chapter.Chapter4, SessionSettings.instance.currentChapter);
	}

	[Fact]
	public void ProfilesNeedANameAndDeletingTheSelectedOneRemovesItsSave()
	{
		StartProgram();
		PressStartAndPlay("Bo");
		// The selected profile's name prefixes its save keys, and "-MasterBool" shows the profile
		// has a save.
		string bo = SaveControl.SelectedPlayerProfile;
		Assert.True(RCPlayerPrefs.HasKey(bo + "-MasterBool"));

		Play.Click(title.pcProfileButton, 60);
		Assert.True(picker.isActivated && picker.buttonBack.gameObject.activeSelf);
		// A name of only spaces makes no profile; Cy's name box is then cancelled, so only the two
		// earlier profiles remain listed.
		CreateProfile("   ");
		Play.Click(picker.GetComponentInChildren<PlayerProfileCreateNew>().createNewButton, 60);
		Type("Cy");
		Play.Click(nameBox.CancelButton, 60);
		Assert.Equal(new[] { "RC DEFAULT", "Bo" }, Listed().ConvertAll(p => p.nameText.text));

		Play.Click(Listed("Bo").deleteButton, 60);
		Assert.True(confirm.isActivated);
		// Cancelling the confirmation keeps the profile; only OK deletes it.
		Play.Click(confirm.CancelButton, 60);
		Assert.NotNull(Listed("Bo"));
		Play.Click(Listed("Bo").deleteButton, 60);
		Play.Click(confirm.OkButton, 60);
		Assert.Equal(new[] { "RC DEFAULT" }, Listed().ConvertAll(p => p.nameText.text));
		Assert.False(RCPlayerPrefs.HasKey(bo + "-MasterBool"));
		// Deleting the selected profile leaves none selected, so the back button is hidden again.
		Assert.False(picker.buttonBack.gameObject.activeSelf);

		StartProgram(keepSave: true);
		Play.Press("Submit", 60);
		Assert.Equal(new[] { "RC DEFAULT" }, Listed().ConvertAll(p => p.nameText.text));
	}

	[Fact]
	public void SettingsKeepAudioAndDifficultyAndSwitchTheLanguage()
	{
		StartProgram();
		PressStartAndPlay("Ann");
		// Rose's max health is read before the change so the Easy setting can be measured against
		// it.
		int normalHealth = SaveControl.instance.LoadPlayerStats(PlayerType.Rose).maxHealth;
		Play.Click(title.pcSettingsButton, 60);
		Assert.True(settings.isActivated && settings.audioToggle.isOn);
		Play.Click(settings.audioToggle, 60);
		settings.musicSlider.value = 0.25f;
		settings.resolutionDropdown.value = 0;
		Play.Click(settings.setResolutionButton, 60);
		// The timed revert dialog must be confirmed, or the new resolution would not be kept.
		Play.Click(UITitleConfirmResolutionTimedRevert.instance.confirmButton, 60);

		Play.Click(settings.difficultyButton, 60);
		Play.Click(difficulty.buttonEasy, 60);
		// Choosing Easy raises Rose's max health at once, before the dialog is closed.
		Assert.True(SaveControl.instance.LoadPlayerStats(PlayerType.Rose).maxHealth > normalHealth);
		Play.Click(difficulty.closeButton, 60);
		Assert.True(settings.isActivated);

		Play.Click(settings.SelectLanguageButton, 60);
		Play.Click(UITransitionTitleLanguageSelectDialog.instance.GermanButton, 60);
		Assert.Equal("German", I2.Loc.LocalizationManager.CurrentLanguage);
		Assert.Equal("Leicht", I2.Loc.ScriptLocalization.Start_Settings.Easy);
		Play.Click(settings.BackButton, 60);
		Assert.False(settings.isActivated);

		StartProgram(keepSave: true);
		Assert.False(SaveControl.GetAudioEnabled());
		// Resolution option 0 is the one that reads back as 1280x720 after the restart.
		Assert.Equal("1280x720", Screen.width + "x" + Screen.height);
		// Music volume is compared to three decimal places.
		Assert.Equal(0.25f, SaveControl.GetMusicVolume(), 3);
		// Every title load goes back to English.
		Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
		PressStartAndPlay("Ann");
		Assert.Equal(SaveControl.Difficulty.Easy, SaveControl.instance.GetDifficulty());
	}

	// By pad: the resolution list picks the next size, Right reaches Set, Submit sets it and Submit keeps it past the
	// revert's countdown.
	[Fact]
	public void AResolutionPickedAndSetByPadIsConfirmedAndKept()
	{
		StartProgram();
		PressStartAndPlay("Ann");
		Play.Stick(0f, -1f);
		Play.Stick(0f, -1f);
		Play.Press("Submit", 30);
		Play.Press("Submit");
		Play.Stick(0f, -1f);
		Play.Press("Submit");
		Play.Stick(1f, 0f);
		Play.Press("Submit", 30);
		Assert.True(UITitleConfirmResolutionTimedRevert.instance.isActivated);
		// The long wait runs past the countdown, so the confirmed size must still hold at the
		// restart.
		Play.Press("Submit", 700);

		StartProgram(keepSave: true);
		Assert.Equal("2560x1440", Screen.width + "x" + Screen.height);
	}

	// Settings opened by mouse, then the pad: Down moves from the resolution to the next control.
	[Fact]
	public void SettingsOpenedByMouseAreWalkedByPad()
	{
		StartProgram();
		PressStartAndPlay("Ann");
		Play.Click(title.pcSettingsButton, 60);
		Play.Stick(0f, -1f);
		// After one Down, the indicator stands on the fullscreen toggle.
		Assert.Equal(settings.fullscreenToggle.transform.position, settings.currentUIIndicator.transform.position);
	}

	[Fact]
	public void DeleteAllDataWipesTheProfilesProgressButKeepsTheProfile()
	{
		StartProgram();
		PressStartAndPlay("Ann");
		NewGame();
		// Playing the prologue gives Delete all data a flag to clear.
		Assert.True(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch1-Prologue"));

		StartProgram(keepSave: true);
		PressStartAndPlay("Ann");
		Play.Click(title.pcSettingsButton, 60);
		Play.Click(settings.DeleteAllDataButton, 60);
		Assert.True(deleteConfirm.isActivated);
		Play.Click(deleteConfirm.CancelButton, 60);
		// Cancelling leaves the profile's saved choices untouched.
		Assert.True(SaveControl.instance.GetPlayerHasSelectedDifficulty());
		Play.Click(settings.DeleteAllDataButton, 60);
		Play.Click(deleteConfirm.ConfirmButton, 60);
		Assert.True(message.isActivated);
		Assert.Equal("All save data has been deleted.", message.MessageText.text);

		StartProgram(keepSave: true);
		PressStartAndPlay("Ann");
		// After deletion the profile has neither a chosen difficulty nor played cutscenes.
		Assert.False(SaveControl.instance.GetPlayerHasSelectedDifficulty());
		Assert.False(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch1-Prologue"));
	}

	[Fact]
	public void TheMovieListOffersPlayedCutscenesAndAReplayReturnsToTheTitle()
	{
		StartProgram();
		PressStartAndPlay("Ann");
		// Only the prologue and Rose's introduction count as played, so only their movie buttons
		// show.
		SaveControl.instance.SetHasPlayedCutscene("CutScene-Ch1-1-RoseIntro", true);
		Play.Click(title.pcMoviesButton, 60);
		Assert.True(movies.PrologueButton.gameObject.activeSelf && movies.RoseIntroButton.gameObject.activeSelf);
		Assert.False(movies.WolfIntroButton.gameObject.activeSelf || movies.DocIntroButton.gameObject.activeSelf);

		Play.Click(movies.RoseIntroButton, 60);
		Play.Until(() => Object.FindObjectOfType<CutsceneSceneController>() != null);
		Assert.Equal("CutScene-Ch1-1-RoseIntro", SceneManager.GetActiveScene().name);
		CutsceneSceneController cutscene = Object.FindObjectOfType<CutsceneSceneController>();
		Assert.True(cutscene.skipButton.gameObject.activeSelf);
		Play.Click(cutscene.skipButton, 60);
		// Skipping the replay requests the title scene again, and the played flag stays set.
		Play.Until(() => Engine.requestedScene == "Start");
		Assert.True(SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch1-1-RoseIntro"));
	}
}
