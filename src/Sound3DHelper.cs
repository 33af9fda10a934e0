/*
 * Editor context-menu action that makes every AudioSource on this object and its active children
 * fully 2D.
 */
using UnityEngine;

public class Sound3DHelper : MonoBehaviour
{
	[ContextMenu("Make 2D")]
	public void MakeAllChildren2D()
	{
		AudioSource[] aSources = gameObject.GetComponentsInChildren<AudioSource>();

		for(int i = 0; i < aSources.Length; i++)
		{
			aSources[i].spatialBlend = 0f;
		}
	}
}
