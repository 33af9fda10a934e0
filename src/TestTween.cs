/*
 * Test harness for the EaserManaged component on this object. Space eases position one unit
 * forward, Return eases rotation toward (90,0,0), and P eases to a random uniform scale, each over
 * one second.
 */
using UnityEngine;

public class TestTween : MonoBehaviour
{
	EaserManaged easerManaged;

	void Awake()
	{
		easerManaged = GetComponent<EaserManaged>();
	}

    void Update()
    {
		if(Input.GetKeyDown(KeyCode.Space))
		{
			easerManaged.EasePosition(transform.position + Vector3.forward, 1f, EaseHelper.EaseType.easeOutCirc, TweenComplete);
		}
		if (Input.GetKeyDown(KeyCode.Return))
		{
			easerManaged.EaseRotation(new Vector3(90, 0, 0), 1f, EaseHelper.EaseType.easeOutCirc);
		}
		if (Input.GetKeyDown(KeyCode.P))
		{
			easerManaged.EaseScale(Vector3.one * Random.value, 1f, EaseHelper.EaseType.easeOutCirc);
		}
	}

	/// <summary>
	/// Completion callback for the position tween; it does nothing.
	/// </summary>
	void TweenComplete(Easer ease)
	{
	}
}
