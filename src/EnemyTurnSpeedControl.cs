/*
 * Speeds up game time while the submit input is held during a turn that is not the player's, if
 * the saved fast-forward option is on. A press starts fast mode only when the game is unpaused, a
 * non-PlayerStateControl character is acting, no dialogue plays and the level is still running.
 * Releasing the input, finishing the level or starting dialogue resets the speed. Fast and Reset
 * also toggle the shared fast-forward UI transition, and both do nothing while the feature is off.
 */
using UnityEngine;

public class EnemyTurnSpeedControl : MonoBehaviour
{
    public float fastSpeedScale = 3f;

    private bool isFeatureEnabled;

    /// <summary>
    /// Filled lazily by the instance getter and cleared in OnDisable, so the getter searches the
    /// scene again after this component is disabled.
    /// </summary>
    private static EnemyTurnSpeedControl pInstance;

    public static EnemyTurnSpeedControl instance {
        get {
            if (pInstance) { return pInstance; }
            pInstance = FindObjectOfType<EnemyTurnSpeedControl>();
            return pInstance;
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }
    private void OnEnable()
    {
        pInstance = this;
    }

    private void Start()
    {
        SetIsEnabled(SaveControl.GetFastForwardEnabled());
    }

    public void SetIsEnabled(bool isEnabled)
    {
        isFeatureEnabled = isEnabled;
    }

    private void Update()
    {
        if (!isFeatureEnabled) { return; }

        if (Input.GetMouseButtonDown(0) || RCInput.GetButtonDown_Submit())
        {
            if (MasterControl.instance.isPaused) { }
            else if (MasterControl.instance.currCharacter == null) { }
            else if (MasterControl.instance.currCharacter is PlayerStateControl) { }
            else if (DialogueController2.instance.dialoguePlaying) { }
            else if (MasterControl.instance.currLevelControl.isCompletedOrFailed()) { }
            else { Fast(); }
        }

        // A timeScale above 1 is taken to mean fast mode is on; with the default scale of 3 this
        // holds for every frame until a reset condition is met.
        if (Time.timeScale > 1f)
        {
            // Reset when we're done.
            if (Input.GetMouseButtonUp(0)
                || RCInput.GetButtonUp_Submit()
                || MasterControl.instance.currLevelControl.isCompletedOrFailed()
                || DialogueController2.instance.dialoguePlaying)
            {
                Reset();
            }
        }
    }

    public void Fast()
    {
        if (isFeatureEnabled)
        {
            Time.timeScale = fastSpeedScale;
            if (!UITransitionFastForward.instance.isActivated)
            {
                UITransitionFastForward.instance.Activate();
            }
        }
    }

    public void Reset()
    {
        if (isFeatureEnabled)
        {
            Time.timeScale = 1f;
            if (UITransitionFastForward.instance.isActiveAndEnabled)
            {
                UITransitionFastForward.instance.Deactivate();
            }
        }
    }
}
