using UnityEngine;

/// <summary>
/// A chapter's area on the world map; the "you are here" marker moves to its locator when it is the latest chapter.
/// </summary>
public class WorldMapElement : MonoBehaviour
{
	public Chapter chapter;
	public Transform currentChapterLocator;
}
