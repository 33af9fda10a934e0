using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the achievements. RCAchievements (itself one) gathers the Achievement components below it,
/// Inits them and forwards each game event to those still pending. An achievement overrides the
/// events its condition counts and calls Award when the condition is met; the base hooks ignore
/// events, except ActivateByID, which awards an achievement that the game grants by its ID.
/// </summary>
public class Achievement : MonoBehaviour
{
	public string achievementID;
	public bool isPending;

	// Pending until completed in this save.
	public virtual void Init()
	{
		isPending = !SaveControl.instance.GetIsAchievementCompleted(achievementID);
	}

	// Records the completion in the save and queues it for the platform.
	protected void Award()
	{
		if (!isPending)
		{
			return;
		}
		isPending = false;
		SaveControl.instance.AchievementCompleted(achievementID, true);
		RCAchievements.instance.AwardAchievement(this);
	}

	public virtual void ActivateByID(string a_id)
	{
		if (a_id == achievementID)
		{
			Award();
		}
	}

	// Event hooks: an achievement that does not count an event leaves it as is.
	public virtual void PathMoved(List<FieldElement> path) { }
	public virtual void CompletedMovingPath(PlayerStateControl player) { }
	public virtual void EnemyKilled(CharacterStateControl enemyKilled, MonoBehaviour damageSource) { }
	public virtual void SpecialPowerUsed(SpecialPower powerUsed) { }
	public virtual void PickupCollected(Pickup pickup, CharacterStateControl characterStateControl) { }
	public virtual void LevelBegin(LevelControl level) { }
	public virtual void LevelCompleted(LevelControl level) { }
	public virtual void DamageDealt(CharacterStateControl target, int damage, MonoBehaviour damageSource) { }
	public virtual void PowerPurchased(SessionSettings.CachedSpecialPowerInformation power) { }
	public virtual void WeaponPurchased(WeaponInfo weapon) { }
	public virtual void TalentPurchased(Perk perk) { }
}
