/*
 * Slides a set of child or assigned transforms along this object's forward axis, each at the
 * shared curve speed times its own random multiplier. When a target goes farther than distance
 * from this object it plays an optional sound and returns to its start on a plane through this
 * object, either instantly or with a shrink, teleport and grow sequence. Awake computes each
 * target's start position and multiplier; Update moves only targets in the Moving state.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConveyorBeltSequence : MonoBehaviour
{
    public bool getAllChildrenAsTargets = true;

    public float distance;
    public Transform[] targets;
    private Vector3[] targetDefaultPositions;
    private float[] targetSpeedMultipliers;

    private enum TargetStatus
    {
        Moving = 0,
        Scale,
    }

    private TargetStatus[] targetStatus;

    public bool scaleInOut;

    public float speedMultiplier = 1f;
    public float randomSpeedMultiplierMin = 1f;
    public float randomSpeedMultiplierMax = 1f;

    public AnimationCurve speed;

    public string whooshSFX;
    public float whooshDelay;

    private float speedTime = 0f;

    private Vector3 direction;
    private float distanceSqr;

    private void OnDrawGizmos()
    {
        if (!Application.isPlaying)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, transform.position + (transform.forward * distance));
            Gizmos.DrawSphere(transform.position + (transform.forward * distance), 0.1f);
        }
    }

    void Awake()
    {
        distanceSqr = (distance * distance);
        direction = transform.forward;

        if (getAllChildrenAsTargets)
        {
            // GetComponentsInChildren includes this object's own transform, which is removed, and
            // all deeper descendants as well as direct children.
            List<Transform> children = new List<Transform>(GetComponentsInChildren<Transform>());
            children.Remove(transform);
            targets = children.ToArray();
        }

        // Plane through this object spanned by world up and its right axis; each target is
        // projected back along -forward onto it. E.g. with forward +z at the origin, a target at
        // (1, 0, 5) starts at (1, 0, 0); if the ray misses, the target restarts at this object's
        // position.
        Plane plane = new Plane(transform.position, transform.position + Vector3.up, transform.position + transform.right);

        List<Vector3> defaultPositions = new List<Vector3>();
        List<TargetStatus> startingState = new List<TargetStatus>();

        for (int i = 0; i < targets.Length; i++)
        {
            Ray ray = new Ray(targets[i].position, direction * -1f);

            float enter;

            if (plane.Raycast(ray, out enter))
            {
                Vector3 hitPoint = ray.GetPoint(enter);
                defaultPositions.Add(hitPoint);
            }
            else
            {
                defaultPositions.Add(transform.position);
            }

            // Targets in Scale are not moved by Update; OnEnable, which runs after Awake, switches
            // them to Moving.
            if (scaleInOut)
            {
                startingState.Add(TargetStatus.Scale);
            }
            else
            {
                startingState.Add(TargetStatus.Moving);
            }
        }

        targetDefaultPositions = defaultPositions.ToArray();
        targetStatus = startingState.ToArray();

        targetSpeedMultipliers = new float[targetDefaultPositions.Length];
        for (int i = 0; i < targetSpeedMultipliers.Length; i++)
        {
            targetSpeedMultipliers[i] = Random.Range(randomSpeedMultiplierMin, randomSpeedMultiplierMax);
        }
    }

    /// <summary>
    /// Resets every target to Moving at full scale, so a target disabled mid-sequence, whose
    /// coroutine has stopped, is not left stuck in Scale.
    /// </summary>
    void OnEnable()
    {
        // reset
        if (scaleInOut && targetStatus != null)
        {
            for (int i = 0; i < targetStatus.Length; i++)
            {
                targetStatus[i] = TargetStatus.Moving;
                targets[i].localScale = Vector3.one;
            }
        }
    }

    void Update()
    {
        // speedTime counts from the first Update and is never reset, so the curve is read at ever
        // larger times.
        speedTime += Time.deltaTime;
        float movementSpeed = speed.Evaluate(speedTime);

        for (int i = 0; i < targets.Length; i++)
        {
            if (targetStatus[i] == TargetStatus.Moving)
            {
                targets[i].position += (direction * (Time.deltaTime * movementSpeed) * (speedMultiplier * targetSpeedMultipliers[i]));

                // Distance is measured from this object's position and squared to compare with
                // distanceSqr without a square root.
                if ((targets[i].position - transform.position).sqrMagnitude > distanceSqr)
                {
                    if (!string.IsNullOrEmpty(whooshSFX))
                    {
                        MasterAudio.PlaySoundAndForget(whooshSFX, delaySoundTime: whooshDelay);
                    }

                    if (scaleInOut)
                    {
                        targetStatus[i] = TargetStatus.Scale;
                        StartCoroutine(ScaleTargetInOut(targets[i], i));
                    }
                    else
                    {
                        targets[i].position = targetDefaultPositions[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// With speed 2 each half takes 0.5 s of scaled time; the target stays in Scale throughout, so
    /// Update neither moves it nor triggers it again.
    /// </summary>
    private IEnumerator ScaleTargetInOut(Transform t, int index)
    {
        t.localScale = Vector3.zero;

        float lerp = 0f;
        float speed = 2f;

        for (; lerp < 1f;)
        {
            lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));
            t.localScale = (Vector3.one * (1f - lerp));

            yield return null;
        }

        t.position = targetDefaultPositions[index];
        t.localScale = Vector3.zero;

        lerp = 0f;
        for (; lerp < 1f;)
        {
            lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));
            t.localScale = (Vector3.one * lerp);

            yield return null;
        }

        targetStatus[index] = TargetStatus.Moving;
    }
}
