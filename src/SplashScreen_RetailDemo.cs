/*
 * Runs a two-stage splash: a logo, then a message image, then a load of nextScene. Start shows
 * only the logo and wipes save data, player prefs and session settings so each run starts fresh;
 * outside demo builds it also spawns a prefab. Update counts one shared timer down. When the timer
 * expires or a skip arrives during the logo stage, it hides the logo, shows the message and
 * restarts the timer with the message duration. In the message stage, the next expiry or skip
 * starts the level load once, guarded by exitInProgress.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class SplashScreen_RetailDemo : MonoBehaviour
{
    #region Inspector Variables

    public UIButtonSimple skipButton;

    public UITransition logoTransition;

    public float showLogoDuration = 2.0f;

    public float showRetailMessageDuration = 2.0f;

    public string SteamManagerPrefabResource;

    public string nextScene = "Start";

    public Image logoImage;
    public Image messageImage;

    #endregion


    #region Private Variables

    private float timeRemaining;

    private bool skipRequested;

    private bool exitInProgress;

    /// <summary>
    /// Current stage of the sequence. Awake starts it at showingLogo and Update moves it to
    /// showingMessage.
    /// </summary>
    private SplashScreenState currState;

    #endregion


    #region Unity Methods

    void Awake()
    {
        skipRequested = false;
        timeRemaining = showLogoDuration;
        exitInProgress = false;

        currState = SplashScreenState.showingLogo;

        skipButton.clickEvents += HandleSkip;

    }

    private void Start()
    {
        // Images are hidden by setting their color to clear rather than by disabling them.
        messageImage.color = Color.clear;
        logoImage.color = Color.white;
        logoTransition.Activate();

        // The wipe runs before the demoBuild check, so that check reads the value left after
        // ResetAll.
        SaveControl.instance.DeleteAll();
        RCPlayerPrefs.DeleteAll();
        SessionSettings.instance.ResetAll();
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

        if ((skipRequested || timeRemaining <= 0))
        {
            if (currState == SplashScreenState.showingLogo)
            {
                // Cleared so the skip that ended the logo stage doesn't also end the message stage
                // on the next frame.
                skipRequested = false;
                //When first showing delay is done, switch to showing the retail message

                logoTransition.Deactivate();
                logoImage.color = Color.clear;
                messageImage.color = Color.white;
                currState = SplashScreenState.showingMessage;
                // With both durations at 2 and no skips, the load begins about 4 seconds after
                // start.
                timeRemaining = showRetailMessageDuration;
            }
            else if (currState == SplashScreenState.showingMessage)
            {
                //If showing and the delay time is done load the next scene
                if (!exitInProgress)
                {
                    exitInProgress = true;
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


    #region Private Types

    private enum SplashScreenState
    {
        showingLogo = 0,
        showingMessage = 1,
        exiting = 2,
    }

    #endregion
}
