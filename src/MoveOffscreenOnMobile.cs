/*
 * On mobile platforms only, moves this object once at Start to a fixed local position.
 */
using UnityEngine;

public class MoveOffscreenOnMobile : MonoBehaviour
{
	public Vector3 offScreenLocalPos = new Vector3(-100f, -100f, 0f);

	private void Start()
	{
		if (PlatformUtility.isMobilePlatform)
		{
			base.transform.localPosition = offScreenLocalPos;
		}
	}
}
