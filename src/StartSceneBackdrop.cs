using UnityEngine;

/// <summary>
/// Root of a title-screen backdrop prefab ("Prefabs/StartSceneBackdrops/Episode<N>"). TitleScreen keeps
/// the current one and only swaps it when a different chapter is asked for.
/// </summary>
public class StartSceneBackdrop : MonoBehaviour
{
	public Chapter chapter = Chapter.Chapter1;
}
