/*
 * Plays a cutscene as a sequence of configurations from the CutsceneGroup on the same object.
 * Awake initialises every child CutsceneElement. Activate starts a coroutine that sends all
 * elements to each configuration in turn, waits for their transitions, then advances on a click, a
 * submit press or an auto timer. Elements read elementIndex to tell whether their transition is
 * still current. When the index passes the last configuration, graphics may be hidden and
 * CutsceneCompleteEvent fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneController : MonoBehaviour
{
    public bool disableRendersOnComplete = false;
    public float transitionTimeSeconds = 0.75f;

    private CutsceneGroup cutSceneGroup;

    private CutsceneElement[] elements;
    [HideInInspector]
    public int elementIndex;

    private bool cutSceneActive;

    [HideInInspector]
    public System.Action CutsceneCompleteEvent;
    public TapToContinue tapToContinue;

    /// <summary>
    /// Configuration index at which the tap prompt is started; it appears only after four seconds
    /// on that index.
    /// </summary>
    public int showContinueAtIndex;

    private void Awake()
    {
        cutSceneGroup = GetComponent<CutsceneGroup>();
        elements = GetComponentsInChildren<CutsceneElement>();
        for(int i = 0; i < elements.Length; i++)
        {
            elements[i].Init(this);
        }
    }

    public void Activate()
    {
        StartCoroutine(RunCutscene());
    }

    IEnumerator RunCutscene()
    {
        for(int i = 0; i < elements.Length; i++)
        {
            elements[i].SetGraphicsEnabled(true);
        }

        // The index starts at 0 and is advanced at once, so configuration 0 is only the starting
        // pose from Init and playback begins at 1. With a single configuration the cutscene
        // completes here and the loop never runs.
        elementIndex = 0;
        cutSceneActive = true;
        GoToNextCutsceneConfig();

        while(cutSceneActive)
        {
            if(elementIndex == showContinueAtIndex && tapToContinue != null)
            {
                StartCoroutine(ShowTapPrompt());
            }

            while(AllCurrentElementsComplete() == false)
            {
                yield return null;
            }

            bool autoActivate = false;
            float autoTimer = 0.0f;

            // The wait before advancing comes from the configuration being moved to.
            // GetConfigSettingsAtIndex creates default settings, with no auto advance, if none
            // exist.
            if(elementIndex < cutSceneGroup.numberOfConfigurations - 1)
            {
                var settings = cutSceneGroup.GetConfigSettingsAtIndex(elementIndex+1);
                autoActivate = settings.autoActivate;
                autoTimer = settings.autoActivateDelay;
            }
            else if(elementIndex == cutSceneGroup.numberOfConfigurations - 1)
            {
                //If last element index, use its own settings
                var settings = cutSceneGroup.GetConfigSettingsAtIndex(elementIndex);
                autoActivate = settings.autoActivate;
                autoTimer = settings.autoActivateDelay;
            }

            bool continueCutScene = false;

            // Deactivate ends this wait, after which GoToNextCutsceneConfig still runs once before
            // the outer loop stops.
            while(continueCutScene == false && cutSceneActive)
            {
                if(Input.GetMouseButtonDown(0) || RCInput.GetButtonDown_Submit())
                {
                    continueCutScene = true;
                }
                if(autoActivate)
                {
                    autoTimer -= Time.deltaTime;
                    if(autoTimer<=0.0f)
                    {
                        continueCutScene = true;
                    }
                }
                yield return null;
            }

            GoToNextCutsceneConfig();
            yield return null;
        }
    }

    private void GoToNextCutsceneConfig()
    {
        elementIndex++;
        if(elementIndex >= cutSceneGroup.numberOfConfigurations)
        {
            if(disableRendersOnComplete)
            {
                for(int i = 0; i < elements.Length; i++)
                {
                    elements[i].SetGraphicsEnabled(false);
                }
            }

            if(CutsceneCompleteEvent != null)
            {
                CutsceneCompleteEvent();
            }

            cutSceneActive = false;
        }
        else
        {
            for(int i = 0; i < elements.Length; i++)
            {
                // Elements without data for this index keep their current pose.
                elements[i].Activate(elementIndex, cutSceneGroup.GetConfigSettingsAtIndex(elementIndex));
            }
        }
    }

    bool AllCurrentElementsComplete()
    {
        // Past the last configuration there is nothing to wait for.
        if(elementIndex >= cutSceneGroup.numberOfConfigurations)
        {
            return true;
        }

        for(int i = 0; i < elements.Length; i++)
        {
            // isActive is true while an element's transition coroutine runs.
            if (elements[i].isActive)
            {
                return false;
            }
        }

        return true;
    }

    public void Deactivate()
    {
        cutSceneActive = false;
    }

    IEnumerator ShowTapPrompt()
    {
        float timeBeforePrompt = 4.0f;
        while(timeBeforePrompt > 0.0f)
        {
            timeBeforePrompt -= Time.deltaTime;
            yield return null;
        }

        // The index may have moved on during the four seconds; in that case no prompt is shown.
        if(showContinueAtIndex == elementIndex)
        {
            tapToContinue.Activate();
            while(showContinueAtIndex == elementIndex)
            {
                yield return null;
            }
            tapToContinue.Deactivate();
        }
    }
}
