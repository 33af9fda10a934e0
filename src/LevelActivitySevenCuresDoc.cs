/*
 * Runs a skippable cutscene in which Seven heals Doc. Init finds both players, lays Doc down and
 * moves the blood trail to him. StartActivity turns on a skip camera and transition, turns Seven
 * toward Doc, plays the heal effects and sounds, stands Doc up, turns Seven back and then plays a
 * closing conversation. Every wait goes through YieldWithSkip, and isSkipped is checked after each
 * step. When SkipClicked sets that flag, it snaps both characters to Idle, restores Seven's
 * rotation and hides the camera, and StartActivity ends, so the closing conversation is not
 * played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class LevelActivitySevenCuresDoc : LevelActivity
{
    //-------------------------

    [Space (8)]
    public TriggerStandard healthFX;

    /// <summary>
    /// Set in Init from the level's players; if either stays null, StartActivity ends at once.
    /// </summary>
    private PlayerStateControl doc;
    private PlayerStateControl seven;

    /// <summary>
    /// Worked out at the start of StartActivity; both LookBack and SkipClicked use it to put Seven
    /// back to where it faced before the cutscene.
    /// </summary>
    private Quaternion sevenStartRotation;

    //-------------------------

    [Space(8)]
    public GameObject bloodTrail;

    //-------------------------

    [Space(8)]
    public Camera skipCamera;
    public UITransition skipTransition;
    public UIButtonSimple skipButton;
    /// <summary>
    /// Read by YieldWithSkip and by both look coroutines, so a click stops every running step
    /// within one frame.
    /// </summary>
    private bool isSkipped = false;

    [Space(8)]
    public string postCureConvo;

    //===================================================
    // Init
    //===================================================

    public override void Init()
    {
        base.Init();

        // Find the relevant characters.

        for (int i = 0; i < MasterControl.instance.currLevelControl.players.Length; i ++)
        {
            // If several players share a type, the last one in the array is kept.
            if (MasterControl.instance.currLevelControl.players[i].playerType == PlayerType.Doc)
            {
                doc = MasterControl.instance.currLevelControl.players[i];
            }

            if (MasterControl.instance.currLevelControl.players[i].playerType == PlayerType.Seven)
            {
                seven = MasterControl.instance.currLevelControl.players[i];
            }
        }

        // Doc starts the level lying down, and the blood trail is placed at his model's position.
        if (doc)
        {
            doc.characterModelRef.animator.Play("DocLieDown", 0, 0f);
        }

        if (doc)
        {
            bloodTrail.transform.position = doc.characterModelRef.transform.position;
        }

        // The skip camera stays off until the cutscene starts.
        skipCamera.enabled = false;
    }

    //===================================================
    // START
    //===================================================

    public override IEnumerator StartActivity()
    {
        // Check for existence of characters.
        // If they don't exist, don't bother.

        if(doc == null || seven == null)
        {
            yield break;
        }

        // Skip Capable.

        isSkipped = false;

        // The direction comes from Seven's field cell locator together with the world origin;
        // Seven is turned back to the rotation built from it.
        Vector3 sevenDirectionRight = Character.CreateDirectionVectorRightAngles(seven.characterFieldElement.GetLocator().position, Vector3.zero);
        sevenStartRotation = Quaternion.LookRotation(sevenDirectionRight);

        skipCamera.enabled = true;
        skipTransition.Activate();
        // Set before the first wait, so a click during any later step goes through SkipClicked.
        skipButton.clickEvents = SkipClicked;

        // This and every later wait can end early; the isSkipped check after each one stops the
        // rest of the sequence.
        yield return StartCoroutine(YieldWithSkip(1.5f));

        if (isSkipped)
        {
            yield break;
        }

        // The look coroutine is not awaited, so Seven turns toward Doc while the cure animation
        // plays.
        seven.characterModelRef.animator.CrossFade("SevenCuresDoc", 0.01f);

        StartCoroutine(LookAtDoc());

        if (isSkipped)
        {
            yield break;
        }

        yield return StartCoroutine(YieldWithSkip(3.5f));

        if (isSkipped)
        {
            yield break;
        }

        // Trigger health FX on DOC.
        healthFX.transform.position = doc.characterModelRef.transform.position;
        // The heal effect is lifted a quarter unit above Doc's model position.
        healthFX.transform.position += Vector3.up * 0.25f;
        healthFX.Activate();

        MasterAudio.PlaySoundAndForget("RegenPulse");

        yield return StartCoroutine(YieldWithSkip(2.5f));
        
        if (isSkipped)
        {
            yield break;
        }
        // Show Heal Flash FX.

        MasterAudio.PlaySoundAndForget("PEffect_Heal");

        // The flash effect is optional: nothing is shown if the environment returns none.
        TriggerStandard healthPlusFX = EnvironmentControl.instance.GetHealthFlashFX();
        if (healthPlusFX)
        {
            healthPlusFX.transform.position = doc.characterModelRef.transform.position;
            healthPlusFX.Activate();
        }

        // DOC Stand.

        MasterAudio.PlaySoundAndForget("DocTakeDamage");
        // Restarts the stand-up clip from its first frame on layer 0.
        doc.characterModelRef.animator.Play("DocStandUp", 0, 0f);

        yield return StartCoroutine(YieldWithSkip(2f));

        if (isSkipped)
        {
            yield break;
        }

        // Seven Looks at Original position.
        StartCoroutine(LookBack());

        // LookBack runs on its own during the next 2.5-second wait.
        if (isSkipped)
        {
            yield break;
        }
        
        yield return StartCoroutine(YieldWithSkip(2.5f));

        if (isSkipped)
        {
            yield break;
        }

        // On normal completion the transition closes, and only its completion callback turns the
        // skip camera off.
        skipTransition.Deactivate();
        skipTransition.completeEvents = delegate (UITransition.CompletionType type)
        {
            skipCamera.enabled = false;
        };

        // Begin final convo.
        if (isSkipped == false)
        {
            // Reached only when no skip happened; the closing conversation then runs to its end
            // before the activity finishes.
            yield return StartCoroutine(PostCureConvo());
        }
    }

    IEnumerator PostCureConvo()
    {
        // Conversation between DOC and SEVEN.
        bool isComplete = false;

        System.Action dialogueCompleteDelegate = delegate ()
        {
            isComplete = true;
        };

        DialogueController2.instance.LoadDialogue(postCureConvo, dialogueCompleteDelegate);

        while (isComplete == false)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Counts the given seconds down one frame at a time and returns early once isSkipped is set;
    /// with a time of 0 or less it returns at once.
    /// </summary>
    private IEnumerator YieldWithSkip (float time)
    {
        while (time > 0f && isSkipped == false)
        {
            time -= Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Bound to the skip button; it resets the scene itself, because StartActivity only stops at
    /// its next check.
    /// </summary>
    public void SkipClicked ()
    {
        isSkipped = true;

        // Both characters snap to Idle and the heal effect is hidden, so whatever step was running
        // is cut off.
        doc.characterModelRef.animator.Play("Idle", 0, 0f);
        seven.characterModelRef.animator.Play("Idle", 0, 0f);
        healthFX.gameObject.SetActive(false);

        // Restores Seven's start rotation and lets it rotate when moving again, because the look
        // coroutines stop early without doing this.
        seven.characterModelRef.transform.rotation = sevenStartRotation;
        seven.characterModelRef.rotatesWhenMoving = true;

        skipTransition.Deactivate();
        skipTransition.completeEvents = delegate (UITransition.CompletionType type)
        {
            skipCamera.enabled = false;
        };
    }

    /// <summary>
    /// Turns Seven to face Doc over a quarter of a second, and stops early on a skip.
    /// </summary>
    private IEnumerator LookAtDoc ()
    {
        seven.characterModelRef.rotatesWhenMoving = false;

        float lerp = 0f;
        float speed = 4f;

        Vector3 newDirection = doc.characterModelRef.transform.position;
        // Doc's position is moved to Seven's height so the rotation stays level; the height comes
        // from Seven's root transform, not from its model.
        newDirection.y = seven.transform.position.y;

        Quaternion startRotation = seven.characterModelRef.transform.rotation;
        Quaternion endRotation = Quaternion.LookRotation(newDirection - seven.characterModelRef.transform.position);

        while (lerp < 1f && isSkipped == false)
        {
            // With speed 4 the value reaches 1 after about 0.25 s of frame time; at 60 fps that is
            // about 15 frames.
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

            seven.characterModelRef.transform.rotation = Quaternion.Lerp(startRotation, endRotation, lerp);

            yield return null;
        }

        // Reached both on normal completion and after a skip, so rotatesWhenMoving is always
        // turned back on.
        seven.characterModelRef.rotatesWhenMoving = true;
    }

    /// <summary>
    /// Turns Seven from wherever it faces now back to sevenStartRotation over about 0.25 s, and
    /// stops on a skip.
    /// </summary>
    private IEnumerator LookBack ()
    {
        seven.characterModelRef.rotatesWhenMoving = false;

        float lerp = 0f;
        float speed = 4f;

        Quaternion currentRotation = seven.characterModelRef.transform.rotation;

        while (lerp < 1f && isSkipped == false)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

            seven.characterModelRef.transform.rotation = Quaternion.Lerp(currentRotation, sevenStartRotation, lerp);

            yield return null;
        }

        seven.characterModelRef.rotatesWhenMoving = true;
    }

}
