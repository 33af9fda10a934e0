using UnityEngine;

/// <summary>
/// Mission Objective: Deals more than X damage to an enemy.
/// </summary>
public class MissionObjectiveDealMoreThanXDamage : MissionObjective {
	public int targetDamage; // damage amount required
	public CharacterType toCharacterType; // character type target

	private bool isComplete = false; // true when this is complete

	/// <summary>
	/// Whenever a character is attacked.
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="victim">Victim.</param>
	/// <param name="damageSource">Damage source.</param>
	public override void MadeAttack(int damage, CharacterStateControl victim, MonoBehaviour damageSource) {
		if(damageSource is EnemyStateControl) {
			return; // Attacking enemy AI don't meet the requirements of this objective.
		}
		else {
			if(victim is PlayerStateControl) {
				return; // Attacking players doesn't meet the requirements of this objective.
			}
			
			if(damageSource.gameObject == victim.gameObject) {
				return; // Ignore attacks on self.
			}
		
			// Undefined matches any victim type; the hit must reach targetDamage in a single call,
			// since damage is not summed across attacks.
			if(toCharacterType == CharacterType.Undefined || victim.characterType == toCharacterType) {
				// Equal counts: with targetDamage 50, a hit of exactly 50 completes the objective.
				if(damage >= targetDamage) {
					UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(GetUIMissionName(), popUpMessageDisplayTime, UISpecialInfo.Position.Bottom); 
					isComplete = true;
				}
			}
		}
	}

	/// <summary>
	/// Once isComplete is set it stays true, so every later check registers round-complete
	/// activities and calls OnCompleted again.
	/// </summary>
	public override bool CheckIsCompleted() {
		if(isComplete) {
			RegisterRoundCompleteLevelActivities(); // Automatically call the turn complete module.
			OnCompleted();
			return true;
		}
		return false;
	}

	public override string GetUIMissionName() {
		return I2.Loc.ScriptLocalization.ObjectiveName.DealDamageSingleHit.Replace("#", targetDamage.ToString());
	}
}
