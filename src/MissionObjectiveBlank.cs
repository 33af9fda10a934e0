/*
 * Adds nothing to MissionObjective, so all base defaults apply and it never completes or fails.
 */
using UnityEngine;
using I2.Loc;

#pragma warning disable 0219
#pragma warning restore 0219

public class MissionObjectiveBlank : MissionObjective {

}
