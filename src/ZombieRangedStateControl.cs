/*
 * Enemy control with no members of its own; its behaviour is inherited.
 */
using UnityEngine;

public class ZombieRangedStateControl : EnemyStateControl
{

}
