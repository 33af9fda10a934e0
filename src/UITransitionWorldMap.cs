/*
 * World map panel that opens itself as soon as it wakes and, in Start, moves a marker onto the map
 * element of the latest unlocked chapter.
 */
using UnityEngine;

public class UITransitionWorldMap : UITransition
{
    //--singleton stuff
    static private UITransitionWorldMap pInstance;
    static public UITransitionWorldMap instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionWorldMap>();
            }
            return pInstance;
        }
    }

    public Transform latestChapterLocator;

    private WorldMapElement[] worldMapElements;

    private void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();

        worldMapElements = GetComponentsInChildren<WorldMapElement>();

        Activate();
    }

    private void Start()
    {
        // Chapters are checked in the enum's value order, and the last unlocked one wins even past
        // gaps: with the first, second and fourth values unlocked, the fourth is chosen; with none
        // unlocked, Chapter1 is kept.
        var latestChapter = Chapter.Chapter1;
        foreach(Chapter chapter in System.Enum.GetValues(typeof(Chapter)))
        {
            if (SaveControl.instance.GetChapterUnlocked(chapter) == true)
            {
                latestChapter = chapter;
            }
        }
        for(int x = 0; x < worldMapElements.Length; x++)
        {
            // If no element has that chapter the marker stays where it is; if several do, the last
            // one found sets its position.
            if(worldMapElements[x].chapter == latestChapter)
            {
                latestChapterLocator.transform.position = worldMapElements[x].currentChapterLocator.position;
            }
        }
    }
}
