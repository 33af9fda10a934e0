/*
 * Runs the victory screen at the end of a level. Activate picks the normal or dark path, and
 * ActivateReady sets the music and title and calls Populate. Populate works out which mission
 * objectives are newly completed, totals their token, credit, gem and power rewards, writes them
 * to the save and records the level as complete. When the opening transition finishes,
 * OnCompleteOn starts VictorySequence, which animates each objective's result, waits for a click,
 * then plays the power, credit and gem reward transitions in turn before calling the stored
 * callback. A shared userHasClicked flag, set by WaitForMouseClick, lets a click cut the objective
 * delays short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using I2.Loc;
using DarkTonic.MasterAudio;

public class UITransitionGameCompleteTokens : UITransition
{

    /// <summary>
    /// One UI row per objective slot, where row i shows finalMissionList[i], so this array needs at
    /// least as many entries as there are missions.
    /// </summary>
    public UIGameBeginsObjective[] objectives;
    /// <summary>
    /// Objectives that were not saved as complete and count as done this time; only their credits,
    /// gems and powers are paid out.
    /// </summary>
    List<MissionObjective> newlyCompletedObjectives = new List<MissionObjective>();
    /// <summary>
    /// Parallel to finalMissionList: entry i holds the result for mission i, which VictorySequence
    /// reads to choose a tick, a cross or an instant display.
    /// </summary>
    List<ObjectiveResultType> objectiveResultStatus = new List<ObjectiveResultType>();
    List<string> powerRewards = new List<string>();
    List<GemInfo> gemsPickedUp = new List<GemInfo>();

    System.Action completeCallback;
    MissionObjective[] finalMissionList;
    LevelControl levelControl;
    /// <summary>
    /// Set by WaitForMouseClick; it cuts objective delays short and releases VictorySequence from
    /// its wait for input.
    /// </summary>
    bool userHasClicked;

    public UITransitionElement[] rewardPhaseElements;
    public UITransitionRewardPower rewardPowerTransition;
    public UITransitionRewardGems rewardGemsTransition;
    public UITransitionRewardCoins rewardCreditsTransition;
    public UITransitionTween noOptionalObjectives;
    public UITransitionScale lineWithBonusObjectives;
    public UITransitionScale lineNoBonusObjectives;
    public string victorySong;
    public string darkVictorySong;
    public Color darkVictoryFadeColor;
    public Text victoryText;

    int numberOfTokensToAward;
    int numberOfCreditsToAward;
    /// <summary>
    /// One entry per gem reward of each newly completed objective, appended as found, so the same
    /// colour can appear more than once.
    /// </summary>
    List<GemQuantity> numberOfGemsToAward;


    /// <summary>
    /// A normal victory goes straight to ActivateReady; a dark victory first runs
    /// ActivateDarkDelay, so the screen opens about three seconds later.
    /// </summary>
    internal void Activate(System.Action completeCallback)
    {
        if (!MasterControl.instance.currLevelControl.isDarkVictory)
        {
            ActivateReady(completeCallback, false);
        }
        else
        {
            StartCoroutine(ActivateDarkDelay(completeCallback));
        }
    }

    IEnumerator ActivateDarkDelay(System.Action completeCallback)
    {
        yield return new WaitForSeconds(1);
        // Fades to darkVictoryFadeColor over two seconds, and the following two-second wait lets
        // the fade finish before the screen opens.
        FlashFXControl.instance.FadeToColor(darkVictoryFadeColor, 2f, FlashFXControl.ColorBehaviour.Multiply, FlashFXControl.RenderBehaviour.OverlayAll, true);
        yield return new WaitForSeconds(2);
        ActivateReady(completeCallback, true);
    }

    void ActivateReady(System.Action completeCallback, bool isDarkVictory)
    {
        if (isDarkVictory)
        {
            // The dark song is optional: an empty name skips the playlist change, but the swipe
            // sound still plays.
            if (darkVictorySong != "")
            {
                MasterAudio.TriggerPlaylistClip(darkVictorySong);
            }
            MasterAudio.PlaySoundAndForget("Mission Fail Swipe");
        }
        else
        {
            MasterAudio.TriggerPlaylistClip(victorySong);
            MasterAudio.PlaySoundAndForget("Victory Swipe");
        }

        // The title follows isQuestionableVictory, a separate flag from the isDarkVictory used for
        // the music above, so the title and music can differ.
        if (MasterControl.instance.currLevelControl.isQuestionableVictory)
        {
            victoryText.text = ScriptLocalization.Puzzle_GameComplete.DarkVictory;
        }
        else
        {
            victoryText.text = ScriptLocalization.Puzzle_GameComplete.Victory;
        }

        userHasClicked = false;

        StartCoroutine(WaitForMouseClick());

        // Populate runs before base.Activate, so the objective rows and divider line are set
        // before the transition shows them; the stored callback is only invoked at the end of
        // VictorySequence.
        Populate();
        base.Activate();
        this.completeCallback = completeCallback;
    }

    void Populate()
    {
        levelControl = MasterControl.instance.currLevelControl;
        if (levelControl)
        {
            // Index 0 of this ordered array is treated as the primary objective throughout, so at
            // least one mission is needed.
            finalMissionList = levelControl.GetOrderedMissionArray();
            // Exactly one mission uses the plain divider line and hides the bonus line; two or
            // more show the bonus line and hide the plain one.
            if (finalMissionList.Length == 1)
            {
                // Only draw up a single objective.
                if (noOptionalObjectives != null)
                {
                    noOptionalObjectives.skipActivate = false;
                }
                
                lineNoBonusObjectives.skipActivate = false;
                lineWithBonusObjectives.skipActivate = true;
                lineWithBonusObjectives.gameObject.SetActive(false);
            }
            else
            {
                lineWithBonusObjectives.skipActivate = false;
                lineNoBonusObjectives.skipActivate = true;
                lineNoBonusObjectives.gameObject.SetActive(false);
            }

            for (int i = 0; i < objectives.Length; i++)
            {
                if (i >= finalMissionList.Length)
                {
                    // If we don't have a relevant mission for this objective then don't show it
                    objectives[i].skipActivate = true;
                }
            }

            UIGameBeginsObjective.IndicatorType indicatorType;
            // The primary shows a token icon for Story levels or when it pays tokens, otherwise
            // a tick.
            if (levelControl.missionType == LevelControl.MissionType.Story || finalMissionList[0].rewardTokens > 0)
            {
                indicatorType = UIGameBeginsObjective.IndicatorType.Token;
            }
            else
            {
                indicatorType = UIGameBeginsObjective.IndicatorType.Tick;
            }

            // Rows show the completion state saved before this run, because SaveLevelCompleted is
            // only called at the end of Populate.
            objectives[0].Setup(finalMissionList[0].GetUIMissionName(), SaveControl.instance.GetLevelComplete(MasterControl.instance.currLevelControl.name), indicatorType);

            for (int i = 1; i < finalMissionList.Length; i++)
            {
                UIGameBeginsObjective.IndicatorType indicatorTypeA;
                if (finalMissionList[i].rewardTokens > 0)
                {
                    indicatorTypeA = UIGameBeginsObjective.IndicatorType.Token;
                }
                else
                {
                    indicatorTypeA = UIGameBeginsObjective.IndicatorType.Tick;
                }
                objectives[i].Setup(finalMissionList[i].GetUIMissionName(), finalMissionList[i].GetMissionSavedComplete(MasterControl.instance.currLevelControl.name), indicatorTypeA);
            }
            
            newlyCompletedObjectives.Clear();
            numberOfTokensToAward = 0;
            objectiveResultStatus.Clear();

            // Example on a Story level: the primary is not yet saved and pays 3 tokens, one
            // secondary is unsaved but done now and pays 2, and another was already saved. Tokens
            // come to 3 + 2 = 5, and the status list becomes NewlyCompleted, NewlyCompleted,
            // AlreadyCompleted.
            for (int i = 0; i < finalMissionList.Length; i++)
            {
                if (i == 0)
                {
                    // Primary Objective. Only complete limited objectives that havent been completed before though
                    if (!SaveControl.instance.GetLevelComplete(MasterControl.instance.currLevelControl.name))
                    {
                        // The primary is not tested with CheckIsCompleted; being unsaved is enough
                        // to count it as newly completed.
                        newlyCompletedObjectives.Add(finalMissionList[i]);
                        // Primary tokens are paid only on Story levels, while secondary tokens
                        // are paid whatever the mission type.
                        if (levelControl.missionType == LevelControl.MissionType.Story && finalMissionList[i].rewardTokens > 0)
                        {
                            numberOfTokensToAward += finalMissionList[i].rewardTokens;
                        }
                        objectiveResultStatus.Add(ObjectiveResultType.NewlyCompleted);
                    }
                    else
                    {
                        objectiveResultStatus.Add(ObjectiveResultType.AlreadyCompleted);
                    }
                }
                else
                {
                    // Secondary objective. Check you have't already completed them?
                    if (!finalMissionList[i].GetMissionSavedComplete(MasterControl.instance.currLevelControl.name))
                    {
                        // Ok we havent completed it before. Did we do it now?
                        if (finalMissionList[i].CheckIsCompleted())
                        {
                            newlyCompletedObjectives.Add(finalMissionList[i]);
                            numberOfTokensToAward += finalMissionList[i].rewardTokens;
                            objectiveResultStatus.Add(ObjectiveResultType.NewlyCompleted);
                        }
                        else
                        {
                            objectiveResultStatus.Add(ObjectiveResultType.DidNotComplete);
                        }
                    }
                    else
                    {
                        objectiveResultStatus.Add(ObjectiveResultType.AlreadyCompleted);
                    }
                }
            }

            // Credits, gems and powers are gathered only from newly completed objectives, while
            // tokens were already totalled in the loop above; an empty power name adds no power
            // reward.
            powerRewards.Clear();
            numberOfGemsToAward = new List<GemQuantity>();
            numberOfCreditsToAward = 0;
            for (int i = 0; i < newlyCompletedObjectives.Count; i++)
            {
                if (!string.IsNullOrEmpty(newlyCompletedObjectives[i].rewardPowerName))
                {
                    powerRewards.Add(newlyCompletedObjectives[i].rewardPowerName);
                }

                numberOfCreditsToAward += newlyCompletedObjectives[i].rewardCredits;

                for (int b = 0; b < newlyCompletedObjectives[i].rewardGems.Length; b++)
                {
                    numberOfGemsToAward.Add(newlyCompletedObjectives[i].rewardGems[b]);
                }
            }

            // On AR demo levels the rewards are still collected for display, but no tokens,
            // credits or gems are added to the save.
            if (!MasterControl.instance.currLevelControl.isARDemoLevel)
            {
                if (numberOfTokensToAward > 0)
                {
                    SaveControl.instance.AddTokensAll(numberOfTokensToAward, false);
                }

                if (numberOfCreditsToAward > 0)
                {
                    SaveControl.instance.AddMoney(numberOfCreditsToAward);
                }

                for (int i = 0; i < numberOfGemsToAward.Count; i++)
                {
                    SaveControl.instance.AddGemShards(numberOfGemsToAward[i].gemColour, numberOfGemsToAward[i].quanity, false);
                }

                MasterControl.instance.SetPlayersFought(true);
            }

            // The level is recorded as complete and saved on every level, AR demo levels included.
            MasterControl.instance.SaveLevelCompleted(false);
            SaveControl.instance.Save();

        }
    }

    /// <summary>
    /// First waits until the mouse button and submit are released, so a press still held from
    /// gameplay is not taken as a click; then waits for a fresh press and sets userHasClicked. It
    /// is started from both ActivateReady and OnCompleteOn, and either run can set the flag.
    /// </summary>
    IEnumerator WaitForMouseClick()
    {
        while (Input.GetMouseButton(0) || RCInput.GetButton_Submit())
        {
            yield return null;
        }

        while (true)
        {
            if (Input.GetMouseButtonDown(0) || RCInput.GetButtonDown_Submit())
            {              
                break;
            }
            yield return null;
        }
        userHasClicked = true;
    }

    enum ObjectiveResultType
    {
        NewlyCompleted,
        DidNotComplete,
        AlreadyCompleted
    }

    internal override void OnCompleteOn()
    {
        base.OnCompleteOn();
        StartCoroutine(VictorySequence());
        StartCoroutine(WaitForMouseClick());
    }

    IEnumerator VictorySequence()
    {
        yield return new WaitForSeconds(0.25f);
        // Go through all objectives - tick or cross depending on if they were completed or not.

        float objectiveDelayTime = 0;

        // objectiveDelayTime stays 0 for the primary, so its result shows at once; each secondary
        // that animates waits 0.5 seconds.
        for (int i = 0; i < finalMissionList.Length; i++)
        {
            // The primary is animated only when newly completed; an already completed primary gets
            // no status update here.
            if (i == 0)
            {
                // Primary objective
                if (objectiveResultStatus[0] == ObjectiveResultType.NewlyCompleted)
                {
                    yield return StartCoroutine(ShowCompleteStatus(objectiveDelayTime, objectives[i], true));
                }
            }
            else
            {
                if (objectiveResultStatus[i] == ObjectiveResultType.NewlyCompleted)
                {
                    objectiveDelayTime = 0.5f;
                    yield return StartCoroutine(ShowCompleteStatus(objectiveDelayTime, objectives[i], true));
                }
                else if (objectiveResultStatus[i] == ObjectiveResultType.DidNotComplete)
                {
                    objectiveDelayTime = 0.5f;
                    yield return StartCoroutine(ShowCompleteStatus(objectiveDelayTime, objectives[i], false));
                }
                else if (objectiveResultStatus[i] == ObjectiveResultType.AlreadyCompleted)
                {
                    // Already completed secondaries are shown as complete straight away, with the
                    // animate flag false and no delay.
                    objectives[i].ShowStatus(true, false);
                }

            }
        }

        // If the player clicked during the reveals, the results stay on screen for two more
        // seconds; otherwise the loop below waits for a click.
        if (userHasClicked)
        {
            yield return new WaitForSeconds(2);
        }

        while (!userHasClicked)
        {
            yield return null;
        }

        // Deactive tick/complete key UI
        for (int i = 0; i < rewardPhaseElements.Length; i++)
        {
            if (rewardPhaseElements[i].isActive)
            {
                rewardPhaseElements[i].Deactivate();
            }
        }

        bool rewardComplete = false;
        // Every reward transition shares this delegate. Each one is activated, then polled until
        // it calls the delegate, so rewards play strictly one after another: powers, then credits,
        // then gems.
        System.Action completeDelegate = () => { rewardComplete = true; };

        // Deal out power rewards
        int numPowerRewards = powerRewards.Count;
        for (int i = 0; i < numPowerRewards; i++)
        {
            rewardComplete = false;
            rewardPowerTransition.Activate(completeDelegate, powerRewards[i]);

            while (!rewardComplete)
            {
                yield return null;
            }
        }

        if (numberOfCreditsToAward > 0)
        {
            rewardComplete = false;
            rewardCreditsTransition.Activate(completeDelegate, numberOfCreditsToAward);
            while (!rewardComplete)
            {
                yield return null;
            }
        }

        if (numberOfGemsToAward.Count > 0)
        {
            rewardComplete = false;
            rewardGemsTransition.Activate(completeDelegate, numberOfGemsToAward);
            while (!rewardComplete)
            {
                yield return null;
            }
        }
        
        // The screen closes, and the callback runs after a further half-second wait.
        Deactivate();

        yield return new WaitForSeconds(0.5f);
        completeCallback();
    }

    /// <summary>
    /// Counts the delay down with frame time, but a click ends the wait early, so after one click
    /// every later objective shows without delay.
    /// </summary>
    IEnumerator ShowCompleteStatus(float delay, UIGameBeginsObjective objectiveToShow, bool objectiveIsComplete)
    {
        while (delay > 0 && !userHasClicked)
        {
            delay -= Time.deltaTime;
            yield return null;
        }
        objectiveToShow.ShowStatus(objectiveIsComplete, true);
    }



}
