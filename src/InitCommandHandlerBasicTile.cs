/*
 * Applies a basic tile's level-data commands. On init, an INIT_STATE value is parsed as a
 * CollectibleType and forced to spawn once on the tile. On first placement, ITEM spawns a pickup
 * of the parsed type, NO_AI_WALK flags this object's FieldElement, and GEM_SINGLE spawns one gem
 * of the parsed colour.
 */
using UnityEngine;

public class InitCommandHandlerBasicTile : InitCommandHandler
{
		public override void ActivateCommandsOnInit (FieldElement parentElement)
		{
				base.ActivateCommandsOnInit (parentElement);

				// Go through and activate the commands that do things on init, as they are all just flags
				foreach (GameFieldCommand command in initCommands) {
						if (command.command == TileCommandKey.INIT_STATE) {
								// Enum.Parse is case-sensitive and throws on a name not in
								// CollectibleType, so the command value must match a member
								// exactly.
								CollectibleType colType = (CollectibleType)System.Enum.Parse (typeof(CollectibleType), command.value);
								parentElement.ForceCollectibleSpawnType (colType, FieldElement.ForceCollectible.Once);
						}
				}
		}

		protected override void ActivateCommandsOnPlacement (FieldElement parentElement, FieldElementObject objectPlaced, bool firstTime)
		{
				// Placement commands run only the first time an object is placed; later placements
				// skip them.
				if (firstTime) {
						foreach (GameFieldCommand command in initCommands) {
								if (command.command == TileCommandKey.ITEM) {
										PickupControl.PickupType type = (PickupControl.PickupType)System.Enum.Parse (typeof(PickupControl.PickupType), command.value);
										Pickup pickup = PickupControl.instance.CreatePickup (type);
										// The pickup is spawned only when both the tile and the
										// created pickup exist.
										if (parentElement != null && pickup != null) {
												pickup.Spawn (parentElement);
										}

								}

								if (command.command == TileCommandKey.NO_AI_WALK) {
										FieldElement element = GetComponent<FieldElement> ();
										if (element != null) {
												element.noAIWalk = true;
										}
								}

								if (command.command == TileCommandKey.GEM_SINGLE) {
										Gem.GemColour colourOfGem = (Gem.GemColour)System.Enum.Parse (typeof(Gem.GemColour), command.value);
										PickupControl.instance.SpawnSingleGemFromInitCommand (colourOfGem, parentElement);
								}
						}
				}
		}

}
