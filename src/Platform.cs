// Platform family that DisablePerPlatform hides an object on.
public enum Platform
{
	Desktop,
	Mobile
}
