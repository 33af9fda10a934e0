/*
 * Shows the mission-start panel with the mission type as its title, the primary objective and a
 * begin button. Activate fills the panel and stores a callback. The first click hides the panel
 * and runs the callback half a second later. Later openings label the button OK, and clicking then
 * only hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITransitionGameBegins : UITransition {
    
    public UIButtonRectAnim beginButton;
    public TriggerStandard gameBeginTrigger;

    public UIMissionBeginObjectiveLabel primaryObjective;

    public Text title;
    public Text buttonText;

    System.Action gameBeginsCallback;
    private bool hasAlreadyLaunchedLevel = false;

    protected override void Awake () {
        base.Awake();
        beginButton.clickEvents += BeginClicked;
    }

	internal void Activate (System.Action completeCallback) {
        gameBeginTrigger.Activate();
        var mission = MasterControl.instance.currLevelControl.objectiveType.ToString().ToUpper();
        title.text = mission;

        if(!hasAlreadyLaunchedLevel){
            if(buttonText){
                buttonText.text = I2.Loc.ScriptLocalization.Button.Begin;
            }
        } else {
            if(buttonText){
                buttonText.text = I2.Loc.ScriptLocalization.Button.OK;
            }
        }
        
		base.Activate();
        Populate();
        gameBeginsCallback = completeCallback;
	}

    void BeginClicked () {
        Deactivate();
        // Only the first click starts the delayed callback and sets the launched flag; later
        // clicks just hide the panel.
        if(!hasAlreadyLaunchedLevel){
            StartCoroutine(DeactivateDelay());
            hasAlreadyLaunchedLevel = true;
        }
    }
    
    IEnumerator DeactivateDelay () {
        yield return new WaitForSeconds(0.5f);
        if(gameBeginsCallback != null) {
            gameBeginsCallback();
        }
    }

    void Populate () {
        
        primaryObjective.Hide();
        // The level control is found by scene search here, while Activate reads it through
        // MasterControl.
        var ctrl = FindObjectOfType<LevelControl>();
        if(ctrl){
            var objectiveList = new List<MissionObjective>(ctrl.missionObjectives);
            var resultsObj = 0;
            // Picks the first objective marked primary; if none is marked, resultsObj stays 0 and
            // the first entry is used.
            for(int i = 0; i < objectiveList.Count; i++){
                if(objectiveList[i].isPrimaryObjective){
                    resultsObj = i;
                    break;
                }
            }
            var result = objectiveList[resultsObj];
            objectiveList.RemoveAt(resultsObj);

            primaryObjective.SetContent(result);
        }
    }

}
