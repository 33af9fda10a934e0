/*
 * Applies toxic damage only when the level's custom render trigger is already active: it activates
 * the trigger again, waits, then damages each eligible character in the turn list one after
 * another.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityToxicNitrium : LevelActivity {
	public int damage = 5;
	public override IEnumerator StartActivity() {


		if(EnvironmentControl.instance.levelRender.customTrigger.isActivated) {
			EnvironmentControl.instance.levelRender.customTrigger.Activate();
			yield return new WaitForSeconds(0.75f);
			// Iterating from the end means a character removed from the list during its damage
			// does not shift the entries still to visit; CYBER characters, barriers and immune
			// ZeroBossControl instances are skipped.
			for(int i = MasterControl.instance.characterTurnList.Count - 1; i >= 0; i--) {
				CharacterStateControl csc = MasterControl.instance.characterTurnList[i];
				if(csc.characterRace == CharacterRace.CYBER) {
					continue;
				}
				if(csc is DestructibleBarrierStateControl) {
					continue;
				}
				if(csc is ZeroBossControl) {
					if((csc as ZeroBossControl).immuneToToxicEnvironment) {
						continue;
					}
				}
				yield return StartCoroutine(DoToxicDamage(csc));
			}
		}
		yield return null;
	}

	private IEnumerator DoToxicDamage(CharacterStateControl c) {
		UIPowerInfoSwipe.instance.ActivateOnCharacter(c.characterModelRef, "NITRIUM EXPOSURE", false);
		yield return StartCoroutine(c.ReceiveDamage(this, c.characterModelRef.preferredAttackTransform.transform.position, damage, "", false, true, true, true, null, false));
		yield return new WaitForSeconds(0.5f);
	}
}
