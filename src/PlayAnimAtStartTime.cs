/*
 * Starts the named Animator state on layer 0 at a fixed normalized time from 0 to 1. It does
 * nothing if there is no Animator.
 */
using UnityEngine;

public class PlayAnimAtStartTime : MonoBehaviour
{
    public string animName;
    [Range(0,1)]
    public float startTime;

    void Start()
    {
        Animator anim = GetComponent<Animator>();

        if(anim)
        {
            anim.Play(animName, 0, startTime);
        }
    }
}
