/*
 * Slicer zombie that switches between a docile mode and a rage mode. Rage is a timed coroutine: it
 * tints the scene with every other character in the turn list passed to the occlusion setup and
 * shows the rage name. After 2 s it switches to the rage animation and enables the claws and the
 * rage trigger, then restores the colour 2 s later. Docile turns the claws and the trigger off and
 * clears the flag that AttackInit uses to pick its sound. Stun changes ramp the animator's Stunned
 * float.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using DarkTonic.MasterAudio;

public class ZombieSlicer : ZombieRoot
{
	public GameObject[] claws;
	public TriggerStandard rageTrigger;
	private bool isRage;

	public void Docile ()
	{
		isRage = false;

		for (int i = 0; i < claws.Length; i++)
		{
			claws [i].SetActive (false);
		}

		// rageTrigger is optional, but the claws array must be assigned.
		if (rageTrigger)
		{
			rageTrigger.Deactivate ();
		}
	}

	public override void AttackInit (Character attackThisCharacter)
	{
		AnimatorResetBools ();

		animator.CrossFade (characterStateControl.weapon.animatorAttackStateName, 0.01f);

		if (sfxHelper)
		{
			// The rage flag selects the second attack sound.
			if (isRage)
			{
				sfxHelper.PlaySFX (eSFX.ATTACK_2);
			}
			else
			{
				sfxHelper.PlaySFX (eSFX.ATTACK);
			}

			sfxHelper.StopSFX (eSFX.MOVE_BEGIN);
		}

		Vector3 directionToTarget = attackThisCharacter.transform.position - transform.position;
		directionToTarget.y = 0;

		SetRotationSpeedMax ();
		SetRotationFromLookDirection (directionToTarget, false);
	}

	public IEnumerator Rage ()
	{
		isRage = true;

		MasterAudio.PlaySoundAndForget("MutantSlicerEnraged");

		animator.CrossFade ("RageShake", 0.05f);

		List<GameObject> objectsToOcclude = new List<GameObject> ();

		// Collects the model of every character except this one and hands them to FlashFXControl's
		// special-case occlusion before the tint starts.
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		{
			if (MasterControl.instance.characterTurnList [i].characterModelRef != this)
			{
				objectsToOcclude.Add (MasterControl.instance.characterTurnList [i].characterModelRef.gameObject);
			}
		}

		FlashFXControl.instance.SetupSpecialCaseOcclusion (objectsToOcclude);
		FlashFXControl.instance.FadeToColor (Utilities.HEXColor ("5a2727"), 1f, FlashFXControl.ColorBehaviour.Multiply, FlashFXControl.RenderBehaviour.LightmappedGeo, true);

		UIPowerInfoSwipe.instance.ActivateOnCharacter (this, ScriptLocalization.Power_Name.Rage.ToUpper());

		// 1.9 s of shaking plus 0.1 s pass before the claws appear, and the tint resets 2 s after
		// that, about 4 s in all.
		yield return new WaitForSeconds (1.9f);
		
		animator.CrossFade ("Rage", 0.05f);
		animator.SetFloat ("Rage", 1f);

		yield return new WaitForSeconds (0.1f);

		for (int i = 0; i < claws.Length; i++)
		{
			claws [i].SetActive (true);
		}

		if (rageTrigger)
		{
			rageTrigger.Activate ();
		}

		yield return new WaitForSeconds (2f);

		FlashFXControl.instance.ResetColor ();
	}

    private bool isStunned;
    public override void Stunned(bool isStunned)
    {
        // A repeat of the current state is ignored, so only one ramp starts per change.
        if(this.isStunned == isStunned) { return; }

        this.isStunned = isStunned;

        if(this.isStunned)
        {
            StartCoroutine(StunnedOn());
        }
        else
        {
            StartCoroutine(StunnedOff());
        }
    }

    private IEnumerator StunnedOn()
    {
        // Ramps over 0.3 s at 30/9 per second and stops early if the stun ends.
        float speed = 30f / 9f;
        float goalStrength = 0f;

        while (goalStrength < 1f && isStunned)
        {
            goalStrength = Mathf.Clamp01(goalStrength + Time.deltaTime * speed);
            animator.SetFloat("Stunned", goalStrength);
            yield return null;
        }
    }

    private IEnumerator StunnedOff()
    {
        float speed = 30f / 9f;
        float goalStrength = 1f;

        while (goalStrength > 0f && !isStunned)
        {
            goalStrength = Mathf.Clamp01(goalStrength - Time.deltaTime * speed);
            animator.SetFloat("Stunned", goalStrength);
            yield return null;
        }
    }

    public override void Killed (Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		// The claws are hidden before the base death handling runs.
		for (int i = 0; i < claws.Length; i++)
		{
			claws [i].SetActive (false);
		}

		base.Killed (positionOfKiller, specialDeathType);
	}
}
