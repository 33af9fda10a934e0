/*
 * Stationary enemy whose turret node is forced to a stored rotation every frame; the rotation is
 * set in Init and can be changed through turretRotationQuaternion. Spawning hides a child object,
 * plays the spawn animation and sound, shows the object one frame later and calls back after 0.75
 * s. The turret toggles a line-of-sight effect at turn start and end and skips movement. On death
 * it hides its visuals, health bar position and collider, and fires an explosion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Turret:Enemy
{
	public Transform turretRotationNode;
	
	public GameObject disabledTillSpawnBegins;
	
	public TriggerStandard fxGunsRight;
	public TriggerStandard laserFX;
	public TriggerStandard explosionTrigger;
	
	/// <summary>
	/// Hidden in the inspector but public so other code can set the aim; LateUpdate writes it each
	/// frame, after animation has run.
	/// </summary>
	[HideInInspector]
	public Quaternion turretRotationQuaternion;
	
	public TriggerStandard lineOfSightIndicator;

	public override void Init( CharacterStateControl controlRef )
	{
		base.Init( controlRef );
		
		turretRotationQuaternion = turretRotationNode.rotation;
	}
	
	public void SpawnAfterDelay(float delay)
	{
		disabledTillSpawnBegins.SetActive(false);
		// The object is hidden immediately, so it stays hidden for the whole delay before Spawn
		// runs.
		StartCoroutine( SpawnAfterDelayRoutine(delay) );
	}
	
	IEnumerator SpawnAfterDelayRoutine( float delay )
	{
		yield return new WaitForSeconds(delay);
		Spawn(null);
	}
	
	public override void Spawn(System.Action callback)
	{
		disabledTillSpawnBegins.SetActive(false);
		base.Spawn(callback);
	}
	
	protected override IEnumerator SpawnRoutine(System.Action callback)
	{
		animator.Play("Spawn", 0, 0);
        
        if( sfxHelper )
		{
			sfxHelper.PlaySFX(eSFX.SPAWN);
		}
		
		// The child object is shown one frame after the spawn animation starts.
		yield return null;
		disabledTillSpawnBegins.SetActive(true);
		yield return new WaitForSeconds(0.75f);
		
		if(callback != null)
		{
			callback();
		}
	}
	
	public override IEnumerator TurnBegins()
	{
		// The indicator is skipped when the control has already requested the end of the turn.
		if(!characterStateControl.endTurnRequested)
		{
			lineOfSightIndicator.Activate();
		}

		return base.TurnBegins();
	}

	public override IEnumerator TurnComplete()
	{
		if(lineOfSightIndicator.isActivated)
		{
			lineOfSightIndicator.Deactivate();
		}
		
		return base.TurnComplete();
	}

	public override IEnumerator MovementBegin(List<FieldElement> path)
	{
		// Movement does nothing for the turret; the coroutine ends at once and no base behaviour
		// runs.
		yield break;
	}
		
	public override IEnumerator Damaged(Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
	{
		animator.Play("Damage", 0, 0);
        
        if( sfxHelper )
		{
			sfxHelper.PlaySFX(eSFX.TAKE_DAMAGE);
		}
		
		return base.Damaged(damageDealerPosition, rotateTowardsDamageDealer);
	}
	
	public override void Killed(Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		// The base Killed is not called; this override handles the death visuals and sound itself.
		scaleNode.gameObject.SetActive(false);
		uiHealthBarPosition.gameObject.SetActive(false);
		
		m_Collider.enabled = false;
		
		explosionTrigger.Activate();
		
		if( sfxHelper )
		{
			sfxHelper.PlaySFX(eSFX.DEATH);
		}
	}
	
	public void AnimIdle()
	{
		animator.Play("Idle", 0, 0);
		// Restarts Idle on animator layers 0 and 1.
		animator.Play("Idle", 1, 0);
	}
	
	public void AnimShoot()
	{
		animator.Play("Shoot", 0, 0);
	}
	
	/// <summary>
	/// Replaces the base LateUpdate and overwrites any animated rotation of the node with the
	/// stored value.
	/// </summary>
	protected override void LateUpdate()
	{
		turretRotationNode.rotation = turretRotationQuaternion;
	}
	
	/// <summary>
	/// Returns the unsigned angle in degrees (0 to 180) between the turret's aim and the vector
	/// between the two characters' field-element locators. The aim is the stored rotation's up axis
	/// turned -90 degrees about world y. Example: with identity rotation the up axis is (0,1,0),
	/// which the y turn leaves unchanged, so a target on level ground reads 90 degrees.
	/// </summary>
	public float GetAngleToTarget(CharacterStateControl target)
	{
		Vector3 pointInSpace = target.characterFieldElement.GetLocator().position - characterStateControl.characterFieldElement.GetLocator().position;
		Vector3 nodeFwd = turretRotationQuaternion * Vector3.up;
		nodeFwd = Quaternion.Euler(0, -90, 0) * nodeFwd;
		
		return Vector3.Angle(nodeFwd, pointInSpace);
	}

	/// <summary>
	/// Empty override, so no base behaviour runs for turrets.
	/// </summary>
	protected override void AnimatorResetBools()
	{
	}
}
