/*
 * Bonus objective: complete when the primary objective is complete and at most numAllowedToDie
 * characters of protectType have died; it fails once deaths exceed that number.
 */
using UnityEngine;
using I2.Loc;

#pragma warning disable 0219
#pragma warning restore 0219

public class MissionObjectiveCompletePrimaryAndProtect : MissionObjective {
	     
    public CharacterType protectType;
	public int numAllowedToDie;
    public string characterNameLocKey;
    public bool addTheToString;

    int numKilled;

    public override string GetUIMissionName() {
        if(hasCustomMissionObjectiveName) {
			return base.GetUIMissionName();
		}

        // The template text is English; only the name slot may be localised.
        string s = "Protect <Type>";
        if (addTheToString) {
            s = "Protect the <Type>";
        }

        // Uses the CharacterName/ localisation key when one is set, otherwise the enum's name.
        if (characterNameLocKey != "") {
            s = s.Replace("<Type>", I2.Loc.ScriptLocalization.Get("CharacterName/" + characterNameLocKey));
        } else {
            s = s.Replace("<Type>", protectType.ToString());
        }
        
        return s;

    }

    public override void CharacterKilled (CharacterStateControl character) {
    	if(character.characterType == protectType) {
    		numKilled++;
    	}
    }

    public override bool CheckIsCompleted() {
		// Example: with numAllowedToDie at 1, one death still allows completion and the second
		// fails.
		return MasterControl.instance.currLevelControl.GetPrimaryObjective().CheckIsCompleted() && numKilled <= numAllowedToDie;
	}

	public override bool CheckIsFailed() {
		return numKilled > numAllowedToDie;
	}

}
