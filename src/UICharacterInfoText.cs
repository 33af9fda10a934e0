using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Queues short messages over a character and plays them one at a time; between messages a player
/// character shows a cycling icon for its persistent effects.
/// </summary>
public class UICharacterInfoText : UILockToWorldTransform
{
    public UnityEngine.UI.Text text;
    public Animator animator;
    public List<string> messages;

    private bool displayNextMessage;
    CharacterStateControl characterStateControl;
    bool characterIsPlayer;
    public TriggerStandard statusIcon;
    public Image statusImage;
    bool statusOn;
    const float timeForEachStatus = 1.5f;
    float statusTimer;
    const float changeIndexTime = 2f;
    float changeIndexTimer;

    /// <summary>
    /// Idle means nothing queued and no message animating, which the disable routine waits for
    /// before turning the object off.
    /// </summary>
    public bool isIdle
    {
        get
        {
            return (messages.Count == 0) && displayNextMessage;
        }
    }

    //------------------------------------------------
    // Public Methods
    //------------------------------------------------
    public void Init(CharacterStateControl character)
    {
        characterStateControl = character;
        characterIsPlayer = character is PlayerStateControl;
        Init(character.characterModelRef.uiHealthBarPosition);
        messages = new List<string>();
        displayNextMessage = true;
        changeIndexTimer = changeIndexTime;
        EvaluatePersistentStatusOn();
        character.persistentStateControl.effectRemovedEvents += PersistentEffectRemoved;
    }

    public void Activate(string infoText)
    { 
        // Check if the last displayed state was a simple health message.
        //
        // If so, we just update them total increase in health rather than showing 
        // individual messages.
        bool activated = false;
        // Merging only happens while a message is showing, so a new heal of 5 on a shown "+10 HP!"
        // restarts the animation as "+15 HP!" instead of queueing.
        if (displayNextMessage == false)
        {
            int newHealthValue;
            if (StringIsSimpleHealthMessage(infoText, out newHealthValue))
            {
                if (StringIsSimpleHealthMessage(text.text, out int displayedHealth))
                {
                    text.text = "+" + (newHealthValue + displayedHealth) + " HP!";
                    animator.Play("CharacterInfoText", 0, 0f);
                    activated = true;
                }
            }
            // Damage merges the same way: "-3 HP!" onto a shown "-4 HP!" becomes "-7 HP!".
            if (StringIsSimpleHealthMessageNegative(infoText, out newHealthValue))
            {
                if (StringIsSimpleHealthMessageNegative(text.text, out int displayedHealth))
                {
                    text.text = "-" + (newHealthValue + displayedHealth) + " HP!";
                    animator.Play("CharacterInfoText", 0, 0f);
                    activated = true;
                }
            }
        }

        if (activated == false)
        {
            this.messages.Add(infoText);
        }
    }

    private bool StringIsSimpleHealthMessage(string testString, out int displayedHealth)
    {
        displayedHealth = 0;
        // Matches a '+' first character and an "HP!" ending; anything that fails to parse as an
        // int after stripping is queued as plain text.
        if (testString.Length > 4 &&
            testString[0] == '+' &&
            testString.Substring(testString.Length - 3) == "HP!")
        {
            testString = testString.Replace("+", "");
            testString = testString.Replace(" HP!", "");
            return int.TryParse(testString, out displayedHealth);
        }

        return false;
    }

    private bool StringIsSimpleHealthMessageNegative(string testString, out int displayedHealth)
    {
        displayedHealth = 0;
        if (testString.Length > 4 &&
            testString[0] == '-' &&
            testString.Substring(testString.Length - 3) == "HP!")
        {
            testString = testString.Replace("-", "");
            testString = testString.Replace(" HP!", "");
            return int.TryParse(testString, out displayedHealth);
        }

        return false;
    }

    /// <summary>
    /// A special-case message takes over the display until DeactivateSpecialCaseMessage;
    /// displayNextMessage stays false so the queue waits.
    /// </summary>
    public void ActivateSpecialCaseMessage(string message)
    {
        StopAllCoroutines();
        PersistentStatusOff();
        displayNextMessage = false;
        text.text = message;
        animator.Play("CharacterInfoTextOn", 0, 0f);
    }
    public void SetSpecialCaseMessageText(string message)
    {
        text.text = message;
    }

    public void DeactivateSpecialCaseMessage()
    {
        animator.Play("CharacterInfoTextOff", 0, 0f);
        StartCoroutine(WaitForSpecialCaseClose());
    }

    /// <summary>
    /// Waits for the off animation to reach idle and finish any transition before letting queued
    /// messages and the status icon back.
    /// </summary>
    IEnumerator WaitForSpecialCaseClose()
    {
        bool complete = false;
        while (complete == false)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("CharacterInfoTextIdle") &&
            animator.IsInTransition(0) == false)
            {
                complete = true;
            }
            yield return null;
        }
        EvaluatePersistentStatusOn();
        displayNextMessage = true;
    }

    //------------------------------------------------
    // Protected Methods
    //------------------------------------------------
    protected override void Update()
    {
        base.Update();
        // Only one message starts at a time; the status icon is hidden while it plays and turned
        // back on by WaitForAnimation.
        if (displayNextMessage && messages.Count > 0)
        {
            displayNextMessage = false;
            text.text = messages[0];
            animator.Play("CharacterInfoText", 0, 0f);
            messages.RemoveAt(0);
            StartCoroutine(WaitForAnimation());
            PersistentStatusOff();
        }


        // Check if we should be showing a persistent effect's ui icon.
        if (statusOn)
        {
            // It's possible that, at its setting, we were closed if we're about to close
            // the last effect because this Update function only runs when we don't have
            // a dialog to show but if the numHits value of a persistant effect becomes 0 the 
            // number of ui elements to show will decrease.
            //
            // To keep a seemless transition to a no-elements visible state, we instantly 
            // turn off the ui icon if its the last element.
            if (characterStateControl.persistentStateControl.GetNumEffectIconsToShow() == 0)
            {
                PersistentStatusOff();
                return;
            }

            // For all characters except the player, we'll cycle through all the 
            // active persistent effect icons every time the index change timer expires.
            //
            // We're even spreading out this load across the enemies characters instead
            // of looping through all of them with each iteration of this function.
            if (characterIsPlayer == false || 
                (characterIsPlayer && MasterControl.instance.currCharacter != characterStateControl))
            {
                // Unscaled time keeps icons cycling while the game is paused.
                changeIndexTimer -= Time.unscaledDeltaTime;
                if (changeIndexTimer <= 0f)
                {
                    changeIndexTimer = changeIndexTime;
                    characterStateControl.persistentStateControl.GetNextEffectSpriteForUI();
                }
            }

            // Get the currently valid sprite to display.
            Sprite sprite = characterStateControl.persistentStateControl.GetCurrEffectSpriteForUI();
            // If it's not the currently displayed sprite...
            if (statusImage.sprite != sprite && sprite != null)
            {
                // Make sure that the nice arrive or loop FX on for the cycled icon.
                if (statusIcon.isActivated == false)
                {
                    statusIcon.Activate();
                }
                statusImage.sprite = sprite;
            }
        }
    }

    //------------------------------------------------
    // Private Methods
    //------------------------------------------------
    private IEnumerator WaitForAnimation()
    {
        // First waits until the animator has left the message state, so the idle check below
        // cannot end on the frame the message starts.
        bool correctAnimState = false;
        while (correctAnimState == false)
        {
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            if (!info.IsName("CharacterInfoText"))
            {
                correctAnimState = true;
            }
            yield return null;
        }
        bool complete = false;
        while (complete == false)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("CharacterInfoTextIdle") &&
            animator.IsInTransition(0) == false)
            {
                complete = true;
            }
            yield return null;
        }
        EvaluatePersistentStatusOn();
        displayNextMessage = true;
    }


    public void DeactivateAndDisable()
    {
        PersistentStatusOff();
        // Gracefully close before setActive to false (avoid error message)
        StartCoroutine(DeactivateAndDisableRoutine());
    }
    /// <summary>
    /// Waits for the queue to empty and the current message to finish before disabling, so running
    /// coroutines are not stopped midway.
    /// </summary>
    IEnumerator DeactivateAndDisableRoutine()
    {
        while (isIdle == false)
        {
            yield return null;
        }
        this.gameObject.SetActive(false);
    }


    private void PersistentEffectRemoved(CharacterStateControl character)
    {
        // This will happen usually during player character's turn 
        // where this character may have been engaged.
        // Or it may happen if the persistent effect timed out after this character's turn.
        //
        // First, check if this is even a character with persistent effects.
        // We get notified of this because this character is signed up as a listener
        // for the persistentStateControl's removedEvents.
        //
        // Second, we don't need to check if we should turn off because we're
        // only actually able to remove effects on player's turns. In every
        // other situation, the player will end up engaged with this character in which
        // case we'll never enter the update loop and get the change update.
        // 
        // Though we really shouldn't check here, we must otherwise we get an error
        // for updating on an inactive gameobject (Trying playing Level30, where the boss goes berserk
        // towards the end). Drag this script inspector and you'll see.
        EvaluatePersistentStatusOn();
    }

    /// <summary>
    /// Only player characters show the persistent status icon; every other character always has it
    /// off here.
    /// </summary>
    public void EvaluatePersistentStatusOn()
    {
        if (characterIsPlayer && characterStateControl.persistentStateControl.GetNumEffectIconsToShow() > 0)
        {
            statusOn = true;
            Sprite sprite = characterStateControl.persistentStateControl.GetNextEffectSpriteForUI();
            if (sprite)
            {
                statusIcon.Activate();
                statusImage.sprite = sprite;
            }
            else
            {
                Debug.LogError("Expecting to show status icon, but it's null...");
                statusIcon.Deactivate();
            }
        }
        else
        {
            PersistentStatusOff();
        }
    }

    public void PersistentStatusOff()
    {
        statusOn = false;
        statusIcon.Deactivate();
    }
}
