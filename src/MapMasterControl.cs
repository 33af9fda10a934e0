/*
 * Entry point for the world map scene: chooses the chapter group to show and exposes it, with its
 * mission sequence, through a scene-wide instance. In Awake, when the session names a chapter
 * other than NoGroup, any group already placed under this object is destroyed. The chapter's
 * prefab is then loaded from Resources and parented under the map transition UI; otherwise the
 * placed group is used. The chosen group's chapter is written back to the session and cached, and
 * the map transition is activated. ChapterResourceName maps chapter values to their Resources
 * paths.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class MapMasterControl : MonoBehaviour 
{
    public string debugSetCustomMapLevel = "";

    private static MapMasterControl pInstance;
    /// <summary>
    /// Found by a scene search on first access and cleared in OnDisable, so the next access
    /// searches again.
    /// </summary>
    public static MapMasterControl instance 
    {
        get 
        {
            if (pInstance)
            {
                return pInstance;
            }
            else
            {
                pInstance = FindObjectOfType<MapMasterControl>();
                return pInstance;
            }
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }

    private UITransitionMap uiTransitionMap;
    public Chapter debugThisChapter;
    public bool debugExistingChapter;
    public Camera worldMapCamera;

    private Chapter currChapter;
	public Chapter CurrentChapter
	{
		get => currChapter;
	}


    public MapMissionSequence chapterSequence;
    public enum DebugLaunchOptions
    {
        None,
        PretendSuccess,
        PretendFailed
    }
    public DebugLaunchOptions debugLaunchOptions;

    public bool debugDeletePlayerPrefsOnAwake;
    public bool debugDeleteMapActivityDataOnAwake;
    public bool debugAllowForceVictory = false;

    public bool debugUnlockAllShopLocations;
    public bool debugAllPlayersKnown;

    public bool debugSetNitrumUnlocked;
    public bool debugSetMeltdownAvailable;

    public Chapter[] debugSetChapterStoryComplete;

    void Awake()
    {
        Chapter loadChapter = SessionSettings.instance.currentChapter;

        MapChapterGroup levelGroup = GetComponentInChildren<MapChapterGroup>();
        uiTransitionMap = FindObjectOfType<UITransitionMap>();

        if (loadChapter != Chapter.NoGroup)
        {
            if (levelGroup)
            {
                // destroy the editor level
                DestroyImmediate(levelGroup.gameObject);
                // The placed group is removed at once, before the loaded group is instantiated, so
                // only one chapter group exists in the scene.
                levelGroup = null;
            }
            // Instantiating an active prefab runs its group's Awake, which writes that chapter's
            // unlocks and saves, before the sequence lookup below.
            levelGroup = Instantiate(Resources.Load<MapChapterGroup>(ChapterResourceName(loadChapter)));
            levelGroup.transform.SetParent(uiTransitionMap.transform);
            levelGroup.transform.localPosition = Vector3.zero;
        }
        // With NoGroup, the group already placed under this object is the one used, so one must
        // exist there.
        chapterSequence = levelGroup.GetComponentInChildren<MapMissionSequence>();

	    // The session's chapter is overwritten with the group's own, so a NoGroup load leaves the
	    // session naming the placed group's chapter.
	    SessionSettings.instance.currentChapter = levelGroup.chapter;
	    currChapter = levelGroup.chapter;

	    if (uiTransitionMap)
	    {
		    uiTransitionMap.Activate();
	    }

    }

    void SetupCurrentChapter()
    {
        
    }
    
    /// <summary>
    /// Example: Chapter.Chapter2 gives Prefabs/ChapterGroups/Chapter2Group, a path that
    /// Resources.Load resolves relative to a Resources folder.
    /// </summary>
    public static string ChapterResourceName(Chapter chapter)
    {
        switch (chapter)
        {
            case Chapter.Chapter1:
                return "Prefabs/ChapterGroups/Chapter1Group";
            case Chapter.Chapter2:
                return "Prefabs/ChapterGroups/Chapter2Group";
            case Chapter.Chapter3:
                return "Prefabs/ChapterGroups/Chapter3Group";
			case Chapter.Chapter4:
				return "Prefabs/ChapterGroups/Chapter4Group";
            case Chapter.Demo:
                return "Prefabs/ChapterGroups/DemoChapterGroup";
	        case Chapter.DemoEp3Preview:
					return "Prefabs/ChapterGroups/DemoChapter3Group";
	        case Chapter.DemoEp4Preview:
		        return "Prefabs/ChapterGroups/DemoChapter4Group";
            case Chapter.AR:
                return "Prefabs/ChapterGroups/ARChapterGroup";
            case Chapter.iOSRetailDemo:
                return "Prefabs/ChapterGroups/iOSRetailDemoChapterGroup";

        }
        // Chapters without a case log an error and get an empty path.
        Debug.LogError("Unhandled Chapter enum when when finding resource for chapter group! This will be fatal!");
        return "";
    }

}
