/*
 * Leech enemy that rises out of the ground on spawn and drains several targets at once using
 * pooled beam lines and impact effects. LeechTargets tints the scene and shows a one-time info
 * swipe shared by all leeches. It then grows the line pool to the target count, animates the beams
 * for about 2.5 seconds, damages every target and turns the effects off. Stun changes start
 * coroutines that ramp the animator's Stunned float up or down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class ZombieLeech : Enemy 
{
    /// <summary>
    /// Static, so once any leech has shown the info swipe, no other leech shows it until Init
    /// resets the flag in round zero.
    /// </summary>
    public static bool displayedUIInfo;
	public TriggerPool impactFXPool;
	public TriggerStandard spawnFX;
	public Gradient lineRendererGradient;
	private LineRenderer lineRenderer;
	public List<LineRenderer> lineFXPool;

	public Color leechedFlashFXColor;
	public ZombieLeechMaterial zombieLeechMaterial;

	public override void Init (CharacterStateControl controlRef)
	{
		base.Init (controlRef);

        // The first pooled line is the template that extra lines are cloned from, so the pool must
        // hold at least one entry.
        lineRenderer = lineFXPool [0];
		lineRenderer.enabled = false;

        if(MasterControl.instance.roundCount == 0){
            displayedUIInfo = false;
        }
	}

	protected override IEnumerator SpawnRoutine (Action callback)
    {
        Vector3 scaleEnd = scaleNode.localScale;
        Vector3 scaleStart = scaleNode.localScale;
        // The leech starts flat and one unit below its rest position, then grows to full height at
        // speed 2, which takes about half a second.
        scaleStart.y = 0;

		float lerp = 0f;
		float speed = 2f;

		animator.Play("Spawn");

		spawnFX.Activate ();

		if (sfxHelper)
		{
			sfxHelper.PlaySFX (eSFX.SPAWN);
		}

		Vector3 directionToCenter = Character.CreateDirectionVectorRightAngles(new Vector3 (2f, 0f, -2f) - characterStateControl.characterFieldElement.GetLocator().position);
		transform.rotation = Quaternion.LookRotation(directionToCenter);

		while (lerp < 1)
		{
			lerp = Mathf.Clamp01 (lerp + Time.deltaTime * speed);
			scaleNode.localPosition = Vector3.Lerp (Vector3.down, Vector3.zero, lerp);

			scaleNode.localScale = Vector3.Lerp (scaleStart, scaleEnd, lerp);

			yield return null;
		}

		if (callback != null)
			callback ();
	}

	public override IEnumerator Damaged (Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
	{
		StartCoroutine (zombieLeechMaterial.Flash (1f, 0.1f, 2.0f));

		animator.Play ("Damaged");

		if (sfxHelper)
		{
			sfxHelper.PlaySFX (eSFX.TAKE_DAMAGE);
		}

		damageFX.Activate ();

		yield break;
	}

	public IEnumerator LeechTargets(List<CharacterStateControl> targets, int damage)
	{
		FlashFXControl.instance.FadeToColor (leechedFlashFXColor, 0.5f, FlashFXControl.ColorBehaviour.Multiply, FlashFXControl.RenderBehaviour.LightmappedGeo, true);

		// Show FirstTime Effect
	    if(!displayedUIInfo) {
	        yield return new WaitForSeconds(1f);

			UIPowerInfoSwipe.instance.ActivateOnCharacter (this, ScriptLocalization.Combat.Leech);
            displayedUIInfo = true;

	        // Waits for the swipe to close, then pauses one more second before the attack begins.
	        while(UIPowerInfoSwipe.instance.isActivated) {
	            yield return null;
	        }
	        yield return new WaitForSeconds(1f);
	    }

        // Do The Rest
        TriggerStandard leechImpact = impactFXPool.GetTrigger ();
		leechImpact.Activate ();

		// One impact effect per target, indexed the same way as targets.
		List<TriggerStandard> impactFXForTargets = new List<TriggerStandard> ();

		for (int i = 0; i < targets.Count; i++)
		{
			impactFXForTargets.Add (impactFXPool.GetTrigger ());
			impactFXForTargets [i].Activate ();
		}

		animator.CrossFade ("Attack", 0.05f);

		if (sfxHelper)
		{
			sfxHelper.PlaySFX (eSFX.ATTACK);
		}

		StartCoroutine (zombieLeechMaterial.FadeUp (0.2f));

		// Add lineFX if we need more
		if (targets.Count > lineFXPool.Count)
		{
			
			int diff = targets.Count - lineFXPool.Count;

			for (int i = 0; i < diff; i++)
			{
				// Clones keep the template's parent and world placement, and they stay in the pool
				// for later attacks.
				LineRenderer temp = Instantiate (lineRenderer, lineRenderer.transform.parent, true);
				lineFXPool.Add (temp);
			}
		}

		// Update Line FX
		float timer = 0f;
		// timer rises by 0.4 per second, so the beam phase lasts about 2.5 s.
		float speed = 0.4f;

		Vector2 offset = Vector2.zero;
		Vector2 scale = Vector2.one;

		while (timer < 1)
		{
			leechImpact.transform.position = preferredAttackTransform.position;

			for (int i = 0; i < lineFXPool.Count; i++)
			{
				// Pool entries beyond the target count are hidden for this attack.
				if (i < targets.Count)
				{
					impactFXForTargets [i].transform.position = targets [i].characterModelRef.preferredAttackTransform.position;

					lineFXPool [i].enabled = true;

					// Endpoints are converted into each line's local space before they are set.
					lineFXPool [i].SetPosition (0, lineFXPool[i].transform.InverseTransformPoint(preferredAttackTransform.position));
					lineFXPool [i].SetPosition (1, lineFXPool[i].transform.InverseTransformPoint(targets [i].characterModelRef.preferredAttackTransform.position));

					lineFXPool [i].material.SetTextureOffset ("_MainTex", offset);
					lineFXPool [i].material.SetTextureScale ("_MainTex", scale);
					lineFXPool [i].material.color = lineRendererGradient.Evaluate (timer);

					// As timer approaches 1, the texture offset slides toward 5 on x and the scale
					// shrinks toward 0.1 on x.
					offset = Vector2.Lerp (Vector2.zero, new Vector2 (5f, 0f), timer);
					scale = Vector2.Lerp (Vector2.one, new Vector2 (0.1f, 1f), timer);
				}
				else
				{
					lineFXPool [i].enabled = false;
				}
			}

			timer = Mathf.Clamp01 (timer + Time.deltaTime * speed);

			yield return null;
		}

		// Do the Damage
		for (int i = 0; i < targets.Count; i++)
		{
			// Damage is dealt only after the beam phase ends, with one coroutine per target.
			StartCoroutine (targets [i].ReceiveDamage (this, transform.position, damage, "", true, false, true, true, null, false));
		}

		// Turn off FX
		for (int i = 0; i < lineFXPool.Count; i++)
		{
			lineFXPool [i].enabled = false;
		}

		FlashFXControl.instance.ResetColor ();
		StartCoroutine (zombieLeechMaterial.FadeDown (0.2f));

		leechImpact.Deactivate ();

		for (int i = 0; i < targets.Count; i++)
		{
			impactFXForTargets [i].Deactivate ();
		}

		// Callers yielding on LeechTargets wait one more second after the effects turn off.
		yield return new WaitForSeconds (1f);
	}
		

	/// <summary>
	/// Hides the object at once and plays the death sound; base Killed is not called here.
	/// </summary>
	public override void Killed (Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		gameObject.SetActive (false);

		if (sfxHelper)
		{
			sfxHelper.PlaySFX (eSFX.DEATH);
		}
	}

    private bool isStunned;
    public override void Stunned(bool isStunned)
    {
        // A repeat of the current state returns early, so no duplicate ramp starts.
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
        // At 30/9 per second the float ramps fully in 0.3 s. The loop stops early if the stun
        // ends, which lets StunnedOff take over.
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
}
