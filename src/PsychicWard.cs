/*
 * Ward barrier that plays its appear effects on Init and its idle effect a quarter second later.
 * When MutantEnteredEffector is called it plays sounds and shakes in place, and its idle effect is
 * turned off on death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class PsychicWard:DestructibleBarrier
{
	public TriggerStandard appearTriggerBasic;
	public TriggerStandard appearTriggerFancy;
	public TriggerStandard idleTrigger;
	
	Vector3 localPosition;
	public Vector3 jitterMax;
	public Vector3 jitterMin;
	public string sfx = "SevenAttack";
		
	public override void Init( CharacterStateControl controlRef )
	{
		base.Init( controlRef );
		
		// Init expects a PsychicWardStateControl; the cast throws InvalidCastException for any
		// other control type.
		bool suppressAppearFX = 	((PsychicWardStateControl)controlRef).suppressAppearFX;
		StartCoroutine( wardspawn(suppressAppearFX) );
	}
	
	protected IEnumerator wardspawn(bool suppressAppearFX)
	{
		appearTriggerBasic.Activate();
		// The basic effect always plays; the state control can suppress the fancy one.
		if(!suppressAppearFX)
			appearTriggerFancy.Activate();
		
		yield return new WaitForSeconds(.25f);
				
		if(idleTrigger)
		{
			idleTrigger.Activate();
		}
	}	
	
	public void MutantEnteredEffector()
	{
		// Both sounds play only when sfx is set, but the shake runs either way.
		if (!string.IsNullOrEmpty(sfx))
        {
            MasterAudio.PlaySoundAndForget(sfx);
			MasterAudio.PlaySoundAndForget("PEffect_Fire", 1f, null, 0.4f);
        }
		
		StartCoroutine(Jitter(maxTimeAllowedForTileMove));
	}
	
	IEnumerator Jitter(float seconds)
	{
		// The rest position is captured on each call and restored when the shake ends. Each frame
		// adds an offset lying on the line from jitterMin to jitterMax, chosen by one
		// Random.value.
		localPosition = transform.localPosition;
		
        while (seconds > 0)
		{
			seconds -= Time.deltaTime;
			transform.localPosition = localPosition + Vector3.Lerp(jitterMin, jitterMax, Random.value);
			yield return null;
		}
		
		transform.localPosition = localPosition;
	}
	
	public override void Killed(Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		if(idleTrigger)
		{
			idleTrigger.Deactivate();
		}
		
		base.Killed(positionOfKiller, specialDeathType);
	}
}
