/*
 * Shows the defeat screen. Activate plays the defeat song, shows the primary objective as failed,
 * shows a tip when one is generated and starts WaitForMouseClick, which closes the screen on a
 * click and then calls the stored callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class UITransitionGameFailed : UITransition
{

    public Text tips;
    System.Action completeCallback;
    public UIGameBeginsObjective primaryObjective;
    public UITransitionElement tipsUI;
    public string defeatSong;

    internal void Activate(System.Action completeCallback)
    {
        MasterAudio.TriggerPlaylistClip(defeatSong);
        Populate();
        base.Activate();

        string tip = TipsController.instance.GenerateLevelFailedTip();
        tips.text = tip;
        // The tip text is set even when empty, but the tips panel is only activated for a
        // non-empty tip.
        if (!string.IsNullOrEmpty(tip))
        {
            tipsUI.Activate();
        }
        this.completeCallback = completeCallback;

        StartCoroutine(WaitForMouseClick());


    }

    void Populate()
    {
        LevelControl levelControl = MasterControl.instance.currLevelControl;
        if (levelControl)
        {
            List<MissionObjective> allMissions = new List<MissionObjective>(levelControl.missionObjectives);
            // Stays 0 when no objective is flagged primary, so the first objective is shown; the
            // level needs at least one objective.
            int primaryObjectiveIndex = 0;
            for (int i = 0; i < allMissions.Count; i++)
            {
                if (allMissions[i].isPrimaryObjective)
                {
                    primaryObjectiveIndex = i;
                    break;
                }
            }
            MissionObjective primaryObj = allMissions[primaryObjectiveIndex];
            UIGameBeginsObjective.IndicatorType indicatorType;
            // Same icon rule as the victory screen: a token for Story levels or when the objective
            // pays tokens, otherwise a tick.
            if (levelControl.missionType == LevelControl.MissionType.Story || primaryObj.rewardTokens > 0)
            {
                indicatorType = UIGameBeginsObjective.IndicatorType.Token;
            }
            else
            {
                indicatorType = UIGameBeginsObjective.IndicatorType.Tick;
            }

            primaryObjective.Setup(primaryObj.GetUIMissionName(), false, indicatorType);
            // Shows the objective with the failed status, using the animated display.
            primaryObjective.ShowStatus(false, true);
        }
    }

    IEnumerator WaitForMouseClick()
    {
        // Clicks during the first second are ignored; after the screen closes, the callback runs
        // 0.2 seconds later.
        yield return new WaitForSeconds(1);

        while (true)
        {
            if (Input.GetMouseButtonDown(0) || RCInput.GetButtonDown_Submit())
            {
                break;
            }
            yield return null;
        }
        Deactivate();
        yield return new WaitForSeconds(0.2f);
        completeCallback();
    }




}
