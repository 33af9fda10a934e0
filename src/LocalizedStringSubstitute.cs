/*
 * On Start, rewrites the text of this object's Text component, replacing each placeholder
 * substring with the localized string for its key.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class LocalizedStringSubstitute : MonoBehaviour
{
	[Serializable]
	public class Replacement
	{
		public string replace;

		public string withLocalizedKey;
	}

	public Replacement[] replacements;

	private void Start()
	{
		Text component = GetComponent<Text>();
		// Without a Text component, nothing is changed.
		if (component)
		{
			for (int i = 0; i < replacements.Length; i++)
			{
				string value = ScriptLocalization.Get(replacements[i].withLocalizedKey);
				// Replacements run in array order, so a later one also sees text inserted by
				// earlier ones.
				component.text = component.text.Replace(replacements[i].replace, value);
			}
		}
	}
}
