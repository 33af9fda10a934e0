/*
 * Starts the named Animator state on layer 0 at a random normalized time, so that copies play out
 * of step.
 */
using UnityEngine;

public class PlayAnimAtRandomTime : MonoBehaviour
{
    public string animName;

    void Start()
    {
        Animator anim = GetComponent<Animator>();

        if(anim)
        {
            anim.Play(animName, 0, Random.value);
        }
    }
}
