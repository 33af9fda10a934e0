/*
 * Sets up a chapter's map when its group object wakes and, for the demo subclass, plays
 * attract-mode videos after idle time. In Awake, the base group toggles the listed objects and
 * optionally overrides the map camera. It marks its chapter unlocked and available, optionally
 * fills the Rose loadout, opens the listed shops and marks the listed characters known, then saves
 * once. In Start, the demo subclass adds a video player to the main camera when the session is a
 * demo build or the debug flag is set. Update counts idle time down and starts
 * PrepareAndPlayVideo, and a click or the clip's end runs ReachedEndOfVideo to restore the map.
 */
using UnityEngine;
using System.Collections;

public class MapChapterGroup : MonoBehaviour 
{
    public Chapter chapter;
    /// <summary>
    /// When set, each of Rose's slots 0 to 3 that reads empty gets a fixed power bought and
    /// equipped, and slot 4 is set every time.
    /// </summary>
    public bool ensureRoseHasFourPowers; // for pre-release builds and such.

    public ShopType[] ensureTheseShopsAreOpen;
    public PlayerType[] ensureTheseCharactersAreKnown;

    public bool setupCustomCameraSettings;
    public bool customCameraOrtho = true;
    public float customCameraFOV = 30;

    public GameObject[] disableTheseOnAwake;
    public GameObject[] enableTheseOnAwake;

    void Awake()
    {
        // Disabling runs before enabling, so an object listed in both arrays ends up active.
        foreach (GameObject go in disableTheseOnAwake)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in enableTheseOnAwake)
        {
            go.SetActive(true);
        }

        if (setupCustomCameraSettings)
        {
            // Takes the first camera found under the map controller; if there is none, the camera
            // settings are skipped.
            Camera cam = MapMasterControl.instance.GetComponentInChildren<Camera>();
            if (cam)
            {
                cam.orthographic = customCameraOrtho;
                // fieldOfView only affects perspective rendering, so it changes nothing visible
                // while customCameraOrtho is true.
                cam.fieldOfView = customCameraFOV;
            }
        }

        // The group's own chapter is marked unlocked and available every time it wakes, whatever
        // the save held before.
        SaveControl.instance.SetChapterUnlocked(chapter);
        SaveControl.instance.SetChapterAvailable(chapter);       

        if (ensureRoseHasFourPowers)
        {
            // setup the rose pretty powers
            if (SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 0) == "")
            {
                // Each slot is only filled when it reads as empty, so a power already equipped
                // there is kept; the power is purchased before it is equipped.
                SaveControl.instance.PurchaseSpecialPower(PlayerType.Rose, "SpecialCoreStrike", false);
                SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 0, "SpecialCoreStrike", false);
            }

            if (SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 1) == "")
            {
                SaveControl.instance.PurchaseSpecialPower(PlayerType.Rose, "SpecialShockDart", false);
                SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 1, "SpecialShockDart", false);
            }

            if (SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 2) == "")
            {
                SaveControl.instance.PurchaseSpecialPower(PlayerType.Rose, "SpecialFireBlade", false);
                SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 2, "SpecialFireBlade", false);
            }

            if (SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 3) == "")
            {
                SaveControl.instance.PurchaseSpecialPower(PlayerType.Rose, "SpecialMeleeRush", false);
                SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 3, "SpecialMeleeRush", false);
            }

            // Unlike slots 0 to 3, slot 4 is written without checking what it already holds.
            SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 4, "SpecialBladesOfJustice", false);
        }

        foreach (ShopType shop in ensureTheseShopsAreOpen) 
        {
            SaveControl.instance.UnlockShopLocation(shop, true);
        }

        foreach (PlayerType player in ensureTheseCharactersAreKnown)
        {
            SaveControl.instance.SetPlayerIsKnownToUser(player, true, false);
        }
        
		// Every change made above is followed by this one Save call.
		SaveControl.instance.Save();
    }
}
public class MapChapterGroupDemoAttractMode : MapChapterGroup 
{
    [Space(20)]
    [Header("Attract-mode handling for the demo chapter group")]
    public string[] videoClipsPC;
    public string[] videoClipsMobile;

    private UnityEngine.Video.VideoPlayer videoPlayer;
    /// <summary>
    /// Seconds without a click or horizontal mouse movement before a video starts; the timer is
    /// also reset to this value after each video.
    /// </summary>
    private float attractModeInterval = 30f;
    private float attractModeTimer;
    private bool doAttractMode;
    /// <summary>
    /// True from the moment a clip starts playing until ReachedEndOfVideo; while it is true, a
    /// click ends the video early.
    /// </summary>
    public bool currentlyPlayingVideo;

    public bool debugForceAttractMode;
    public GameObject blackBars;

    public string demoButtonText;

    private AudioSource videoAudioSource;
    /// <summary>
    /// Set when PrepareAndPlayVideo starts and cleared only in ReachedEndOfVideo, so Update stops
    /// counting down and starts at most one preparation at a time.
    /// </summary>
    private bool isDoingPrepandPlay;

    void Start()
    {
        // Outside demo builds, only the demo button label and activation below run, and no video
        // player is created.
        if (SessionSettings.instance.demoBuild || debugForceAttractMode) 
        {
            doAttractMode = true;

            // setup for attract mode
            attractModeTimer = attractModeInterval;
            // The player is created once on the main camera's object; later clips only change its
            // url.
            UnityEngine.Video.VideoPlayer newVideoPlayer = Camera.main.gameObject.AddComponent<UnityEngine.Video.VideoPlayer>();
            if (newVideoPlayer)
            {
                this.videoPlayer = newVideoPlayer;
            }

            // Video sound goes out through the AudioSource on the chapter sequence's object, on
            // track 0 only.
            videoAudioSource = MapMasterControl.instance.chapterSequence.GetComponent<AudioSource>();
            videoPlayer.audioOutputMode = UnityEngine.Video.VideoAudioOutputMode.AudioSource;
            videoPlayer.EnableAudioTrack(0, true);
            videoPlayer.SetTargetAudioSource(0, videoAudioSource);

            videoPlayer.source = UnityEngine.Video.VideoSource.Url;

            videoPlayer.waitForFirstFrame = true;
            videoPlayer.aspectRatio = UnityEngine.Video.VideoAspectRatio.FitInside;
            videoPlayer.playOnAwake=false;
            videoPlayer.isLooping = false;

            // A clip finishing on its own and a click during playback both end in
            // ReachedEndOfVideo.
            videoPlayer.loopPointReached += ReachedEndOfVideo;
            videoPlayer.prepareCompleted += VideoPrepared;
            blackBars.gameObject.SetActive(false);
        }
        UITransitionDemoButtons.instance.SetLabel(demoButtonText);
        UITransitionDemoButtons.instance.Activate();
    }

    void Update() 
    {
        if (doAttractMode)
        {
            if (!currentlyPlayingVideo)
            {
                if (!isDoingPrepandPlay)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        attractModeTimer = attractModeInterval;
                    }

                    // Any horizontal mouse motion counts as activity, like a click; vertical
                    // movement alone does not reset the timer.
                    if (Mathf.Abs(Input.GetAxis("Mouse X")) > 0f)
                    {
                        attractModeTimer = attractModeInterval;
                    }

                    attractModeTimer -= Time.deltaTime;
                    // Example: with the 30 s interval and no input, the timer reaches 0 after
                    // about 30 s of frames and one coroutine starts; isDoingPrepandPlay then stops
                    // any further countdown.
                    if (attractModeTimer <= 0f)
                    {
                        Debug.Log("trying to launch a video");

                        // get it rolling
                        StartCoroutine(PrepareAndPlayVideo());
                    }
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // A click during playback ends the video through the same path as the clip
                    // finishing.
                    ReachedEndOfVideo(videoPlayer);
                }

            }

        }

    }

    void VideoPrepared(UnityEngine.Video.VideoPlayer vp)
    {
    }

    void ReachedEndOfVideo(UnityEngine.Video.VideoPlayer vp)
    {
        vp.Stop();
        // The player is disabled between clips and enabled again at the start of
        // PrepareAndPlayVideo.
        vp.enabled = false;
        blackBars.gameObject.SetActive(false);
        currentlyPlayingVideo = false;

        // set the timer to the interval so that it will try again, assuming no input
        attractModeTimer = attractModeInterval;

        // bring the level map back
        UITransitionMapNavigation.instance.Activate();
        Cursor.visible = true;

        // get the chapter music started back up
        DarkTonic.MasterAudio.MasterAudio.TriggerPlaylistClip(MapMasterControl.instance.chapterSequence.music);
        // The frame rate cap is set to 60 each time the map comes back.
        Application.targetFrameRate = 60;

        isDoingPrepandPlay = false;

        UITransitionDemoButtons.instance.Activate();
    }

    IEnumerator PrepareAndPlayVideo()
    {
        isDoingPrepandPlay = true;

        videoPlayer.enabled = true;

        string currClip = "";
        if (PlatformUtility.isMobilePlatform)
        {
            // Random.Range with integer bounds excludes the upper bound, so any index from 0 to
            // Length - 1 can be picked.
            currClip = videoClipsMobile[UnityEngine.Random.Range(0, videoClipsMobile.Length)];
        } else
        {
            currClip = videoClipsPC[UnityEngine.Random.Range(0, videoClipsPC.Length)];
        }
        string path = System.IO.Path.Combine(Application.streamingAssetsPath, currClip);
        // The clip's path under streaming assets is turned into a file URL because the player's
        // source was set to Url.
        path = "file://" + path;
        this.videoPlayer.url = path;

        Debug.Log("loading " + path);
        if (!videoPlayer.isPrepared)
        {
            videoPlayer.Prepare();
        }
        // Waits frame by frame until preparation finishes, then a further 3 s before hiding the
        // map and starting playback.
        while (!videoPlayer.isPrepared)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(3f);

        Cursor.visible = false;
        UITransitionMapNavigation.instance.Deactivate();
        currentlyPlayingVideo = true;

        // stop current audio
        DarkTonic.MasterAudio.MasterAudio.StopEverything();

        blackBars.gameObject.SetActive(true);
        UITransitionDemoButtons.instance.Deactivate();
        // The map UI, the cursor and all other audio stay as they were until just before Play, so
        // the idle map remains visible and audible during preparation and the 3 s wait.
        videoPlayer.Play();

        yield return null;
    }
}
