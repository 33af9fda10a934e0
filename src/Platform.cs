/// <summary>
/// Platform family that DisablePerPlatform hides an object on.
/// </summary>
public enum Platform
{
	Desktop,
	Mobile
}
