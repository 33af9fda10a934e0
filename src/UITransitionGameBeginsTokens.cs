/*
 * Shows the pre-mission objectives screen, with a token or tick indicator for each objective, and
 * waits for input to continue. Activate fills the slots from the level's ordered objective array,
 * shows the panel and starts a coroutine. After a one-second pause, the coroutine waits for the
 * left mouse button or the submit input, hides the panel, and calls the stored callback 0.2
 * seconds later. The static instance is registered while the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITransitionGameBeginsTokens : UITransition {

	private static UITransitionGameBeginsTokens pInstance;
    public static UITransitionGameBeginsTokens instance {
        get {
            if(pInstance == null){
                pInstance = FindObjectOfType<UITransitionGameBeginsTokens>();
            }
            return pInstance;
        }
    }

    public Text missionTypeText;
    public UIGameBeginsObjective[] objectives;
    public UITransitionTween noOptionalObjectives;
    public UITransitionScale lineWithBonusObjectives;
    public UITransitionScale lineNoBonusObjectives;

	void OnDisable () {
		pInstance = null;
	}
	void OnEnable () {
		pInstance = this;
	}

	System.Action completeCallback;

    internal void Activate (System.Action completeCallback) {
        Populate();
		base.Activate();
        this.completeCallback = completeCallback;
        StartCoroutine(WaitForMouseClick());
	}

    private void Populate () {
        LevelControl ctrl = MasterControl.instance.currLevelControl;
        if(ctrl){
            MissionObjective[] objectives = ctrl.GetOrderedMissionArray();
            // A single objective means there are no bonus objectives, so the no-bonus line is
            // shown and the bonus line disabled; otherwise it is the reverse.
            if(objectives.Length == 1){
                if(noOptionalObjectives != null){
                    noOptionalObjectives.skipActivate = false;
                }
                lineNoBonusObjectives.skipActivate = false;
                lineNoBonusObjectives.gameObject.SetActive(true);
                lineWithBonusObjectives.skipActivate = true;
                lineWithBonusObjectives.gameObject.SetActive(false);
            }
            else{
                lineWithBonusObjectives.skipActivate = false;
                lineWithBonusObjectives.gameObject.SetActive(true);
                lineNoBonusObjectives.skipActivate = true;
                lineNoBonusObjectives.gameObject.SetActive(false);
            }
            
            for(int i = 0; i < this.objectives.Length; i++){
                // Slots beyond the objective count are hidden. For example, three objectives with
                // five slots leaves slots 3 and 4 inactive.
                this.objectives[i].gameObject.SetActive(i < objectives.Length);
            }
            
            
            
            
            UIGameBeginsObjective.IndicatorType type;
            
            // The first entry is the primary objective; story missions always show a token,
            // others only when it rewards tokens.
            if(ctrl.missionType == LevelControl.MissionType.Story || objectives[0].rewardTokens > 0){
                type = UIGameBeginsObjective.IndicatorType.Token;
            }
            else{
                type = UIGameBeginsObjective.IndicatorType.Tick;
            }

            // The primary slot's completion comes from the level's saved completion; the optional
            // slots use each objective's own saved state.
            this.objectives[0].Setup(objectives[0].GetUIMissionName(), SaveControl.instance.GetLevelComplete(MasterControl.instance.currLevelControl.name), type);
            missionTypeText.text = MissionObjectiveType_Text.GetText(MasterControl.instance.currLevelControl.objectiveType);

            UIGameBeginsObjective.IndicatorType optionalType;
            
            // Optional objectives show a token only when they reward tokens, whatever the mission
            // type.
            for(int i = 1; i < objectives.Length; i++){
                if(objectives[i].rewardTokens > 0){
                    optionalType = UIGameBeginsObjective.IndicatorType.Token;
                }
                else{
                    optionalType = UIGameBeginsObjective.IndicatorType.Tick;
                }
                this.objectives[i].Setup(objectives[i].GetUIMissionName(), objectives[i].GetMissionSavedComplete(MasterControl.instance.currLevelControl.name), optionalType);
            }


        }
    }

    private IEnumerator WaitForMouseClick () {
        yield return new WaitForSeconds(1);
        // The input is checked once per frame. Because the loop starts after the one-second wait,
        // a press during that second does not end the screen.
        while(!Input.GetMouseButtonDown(0) && !RCInput.GetButtonDown_Submit()){
            yield return null;
        }
        Deactivate();
        yield return new WaitForSeconds(0.2f);
        completeCallback();
    }

}
