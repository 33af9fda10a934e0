/*
 * Flies a projectile object from a start point to a hover point and settles it there, exposing
 * inInitialPosition for callers to poll.
 */
using UnityEngine;
using System.Collections;

public class ProjectileBladeStorm : ProjectileObject {
    [HideInInspector] public bool inInitialPosition = false;

    /// <summary>
    /// The movement runs as a coroutine, so callers poll inInitialPosition to learn when it has
    /// finished.
    /// </summary>
    public void MoveToInitialPosition(Vector3 startPosition, Vector3 endPosition) {
        StartCoroutine(MoveToInitialPositionRoutine(startPosition, endPosition));
    }

    /// <summary>
    /// Phase one takes 1/2.5 = 0.4 s with easeOutExpo. It turns the object from facing along
    /// start−end to the same direction flattened to horizontal. lookDirectionOffset is reapplied
    /// every frame because each Lerp overwrites the rotation.
    /// </summary>
    IEnumerator MoveToInitialPositionRoutine(Vector3 startPosition, Vector3 endPosition) {
        inInitialPosition = false;
        // Rotate
        Quaternion initialRotation = Quaternion.LookRotation(startPosition - endPosition);
        transform.rotation = initialRotation;
        transform.Rotate(lookDirectionOffset);
        Vector3 normalEnd = startPosition - endPosition;
        normalEnd.y = 0.0f;
        Quaternion finalRotation = Quaternion.LookRotation(normalEnd);
        transform.position = startPosition;
        activateFX.Activate();

        float lerp = 0.0f;
        float movementSpeed = 2.5f;
        while(lerp < 1.0f) {
            //move to initial 
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementSpeed);
            float animateLerp = EaseHelper.GetTweenValue(0.0f, 1.0f, lerp, EaseHelper.EaseType.easeOutExpo, false);
            transform.position = Vector3.Lerp(startPosition, endPosition, animateLerp);
            transform.rotation = Quaternion.Lerp(initialRotation, finalRotation, animateLerp);
            transform.Rotate(lookDirectionOffset);
            yield return null;
        }
        // Phase two takes 1/0.75 s ≈ 1.33 s, sinking 0.2 units along the object's local down axis
        // at a linear rate.
        Vector3 endPositionAfterInitialMovement = endPosition;
        endPositionAfterInitialMovement += -transform.up * 0.2f;
        lerp = 0.0f;
        movementSpeed = 1.0f / 0.75f;
        while (lerp < 1.0f) {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementSpeed);
            transform.position = Vector3.Lerp(endPosition, endPositionAfterInitialMovement, lerp);
            yield return null;
        }
        inInitialPosition = true;
    }
}
