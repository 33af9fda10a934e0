/*
 * Animates a UI line whose vertices are this object's children, drawing it out along the positions
 * the children had at Start. Activate collapses every child onto the first recorded point. It then
 * starts one coroutine per child that walks that child forward point by point, marking the line
 * dirty each frame so it redraws.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI.Extensions;

[RequireComponent(typeof(UILineRendererTransforms))]
public class TargetLineTransforms : Target
{    
    private Vector3[] path;
    private Transform[] children;

    private UILineRendererTransforms uiLineRendererTransforms;

    /// <summary>
    /// Maximum distance in world units that a child moves per frame; it is not scaled by frame
    /// time.
    /// </summary>
    [Tooltip("Higher is Faster")]
    public float lineTimePerUnit = 0.1f;

    void Start()
    {
        List<Transform> childList = new List<Transform>();
        for (int i = 0; i < this.transform.childCount; i++)
        {
            childList.Add(transform.GetChild(i));
        }

        children = childList.ToArray();
        path = new Vector3[children.Length];

        for (int i = 0; i < path.Length; i++)
        {
            path[i] = children[i].position;
        }

        uiLineRendererTransforms = GetComponent<UILineRendererTransforms>();
    }
    public override void Activate()
    {
        base.Activate();
        StartCoroutine(ExtendPath());
    }

    IEnumerator ExtendPath()
    {
        for (int i = 0; i < children.Length; i++)
        {
            children[i].position = path[0];
        }

        for (int i = 0; i < children.Length; i++)
        {
            float delay = 0f;
            // Child i stops after path[finalIndex - 1], so the first child reaches the last point
            // and later children stop earlier. With 4 children, child 0 ends at path[3], child 2
            // at path[1], and child 3 (finalIndex 1) stays at path[0].
            int finalIndex = children.Length - (i);
            StartCoroutine(MoveTowardsGoal(children[i], lineTimePerUnit, finalIndex));

            while (delay > 0f)
            {
                delay -= Time.deltaTime;
                yield return null;
            }
        }
    }

    IEnumerator MoveTowardsGoal(Transform t, float speed, int finalIndex)
    {
        int i = 1;
        while (i < finalIndex)
        {            
            Vector3 goal = path[i];

            // MoveTowards lands exactly on the goal once it is within speed of it, which ends this
            // loop.
            while (t.position != goal)
            {
                t.position = Vector3.MoveTowards(t.position, goal, speed);
                uiLineRendererTransforms.SetVerticesDirty();
                yield return null;
            }

            i++;
        }
    }

}
