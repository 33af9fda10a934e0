/*
 * Runs a bridge retracting sequence on activation and its return on deactivation. Activate shakes
 * the camera, if one is present, plays the "from" animation, starts the spinning lights and, after
 * one second, sets the scroll y rates. Deactivate plays the "to" animation and, after six seconds,
 * stops the scrolling and ends the camera jitter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerRetractingBridge : TriggerStandard
{
    public ScrollingUVs[] scrollingUVs;
    public Animator bridgeAnimFrom;
    public Animator bridgeAnimTo;
    public SpinningLight[] spinningLights;
    public float setYScroll = -.3f;

    public override void Activate()
    {
        base.Activate();

        StartCoroutine(StartRetracting());
    }

    public override void Deactivate()
    {
        base.Deactivate();

        StartCoroutine(StopRetracting());
    }

    IEnumerator StartRetracting()
    {
        if (CameraAnimControl.instance)
        {
            CameraAnimControl.instance.StartJitter();
            CameraAnimControl.instance.ActivateAnimation("CameraShakeStrong");
        }

        bridgeAnimFrom.Play("ColonyBridgeAnimFrom", 0, 0);

        for (int index = 0; index < spinningLights.Length; index++)
        {
            // SpinningLight.Activate starts a new spin coroutine each time, so repeated
            // activations make the lights spin faster.
            spinningLights[index].Activate();
        }

        yield return new WaitForSeconds(1);

        for (int index = 0; index < scrollingUVs.Length; index++)
        {
            // ScrollingUVs reads this rate every frame, so the scrolling changes at once; the x
            // rate is left as it was.
            scrollingUVs[index].uvAnimationRate.y = setYScroll;
        }

    }

    IEnumerator StopRetracting()
    {
        bridgeAnimTo.Play("ColonyBridgeAnimTo", 0, 0);

        // If Activate runs during this wait, this coroutine still sets the scroll rate to zero and
        // ends the jitter afterwards.
        yield return new WaitForSeconds(6);

        for (int index = 0; index < scrollingUVs.Length; index++)
        {
            scrollingUVs[index].uvAnimationRate.y = 0;
        }

        if (CameraAnimControl.instance)
        {
            CameraAnimControl.instance.EndJitter();
            CameraAnimControl.instance.ActivateAnimation("CameraShakeStrong");
        }
    }
}
