/*
 * Removes decorative characters one by one with a beam-down effect. StartActivity starts
 * DeSpawnRoutine for each entry 0.25 seconds apart without awaiting it, with one-second waits
 * before and after. Each routine places the effect on the character, waits 0.6 seconds, shrinks
 * its scaleNode and then deactivates it.
 */
using System.Collections;

using UnityEngine;

public class LevelActivityDespawnDecorative : LevelActivity
{
	public DecorativeCharacter[] decorativeCharacters;

    public override IEnumerator StartActivity()
    {
		yield return new WaitForSeconds(1f);

		for(int i = 0; i < decorativeCharacters.Length; i++)
		{
			StartCoroutine(DeSpawnRoutine(decorativeCharacters[i]));
			yield return new WaitForSeconds(0.25f);
		}

		yield return new WaitForSeconds(1f);
    }

	public IEnumerator DeSpawnRoutine(Character character)
	{
		Vector3 endScale = Vector3.one * 0.001f;

		TriggerStandard beamDownFX = EnvironmentControl.instance.GetBeamDownFX();
		beamDownFX.transform.position = character.transform.position;
		beamDownFX.Activate();

		yield return new WaitForSeconds(0.6f);

		float lerp = 0f;
		float speed = 4f;
		while (lerp < 1f)
		{
			lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));
			// The lerp is doubled, so the shrink completes halfway through. At speed 4 it takes
			// about 0.125 seconds, and the loop then holds the end scale for about 0.125 more.
			character.scaleNode.localScale = Vector3.Lerp(Vector3.one, endScale, Mathf.Clamp01(lerp * 2f));
			yield return null;
		}

		character.gameObject.SetActive(false);
	}
}
