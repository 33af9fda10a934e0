/*
 * Plays or stops MasterAudio sounds by event: every collection whose event matches has all of its
 * entries played or stopped, with 3D entries placed at this object. A string overload plays one
 * sound by name.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class SFXHelper : MonoBehaviour
{
	public bool supressAllSounds;

	public CharacterType useForCharType;

	public List<SFXCollection> allSFX;

	public void PlaySFX(eSFX id)
	{
		// Suppression blocks both play overloads but not StopSFX.
		if (supressAllSounds)
		{
			return;
		}
		foreach (SFXCollection item in allSFX)
		{
			if (item.eventName != id)
			{
				continue;
			}
			foreach (SFX sfx in item.sfx)
			{
				sfx.Play(sfx.is3D ? base.transform : null);
			}
		}
	}

	public void StopSFX(eSFX id)
	{
		foreach (SFXCollection item in allSFX)
		{
			if (item.eventName != id)
			{
				continue;
			}
			foreach (SFX sfx in item.sfx)
			{
				sfx.Stop();
			}
		}
	}

	public void PlaySFX(string sfx)
	{
		// Null or empty names are ignored.
		if (!(supressAllSounds || string.IsNullOrEmpty(sfx)))
		{
			MasterAudio.PlaySoundAndForget(sfx);
		}
	}
}
