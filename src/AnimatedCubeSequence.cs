/*
 * Gathers the Transforms of all descendants into an array at start, removing this object's own
 * Transform, which GetComponentsInChildren also returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimatedCubeSequence : MonoBehaviour
{
    public Vector3 direction;

    Transform[] targets;

    // Use this for initialization
    void Start()
    {
        List<Transform> list = new List<Transform>(GetComponentsInChildren<Transform>());
        list.Remove(transform);
        targets = list.ToArray();
    }
}
