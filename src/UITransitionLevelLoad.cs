/*
 * Full-screen fade overlay for scene changes, reached through a static instance that is found in
 * the scene or created from a Resources prefab. On Awake it can fade from opaque to clear.
 * Activate fades to opaque while stopping gameplay sound buses and fading the music, then stores
 * the target level in SessionSettings and loads LoadingScene. The overlay's camera and graphics
 * are switched on only while it is showing. FadeInThenOutWithAction is a separate sequence that
 * covers the screen, runs an action and then reveals it, and callers start it as a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;

public class UITransitionLevelLoad : MonoBehaviour
{
    private static UITransitionLevelLoad pInstance;
    public static UITransitionLevelLoad instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionLevelLoad>();
                if (pInstance == null)
                {
                    // When the scene has none, a copy is created from the prefab at this Resources
                    // path.
                    pInstance = (Instantiate(Resources.Load("Prefabs/UIObjects/UITransitionLevelLoad")) as GameObject).GetComponent<UITransitionLevelLoad>();
                }
            }
            return pInstance;
        }
    }

	void OnDisable()
	{
		pInstance = null;
	}

	void OnEnable()
	{
		pInstance = this;
	}

	private string loadLevelName;
	/// <summary>
	/// Set by the first Activate and not cleared in this class, so later calls on the same instance
	/// do nothing.
	/// </summary>
	public bool isLoadingLevel{get;private set;}
	private Camera myCamera;
	private Graphic[] graphics;
	public CanvasGroup canvasGroup;
	public float onAwakeFadeSpeed = 1;
	public float onLevelLoadSpeed = 1;
	public float onAwakeDelay;
	public float onLevelLoadDelay;

    public bool ignoreAudio;

    private PlaylistController playlistController;
	
	void Awake()
	{
        playlistController = FindObjectOfType<PlaylistController>();
        // Collected once in Awake; children added later are not toggled by SetGraphicsEnabled.
        graphics = GetComponentsInChildren<Graphic>();
        myCamera = GetComponentInChildren<Camera>();
		StartCoroutine(FadeOutFromAwake());
	}

    IEnumerator FadeOutFromAwake()
    {
        // A fade speed of 0 or less skips the fade and leaves the overlay as it is.
        if (onAwakeFadeSpeed > 0)
        {
            canvasGroup.alpha = 1;
            SetGraphicsEnabled(true);
            myCamera.enabled = true;

            yield return new WaitForSeconds(onAwakeDelay);

            float lerp = 0;
            // The speed fields are durations in seconds: an onAwakeFadeSpeed of 2 gives a speed of
            // 0.5, so alpha goes from 1 to 0 over 2 seconds of scaled time.
            float speed = 1 / onAwakeFadeSpeed * 1;
            while (lerp < 1)
            {
                lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
                canvasGroup.alpha = 1 - lerp;

                yield return null;
            }

            myCamera.enabled = false;
            SetGraphicsEnabled(false);
        }
    }
    
	public void Activate(string levelName)
	{
		if (!isLoadingLevel)
		{
            if (!playlistController && !ignoreAudio)
            {
                playlistController = FindObjectOfType<PlaylistController>();
            }

			isLoadingLevel = true;
			StartCoroutine(FadeInAndLoadLevel(levelName));
		}
	}

	IEnumerator FadeInAndLoadLevel(string levelName)
	{
        // Mute defaults... but we don't want to break continuing music etc
        if (!ignoreAudio && MasterAudio.Instance != null)
        {
            // Only these gameplay buses are stopped; the music playlist is not stopped here and is
            // faded out below instead.
            MasterAudio.StopBus("Ambience");
            MasterAudio.StopBus("Turret");
            MasterAudio.StopBus("PlayerWeapons");
            MasterAudio.StopBus("Zombot");
            MasterAudio.StopBus("Roach");
            MasterAudio.StopBus("Powers");
            MasterAudio.StopBus("BomBot");
            MasterAudio.StopBus("Gangsters");
            MasterAudio.StopBus("PersistEffects");
            MasterAudio.StopBus("PlayerCharacters");
            MasterAudio.StopBus("Zombot Voices");
            MasterAudio.StopBus("Footsteps");
            MasterAudio.StopBus("Mutants");
            MasterAudio.StopBus("Zealots");
            MasterAudio.StopBus("EnemyVoice");
        }

        // The delay field itself is counted down with unscaled time, so this call uses it up.
        while (onLevelLoadDelay > 0)
        {
            onLevelLoadDelay -= Time.unscaledDeltaTime;
            yield return null;
        }

        // From here on, unscaled time keeps the fade running even when timeScale is 0.
        canvasGroup.alpha = 0;
        SetGraphicsEnabled(true);
        myCamera.enabled = true;

		float lerp = 0;
		float speed = 1 / onLevelLoadSpeed * 1;

		if (playlistController)
		{
			// The music fades to silence over the same onLevelLoadSpeed seconds as the screen
			// fades in.
			playlistController.FadeToVolume(0, onLevelLoadSpeed);
		}

		while (lerp < 1)
		{
			lerp = Mathf.Clamp01(lerp + Time.unscaledDeltaTime * speed);
            canvasGroup.alpha = lerp;

			yield return null;
		}
		
		// Holds the opaque screen for 0.1 unscaled seconds before the scene change.
		float timer = 0.1f;
		while (timer > 0)
		{
			timer -= Time.unscaledDeltaTime;
			yield return null;	
		}

        // The requested level goes into SessionSettings.aSyncLevelLoad, and LoadingScene is loaded
        // instead of the level itself.
        SessionSettings.instance.aSyncLevelLoad = levelName;
        SceneManager.LoadScene("LoadingScene");       
	}

	internal virtual void SetGraphicsEnabled(bool on)
	{
		for (int i = 0; i < graphics.Length; i++)
		{
			graphics[i].enabled = on;
		}
	}

	/// <summary>
	/// fadeTime is the cover time in unscaled seconds, and the action runs once the screen is
	/// opaque. fadeTimePause and revealTime use scaled time, so a timeScale of 0 stalls the reveal.
	/// </summary>
	public IEnumerator FadeInThenOutWithAction(System.Action actionWhenFaded, float fadeTime, float fadeTimePause, float revealTime)
	{
		canvasGroup.alpha = 0;
		SetGraphicsEnabled(true);
		myCamera.enabled = true;
		
		float lerp = 0;
		float speed = 1 / fadeTime * 1;
		while (lerp < 1)
		{
			lerp = Mathf.Clamp01(lerp + Time.unscaledDeltaTime * speed);
			canvasGroup.alpha = lerp;
			
			yield return null;
		}
		
		actionWhenFaded();

		yield return new WaitForSeconds(fadeTimePause);

		lerp = 0;
		speed = 1 / revealTime;
		while (lerp < 1)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
			canvasGroup.alpha = 1 - lerp;
			
			yield return null;
		}
		
		myCamera.enabled = false;
		
		SetGraphicsEnabled(false);

	}

}
