/*
 * Animates a two-point LineRenderer as a laser bolt toward a moving Transform. The parameterised
 * Activate restarts the sequence. After delay seconds, the head travels at lineSpeed units per
 * second with the tail trailing at most lineLength behind. On reaching the target the callback
 * fires, and the tail then catches up to the target. Finally, the line is hidden and isComplete is
 * set.
 */
using UnityEngine;
using System.Collections;

public class TargetLaserRenderer : Target
{
    LineRenderer lineRenderer;
    public float lineLength = 1f;
    Transform lineStartTransform;
    Transform lineEndTransform;
    float lineLengthSQR;
    public float lineSpeed;
    public Vector3 linePosition0, linePosition1;

    void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.enabled = false;
        // The cached squared length lets the loop compare against sqrMagnitude without a square
        // root. Changes to lineLength after Awake do not update it.
        lineLengthSQR = lineLength * lineLength;
    }
    
    internal void Activate(Vector3 startPosition, Transform endTransform, float delay, System.Action hitTargetCallback)
    {
        isComplete = false;
        StopAllCoroutines();
        StartCoroutine(LineFXSequence(startPosition, endTransform, delay, hitTargetCallback));
    }

    IEnumerator LineFXSequence(Vector3 linePosition0, Transform endTransform, float delay, System.Action hitTargetCallback)
    {
        yield return new WaitForSeconds(delay);

        Utilities.DrawCross(linePosition0, Color.red, 10f);

        lineRenderer.enabled = true;
        
        bool hitTarget = false;
        Vector3 lineDirection = (endTransform.position - linePosition0).normalized;
        linePosition1 = linePosition0;
        while (!hitTarget)
        {
            linePosition1 = Vector3.MoveTowards(linePosition1, endTransform.position, Time.deltaTime * lineSpeed);
            if((linePosition1 - linePosition0).sqrMagnitude > lineLengthSQR)
            {
                // The tail stays on the starting direction: with lineLength 1 and the head at 1.5,
                // the tail moves to 0.5.
                linePosition0 = linePosition1 - lineDirection * lineLength;
            }
            // MoveTowards lands exactly on the target once it is within one step.
            if ((linePosition1 == endTransform.position))
            {
                hitTarget = true;
            }
            
            // SetPosition(1, ...) needs the LineRenderer to hold at least two positions.
            lineRenderer.SetPosition(0, linePosition0);
            lineRenderer.SetPosition(1, linePosition1);
            yield return null;
        }

        if(hitTargetCallback != null)
        {
            hitTargetCallback();
        }

        bool laserComplete = false;
        while (!laserComplete)
        {
            linePosition0 = Vector3.MoveTowards(linePosition0, endTransform.position, Time.deltaTime * lineSpeed); ;
            linePosition1 = endTransform.position;
            lineRenderer.SetPosition(0, linePosition0);
            lineRenderer.SetPosition(1, linePosition1);
            if (linePosition0 == endTransform.position)
            {
                laserComplete = true;
            }
            yield return null;
        }
        lineRenderer.enabled = false;
        isComplete = true;
    }
}
