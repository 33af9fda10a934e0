using I2.Loc;

// Localized objective type: the term "MissionObjectiveType/<NAME>".
public static class MissionObjectiveType_Text
{
	public static string GetText(MissionObjectiveType type)
	{
		return ScriptLocalization.Get("MissionObjectiveType/" + type);
	}
}
