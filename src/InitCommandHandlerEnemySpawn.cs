/*
 * Applies enemy spawn tile commands. On init, INIT_STATE forces a collectible type to spawn once.
 * On first placement, after the base handler runs, an Enemy placed here gets a facing from each
 * ENEMY_SPAWN_DIRECTION command.
 */
using UnityEngine;

public class InitCommandHandlerEnemySpawn : InitCommandHandler
{
		public override void ActivateCommandsOnInit (FieldElement parentElement)
		{
				base.ActivateCommandsOnInit (parentElement);

				// Go through and activate the commands that do things on init, as they are all just flags
				foreach (GameFieldCommand command in initCommands) {
						if (command.command == TileCommandKey.INIT_STATE) {
								CollectibleType colType = (CollectibleType)System.Enum.Parse (typeof(CollectibleType), command.value);
								parentElement.ForceCollectibleSpawnType (colType, FieldElement.ForceCollectible.Once);
						}
				}
		}

		protected override void ActivateCommandsOnPlacement (FieldElement parentElement, FieldElementObject objectPlaced, bool firstTime)
		{
				base.ActivateCommandsOnPlacement (parentElement, objectPlaced, firstTime);
				
				if (firstTime) {

						// The cast yields null for objects that are not an Enemy, so they get no
						// direction setup.
						Enemy enemy = objectPlaced as Enemy;
						if (enemy) {
								// Let's make sure to load up our spawn/spawning properties
								for (int i = 0; i < initCommands.Count; i++) {
										// Several direction commands are each applied in list
										// order, so the last matching one is applied last.
										if (initCommands [i].command == TileCommandKey.ENEMY_SPAWN_DIRECTION) {
												// Upper-casing makes the match case-insensitive:
												// "north" gives (0,0,1), EAST is +x, and an
												// unrecognised value is ignored.
												string direction = initCommands [i].value.ToUpper ();
												if (direction == "NORTH") {
														enemy.SetupCustomSpawnDirection (new Vector3 (0, 0, 1));
												} else if (direction == "SOUTH") {
														enemy.SetupCustomSpawnDirection (new Vector3 (0, 0, -1));
												} else if (direction == "EAST") {
														enemy.SetupCustomSpawnDirection (new Vector3 (1, 0, 0));
												} else if (direction == "WEST") {
														enemy.SetupCustomSpawnDirection (new Vector3 (-1, 0, 0));
												}
										}
								}
						}
				}
		
		}
}
