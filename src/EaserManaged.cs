using System;
using UnityEngine;

/// <summary>
/// Eases this object's world position, local rotation (euler angles) and local scale. One ease per
/// channel: a new ease of a channel replaces the running one, starting from the current value.
/// </summary>
public class EaserManaged : MonoBehaviour
{
	Easer position;
	Easer rotation;
	Easer scale;

	public void EasePosition(Vector3 target, float duration, EaseHelper.EaseType easeType, Action<Easer> onComplete = null)
	{
		position = new Easer(transform.position, target, duration, easeType, onComplete);
	}

	// Each angle turns the short way round to its target.
	public void EaseRotation(Vector3 targetEuler, float duration, EaseHelper.EaseType easeType, Action<Easer> onComplete = null)
	{
		Vector3 start = transform.localEulerAngles;
		Vector3 end = start + new Vector3(Mathf.DeltaAngle(start.x, targetEuler.x), Mathf.DeltaAngle(start.y, targetEuler.y), Mathf.DeltaAngle(start.z, targetEuler.z));
		rotation = new Easer(start, end, duration, easeType, onComplete);
	}

	public void EaseScale(Vector3 target, float duration, EaseHelper.EaseType easeType, Action<Easer> onComplete = null)
	{
		scale = new Easer(transform.localScale, target, duration, easeType, onComplete);
	}

	void Update()
	{
		float dt = Time.deltaTime;
		Easer p = position;
		Easer r = rotation;
		Easer s = scale;
		if (p != null)
		{
			transform.position = p.Step(dt);
		}
		if (r != null)
		{
			transform.localEulerAngles = r.Step(dt);
		}
		if (s != null)
		{
			transform.localScale = s.Step(dt);
		}

		// Cleared before the callbacks run, so a callback may start the next ease of a channel.
		if (p != null && p.isComplete)
		{
			position = null;
		}
		if (r != null && r.isComplete)
		{
			rotation = null;
		}
		if (s != null && s.isComplete)
		{
			scale = null;
		}
		Complete(p);
		Complete(r);
		Complete(s);
	}

	static void Complete(Easer easer)
	{
		if (easer != null && easer.isComplete && easer.onComplete != null)
		{
			easer.onComplete(easer);
		}
	}
}
