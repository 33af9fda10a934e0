/*
 * Tilts this transform toward the next path step, then eases it back to flat.
 * GoToNextPositionInPath stores the starting pose and a target tilt taken from the step's
 * direction relative to rootTransform. LateUpdate blends between the two, then rotates the target
 * back toward identity.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterProceduralMotion : MonoBehaviour
{
    public Transform rootTransform;

    private Quaternion currentRotation;
    private Quaternion currentRotationDelta;

    public Vector3 rotationLeft;
    public Vector3 rotationright;
    public Vector3 rotationBack;
    public Vector3 rotationFront;

    public Transform spineTransform;

    public Vector3 spineRotationLeft;
    public Vector3 spineRotationRight;
    public Vector3 spineRotationBack;
    public Vector3 spineRotationFront;

    float transitionTimer = 0.0f;

    void Awake()
    {
        currentRotation = Quaternion.identity;
        currentRotationDelta = Quaternion.identity;
    }

    public void GoToNextPositionInPath(List<FieldElement> path)
    {
        // This is read before the reset below, so the blend starts from the tilt already reached,
        // not from flat.
        currentRotationDelta = transform.localRotation;
        transitionTimer = 0.0f;

        // With one element left the target is flat. The other branch reads path[0], so path must
        // hold at least one element.
        if (path.Count == 1)
        {
            currentRotation = Quaternion.identity;
        }
        else
        {
            Vector3 direction = path[0].GetLocator().position - transform.position;
            direction.y = 0.0f;           
            direction.Normalize();

            // Figure out the input direction, relative to the parent
            Vector2 inputDirection = new Vector2(0.0f, 0.0f);
            // The dot products give -1..1 along the root's forward and right axes, and the remap
            // below turns them into 0..1. For example, a step straight along rootTransform.forward
            // gives x = 1 (fully rotationBack) and y = 0.5 (halfway between rotationLeft and
            // rotationright).
            inputDirection.x = Vector3.Dot(rootTransform.forward, direction);
            inputDirection.y = Vector3.Dot(rootTransform.right, direction);

            // Normalize it
            inputDirection.x = (inputDirection.x + 1.0f) / 2.0f;
            inputDirection.y = (inputDirection.y + 1.0f) / 2.0f;

            // Reset 
            transform.localRotation = Quaternion.identity;

            // Forward and back
            transform.Rotate(Vector3.Lerp(rotationFront, rotationBack, inputDirection.x), Space.World);

            // Left and right
            transform.Rotate(Vector3.Lerp(rotationLeft, rotationright, inputDirection.y), Space.World);

            // Both rotations were applied from identity, so this local rotation is the whole
            // target tilt.
            currentRotation = transform.localRotation;

			// Lets undo everything temporarily and force a ease towards it back in
			transform.localRotation = Quaternion.identity;
			transitionTimer = 0.0f;
        }
    }

    void LateUpdate()
    {
        // If we are mid transition, ease towards the new position
        if (transitionTimer < 1.0f)
        {
            // At 10 per second the blend reaches 1 after about 0.1 s.
            transitionTimer = Mathf.Clamp01(transitionTimer + Time.deltaTime * 10.0f);
            transform.localRotation = Quaternion.Lerp(currentRotationDelta, currentRotation, transitionTimer);
        }
        else
        {
            // Otherwise we resolve to being flat
            currentRotation = Quaternion.RotateTowards(currentRotation, Quaternion.identity, Time.deltaTime * 15.0f);
            transform.localRotation = currentRotation;
        }
    }
}
