/*
 * On Start, plays the named animation on the target DecorativeCharacter's animator, falling back
 * to one on this GameObject.
 */
using UnityEngine;

public class SetDecorativeCharAnimOnStart : MonoBehaviour
{
    public DecorativeCharacter target;

    public string animName = "Idle";
    public int layer = -1;
    public float atNormalisedTime;

    void Start()
    {
        if (target == null)
        {
            target = GetComponent<DecorativeCharacter>();
        }

        if (target)
        {
            target.animator.Play(animName, layer, atNormalisedTime);
        }
    }
}
