/*
 * Older title screen whose four buttons all end in a level load. One starts play in the world map
 * or in Chapter 1's Map, depending on Chapter 2 unlock state. One erases the save and goes to Hub.
 * Two apply debug grants or unlocks first.
 */
using UnityEngine;

public class TitleScreen_Old : MonoBehaviour
{
    public UIButtonSimple startButton;
    public UIButtonSimple trashButton;
    public UIButtonSimple cheatButton;
    public UIButtonSimple chapter2Button;
    public UITransition slideTransition;

    private void Awake()
    {
        startButton.clickEvents += Begin;
        trashButton.clickEvents += Trash;
        cheatButton.clickEvents += Cheat;
        chapter2Button.clickEvents += DebugClickedChapter2;

        slideTransition.Activate();
    }

    private void Begin()
    {
        // With Chapter2 unlocked the world map scene loads; otherwise Chapter1 is set and Map
        // loads.
        if (HasUnlockedMultipleChapters())
        {
            UITransitionLevelLoad.instance.Activate("WorldMap");
        }
        else
        {
            SessionSettings.instance.currentChapter = Chapter.Chapter1; //Set the current chater, will be overriden by worldmap
            UITransitionLevelLoad.instance.Activate("Map");
        }
    }

    private bool HasUnlockedMultipleChapters()
    {
        if (SaveControl.instance.GetChapterUnlocked(Chapter.Chapter2))
        {
            return true;
        }
        return false;
    }

    private void Trash()
    {
        // Deletes all save data before sending the player to Hub.
        SaveControl.instance.DeleteAll();

        UITransitionLevelLoad.instance.Activate("Hub");
    }

    /// <summary>
    /// Sets the unlock-all cheat and requests the Hub load, then sets money to 10000 and adds 50
    /// shards of each of eight gem colours.
    /// </summary>
    private void Cheat()
    {
        SessionSettings.instance.cheatUnlockAll = true;
        UITransitionLevelLoad.instance.Activate("Hub");

        SaveControl.instance.SetMoney(10000);
        SaveControl.instance.AddGemShards(Gem.GemColour.Black, 50, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.White, 50, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Red, 50, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Orange, 50, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Yellow, 50, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Green, 50, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Blue, 50, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Purple, 50, false);
    }

    /// <summary>
    /// Unlocks Chapter2, adds 20 tokens across all, and enters Chapter 2's Map.
    /// </summary>
    public void DebugClickedChapter2()
    {
        SaveControl.instance.SetChapterUnlocked(Chapter.Chapter2);
        SaveControl.instance.AddTokensAll(20, true);
        SessionSettings.instance.currentChapter = Chapter.Chapter2;
        UITransitionLevelLoad.instance.Activate("Map");
    }
}
