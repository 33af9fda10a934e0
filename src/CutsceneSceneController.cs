using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Cutscene scene. Plays the scene's cutscene, shows the skip button only when the session asks for
/// it (consumed, so a later cutscene does not show it), and when the cutscene completes or is skipped
/// marks it played and loads the scene the session chose (consumed, so a later cutscene does not
/// follow it again), or nextScene when none was chosen.
/// </summary>
[RequireComponent(typeof(CutsceneController), typeof(CutsceneGroup))]
public class CutsceneSceneController : MonoBehaviour
{
	public UIButtonSimple skipButton;

	public string nextScene = "Map";

	private CutsceneController cutsceneController;

	private bool exitInProgress;

	private void Start()
	{
		cutsceneController = GetComponent<CutsceneController>();
		cutsceneController.CutsceneCompleteEvent += HandleComplete;
		skipButton.clickEvents += HandleComplete;
		skipButton.gameObject.SetActive(SessionSettings.instance.showSkipInMovie);
		SessionSettings.instance.showSkipInMovie = false;
		cutsceneController.Activate();
	}

	private void HandleComplete()
	{
		if (exitInProgress)
		{
			return;
		}
		exitInProgress = true;
		cutsceneController.Deactivate();
		// The prologue after the splash is the chapter's prologue cutscene, the name the splash and the title check.
		string sceneName = SceneManager.GetActiveScene().name;
		SaveControl.instance.SetHasPlayedCutscene(sceneName == "Prologue" ? "CutScene-Ch1-Prologue" : sceneName, true);

		string sceneToLoad = SessionSettings.instance.sceneToLoadAfterMovie;
		SessionSettings.instance.sceneToLoadAfterMovie = "";
		UITransitionLevelLoad.instance.Activate(string.IsNullOrEmpty(sceneToLoad) ? nextScene : sceneToLoad);
	}
}
