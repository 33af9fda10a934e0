/*
 * Offsets the object's local position by three animation curves, sampled at the normalized time a
 * TargetTimer sends, relative to the local position captured in Awake.
 */
using UnityEngine;


public class TargetLocalCurveMovement : TargetTimerReceiver
{

    public AnimationCurve curveY;
    public AnimationCurve curveX;
    public AnimationCurve curveZ;

    Vector3 defaultLocalPosition;

    void Awake()
    {
        defaultLocalPosition = transform.localPosition;
    }

    internal override void Activate()
    {
        base.Activate();
        transform.localPosition = defaultLocalPosition + CreateOffsetVectorFromTime(0f);
    }

    internal override void UpdateMe(float time, TargetTimer.State state)
    {
        base.UpdateMe(time, state);
        // The timer state is ignored, so during deactivation the curves are replayed from 0 to 1
        // again.
        transform.localPosition = defaultLocalPosition + CreateOffsetVectorFromTime(time);
    }

    Vector3 CreateOffsetVectorFromTime(float normalizedTime)
    {
        Vector3 offset = Vector3.zero;
        offset.x += curveX.Evaluate(normalizedTime);
        offset.y += curveY.Evaluate(normalizedTime);
        offset.z += curveZ.Evaluate(normalizedTime);

        return offset;
    }


}
