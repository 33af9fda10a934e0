using I2.Loc;

/// <summary>
/// Localized objective type: the term "MissionObjectiveType/<NAME>".
/// </summary>
public static class MissionObjectiveType_Text
{
	public static string GetText(MissionObjectiveType type)
	{
		return ScriptLocalization.Get("MissionObjectiveType/" + type);
	}
}
