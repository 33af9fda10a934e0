/*
 * A trigger that turns off its targets while the player chooses a path, and flashes a grid marker
 * when idle. Start hooks the turn-started event. On each player's turn, that player's selection
 * events are hooked: selection start calls Disable, and selection end calls Enable. While
 * activated, a coroutine counts two seconds of unbroken internal activity, activates gridFlasher,
 * and starts the count again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerActiveObject : TriggerStandard
{
    public Target gridFlasher;
    bool internalActive;

    PlayerStateControl currentCharacter;

    /// <summary>
    /// This overrides Start without calling base.Start, so the base class's Start logic does not
    /// run for this trigger.
    /// </summary>
    protected override void Start()
    {
        MasterControl.instance.turnStartedEvents += CharacterTurnBegins;
    }

    void CharacterTurnBegins(CharacterStateControl characterStateControl)
    {
        if(characterStateControl is PlayerStateControl)
        {
            currentCharacter = characterStateControl as PlayerStateControl;
            // The handlers are added on each player turn and removed only through
            // CharacterTurnEnds for the same character.
            currentCharacter.selectionControlRef.SelectionStartedEvent += SelectionBegins;
            currentCharacter.selectionControlRef.SelectionEndedEvent += SelectionComplete;
        }
        else
        {
            currentCharacter = null;
        }
    }
    
    void CharacterTurnEnds(CharacterStateControl characterStateControl)
    {
        // The check compares against the character stored at turn start, so any other character
        // leaves the handlers in place.
        if(currentCharacter == characterStateControl)
        {
            currentCharacter.selectionControlRef.SelectionStartedEvent -= SelectionBegins;
            currentCharacter.selectionControlRef.SelectionEndedEvent -= SelectionComplete;
        }
    }

    public override void Activate()
    {
        base.Activate();
        internalActive = true;
        StartCoroutine(UpdateActive());
    }

    void SelectionBegins()
    {
        Disable();
    }

    void SelectionComplete(List<FieldElement> path)
    {
        Enable();
    }

    IEnumerator UpdateActive()
    {
        // For example, with internalActive true all along, gridFlasher fires at about 2, 4 and 6
        // seconds; a Disable at any point resets the count to the full 2 seconds.
        float timer = 2;
        while (isActivated)
        {
            if (!internalActive)
            {
                timer = 2;
            }
            else
            {
                timer -= Time.deltaTime;
                if (timer <= 0)
                {
                    timer = 2;
                    gridFlasher.Activate();
                }
            }
            yield return null;
        }
    }

    public void Disable()
    {
        // This acts only while the trigger is activated, and null entries in targets are skipped.
        if(isActivated)
        {
            internalActive = false;
            foreach (Target t in targets)
            {
                if (t)
                {
                    t.Deactivate();
                }
            }
        }
    }

    public void Enable()
    {
        // Like Disable, this runs only while the trigger is activated; it also resumes the
        // gridFlasher countdown.
        if(isActivated)
        {
            internalActive = true;
            foreach (Target t in targets)
            {
                if (t)
                {
                    t.Activate();
                }
            }
        }
    }
}
