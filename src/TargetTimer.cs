/*
 * Runs a normalized 0-to-1 timer over timeOn seconds when activated and over timeOff seconds when
 * deactivated. Each frame it feeds the timer value to every TargetTimerReceiver found in Awake, on
 * this object and, unless localTimer is set, on its children. Activate calls each receiver's
 * Activate before the timer starts. Deactivate calls DeactivateStateBegins before the timer and
 * each receiver's Deactivate after it, then the base Deactivate. Each new call stops the routine
 * already running. The timer only reports completion when it does not loop and no receiver needs
 * an explicit deactivate.
 */
using System.Collections;
using UnityEngine;

public class TargetTimer : Target
{
    public enum State
    {
        Off,
        Activate,
        Deactivate,
    }

    /// <summary>
    /// When false, a repeat Activate while activated, or a Deactivate while not activated, is
    /// ignored.
    /// </summary>
    public bool alwaysRespond = true;

    public bool useUnscaledTime;

    bool isActivated = false;

    public float timeOn = 1f;
    public float timeOff = 0f;

    public bool localTimer;

    public bool loop;

    public float activateDelay;

    float speed;
    float timer;

    TargetTimerReceiver[] recievers;

    [Space(10), Header("Use this to scale time sent to recievers, the time should be between 0 and 1")]
    public bool setActivateTimeFromCurve;
    public AnimationCurve activateCurve;

    void Awake()
    {
        if (localTimer)
        {
            recievers = GetComponents<TargetTimerReceiver>();
        }
        else
        {
            recievers = GetComponentsInChildren<TargetTimerReceiver>();
        }
    }

    public override void Activate()
    {
        if (!alwaysRespond && isActivated)
        {
            return;
        }
        isActivated = true;

        base.Activate();

        if (timeOn < 0f)
        {
            timeOn = 0f;
        }

        // For example, timeOn 2 gives speed 0.5, so the timer reaches 1 after two seconds. timeOn
        // 0 sets the timer to 1 at once, so receivers get no Activate-state updates.
        if (timeOn > 0f)
        {
            timer = 0f;
            speed = 1f / timeOn;
        }
        else
        {
            timer = 1f;
        }

        for (int i = 0; i < recievers.Length; i++)
        {
            recievers[i].Activate();
        }

        StopAllCoroutines();

        // Coroutines cannot start on an inactive object, so the receivers have been activated but
        // no timer runs.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ActivateRoutine());
        }
        else
        {
            Debug.LogWarning("TargetTimer.Activate(): Attempt to Activate() object that is not active in the scene. " + gameObject.name);
        }

    }

    public override void Deactivate()
    {

        if (!alwaysRespond && !isActivated)
        {
            return;
        }
        isActivated = false;

        if (timeOff < 0f)
        {
            timeOff = 0f;
        }

        if (timeOff > 0f)
        {
            timer = 0f;
            speed = 1f / timeOff;
        }
        else
        {
            timer = 1f;
        }

        for (int i = 0; i < recievers.Length; i++)
        {
            recievers[i].DeactivateStateBegins();
        }

        StopAllCoroutines();

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(DeactivateRoutine());
        }
        else
        {
            Debug.LogWarning("TargetTimer.Deactivate(): Attempt to Deactivate() object that is not active in the scene. " + gameObject.name);
        }

    }

    IEnumerator ActivateRoutine()
    {
        if (activateDelay > 0f)
        {
            yield return new WaitForSeconds(activateDelay);
        }

        while (timer < 1f)
        {
            if (useUnscaledTime)
            {
                timer = Mathf.Clamp01(timer + Time.unscaledDeltaTime * speed);
            }
            else
            {
                timer = Mathf.Clamp01(timer + Time.deltaTime * speed);
            }

            float timeOverride = timer;
            if (setActivateTimeFromCurve)
            {
                // The curve scales the time rather than replacing it: a timer of 0.5 with a curve
                // value of 0.8 sends 0.4.
                timeOverride *= activateCurve.Evaluate(timer);
            }

            for (int i = 0; i < recievers.Length; i++)
            {
                recievers[i].UpdateMe(timeOverride, State.Activate);
            }

            yield return null;
        }

        if (!loop)
        {
            // Only Complete if no reciever requires explicit deactivate
            bool allowComplete = true;
            for (int i = 0; i < recievers.Length; i++)
            {
                if (recievers[i].requiresExplicitDeactivate)
                {
                    allowComplete = false;
                    break;
                }

            }

            if (allowComplete)
            {
                isComplete = true;
            }
        }
        else
        {
            // Clearing isActivated lets the re-entry pass the alwaysRespond check.
            yield return null;
            isActivated = false;
            Activate();
        }
    }

    IEnumerator DeactivateRoutine()
    {
        // With timeOff 0 the timer is already 1, so this loop is skipped. Receivers are then
        // deactivated inside the Deactivate call itself, before the first yield.
        while (timer < 1f)
        {
            if (useUnscaledTime)
            {
                timer = Mathf.Clamp01(timer + Time.unscaledDeltaTime * speed);
            }
            else
            {
                timer = Mathf.Clamp01(timer + Time.deltaTime * speed);
            }

            for (int i = 0; i < recievers.Length; i++)
            {
                recievers[i].UpdateMe(timer, State.Deactivate);
            }

            yield return null;
        }

        for (int i = 0; i < recievers.Length; i++)
        {
            recievers[i].Deactivate();
        }

        base.Deactivate();
    }

    internal override bool requiresExplicitDeactivate
    {
        get
        {
            for (int i = 0; i < recievers.Length; i++)
            {
                if (recievers[i].requiresExplicitDeactivate)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
