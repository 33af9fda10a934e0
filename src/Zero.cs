/*
 * Shows a character drawing energy from a target. SetAbsorbEnergyTrue enables the effect and the
 * line, then starts a coroutine that keeps the line between the effect and the target while
 * scrolling its texture. SetAbsorbEnergyFalse clears the shared flag that ends that loop and hides
 * both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Zero : Gangster
{
	public LineRenderer absorbEnergyLine;
	public TriggerStandard absorbEnergyFX;

	private Transform target;
	private bool isAbsorbingEnergy;
	private Vector2 absorbScroll;

	public override void Init (CharacterStateControl controlRef)
	{
		base.Init (controlRef);

		absorbEnergyLine.enabled = false;
		absorbScroll = new Vector2 ();
	}

	public void SetAbsorbEnergyTrue (Transform target)
	{
		isAbsorbingEnergy = true;
		this.target = target;

		absorbEnergyFX.Activate ();
		absorbEnergyLine.enabled = true;

		animator.CrossFade ("ZeroChargeStart", 0.05f);

		StartCoroutine (AbsorbEnergyRoutine ());
	}

	private IEnumerator AbsorbEnergyRoutine ()
	{
		// The loop also stops if the character dies. The target must stay non-null while it runs.
		while (isAbsorbingEnergy && characterStateControl.IsAlive())
		{
			absorbEnergyLine.SetPosition (0, absorbEnergyFX.transform.position);
			absorbEnergyLine.SetPosition (1, target.transform.position);

			// Scrolls 4 texture units per second. The offset is kept in a field, so it carries
			// over between runs.
			absorbScroll.x += Time.deltaTime * 4f;
			absorbEnergyLine.material.SetTextureOffset ("_MainTex", absorbScroll);

			yield return null;
		}
	}

	public void SetAbsorbEnergyFalse (bool cancelledByDamage)
	{
		if (cancelledByDamage)
		{
			animator.CrossFade ("Damage", 0.05f);
		}
		else
		{
			animator.CrossFade ("ZeroChargeComplete", 0.05f);
		}

		absorbEnergyFX.Deactivate ();
		isAbsorbingEnergy = false;
		absorbEnergyLine.enabled = false;
	}
}
