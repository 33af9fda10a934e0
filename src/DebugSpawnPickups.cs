/*
 * On spawnPickupsKey, asks PickupControl to spawn amount pickups of the chosen type within range
 * around every player's field element. Nothing spawns when PickupControl has no instance.
 */
using UnityEngine;

public class DebugSpawnPickups : MonoBehaviour {

    public KeyCode spawnPickupsKey = KeyCode.C;
    public PickupControl.PickupType type; 
    public int amount = 5;
    public int range = 3;
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(spawnPickupsKey))
        {
            PlayerStateControl[] player = GameObject.FindObjectsOfType<PlayerStateControl>();

            for (int i = 0; i < player.Length; ++i)
            {
                if (PickupControl.instance)
                {
                    PickupControl.instance.SpawnPickupsAroundPosition(type, player[i].characterFieldElement, amount, range,
                        0);
                }
            }
        }
	}
}
