/*
 * Keeps one instance alive across scenes. On app pause it clears saves, prefs and session state
 * and stops all audio; on resume it stops audio again and loads the splash scene.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RetailDemoSuspendControl : MonoBehaviour
{
	public string SplashScene = "Splash_RetailDemo";

	private static RetailDemoSuspendControl _instance;

	private void Awake()
	{
		// The first instance persists; any later copy, such as one in a reloaded scene, destroys
		// its own GameObject.
		if (_instance == null)
		{
			_instance = this;
			Object.DontDestroyOnLoad(base.transform.gameObject);
		}
		else if (_instance != this)
		{
			Object.Destroy(base.gameObject);
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			SaveControl.instance.DeleteAll();
			RCPlayerPrefs.DeleteAll();
			RCPlayerPrefs.Save();
			SessionSettings.instance.ResetAll();
			MasterAudio.StopEverything();
		}
		else
		{
			MasterAudio.StopEverything();
			SceneManager.LoadScene(SplashScene);
		}
	}
}
