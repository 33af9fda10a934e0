using UnityEngine;

/// <summary>
/// On a level render built as a prefab: puts its baked lightmaps back in place when the render is
/// set up. Lightmaps are rendering, which is not rebuilt headless: there is nothing to restore.
/// </summary>
public class PrefabLightmapData : MonoBehaviour
{
	public void Init()
	{
	}
}
