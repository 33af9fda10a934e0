/*
 * Level render whose force-field and emergency-light state comes from a
 * LevelRenderLockedSphereLink on the current level. Init picks which of two object groups is
 * active and may start the spinning lights; without a link, both groups keep their prefab state.
 * ActivateForceFieldRoutine plays the activation trigger and switches to the force-field-on group
 * a quarter second later.
 */
using UnityEngine;
using System.Collections;

public class LevelRenderLockedSphere : LevelRender
{
    public GameObject objectsWhenForceFieldIsOn;
    public GameObject objectsWhenForceFieldIsOff;

    public SpinningLight[] lights;
    public TriggerStandard activateForceFieldTrigger;

    public override void Init(LevelControl levelControl)
    {
        base.Init(levelControl);

        // Reads MasterControl's current level, not the levelControl argument.
        LevelRenderLockedSphereLink levelRenderLinker = MasterControl.instance.currLevelControl.GetComponent<LevelRenderLockedSphereLink>();

        if (levelRenderLinker)
        {
            if (levelRenderLinker.forceFieldIsOn)
            {
                SetupWithForceFieldOn();
            }
            else
            {
                SetupWithForceFieldOff();
            }

            if (levelRenderLinker.emergencyLightsOn)
            {
                LightsOn();
            }
        }
    }

    public void SetupWithForceFieldOn()
    {
        objectsWhenForceFieldIsOn.SetActive(true);
        objectsWhenForceFieldIsOff.SetActive(false);
    }

    public void SetupWithForceFieldOff()
    {
        objectsWhenForceFieldIsOn.SetActive(false);
        objectsWhenForceFieldIsOff.SetActive(true);
    }

    public void LightsOn()
    {
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].Activate();
        }
    }

    /// <summary>
    /// The caller must start this as a coroutine; the 0.25 s delay is in scaled time.
    /// </summary>
    public IEnumerator ActivateForceFieldRoutine()
    {
        activateForceFieldTrigger.Activate();
        yield return new WaitForSeconds(0.25f);
        objectsWhenForceFieldIsOn.SetActive(true);
        objectsWhenForceFieldIsOff.SetActive(false);
    }
}
