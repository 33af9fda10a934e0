using UnityEngine;

/// <summary>
/// Icons shown in the status panels for a temporary immunity, one per effect type.
/// </summary>
public class ImmunityIconHelper : MonoBehaviour
{
	[System.Serializable]
	public class ImmunityIcon
	{
		public PersistentStateControl.PersistentEffectType type;
		public Sprite icon;
	}

	public ImmunityIcon[] icons;
	// Used for a type without its own icon.
	public Sprite defaultIcon;

	private static ImmunityIconHelper pInstance;

	public static ImmunityIconHelper instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<ImmunityIconHelper>();
			}
			return pInstance;
		}
	}

	public Sprite getImmunityIcon(PersistentStateControl.PersistentEffectType type)
	{
		for (int i = 0; i < icons.Length; i++)
		{
			if (icons[i].type == type)
			{
				return icons[i].icon;
			}
		}
		return defaultIcon;
	}
}
