/*
 * Hides a rigidbody object until Activate. Activate restores the object's starting local pose,
 * shows it, and launches it with a random velocity and spin, either at once or after
 * delayBeforeKinematic seconds. A coroutine then waits for the body to sleep, optionally waits
 * delayBeforeHide seconds, freezes it, shrinks it to zero scale over scaleTime seconds, hides it
 * and sets isComplete. Deactivate stops any pending launch or shrink and freezes the body, but
 * does not restore scale or visibility.
 */
using UnityEngine;
using System.Collections;

public class TargetExplodePhysics : Target
{
    Collider m_Collider;
    Rigidbody m_RigidBody;
    Renderer m_Renderer;

    public float xzVelocityMultiplier = 2f;
    public float yVelocityMax = 1f;
    public float delayBeforeKinematic;
    public float delayBeforeHide;
    public float scaleTime = 1f;
    public float angularVelocityMultiplier = 20f;
    public float yVelocityMin;

    Vector3 localPosition;
    Quaternion localRotation;
    Vector3 localScale;

    void Awake()
    {
        m_Collider = GetComponent<Collider>();
        m_RigidBody = GetComponent<Rigidbody>();
        m_Renderer = GetComponent<Renderer>();
        m_Renderer.enabled = false;

        localPosition = transform.localPosition;
        localRotation = transform.localRotation;
        localScale = transform.localScale;

        m_RigidBody.isKinematic = true;
        m_Collider.enabled = false;
    }

    public override void Activate()
    {
        base.Activate();
        // Stopping earlier coroutines lets a re-activation start over from the recorded pose,
        // undoing any partial shrink.
        StopAllCoroutines();
        transform.localPosition = localPosition;
        transform.localRotation = localRotation;
        transform.localScale = localScale;
        m_RigidBody.isKinematic = true;
        m_Renderer.enabled = true;
        if (delayBeforeKinematic > 0)
        {
            StartCoroutine(WaitAndActivatePhysics());
        }
        else
        {
            ActivatePhysics();
        }
    }

    IEnumerator WaitAndActivatePhysics()
    {
        yield return new WaitForSeconds(delayBeforeKinematic);
        ActivatePhysics();
    }

    void ActivatePhysics()
    {
        m_Collider.enabled = true;
        m_RigidBody.isKinematic = false;
        // x and z each fall in [-xzVelocityMultiplier, xzVelocityMultiplier], which is [-2, 2] by
        // default, and y falls in [yVelocityMin, yVelocityMax], which is [0, 1] by default. Each
        // spin axis falls in [-20, 20] by default.
        var direction = new Vector3(Random.Range(-1f,1f), 0f, Random.Range(-1f, 1f)) * xzVelocityMultiplier;
        direction.y = Random.Range(yVelocityMin, yVelocityMax);
        m_RigidBody.velocity = direction;
        m_RigidBody.angularVelocity = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * angularVelocityMultiplier;
        StartCoroutine(WaitForSleep());
    }

    public override void Deactivate()
    {
        StopAllCoroutines();
        m_Collider.enabled = false;
        m_RigidBody.isKinematic = true;
    }

    IEnumerator WaitForSleep()
    {
        // Skips one frame before polling IsSleeping after the velocity change.
        yield return null;
        while (!m_RigidBody.IsSleeping())
        {
            yield return null;
        }
        if (delayBeforeHide > 0)
        {
            yield return new WaitForSeconds(delayBeforeHide);
        }
        m_Collider.enabled = false;
        m_RigidBody.isKinematic = true;
        float lerp = 0f;
        // For example, scaleTime 0.5 gives speed 2, so the scale reaches zero after about half a
        // second of frames.
        float speed = 1f / scaleTime;
        while (lerp < 1f)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            transform.localScale = Vector3.Lerp(localScale, Vector3.zero, lerp);
            yield return null;
        }
        m_Renderer.enabled = false;
        isComplete = true;
    }
}
