using System;
using UnityEngine;

/// <summary>
/// One running ease of a Vector3 (position, euler rotation or scale) from a start value to a target
/// over a duration, along one of EaseHelper's curves. Handed to the completion callback when done.
/// </summary>
public class Easer
{
	public Vector3 from;
	public Vector3 to;
	public float duration;
	public float elapsed;
	public EaseHelper.EaseType easeType;
	public Action<Easer> onComplete;

	public Easer(Vector3 from, Vector3 to, float duration, EaseHelper.EaseType easeType, Action<Easer> onComplete)
	{
		this.from = from;
		this.to = to;
		this.duration = duration;
		this.easeType = easeType;
		this.onComplete = onComplete;
	}

	public bool isComplete
	{
		get
		{
			return elapsed >= duration;
		}
	}

	// Advances by deltaTime and returns the eased value; a zero duration jumps to the target.
	public Vector3 Step(float deltaTime)
	{
		elapsed = Mathf.Min(elapsed + deltaTime, duration);
		float t = duration > 0f ? elapsed / duration : 1f;
		return new Vector3(EaseHelper.GetTweenValue(from.x, to.x, t, easeType),
			EaseHelper.GetTweenValue(from.y, to.y, t, easeType),
			EaseHelper.GetTweenValue(from.z, to.z, t, easeType));
	}
}
