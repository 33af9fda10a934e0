using System.Collections;
using UnityEngine;

/// <summary>
/// A telescopic baton: the shaft (baton) is scaled out at turn start and back in with the
/// retract animation (KurtzOrderly).
/// </summary>
public class WeaponRenderNightStick : WeaponRender
{
	public Transform baton;
	public Vector3 retractedScale = new Vector3(1f, 1f, 0.35f);
	public Vector3 expandedScale = Vector3.one;
	public float extendTime = 0.15f;
	// When, after the retract animation starts, the shaft snaps back in.
	public float retractDelay = 0.4f;

	public bool isExpanded { get; private set; }

	public override void Init(Weapon weapon)
	{
		base.Init(weapon);
		isExpanded = false;
		if (baton)
		{
			baton.localScale = retractedScale;
		}
	}

	public void Expand(float delay)
	{
		isExpanded = true;
		ScaleBaton(expandedScale, delay);
	}

	public void RetractSyncWithAnim()
	{
		isExpanded = false;
		ScaleBaton(retractedScale, retractDelay);
	}

	void ScaleBaton(Vector3 target, float delay)
	{
		if (!baton)
		{
			return;
		}
		StopAllCoroutines();
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(ScaleRoutine(target, delay));
		}
		else
		{
			baton.localScale = target;
		}
	}

	IEnumerator ScaleRoutine(Vector3 target, float delay)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		Vector3 start = baton.localScale;
		float lerp = 0f;
		float speed = extendTime > 0f ? 1f / extendTime : float.MaxValue;
		while (lerp < 1f)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
			baton.localScale = Vector3.Lerp(start, target, lerp);
			yield return null;
		}
	}
}
