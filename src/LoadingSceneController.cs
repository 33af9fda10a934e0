/*
 * Loads the level queued in SessionSettings behind a loading screen. Awake hides the icons and
 * starts LoadLevel. LoadLevel waits about 0.05 s, starts SpinIcon, waits for unused assets to
 * unload (up to 7 s), then loads the scene without activating it. Once loading reaches 0.9 it
 * clears spinLogo, resets and hides the icon, and allows activation a frame later. SpinIcon shows
 * the icons only if spinLogo is still set after its 2 s wait, so fast loads show nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneController : MonoBehaviour
{
	private const float delayBeforeShowingIcon = 2f;

	public Transform icon;

	public Transform loadingText;

	public Transform iconStatic;

	private bool spinLogo;

	protected void Awake()
	{
		SetIconVisible(visible: false);
		StartCoroutine(LoadLevel());
	}

	private IEnumerator LoadLevel()
	{
		// Time.timeScale is reset so the deltaTime countdowns below actually advance.
		Time.timeScale = 1f;
		float enforcedDelay = 0.05f;
		while (enforcedDelay > 0f)
		{
			enforcedDelay -= Time.deltaTime;
			yield return null;
		}
		StartCoroutine(SpinIcon());
		AsyncOperation unloadAssetJob = Resources.UnloadUnusedAssets();
		float maxTime = 7f;
		while (!unloadAssetJob.isDone && maxTime > 0f)
		{
			maxTime -= Time.deltaTime;
			yield return null;
		}
		string gameLevel = SessionSettings.instance.GetAsyncLevelAndClear();
		AsyncOperation levelLoadJob = SceneManager.LoadSceneAsync(gameLevel);
		levelLoadJob.allowSceneActivation = false;
		// While activation is disallowed, Unity holds progress at 0.9, so this loop ends once
		// loading is finished but not yet activated.
		while (levelLoadJob.progress < 0.9f)
		{
			yield return null;
		}
		spinLogo = false;
		StopCoroutine("SpinIcon");
		icon.transform.rotation = Quaternion.Euler(Vector3.zero);
		SetIconVisible(visible: false);
		yield return null;
		levelLoadJob.allowSceneActivation = true;
	}

	private IEnumerator SpinIcon()
	{
		float timer = 0f;
		float spinSpeed = 2f;
		Vector3 eulerStart = Vector3.zero;
		Vector3 eulerEnd = new Vector3(0f, 0f, 360f);
		spinLogo = true;
		yield return new WaitForSeconds(2f);
		if (!spinLogo)
		{
			yield break;
		}
		SetIconVisible(visible: true);
		while (spinLogo)
		{
			while (timer < 1f && spinLogo)
			{
				timer = Mathf.Clamp01(timer + Time.deltaTime * spinSpeed);
				icon.transform.rotation = Quaternion.Euler(Vector3.Lerp(eulerStart, eulerEnd, timer));
				yield return null;
			}
			timer = 0.5f;
			while (timer > 0f && spinLogo)
			{
				timer = Mathf.Clamp01(timer - Time.deltaTime);
				yield return null;
			}
			timer = 0f;
			yield return null;
		}
	}

	private void SetIconVisible(bool visible)
	{
		icon.gameObject.SetActive(visible);
		loadingText.gameObject.SetActive(visible);
		iconStatic.gameObject.SetActive(visible);
	}
}
