/*
 * Player spawn tiles use the inherited command handling unchanged.
 */
using UnityEngine;

public class InitCommandHandlerPlayerSpawn : InitCommandHandler
{
}
