using UnityEngine;

/// <summary>
/// A weapon model mounted on a character (or on a stand): weaponMuzzle is where its shots and
/// effects leave it; without one, the model itself is the muzzle.
/// </summary>
public class MountedWeaponRender : MonoBehaviour
{
	public Transform weaponMuzzle;

	public Transform muzzle
	{
		get
		{
			return weaponMuzzle ? weaponMuzzle : transform;
		}
	}
}
