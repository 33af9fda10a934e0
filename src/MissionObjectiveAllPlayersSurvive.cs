/*
 * Bonus objective: complete when the level's primary objective is complete and no
 * PlayerStateControl has died since Init; a single player death fails it.
 */
using UnityEngine;
using I2.Loc;

#pragma warning disable 0219
#pragma warning restore 0219

public class MissionObjectiveAllPlayersSurvive : MissionObjective {

	bool anyPlayerKilled;

	public override void Init() {
		base.Init();

		anyPlayerKilled = false;
	}

	public override void CharacterKilled(CharacterStateControl character) {
		if(character is PlayerStateControl) {
			anyPlayerKilled = true;
		}
	}

	public override string GetUIMissionName()
	{
		if(hasCustomMissionObjectiveName) {
			return base.GetUIMissionName();
		}


		return "Complete with all heroes surviving";
	}
	
	
	public override bool CheckIsCompleted()
	{
		// Asks the primary objective on every call, so this can't complete before the primary
		// does.
		return MasterControl.instance.currLevelControl.GetPrimaryObjective().CheckIsCompleted() && !anyPlayerKilled;
	}
	
	public override bool CheckIsFailed()
	{
		return anyPlayerKilled;
	}

	
	
}
