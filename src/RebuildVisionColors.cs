/*
 * When the set key is released, tells each character in the master turn list that has a vision
 * component to rebuild its colors.
 */
using UnityEngine;

public class RebuildVisionColors : MonoBehaviour
{
	public KeyCode testKey = KeyCode.V;

	private void Update()
	{
		if (!Input.GetKeyUp(testKey))
		{
			return;
		}
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		{
			if (MasterControl.instance.characterTurnList[i].characterVision)
			{
				MasterControl.instance.characterTurnList[i].characterVision.DebugRebuildColors();
			}
		}
	}
}
