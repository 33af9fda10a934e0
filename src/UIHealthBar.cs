/*
 * Shows a floating health bar that follows a character, plus per-turn action-point indicators for
 * player characters. Init hooks the bar to the character's health events and to MasterControl's
 * turn start and end events. On turn start, ShowActionIndicators starts a per-frame coroutine that
 * mirrors the character's allowed and remaining actions onto the indicators. While the turn lasts,
 * selection changes mark the actions a pending move would spend. HideActionIndicators stops that
 * loop and unsubscribes. Two bar variants, normal and large, hold the same value, and the large
 * one is shown when current health exceeds max health plus bonus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHealthBar : UILockToWorldTransform
{
    public UIBarMasked barNormal;
    public UIBarMasked barLarge;
    public TriggerStandard barNormalTrigger;
    public TriggerStandard barLargeTrigger;
    public TriggerStandard gobbledJusticeCoinTrigger;
    public TriggerStandard gobbledGemTrigger;
    /// <summary>
    /// Keeps the UpdateActionUI loop running; clearing it ends the coroutine on its next frame.
    /// </summary>
    private bool actionsActive = false;
    public UIActionAvailable[] actionIndicators;
    /// <summary>
    /// Last-seen allowed and remaining action counts; UpdateActionUI compares them each frame
    /// against the character to detect changes.
    /// </summary>
    private int numActionPoints = 2;                //Assume the minimum number of actions is two.
    private int numActionRemain;
    private CharacterStateControl characterStateControl;
    /// <summary>
    /// Set in Init for non-player characters, or when a player may act more times than there are
    /// indicators; ShowActionIndicators then never runs.
    /// </summary>
    private bool neverActivateActionIndicators;
    public bool usingLargeBar { get; private set; }

    /// <summary>
    /// The base call locks the bar to the given transform. Both bars are initialised before the
    /// first HealthChanged call pushes the current health into them.
    /// </summary>
    public void Init(CharacterStateControl characterControl, Transform lockToTransform)
    {
        base.Init(lockToTransform);
        characterStateControl = characterControl;

        characterControl.healthChangedEvents += HealthChanged;
        name = characterControl.characterModelRef.name + "_HealthBar";

        barNormal.Init();
        barLarge.Init();

        HealthChanged(characterControl);

        GobbledJusticeCoin(false);
        GobbledGem(false);

        MasterControl.instance.turnStartedEvents += TurnBegins; ;
        MasterControl.instance.turnCompletedEvents += TurnComplete;

        if(characterControl is PlayerStateControl)
        {
            if(characterControl.numActionsAllowedPerTurn > actionIndicators.Length)     //Just covering ourselves here.
            {
                Debug.LogError("The expected number of actions per turn is currently hard-coded in this component to be 5!");
                Debug.LogError("Turning off action indicators for this character: " + characterControl.gameObject.name);
                neverActivateActionIndicators = true;
            }
            else
            {
                neverActivateActionIndicators = false;
            }
        }
        else
        {
            neverActivateActionIndicators = true;
        }
    }

    /// <summary>
    /// Both bars receive the same normalized value, so CheckBarSize can swap between them without a
    /// refresh.
    /// </summary>
    public void HealthChanged(CharacterStateControl character)
    {
        barNormal.SetValue(character.currHealthNormalized);
        barLarge.SetValue(character.currHealthNormalized);
    }

    /// <summary>
    /// Picks the variant by comparing current health with max plus bonus: max 10 and bonus 2 give
    /// the large bar at 13 health, and the normal bar at 12.
    /// </summary>
    public void ActivateHealthBar(CharacterStateControl characterStateControl)
    {
        if(characterStateControl.currHealth > characterStateControl.maxHealth + characterStateControl.maxHealthBonus)
        {
            barLargeTrigger.Activate();
        }
        else
        {
            barNormalTrigger.Activate();
        }
    }

    /// <summary>
    /// Passing true also disables the whole object one second later, through DeactivateAndDisable.
    /// </summary>
    public void DeactivateHealthBar(bool disable = false)
    {
        barNormalTrigger.Deactivate();
        barLargeTrigger.Deactivate();

        if(disable)
        {
            StartCoroutine(DeactivateAndDisable());
        }
    }

    IEnumerator DeactivateAndDisable()
    {
        yield return new WaitForSeconds(1f);

        gameObject.SetActive(false);
    }

    void TurnComplete(CharacterStateControl characterStateControl)
    {
        HideActionIndicators(characterStateControl);
    }

    void TurnBegins(CharacterStateControl characterStateControl)
    {
        ShowActionIndicators(characterStateControl);
    }

    /// <summary>
    /// First activates one indicator per remaining action, then polls every frame. A change in
    /// allowed actions re-runs SetupActionPoints. A change in remaining actions repaints from index
    /// 0: with 2 remaining and 5 indicators, indices 0 and 1 become Ready and 2 to 4 become Off.
    /// </summary>
    IEnumerator UpdateActionUI()
    {
        for(int i = 0; i < characterStateControl.numActionsRemainThisTurn; i++)
        {
            actionIndicators[i].Activate();
        }

        while(actionsActive)
        {
            //See if the number of action points has been changed since the last frame.
            if(characterStateControl.numActionsAllowedPerTurn != numActionPoints)                   //Update ui element if active number of action points is different than last.
            {
                numActionPoints = characterStateControl.numActionsAllowedPerTurn;
                SetupActionPoints();
            }

            if(characterStateControl.numActionsRemainThisTurn != numActionRemain)                   //If the indicator don't match the character, change them to match.
            {
                numActionRemain = characterStateControl.numActionsRemainThisTurn;
                int tempRemain = numActionRemain;                                                   //store this so we can count backwards with some ui logic below
                for(int i = 0; i < actionIndicators.Length; i++)
                {
                    if(tempRemain > 0)
                    {
                        actionIndicators[i].SetImage(UIActionAvailable.ActionImage.Ready);          //Action Available
                    }
                    else
                    {
                        actionIndicators[i].SetImage(UIActionAvailable.ActionImage.Off);            //No action left
                    }

                    tempRemain--;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// These events fire for every character, so the guard limits the work to this bar's own
    /// spawned player character. The cached counts are seeded first, so the polling loop repaints
    /// only on a later change.
    /// </summary>
    public void ShowActionIndicators(CharacterStateControl characterStateControl)                   //This should be called when it is the start of a player's turn.
    {
        if(!neverActivateActionIndicators && characterStateControl is PlayerStateControl && this.characterStateControl == characterStateControl && characterStateControl.isSpawned)          //We have to have this check. UIHealth bars will update for other characters when their turn comes around, but we only want to update a bar for this character.
        {
            actionsActive = true;

            numActionPoints = characterStateControl.numActionsAllowedPerTurn;
            numActionRemain = characterStateControl.numActionsRemainThisTurn;
            SetupActionPoints();

            ((PlayerStateControl)characterStateControl).selectionControlRef.SelectionUpdatedEvent += SelectionUpdated;

            StartCoroutine(UpdateActionUI());
        }
    }

    /// <summary>
    /// Every indicator is turned Off, and the selection listener added in ShowActionIndicators is
    /// removed.
    /// </summary>
    public void HideActionIndicators(CharacterStateControl characterStateControl)                  //This should be called when a player's turn is over.
    {
        if(characterStateControl.isSpawned && characterStateControl is PlayerStateControl && this.characterStateControl == characterStateControl)                       //We have to have this check. UIHealth bars will update for other characters when their turn is over, but we only want to update a bar for this character.
        {
            actionsActive = false;

            ((PlayerStateControl)characterStateControl).selectionControlRef.SelectionUpdatedEvent -= SelectionUpdated;

            for(int i = 0; i < actionIndicators.Length; i++)
            {
                actionIndicators[i].SetImage(UIActionAvailable.ActionImage.Off);
            }
        }
    }

    /// <summary>
    /// Shows the first numActionPoints indicators and hides the rest; with 3 points and 5
    /// indicators, indices 0 to 2 are active.
    /// </summary>
    void SetupActionPoints()
    {
        if(numActionPoints > actionIndicators.Length)
        {
            Debug.LogError("The number of action points this character has is more than the available number of UI indicators. You'll need to look into this.");
        }
        for(int i = 0; i < actionIndicators.Length; i++)            //Make sure the correct number of action indicators are displayed based on the character's action number per turn.
        {
            if(i < numActionPoints)
            {
                actionIndicators[i].gameObject.SetActive(true);
            }else
            {
                actionIndicators[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Estimates how many actions the current selection would spend: none for zero or one element,
    /// one for more, and two if at least two actions remain and the last selected element's object
    /// is a Character. Indicators are walked from the last index down, and only those with
    /// imageEnabled count. The first N of them become Pending and the rest become Ready, so with a
    /// cost of 2 the two highest enabled indicators show as Pending.
    /// </summary>
    void SelectionUpdated(List<FieldElement> selection)
    {
        if(characterStateControl.numActionsRemainThisTurn <= 0) return;

        int spConsumedrecord = 0;
        if(selection.Count > 1)
        {
            spConsumedrecord = 1;

            if(characterStateControl.numActionsRemainThisTurn > 1)
            {
                FieldElementObject elementObject = selection[selection.Count -1].GetObject();
                if(elementObject)
                {
                    if(elementObject is Character)
                    {
                        spConsumedrecord = 2;
                    }
                }
            }
        }

        for(int i = actionIndicators.Length-1; i>-1; i--)            //For each available action indicator...
        {
            if(actionIndicators[i].imageEnabled)
            {
                if(spConsumedrecord > 0)
                {
                    actionIndicators[i].SetImage(UIActionAvailable.ActionImage.Pending);
                }
                else
                {
                    actionIndicators[i].SetImage(UIActionAvailable.ActionImage.Ready);
                }

                spConsumedrecord--;
            }
        }
    }

    void EndTurnClicked()                                               //Called on button press. Tell the player to end their turn.
    {
        if(characterStateControl is PlayerStateControl)
        {  
            ((PlayerStateControl)characterStateControl).EndTurnClicked();
        }
    }

    /// <summary>
    /// Triggers only when the bar crosses the threshold, tracked by usingLargeBar, so repeated
    /// calls on the same side do nothing.
    /// </summary>
    public void CheckBarSize(CharacterStateControl characterStateControl)
    {
        if(characterStateControl.currHealth > characterStateControl.maxHealth + characterStateControl.maxHealthBonus)
        {
            if(!usingLargeBar)
            {
                usingLargeBar = true;
                barLargeTrigger.Activate();
                barNormalTrigger.Deactivate();
            }
        }else
        {
            if(usingLargeBar)
            {
                usingLargeBar = false;
                barNormalTrigger.Activate();
                barLargeTrigger.Deactivate();
            }
        }
    }

    /// <summary>
    /// The trigger reference is optional; when it is set, the object's active state and the trigger
    /// animation are toggled together.
    /// </summary>
    public void GobbledJusticeCoin(bool turnOn)
    {
        if(gobbledJusticeCoinTrigger)
        {
            gobbledJusticeCoinTrigger.gameObject.SetActive(turnOn);
            if(turnOn)
            {
                gobbledJusticeCoinTrigger.Activate();
            }else
            {
                gobbledJusticeCoinTrigger.Deactivate();
            }
        }
    }

    public void GobbledGem(bool turnOn)
    {
       if(gobbledGemTrigger)
        {
            gobbledGemTrigger.gameObject.SetActive(turnOn);
            if(turnOn)
            {
                gobbledGemTrigger.Activate();
            }else
            {
                gobbledGemTrigger.Deactivate();
            }
        } 
    }
}
