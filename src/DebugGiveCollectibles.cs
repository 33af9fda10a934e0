/*
 * Holds only a key setting for giving collectibles and reads no input itself.
 */
using UnityEngine;

public class DebugGiveCollectibles : MonoBehaviour 
{
	public KeyCode	giveCollectiblesKey = KeyCode.C;

}
