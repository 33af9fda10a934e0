/*
 * Clears the looping flag on every listed intro-walk activity and finishes after one frame.
 */
using System.Collections;

public class LevelActivityStopLoopingDecoratives : LevelActivity {
	public LevelActivityIntroCharacterOnGrid[] walkActivities;

	public override IEnumerator StartActivity() {
		for(int i = 0; i < this.walkActivities.Length; i++) {
			this.walkActivities[i].looping = false;
		}
		yield return null;
	}
}
