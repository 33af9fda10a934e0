/*
 * Tracks which of the four special power types have had their cost paid. It completes once all
 * four have, and then queues the follow-up level activities. The progress text lists the used
 * types as colored labels.
 */
using UnityEngine;
using I2.Loc;

#pragma warning disable 0219
#pragma warning restore 0219

public class MissionObjectiveAllPowerColoursUsed : MissionObjective {

	bool usedMelee;
	bool usedRanged;
	bool usedHeart;
	bool usedWill;

	public override string GetUIMissionName() {
		if(hasCustomMissionObjectiveName) {
			return base.GetUIMissionName();
		}

		return ScriptLocalization.ObjectiveName.UseAllPowerColors;
	}

	public override bool CheckIsCompleted() {
        bool isDone = usedMelee && usedRanged && usedHeart && usedWill;
        
		if(isDone) {
			RegisterTurnCompleteLevelActivities();
		}

		return isDone;
	}

    /// <summary>
    /// Flags are set when a power's cost is paid and never cleared, so repeats of a type add
    /// nothing.
    /// </summary>
    public override void SpecialPowerCostPaid(SpecialPower power, PlayerStateControl playerWhoUsedPower) {
        SpecialPower.SpecialType powerType = power.GetPowerType();
        if (powerType == SpecialPower.SpecialType.Health) usedHeart = true;
        if (powerType == SpecialPower.SpecialType.Melee) usedMelee = true;
        if (powerType == SpecialPower.SpecialType.Ranged) usedRanged = true;
        if (powerType == SpecialPower.SpecialType.Will) usedWill = true;
    }

    public override string GetUIMissionProgress() {
        string progress = "";
        // With nothing used yet, only the no-powers text is returned.
        if (!usedMelee && !usedRanged && !usedHeart && !usedWill) {
			return progress + ScriptLocalization.ObjectiveProgress.NoPowersUsed;
        }

        // Labels follow a fixed order (melee, ranged, health, will), each with a trailing space.
        // Example: after a Will power and then a Melee power, the melee label comes first, then
        // the will label.
        if (usedMelee) {
            progress += GetPowerString(SpecialPower.SpecialType.Melee);
        }

        if (usedRanged) {
            progress += GetPowerString(SpecialPower.SpecialType.Ranged);
        }

        if (usedHeart) {
            progress += GetPowerString(SpecialPower.SpecialType.Health);
        }

        if (usedWill) {
            progress += GetPowerString(SpecialPower.SpecialType.Will);
        }
        
        return progress;
    }

    /// <summary>
    /// Puts a rich-text color tag from TTEColors for that type around the type's display text.
    /// </summary>
    private string GetPowerString(SpecialPower.SpecialType powerType) {
        string powerString = "<color=#" + TTEColors.instance.GetSpecialColorHex(powerType) + ">";
        powerString += SpecialPower.GetPowerTypeText(powerType) + "</color> ";
        
        
        return powerString;
    }
}
