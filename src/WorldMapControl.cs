/*
 * Runs the chapter 2 world map intro. Start records Chapter2 in RCPlayerPrefs, marks its prologue
 * as shown and sets the session chapter, then starts a coroutine. The coroutine waits for the
 * intro dialogue's completion callback and plays the pre-cutscene animation. It then waits for a
 * click, submit or cancel press, starts the cutscene, waits for the idle state and a second press,
 * and hands nextSceneName to the level loader. BeginTextUpdate separately animates the clock and
 * hours texts.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WorldMapControl : MonoBehaviour
{
    public GameObject dialogueGameObject;
    public Text hoursText;
    public Text timeText;
    public string introDialogue;
    public string nextSceneName;
    public Animator animator;

    void Awake()
    {
        dialogueGameObject.SetActive(true);
    }

    void Start()
    {
        RCPlayerPrefs.SetString("START_SCENE_CHAPTER", "Chapter2");
        SaveControl.instance.SetHasShownChapter2Prologue(true);
        SessionSettings.instance.currentChapter = Chapter.Chapter2;

        StartCoroutine(HandleInteraction());
    }

    private IEnumerator HandleInteraction()
    {
        bool dialogueFinished = false;

        DialogueController2.instance.LoadDialogue(
            introDialogue,
            () => { dialogueFinished = true; }
        );

        while (!dialogueFinished)
        {
            yield return null;
        }

        animator.Play("WorldMapCutscenePre");

        // Checked once per frame; button-down calls are true only on the press frame, so a held
        // button does not advance two stages.
        while (!Input.GetMouseButtonDown(0) && !RCInput.GetButtonDown_Submit() && !RCInput.GetButtonDown_Cancel())
        {
            yield return null;
        }

        animator.SetBool("BeginCutscene", true);

        // Waits one second of scaled time, then polls layer 0 each frame until its current state
        // is WorldMapCutsceneIdle.
        yield return new WaitForSeconds(1f);

        bool stateReady = false;
        while (!stateReady)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("WorldMapCutsceneIdle"))
            {
                stateReady = true;
            }
            yield return null;
        }

        while (!Input.GetMouseButtonDown(0) && !RCInput.GetButtonDown_Submit() && !RCInput.GetButtonDown_Cancel())
        {
            yield return null;
        }

        animator.Play("WorldMapCutsceneFinish");
        UITransitionLevelLoad.instance.Activate(nextSceneName);
    }



    public void BeginTextUpdate()
    {
        StartCoroutine(UpdateText());
    }

    private IEnumerator UpdateText()
    {
        float lerp = 0f;
        // At 0.2222 per second, lerp reaches 1 after 4.5 seconds; halfway, the clock reads 10:47
        // plus 316 minutes, which is 16:03, and the hours text is RoundToInt(3.5), which is 4.
        float speed = 0.22222222f;

        while (lerp < 1f)
        {
            DateTime time = new DateTime(2017, 5, 5, 10, 47, 0);
            time = time.AddMinutes(632f * lerp);
            timeText.text = time.ToString("HH:mm");
            hoursText.text = Mathf.RoundToInt(Mathf.Lerp(0, 7, lerp)) + " hrs";
            // The increment comes after the texts are written, so the loop exits on reaching 1
            // without showing 21:19 and 7 hrs; the last frame shows the values from the step
            // before.
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            yield return null;
        }
    }


    private void FormatHours(float lerp)
    {
    }

    private void FormatTime(float lerp)
    {
    }
}
