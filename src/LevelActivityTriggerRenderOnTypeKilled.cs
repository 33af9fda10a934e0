/*
 * Does nothing when started; instead, each kill of a character of the configured type activates
 * the level's custom render trigger, if one is set.
 */
using System.Collections;

public class LevelActivityTriggerRenderOnTypeKilled : LevelActivity {
	public CharacterType characterType;
	public override IEnumerator StartActivity() {
		yield break;
	}

	public override void CharacterKilled(CharacterStateControl characterStateControl) {
		if(characterStateControl.characterType == this.characterType) {
			if(EnvironmentControl.instance.levelRender.customTrigger) {
				EnvironmentControl.instance.levelRender.customTrigger.Activate();
			}
		}
	}
}
