/*
 * Holds inspector-set power names and one flag for a player type, with no behaviour.
 */
using UnityEngine;

public class LevelSpecificPowersForPlayer : MonoBehaviour
{
	public PlayerType player;

	public string powerMelee;

	public string powerRanged;

	public string powerHealth;

	public string powerWill;

	public bool enableJusticePower = true;
}
