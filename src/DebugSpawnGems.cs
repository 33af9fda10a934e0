using UnityEngine;

/// <summary>
/// Spawns gems around every player when the key is pressed.
/// </summary>
public class DebugSpawnGems : MonoBehaviour {

    public KeyCode spawnGemsKey = KeyCode.C;
    public Gem.GemSize gemSize;
    public Gem.GemColour gemColor;
    public int amount = 5;
    public int range = 3;
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(spawnGemsKey))
        {
            PlayerStateControl[] player = GameObject.FindObjectsOfType<PlayerStateControl>();

            //Evil gems don't have a reference to the character who picked them up, so we need to clean up any uncollected gems
            PickupEvilGem[] evilGems = GameObject.FindObjectsOfType<PickupEvilGem>();
            // Credits every leftover evil gem to the first player found; with no players this
            // throws.
            foreach(PickupEvilGem gem in evilGems) {
                gem.PickedUp(player[0]);
            }

            for (int i = 0; i < player.Length; ++i)
            {
                if (PickupControl.instance)
                {
                    // Spawns amount gems of the chosen size and colour within range around each
                    // player.
                    PickupControl.instance.SpawnGemsAroundPosition(gemSize, gemColor, player[i].characterFieldElement, amount, range,
                    0);
                }
            }
        }
	}
}
