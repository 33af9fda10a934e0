/// <summary>
/// Kind of a mission's main objective; its name is the localization key under "MissionObjectiveType/".
/// </summary>
public enum MissionObjectiveType
{
	UNDEFINED,
	AMBUSH,
	ASSASSINATION,
	DEFEND,
	ELIMINATION,
	ESCAPE,
	RECON,
	SABOTAGE,
	SURVIVAL,
	TUTORIAL
}
