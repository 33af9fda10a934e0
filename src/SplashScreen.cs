/*
 * Shows a logo on launch for a set time, then starts a level load through UITransitionLevelLoad,
 * going either to the prologue scene or to the next scene. Awake resets the timer and hooks up the
 * skip button. Start activates the logo transition, initializes saving and, outside demo builds,
 * spawns a prefab loaded from Resources. Update counts the timer down, and when it runs out or a
 * skip arrives it picks the destination once, guarded by exitInProgress. The prologue path stores
 * playedPrologueAfterSplash and sceneToLoadAfterMovie in SessionSettings so the scene after the
 * movie knows where to continue.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
    #region Inspector Variables

    public UIButtonSimple skipButton;

    public UITransition logoTransition;

    /// <summary>
    /// Seconds the logo stays up before leaving on its own. It is copied into timeRemaining once in
    /// Awake, so only the value at that moment counts.
    /// </summary>
    public float showLogoDuration = 2.0f;

    /// <summary>
    /// Resources path of the prefab that Start instantiates when the session is not a demo build.
    /// </summary>
    public string SteamManagerPrefabResource;

    public string prologueScene = "Prologue";
    public string nextScene = "Start";

    /// <summary>
    /// When set, Start marks the session as a demo build, which skips the Resources spawn. Update
    /// then goes straight to nextScene without the prologue.
    /// </summary>
    public bool demoSession;

    #endregion


    #region Private Variables

    private float timeRemaining;

    private bool skipRequested;

    /// <summary>
    /// Set once a destination has been chosen, so later frames don't start a second level load.
    /// </summary>
    private bool exitInProgress;

    #endregion


    #region Unity Methods

    private void Awake()
    {
        skipRequested = false;
        timeRemaining = showLogoDuration;
        exitInProgress = false;

        // The handler only raises a flag; Update reads it on its next frame and performs the scene
        // change.
        skipButton.clickEvents += HandleSkip;
    }

    private void Start()
    {
        logoTransition.Activate();
        SaveControl.Init();

        if (demoSession)
        {
            SessionSettings.instance.demoBuild = true;
        }
        // This check comes after the demoSession assignment, so the prefab is skipped if either
        // this component or an earlier SessionSettings value marks a demo build.
        if (!SessionSettings.instance.demoBuild)
        {
            // Create the Steam Manager.
            GameObject steamManagerPrefab = Resources.Load(SteamManagerPrefabResource) as GameObject;
            GameObject.Instantiate(steamManagerPrefab);
        }
    }

    private void Update()
    {
        timeRemaining -= Time.deltaTime;

        if (!exitInProgress)
        {
            // Example: with showLogoDuration 2, timeRemaining reaches 0 after about 2 seconds of
            // frames and the exit starts even without a skip.
            if (skipRequested || timeRemaining <= 0)
            {
                exitInProgress = true;

                if (!demoSession)
                {
                    // Show the prologue cutscene if this is the first time the player is running in this play-session.
                    if (PlatformUtility.isMobilePlatform)
                    {
                        // Play the intro at the start of the game
                        if (!SaveControl.instance.GetHasPlayedCutscene("CutScene-Ch1-Prologue"))
                        {
                            SessionSettings.instance.playedPrologueAfterSplash = true;
                            SessionSettings.instance.sceneToLoadAfterMovie = nextScene;
                            UITransitionLevelLoad.instance.Activate(prologueScene);
                        }
                        else
                        {
                            UITransitionLevelLoad.instance.Activate(nextScene);
                        }
                    }
                    else if (SaveControl.GetFirstPlayHappened())
                    {
                        UITransitionLevelLoad.instance.Activate(nextScene);
                    }
                    else
                    {
                        SaveControl.SetFirstPlayHappened();
                        SessionSettings.instance.playedPrologueAfterSplash = true;
                        SessionSettings.instance.sceneToLoadAfterMovie = nextScene;
                        UITransitionLevelLoad.instance.Activate(prologueScene);
                    }
                }
                else
                {
                    // Demo sessions record first play and flag the prologue as played, but load
                    // nextScene directly.
                    SaveControl.SetFirstPlayHappened();
                    SessionSettings.instance.playedPrologueAfterSplash = true;
                    UITransitionLevelLoad.instance.Activate(nextScene);
                }
            }
        }

    }

    #endregion


    #region Private Methods

    private void HandleSkip()
    {
        skipRequested = true;
    }

    #endregion
}
