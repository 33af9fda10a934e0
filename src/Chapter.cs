/// <summary>
/// Chapters (episodes) and the special chapter groups. Saved by name (START_SCENE_CHAPTER,
/// ChapterUnlocked_<name>). The story chapters come last and in order: the world map walks the
/// values in enum order and keeps the last unlocked one, and UNDEFINED (always "unlocked") must not
/// win over them.
/// </summary>
public enum Chapter
{
	UNDEFINED,
	None,
	NoGroup,
	Demo,
	DemoEp3Preview,
	DemoEp4Preview,
	AR,
	iOSRetailDemo,
	Chapter1,
	Chapter2,
	Chapter3,
	Chapter4,
	Chapter5
}
