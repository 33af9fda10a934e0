/*
 * A level location that, on its first completion, marks a configured list of other levels as
 * skipped so they count as complete. Its launch conversation plays only while at least one of
 * those levels is neither complete nor skipped. Unlike the base level, it does not record the
 * justice intro as done, and it pauses half a second after the dialogue. Apart from the extra skip
 * step, its completion check matches the base level's.
 */
using UnityEngine;
using System.Collections;

public class MapActivityLevelShutsDownJusticeMissions : MapActivityLevel
{
    public override IEnumerator LaunchRoutine()
    {
        if (AreJusticeMissionsLeft() && !string.IsNullOrEmpty(onClickConversation))
        {
            string convoName = onClickConversation.Substring(onClickConversation.LastIndexOf('/') + 1);

            if (!SaveControl.instance.GetConversationViewed(convoName))
            {
                bool dialogueComplete = false;
                System.Action dialogueCompleteEvent = () => dialogueComplete = true;
                DialogueController2.instance.LoadDialogue(onClickConversation, dialogueCompleteEvent, no_end_flash_move_on_ever: true);

                while (!dialogueComplete)
                {
                    yield return null;
                }
                yield return new WaitForSeconds(0.5f);
            }
        }

        UITransitionMapMissionSummary.instance.Activate(levelResource, LevelCancelled);

        yield return null;
    }

    /// <summary>
    /// Levels to skip when this one is first completed; their save keys are built from
    /// levelResource, not from the loaded prefab's name.
    /// </summary>
    public MapActivityLevel[] completingSkipsTheseLevels;

    public override bool IsCompleted()
    {
        if (neverComplete)
        {
            return false;
        }
        LevelControl levelToLoad = Resources.Load<LevelControl>(levelResource);
        string levelNameToUse = levelToLoad.name;


        bool levelComplete = SaveControl.instance.GetLevelComplete(levelNameToUse);

        // check if level is complete by skip
        if (SaveControl.instance.GetLevelSkipped(levelNameToUse))
        {
            return true;
        }

        if (levelComplete)
        {            
            if (!SaveControl.instance.GetMapActivityComplete(this))
            {
                SaveControl.instance.SetMapActivityComplete(this, true, true);

                AddConversationsToUIPartyConversation();
                AddBulletinsToUIBulletinTemplate();

                // A null or empty list skips nothing and triggers no extra map evaluation.
                if (completingSkipsTheseLevels != null && completingSkipsTheseLevels.Length > 0)
                {
                    for (int i = 0; i < completingSkipsTheseLevels.Length; ++i)
                    {
                        string missionName = completingSkipsTheseLevels[i].levelResource;
                        // The key is the resource path without its prefix:
                        // "Prefabs/LevelData/Mission3" becomes "Mission3".
                        missionName = missionName.Replace("Prefabs/LevelData/", "");
                        // A level that is already complete is left alone; only unfinished ones are
                        // marked skipped and have their activities saved complete.
                        if (!SaveControl.instance.GetLevelComplete(missionName))
                        {
                            SaveControl.instance.SetLevelSkipped(missionName);
                            SaveControl.instance.SetMapActivityComplete(completingSkipsTheseLevels[i], true, false);
                        }
                    }

                    // Evaluates the map once, after the whole list has been processed.
                    MapMasterControl.instance.chapterSequence.EvaluateMap();
                }
            }
            return true;
        }

        return false;
    }

    private void LevelCancelled()
    {
        MapMasterControl.instance.chapterSequence.SetLocationButtonsEnabled(true);
    }

    /// <summary>
    /// With a null or empty list this returns false, so the launch conversation never plays.
    /// </summary>
    private bool AreJusticeMissionsLeft()
    {
        if (completingSkipsTheseLevels != null && completingSkipsTheseLevels.Length > 0)
        {
            for (int i = 0; i < completingSkipsTheseLevels.Length; ++i)
            {
                string missionName = completingSkipsTheseLevels[i].levelResource;
                missionName = missionName.Replace("Prefabs/LevelData/", "");
                if (!SaveControl.instance.GetLevelComplete(missionName) && !SaveControl.instance.GetLevelSkipped(missionName))
                {
                    return true;
                }
            }

            
        }
        return false;
    }
}
