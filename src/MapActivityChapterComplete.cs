/*
 * An auto activity that ends a chapter. While incomplete, evaluation registers it with the chapter
 * sequence; once complete, evaluation passes to its children. A launch records the chapter's story
 * as completed, unlocks the next chapter, and picks both the scene to load and the scene to play
 * after the movie. It then marks itself complete, saves, and one second later hands the chosen
 * scene to the level-load transition.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MapActivityChapterComplete : MapActivity 
{
	public Chapter chapter;
	public Chapter nextChapter;
	public string sceneToLoadIfNextChapterAvailable;
	public string sceneToLoadIfNextChapterNotAvailable;
	public string sceneToLoadAfterCredits;
	public bool setSessionSettingsToNextChapter;


	public override void EvaluateStatus()
	{
		if (!IsCompleted()) 
		{
			MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
		}
		else
		{
			for (int a = 0; a < childActivities.Count; a++) 
			{
				childActivities [a].EvaluateStatus ();
			}
		}
	}




	public override void LaunchActivity()
	{
		base.LaunchActivity ();

		SaveControl.instance.SetChapterCompletedStory (chapter);
		
		// set default values
		string sceneToLoad = sceneToLoadIfNextChapterAvailable;
		SessionSettings.instance.sceneToLoadAfterMovie = "";

		// With no next chapter the credits cutscene loads, followed by sceneToLoadAfterCredits if
		// one is set. If the next chapter is unlocked but not available, the alternate scene loads
		// and the credits follow it; otherwise the default scene loads with no follow-up scene.
		if (nextChapter == Chapter.None)
		{
			sceneToLoad = "CutScene-Credits";
			if (!string.IsNullOrEmpty(sceneToLoadAfterCredits))
				SessionSettings.instance.sceneToLoadAfterMovie = sceneToLoadAfterCredits;
		} 
		else
		{
			SaveControl.instance.SetChapterUnlocked (nextChapter);
			if (!SaveControl.instance.GetChapterAvailable (nextChapter))
			{
				
				sceneToLoad = sceneToLoadIfNextChapterNotAvailable;	
				SessionSettings.instance.sceneToLoadAfterMovie = "CutScene-Credits";

			}

			if (setSessionSettingsToNextChapter)
			{
				SessionSettings.instance.currentChapter = nextChapter;
				SaveControl.SetStartSceneChapter (nextChapter);
			}
		}

		SaveControl.instance.SetMapActivityComplete(this, true,true);
		SaveControl.instance.Save();

		StartCoroutine (DelayNextScene (sceneToLoad));
	}

	IEnumerator DelayNextScene(string nextScene)
	{
		yield return new WaitForSeconds (1.0f);
		UITransitionLevelLoad.instance.Activate(nextScene);
	}


	public override bool IsCompleted()
	{
		return SaveControl.instance.GetMapActivityComplete(this);
	}

	/// <summary>
	/// Does the same story, unlock, completion and save bookkeeping as a launch, but loads no
	/// scene.
	/// </summary>
	public override void DebugSetComplete()
	{
		EvaluateStatus ();
		SaveControl.instance.SetChapterCompletedStory(chapter);

		// give me the next chapter in the sequence
		if (nextChapter != Chapter.None)
		{
			SaveControl.instance.SetChapterUnlocked(nextChapter);
		}

		SaveControl.instance.SetMapActivityComplete(this, true,true);
		SaveControl.instance.Save();
		base.DebugSetComplete ();
	}

	IEnumerator WaitForClickTheExit()
	{
		yield return new WaitForSeconds (1.0f);
		bool complete = false;
		while (!complete) {
			if (Input.GetMouseButtonDown(0))
				complete = true;
			yield return null;
		}

		UITransitionLevelLoad.instance.Activate("Start");
	}
}
