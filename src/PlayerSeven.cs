/*
 * Drives a player character's head look through three states (blue, fire, clear) and draws a timed
 * leech beam between this character and a target. The head look comes from two hair-material blend
 * floats and two particle tint colours, which coroutines fade toward per-state targets. Gameplay
 * overrides (spawn, attack, damage, victory, death) call SetHeadState, which records the new state
 * and starts SwitchStateMaterials. Each fade remembers the state it began under and stops once
 * headState changes, so a newer state takes over without cancelling coroutines. Fire and clear
 * fades schedule a return to blue when they finish. Init must run first because it caches every
 * material the fades write.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class PlayerSeven:Player
{
	public Transform weaponAttachmentPointHead;
	public Renderer hairMesh;
	
	/// <summary>
	/// Per-renderer material instances from the hair mesh, cached in Init; both carry the
	/// _FireBlend and _AlphaBlend floats that the fades move.
	/// </summary>
	Material headMaterial0;
	Material headMaterial1;
	
	public ParticleSystem headParticles0;
	public ParticleSystem headParticles1;
	public ParticleSystem headFlameBurst;
	
	/// <summary>
	/// Particle renderer material instances cached in Init; their _TintColor is lerped toward the
	/// per-state colours below.
	/// </summary>
	Material headParticles0Mat;
	Material headParticles1Mat;
	
	public Color headParticle0MatColorBlue;
	public Color headParticle0MatColorFire;
	public Color headParticle0MatColorClear;
	
	public Color headParticle1MatColorBlue;
	public Color headParticle1MatColorFire;
	public Color headParticle1MatColorClear;
	
	public TriggerStandard leechLineStart;
	public TriggerStandard leechLineEnd;
	
	public LineRenderer leechLineRenderer;
	public Gradient leechLineRendererGradient;
		
	/// <summary>
	/// Blue is the resting look, Orange the fire look and Clear the faded look; Orange and Clear
	/// both revert to Blue after their fade.
	/// </summary>
	enum HeadState
	{
		Blue,
		Orange,
		Clear
	}
	
	/// <summary>
	/// Its default value is Blue, so SetHeadState(Blue) does nothing until some other state has
	/// been set.
	/// </summary>
	HeadState headState;
		
	public override void Init( CharacterStateControl controlRef )
	{
		base.Init( controlRef );
		
		headParticles0Mat = headParticles0.GetComponent<ParticleSystemRenderer>().material;
		headParticles1Mat = headParticles1.GetComponent<ParticleSystemRenderer>().material;
		
		headMaterial0 = hairMesh.materials[0];
		headMaterial1 = hairMesh.materials[1];
		
		// The beam stays hidden until ShowLeechFX enables it.
		leechLineRenderer.enabled = false;
	}
	
	public override void Spawn(System.Action callback)
	{
		base.Spawn(callback);
		
		SetHeadState(HeadState.Blue, 0);
		
		headParticles0.Play();
		headParticles1.Play();
	}

	public override void AttackInit(Character attackThisCharacter)
	{
		base.AttackInit(attackThisCharacter);
		
		// The fire look is delayed by the weapon's weaponImpactDelay.
		SetHeadState(HeadState.Orange, characterStateControl.weapon.weaponImpactDelay);
	}

	public override IEnumerator Damaged(Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
	{
		// This runs before the base coroutine is created, so the clear fade starts when Damaged is
		// called, not when the returned coroutine is stepped.
		SetHeadState(HeadState.Clear, 0);
		
		return base.Damaged(damageDealerPosition, rotateTowardsDamageDealer);
	}
	
	public override IEnumerator Victory(bool brutal, Character characterKilled)
	{
		if(brutal)
		{
			// Blue is set first so the following Orange request differs from the current state and
			// starts a fresh fire fade after 1 second; if the state is already Blue, this first
			// call does nothing.
			SetHeadState(HeadState.Blue, 0);
			SetHeadState(HeadState.Orange, 1f);
		}
		
		return base.Victory(brutal, characterKilled);
	}
	
	public override void Killed(Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		base.Killed(positionOfKiller, specialDeathType);
		
		// Set directly rather than through SetHeadState, so no new fade or blue reset starts; a
		// running fade that began under another state sees the change and stops.
		headState = HeadState.Clear;
		
		headParticles0.Stop();
		headParticles1.Stop();
		
		// StartCoroutine cannot run on an inactive object, so the final fade is skipped when the
		// character is already deactivated.
		if(gameObject.activeInHierarchy)
		{
			// Brings hair alpha and fire to 0 over 0.1 s with no reset, and tints both particle
			// materials back to their blue colours.
			StartCoroutine(SwitchStateMaterials(0, 0, 0, 0.1f, headParticle0MatColorBlue, headParticle1MatColorBlue, false, 0));
		}
	}
		
	/// <summary>
	/// Requests for the current state are ignored. Otherwise the state is recorded at once and the
	/// matching fade starts after delay seconds. Blue fades to alpha 1 and fire 0 over 1 s with no
	/// reset. Orange fades to alpha 1 and fire 1 over 0.2 s, then returns to Blue after
	/// maxTimeAllowedForTileMove. Clear fades to alpha 0 and fire 0 over 0.2 s, then returns to
	/// Blue after 0.75 s.
	/// </summary>
	void SetHeadState(HeadState state, float delay)
	{
		if(headState != state)
		{
			headState = state;
			
			if(headState == state)
			{
				if(headState == HeadState.Blue)
				{
					StartCoroutine(SwitchStateMaterials(delay, 1, 0, 1, headParticle0MatColorBlue, headParticle1MatColorBlue, false, 0));
				}else if(headState == HeadState.Orange)
				{
					StartCoroutine(SwitchStateMaterials(delay, 1, 1, .2f, headParticle0MatColorFire, headParticle1MatColorFire, true, maxTimeAllowedForTileMove));
				}else if(headState == HeadState.Clear)
				{
					StartCoroutine(SwitchStateMaterials(delay, 0, 0, .2f, headParticle0MatColorClear, headParticle1MatColorClear, true, .75f));
				}
			}
		}
	}
	
	/// <summary>
	/// Waits delay seconds, then moves the blend floats with MoveTowards at 1/speedInSeconds per
	/// second and lerps the particle tints on a 0..1 clock at the same rate. Example:
	/// speedInSeconds 0.2 gives speed 5, so a full 0-to-1 blend change takes 0.2 s. A smaller gap
	/// reaches its target sooner, but the loop still runs until the tint clock reaches 1.
	/// </summary>
	IEnumerator SwitchStateMaterials(float delay, float targetAlpha, float targetFire, float speedInSeconds, Color targetP0, Color targetP1, bool resetOnComplete, float resetDelay)
	{
		// Snapshot of the state this fade belongs to; if headState changes during the delay or the
		// loop, this fade stops writing and skips its reset.
		HeadState currentState = headState;
		
		while(delay > 0)
		{
			delay -= Time.deltaTime;
			yield return null;
		}
		
		float lerp = 0;
		float speed = 1f / speedInSeconds;
		
		// Start values are read after the delay, so the fade begins from whatever an earlier fade
		// left behind.
		float fireValue0 = headMaterial0.GetFloat("_FireBlend");
		float fireValue1 = headMaterial1.GetFloat("_FireBlend");
		
		float alphaValue0 = headMaterial0.GetFloat("_AlphaBlend");
		float alphaValue1 = headMaterial0.GetFloat("_AlphaBlend");
		
		Color particle0ColorFrom = headParticles0Mat.GetColor("_TintColor");
		Color particle1ColorFrom = headParticles1Mat.GetColor("_TintColor");
		
		// The flame burst plays once at the start of a fire fade, and only if the state did not
		// change during the delay.
		if(headState == currentState && currentState == HeadState.Orange)
		{
			headFlameBurst.Play();
		}
		
		while(lerp < 1f && headState == currentState)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
			
			fireValue0 = Mathf.MoveTowards(fireValue0, targetFire, Time.deltaTime * speed);
			fireValue1 = Mathf.MoveTowards(fireValue1, targetFire, Time.deltaTime * speed);
			
			alphaValue0 = Mathf.MoveTowards(alphaValue0, targetAlpha, Time.deltaTime * speed);
			alphaValue1 = Mathf.MoveTowards(alphaValue1, targetAlpha, Time.deltaTime * speed);
			
			headMaterial0.SetFloat("_FireBlend", fireValue0);
			headMaterial1.SetFloat("_FireBlend", fireValue1);
			
			headMaterial0.SetFloat("_AlphaBlend", alphaValue0);
			headMaterial1.SetFloat("_AlphaBlend", alphaValue1);
			
			headParticles0Mat.SetColor( "_TintColor", Color.Lerp(particle0ColorFrom, targetP0, lerp));
			headParticles1Mat.SetColor( "_TintColor", Color.Lerp(particle1ColorFrom, targetP1, lerp));
						
			yield return null;
		}
		
		// Only an uninterrupted fade with resetOnComplete queues the return to Blue. Because
		// headState still holds this fade's non-blue state, SetHeadState sees a change and starts
		// the blue fade after resetDelay.
		if(headState == currentState && resetOnComplete)
		{
			SetHeadState(HeadState.Blue, resetDelay);
		}
	}	
	
	/// <summary>
	/// Shows a beam from the target to this character for about timeToShowFX seconds, re-reading
	/// both attack transforms each frame so the beam follows moving characters. Over the run, the
	/// texture offset slides from 0 to 5 along x, the x scale shrinks from 1 to 0.1, and the colour
	/// follows the gradient. Example: timeToShowFX 0.5 gives speed 2, so the loop lasts about 0.5
	/// s. At the end it hides the beam and deactivates both triggers.
	/// </summary>
	public IEnumerator ShowLeechFX( Character targetCharacter, float timeToShowFX )
	{
		MasterAudio.PlaySoundAndForget("LeechAttackShort");
		leechLineStart.Activate();
		leechLineEnd.Activate();
		leechLineRenderer.enabled = true;
		
		float timer = 0f;
		float speed = 1f / timeToShowFX;
		
		Vector2 offset = Vector2.zero;
		Vector2 scale = Vector2.one;
		
		while(timer < 1f)
		{
			leechLineEnd.transform.position = targetCharacter.preferredAttackTransform.position;
			leechLineStart.transform.position = preferredAttackTransform.position;
			
			// World positions are converted into the line renderer's local space; point 0 is the
			// target end and point 1 is this character's end.
			leechLineRenderer.SetPosition( 0, leechLineRenderer.transform.InverseTransformPoint(leechLineEnd.transform.position));
			leechLineRenderer.SetPosition( 1, leechLineRenderer.transform.InverseTransformPoint(leechLineStart.transform.position));
			
			leechLineRenderer.material.SetTextureOffset( "_MainTex", offset );
			leechLineRenderer.material.SetTextureScale( "_MainTex", scale );
			
			leechLineRenderer.material.color = leechLineRendererGradient.Evaluate(timer);
			
			// Offset and scale are computed after the material is set, so each frame shows the
			// values from the previous timer step.
			offset = Vector2.Lerp( Vector2.zero, new Vector2( 5, 0 ), timer);
			scale = Vector2.Lerp( Vector2.one, new Vector2( .1f, 1 ), timer);
			
			timer = Mathf.Clamp01( timer + Time.deltaTime * speed );
			
			yield return null;
		}
		
		leechLineRenderer.enabled = false;
		leechLineStart.Deactivate();
		leechLineEnd.Deactivate();
	}
}
