/*
 * Enemy whose body colour and drain effects show which collectible type it drains, read from its
 * EnemySpiderBotStateControl. Movement start, movement end, turn start and spawn completion all
 * reapply the drain mode. Only spawn completion forces the update; otherwise SetDrainMode skips
 * the work when the type is unchanged. It also plays hit, repair and shoot effects, and blends an
 * animator "Stunned" float in or out over 0.3 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpiderBot:Enemy
{
	public SkinnedMeshRenderer mainMesh;
		
	public TriggerStandard triggerDrainColourMelee;
    public TriggerStandard triggerDrainColourHealth;
	public TriggerStandard triggerDrainColourRanged;
    public TriggerStandard triggerDrainColourWill;
	public TriggerStandard triggerDrainColourAll;
	
	public TriggerStandard triggerRepair;
	
	public TriggerStandard hitFX;
	
	public TriggerStandard shootFX0;
	public TriggerStandard shootFX1;
		
	/// <summary>
	/// The last drain type shown. SpawnComplete passes forceUpdate so the look is applied even when
	/// the type equals this field's default value.
	/// </summary>
	CollectibleType collectibleType;
		
	public Color windowColorHealth;
	public Color windowColorRanged;
	public Color windowColorWill;
	public Color windowColorMelee;
    public Color windowColorNitrium;
	public Color windowColorDefault;
	
    bool isStunned;
	
	public override IEnumerator Damaged(Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
	{
		hitFX.Activate();
		return base.Damaged(damageDealerPosition, rotateTowardsDamageDealer);
	}

	public override void MoveToTile(List<FieldElement> movementPath)
	{
		base.MoveToTile(movementPath);
		
		// The cast requires the control to be an EnemySpiderBotStateControl.
		SetDrainMode( ((EnemySpiderBotStateControl)characterStateControl).powerDrainType, false );
	}
	
	public override IEnumerator MovementEnd()
	{
		// This runs before the base coroutine is created, so the look updates as soon as
		// MovementEnd is called.
		SetDrainMode( ((EnemySpiderBotStateControl)characterStateControl).powerDrainType, false );
		return base.MovementEnd();
	}

	public override IEnumerator TurnBegins()
	{
		SetDrainMode( ((EnemySpiderBotStateControl)characterStateControl).powerDrainType, false );
		return base.TurnBegins();
	}

	public override void SpawnComplete()
	{
		base.SpawnComplete();
		
		SetDrainMode( ((EnemySpiderBotStateControl)characterStateControl).powerDrainType, true );
	}
	
	/// <summary>
	/// Sets material slot 1 of the main mesh to the type's colour and activates one of the five
	/// drain triggers, deactivating the other four; Nitrium uses the "All" trigger. A type not
	/// listed in the switch still updates collectibleType but changes nothing visible.
	/// </summary>
	public void SetDrainMode(CollectibleType coltype, bool forceUpdate)
	{
		if(collectibleType == coltype && !forceUpdate)
		{
			return;
		}
		
		collectibleType = coltype;
		switch(coltype)
		{
		case CollectibleType.Health:
				// The mesh needs at least two materials for index 1 to exist.
				mainMesh.materials[1].color = windowColorHealth;
				triggerDrainColourHealth.Activate();
                triggerDrainColourMelee.Deactivate();
                triggerDrainColourRanged.Deactivate();
                triggerDrainColourWill.Deactivate();
				triggerDrainColourAll.Deactivate();
			break;
		case CollectibleType.Melee:
				mainMesh.materials[1].color = windowColorMelee;
                triggerDrainColourHealth.Deactivate();
                triggerDrainColourMelee.Activate();
                triggerDrainColourRanged.Deactivate();
                triggerDrainColourWill.Deactivate();
				triggerDrainColourAll.Deactivate();
			break;
			case CollectibleType.Ranged:
				mainMesh.materials[1].color = windowColorRanged;
                triggerDrainColourHealth.Deactivate();
                triggerDrainColourMelee.Deactivate();
                triggerDrainColourRanged.Activate();
                triggerDrainColourWill.Deactivate();
				triggerDrainColourAll.Deactivate();
			break;
			case CollectibleType.Will:
				mainMesh.materials[1].color = windowColorWill;
                triggerDrainColourHealth.Deactivate();
                triggerDrainColourMelee.Deactivate();
                triggerDrainColourRanged.Deactivate();
                triggerDrainColourWill.Activate();
				triggerDrainColourAll.Deactivate();
			break;
			case CollectibleType.Nitrium:
				mainMesh.materials[1].color = windowColorNitrium;
                triggerDrainColourHealth.Deactivate();
                triggerDrainColourMelee.Deactivate();
                triggerDrainColourRanged.Deactivate();
                triggerDrainColourWill.Deactivate();
				triggerDrainColourAll.Activate();
			break;
		}
	}

	public void RepairFX()
	{
		// Resets the slot-1 colour without changing collectibleType, so a following unforced
		// SetDrainMode with the same type leaves the default colour showing.
		mainMesh.materials[1].color = windowColorDefault;
		
		if(triggerRepair)
		{
			triggerRepair.Activate();
		}

        sfxHelper.PlaySFX("SpiderBot_Repair");
	}
	
	public void ShowShootFX()
	{
		shootFX0.Activate();
		shootFX1.Activate();
	}

    /// <summary>
    /// Only a change is acted on. The new flag is stored before the coroutine starts, so the
    /// opposite blend, if running, stops on its next frame.
    /// </summary>
    public override void Stunned(bool isStunned)
    {
        if (this.isStunned == isStunned)
        {
            return;
        }

        this.isStunned = isStunned;
        if (this.isStunned)
        {
            StartCoroutine(StunnedOn());
        }
        else
        {
            StartCoroutine(StunnedOff());
        }
    }

    /// <summary>
    /// Blends Stunned from 0 to 1 at 1/0.3 per second, which takes about 0.3 s. It always starts
    /// from 0 rather than the current animator value, so a stun that interrupts an unstun jumps to
    /// 0 first.
    /// </summary>
    IEnumerator StunnedOn()
    {
        float speed = 1f / 0.3f;

        float goalStrength = 0;
        while (goalStrength < 1 && isStunned)
        {
            goalStrength = Mathf.Clamp01(goalStrength + Time.deltaTime * speed);

            animator.SetFloat("Stunned", goalStrength);
            
            yield return null;
        }

    }

    /// <summary>
    /// Mirrors StunnedOn, always starting from 1 and falling to 0 unless a new stun arrives.
    /// </summary>
    IEnumerator StunnedOff()
    {
        float speed = 1f / 0.3f;

        float goalStrength = 1;
        while (goalStrength > 0 && !isStunned)
        {
            goalStrength = Mathf.Clamp01(goalStrength - Time.deltaTime * speed);

            animator.SetFloat("Stunned", goalStrength);
            
            yield return null;
        }
    }
}
