/*
 * Keeps a hidden ragdoll that, on Activate, takes the pose of a live hierarchy and is launched
 * with a given velocity. After timeAlive seconds it freezes, then sinks 0.5 units while shrinking
 * to 0.01 scale over one second, and destroys itself. Start caches the child renderers and
 * colliders and hides them, and SetRenderState switches renderers, colliders and physics together.
 * CleanUpAndDestroy removes the object at once only while it has not been activated, and it blocks
 * any later Activate.
 */
using UnityEngine;
using System.Collections;

public class Ragdoll : MonoBehaviour
{
    const float timeAlive = 5;
    const float timeToDeactivate = 1;
    public		Rigidbody	rootRigidBody;
	public		TriggerStandard triggerOnActivate;
					
	Renderer[]	renderers;
	Collider[]	colliders;
    bool        isActive;
    bool        destroyRequested;

    void Start()
    {
        renderers = GetComponentsInChildren<Renderer>();
		colliders = GetComponentsInChildren<Collider>();
        destroyRequested = false;
        isActive = false;
        SetRenderState(false);
    }
						
	internal void Activate( Transform rootTransform, Vector3 velocity )
	{
		// Once a destroy has been requested, activation is refused.
		if (destroyRequested)
		{
			return;
		}
		
        isActive = true;
        SetRenderState(true);

		CopyTransformsRecurse( rootTransform, transform );
		
		rootRigidBody.velocity = velocity;
		
		StartCoroutine(UpdateRagdoll());
	}
		
	IEnumerator UpdateRagdoll()
	{
        yield return new WaitForSeconds(timeAlive);

		// Each collider's object must carry a Rigidbody, or GetComponent returns null and this
		// throws; kinematic bodies let the scripted sink move the object.
		for( int i = 0; i < colliders.Length; i++ )
		{
			colliders[i].GetComponent<Rigidbody>().isKinematic = true;
		}

        Vector3 positionStart = transform.position;
        Vector3 positionEnd = positionStart + Vector3.down * 0.5f;

        Vector3 scaleStart = transform.localScale;
        Vector3 scaleEnd = Vector3.one * 0.01f;

        float lerp = 0;
        float lerpSpeed = 1;

        while (lerp < 1f)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * lerpSpeed);

            transform.position = Vector3.Lerp(positionStart, positionEnd, lerp);
            transform.localScale = Vector3.Lerp(scaleStart, scaleEnd, lerp);

            yield return null;
        }
        
        Destroy(gameObject);
	}

	/// <summary>
	/// Copies world position and rotation to dst, then recurses into each dst child that has a
	/// direct src child with the same name; unmatched children keep their own pose.
	/// </summary>
	void CopyTransformsRecurse (Transform src, Transform dst)
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		
		foreach (Transform dstChild in dst)
		{
			Transform srcChild = src.Find(dstChild.name);
			
			if (srcChild)
			{
				CopyTransformsRecurse(srcChild, dstChild);
			}
		}
	}

	public void SetRenderState( bool on )
	{
        foreach (Renderer item in renderers)
		{
            item.enabled = on;
		}

		for( int i = 0; i < colliders.Length; i++ )
		{
			colliders[i].enabled 					= on;
			colliders[i].GetComponent<Rigidbody>().useGravity	= on;
			// Hidden ragdolls are kinematic and ignore gravity, so they stay still; shown ones are
			// simulated.
			colliders[i].GetComponent<Rigidbody>().isKinematic	= !on;
		}

		if(triggerOnActivate)
		{
			// The trigger is toggled only when its state differs from the requested one.
			if(on && !triggerOnActivate.isActivated)
			{
				triggerOnActivate.Activate();
			}
			else if(!on && triggerOnActivate.isActivated)
			{
				triggerOnActivate.Deactivate();
			}
		}
    }

    public void CleanUpAndDestroy()
    {
        // An active ragdoll is left alone; its own routine destroys it.
        if (isActive)
        {
            return;
        }

        destroyRequested = true;
        
        Destroy(gameObject);
    }
}
