/*
 * Debug helper that, on a key release, replaces the player's four special powers with the next
 * four entries in the power resource list, then rebuilds, shows and readies them.
 */
using UnityEngine;

public class TestPowerHelper : MonoBehaviour
{
	public KeyCode keypress = KeyCode.T;

	public PlayerStateControl playerStateControl;
	public PlayerType playerType = PlayerType.Undefined;

	public int currentPowerIndex = 0;

	bool pressedOnce = false;

	void Update()
	{
		// Copies the type from playerStateControl on the first frame it is still Undefined.
		if (playerType == PlayerType.Undefined)
		{
			playerType = playerStateControl.playerType;
		}
		if (Input.GetKeyUp(keypress))
		{
			GetNextPowers();
		}
	}

	public void GetNextPowers()
	{
		//quick test to replace the player's powers with other powers for testing. 
		if (this.pressedOnce)
		{
			currentPowerIndex += 4;
		}
		pressedOnce = true;

		var resourcePath = SpecialPowerResourceControl.instance.GetPowerResourcePaths(playerType, false);

		for (int i = 0; i < 4; i++)
		{
			// Slots past the end of the list are not written and only log a message.
			if (currentPowerIndex + i < resourcePath.Length)
			{
				SaveControl.instance.SetPlayerSpecialPower(playerStateControl.playerType, i, resourcePath[currentPowerIndex + i], true);
			} else
			{
				Debug.Log("At end of powers");
			}
		}

		var specialPowerControl = playerStateControl.GetComponentInChildren<SpecialPowerControl>();

		specialPowerControl.InstantiatePowers(playerStateControl);
		specialPowerControl.Init(playerStateControl);

		UITransitionGame.instance.ActivatePlayerCharacterUI(playerStateControl);

		var SPs = FindObjectsOfType<SpecialPower>();
		foreach (var SP in SPs)
		{
			SP.SetReadyInstantly();
		}
	}
}
