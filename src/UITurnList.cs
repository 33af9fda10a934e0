/*
 * Mission turn-list panel that passes round, turn, death and join events on to the portrait strip
 * and manages the end-turn and wait buttons. ActivateEndTurnButton makes end turn clickable and
 * adds a callback, and DeactivateEndTurnButton strips every handler, so each deactivation removes
 * the callbacks added since the last one. The wait button has three states: hidden, shown but
 * disabled, and shown, enabled and flashing.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Handles updating the portraits / turn list during a mission
/// </summary>
public class UITurnList : UITransitionTween
{
    public UIButtonSimpleAnim buttonEndTurn;
    public UIButtonSimpleAnim buttonWait;

    public UITurnListPortraits uiTurnListPortraits;

    public Text turnCountText;

    public TriggerStandard flashWaitTrigger;

    public void InitGame()
    {
        uiTurnListPortraits.InitGame();

        // Both buttons are optional here; end turn starts disabled and the wait button hidden.
        if (buttonEndTurn)
        {
            buttonEndTurn.interactable = false;
        }

        if (buttonWait)
        {
            buttonWait.clickEvents += ClickedWaitButton;
        }

        HideWaitButton();
    }

    public void RoundComplete()
    {
        uiTurnListPortraits.RoundComplete();

        // The count text is only rewritten from round 2 onward, so in round 1 it shows whatever
        // the Text already held.
        if (MasterControl.instance.roundCount > 1)
        {
            turnCountText.text = MasterControl.instance.roundCount.ToString();
        }
    }

    public void CharacterKilled(CharacterStateControl characterStateControl)
    {
        uiTurnListPortraits.RemoveCharacter(characterStateControl);
    }

    public void CharacterTurnTurnTaken()
    {
        uiTurnListPortraits.TurnTaken();
    }

    public void CharacterAddedToTurnList(CharacterStateControl characterStateControl)
    {
        uiTurnListPortraits.CharacterAddedToTurnList(characterStateControl);
    }

    public void ActivateEndTurnButton(System.Action clickedEndTurnCallback)
    {
        buttonEndTurn.interactable = true;
        if (clickedEndTurnCallback != null)
        {
            buttonEndTurn.clickEvents += clickedEndTurnCallback;
        }
    }

    public void ActivateWaitButton()
    {
        if (buttonWait)
        {
            buttonWait.gameObject.SetActive(true);
            buttonWait.interactable = true;
            flashWaitTrigger.Activate();
        }
    }

    public void ClickedWaitButton()
    {
        // Disabled at once so a second click cannot start another delayed-turn routine; the
        // routine runs as a coroutine of this component.
        buttonWait.interactable = false;
        StartCoroutine(MasterControl.instance.HandleTurnDelayedRoutine());
    }

    public void DeactivateEndTurnButton()
    {
        // Setting the delegate to null removes every subscriber, not just the last callback.
        buttonEndTurn.clickEvents = null;
        buttonEndTurn.interactable = false;
    }

    public void DeactivateWaitButton()
    {
        if (buttonWait)
        {
            buttonWait.gameObject.SetActive(true);
            buttonWait.interactable = false;
        }
    }

    public void HideWaitButton()
    {
        if (buttonWait)
        {
            buttonWait.gameObject.SetActive(false);
            buttonWait.interactable = false;
        }
    }



}
