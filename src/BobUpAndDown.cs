/*
 * Moves the object vertically by an animation curve, looping over the curve's length and adding
 * its value to the Y captured in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BobUpAndDown : MonoBehaviour
{
    public float speedMultipler = 1f;

    private float basePositionY;

    public AnimationCurve bobAnimation;

    public bool startAtRandomTime;

    private void Awake()
    {
        basePositionY = transform.position.y;
        StartCoroutine(Bob());
    }

    private IEnumerator Bob()
    {
        float timer = 0f;

        if (startAtRandomTime)
        {
            // Random.value is used directly as seconds into the curve.
            timer = Random.value;
        }

        // Curve length is the last key's time, so the curve needs at least one key.
        float animLength = bobAnimation.keys[bobAnimation.keys.Length - 1].time;

        while (gameObject.activeInHierarchy)
        {
            timer = Mathf.Repeat(timer + (Time.deltaTime * speedMultipler), animLength);

            Vector3 position = transform.position;
            position.y = basePositionY + bobAnimation.Evaluate(timer);
            transform.position = position;

            yield return null;
        }
    }
}
