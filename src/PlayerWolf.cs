/*
 * Shows and hides a pad object by scaling it from zero up to its Init size, or back down to zero,
 * over about 0.2 s (speed 5). The shared wolfPadActive flag decides which animation owns the pad.
 * Each scaling loop stops when the flag flips, so a later call takes over mid-animation, and the
 * pad is hidden only if it is still meant to be inactive at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class PlayerWolf:Player
{
	public GameObject wolfPad;
	
	Vector3 wolfPadDefaultSize;
		
	bool wolfPadActive;
	
	public override void Init( CharacterStateControl controlRef )
	{
		base.Init( controlRef );
		
		// The scale at Init is the full size the pad grows to.
		wolfPadDefaultSize = wolfPad.transform.localScale;
		
		wolfPad.SetActive(false);
	}
	
	public void WolfPadActivate()
	{
		wolfPadActive = true;
		StartCoroutine(ScalePadUp());
	}
	
	IEnumerator ScalePadUp()
	{
		float lerp = 0;
		float speed = 5;
		
		wolfPad.SetActive(true);
		
		// The pad takes the character's layer each time it appears.
		wolfPad.layer = gameObject.layer;
		
		wolfPad.transform.localScale = Vector3.zero;
		
		while(lerp < 1f && wolfPadActive)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime*speed);
			
			wolfPad.transform.localScale = Vector3.Lerp(Vector3.zero, wolfPadDefaultSize, lerp);
			
			yield return null;
		}
	}
	
	public void WolfPadDeactivate()
	{
		// Repeated deactivation requests are ignored.
		if(wolfPadActive)
		{
			wolfPadActive = false;
			StartCoroutine(ScalePadDown());
		}
	}
	
	IEnumerator ScalePadDown()
	{
		float lerp = 0;
		float speed = 5;
		
		while(lerp < 1f && !wolfPadActive)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime*speed);
			
			wolfPad.transform.localScale = Vector3.Lerp(wolfPadDefaultSize, Vector3.zero, lerp);
			
			yield return null;
		}
		
		if(!wolfPadActive)
		{
			wolfPad.SetActive(false);
		}
	}
}
