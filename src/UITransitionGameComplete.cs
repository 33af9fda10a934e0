/*
 * Plays the mission-complete sequence: a sound, hidden health bars for living characters, then
 * each reported objective in turn, and finally the completion callback. Activate collects the
 * objectives and starts a coroutine that shows each one in the objective panel for 2.5 seconds
 * before removing it from the list. The coroutine then deactivates the victory trigger if one is
 * set and calls the stored callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITransitionGameComplete : UITransition {
    
    public GameObject objectivesGroup;
    public UIMissionObjectiveLabel objectiveLabel;
    public TriggerStandard victoryTrigger;
    private LevelControl levelControl;

    System.Action doneCallback;

    
    List<MissionObjective> completedObjectives;
    public UITransitionElement objectivePanel;

    protected override void Awake () {
        base.Awake();
        objectivesGroup.SetActive(true);
    }
    
    public void Activate (System.Action doneCallback) {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("ShowMissionComplete");

        this.doneCallback = doneCallback;
        levelControl = FindObjectOfType<LevelControl>();

        foreach(var character in MasterControl.instance.characterTurnList){
            if(character.IsAlive()){
                character.characterModelRef.HealthBarDeactivate();
            }
        }
        GetCompletedObjectives();
        ShowRewards();

        base.Activate();
    }

    public void ButtonClicked () {
    
    }

    void GetCompletedObjectives () {
        // The first non-secret primary objective is always listed, without a completion check.
        // Non-secret optional objectives follow only if they are completed.
        completedObjectives = new List<MissionObjective>();
        foreach(MissionObjective missionObjective in levelControl.missionObjectives){
            if(missionObjective.isPrimaryObjective && !missionObjective.secret){
                completedObjectives.Add(missionObjective);
                break;
            }
        }
        foreach(MissionObjective missionObjective in levelControl.missionObjectives){
            if(!missionObjective.isPrimaryObjective && !missionObjective.secret){
                if(missionObjective.CheckIsCompleted()){
                    completedObjectives.Add(missionObjective);
                }
            }
        }
    }
    
    #region objectives rewarding

    void ShowRewards () {
        StartCoroutine(ShowRewardsCoroutine());
    }
    
    IEnumerator ShowRewardsCoroutine () {
        if(victoryTrigger){
            victoryTrigger.Activate();
        }
        yield return new WaitForSeconds(1.5f);
        // Entries are consumed from the front, so the list is empty when the loop ends. Each entry
        // takes about 3 seconds: 2.5 shown, 0.25 after hiding, then 0.25 more.
        while(completedObjectives.Count > 0){
            objectivePanel.Activate();
            StartCoroutine(objectiveLabel.SetContent(completedObjectives[0]));
            yield return new WaitForSeconds(2.5f);
            objectivePanel.Deactivate();
            yield return new WaitForSeconds(0.25f);
            completedObjectives.RemoveAt(0);
            yield return new WaitForSeconds(0.25f);
        }
        if(victoryTrigger){
            victoryTrigger.Deactivate();
            // The extra one-second wait applies only when a victory trigger is set.
            yield return new WaitForSeconds(1);
        }
        doneCallback();
    }
    
    #endregion
}
