/*
 * Configures a placed Turret from tile commands after base placement handling, on every placement
 * rather than only the first. HEALTH sets max and current health, STATIC locks rotation, DIRECTION
 * sets the starting angle, and TURRET_LOCKED_180 sets a flag.
 */
using UnityEngine;

public class InitCommandHandlerTurret : InitCommandHandler
{

	protected override void ActivateCommandsOnPlacement (FieldElement parentElement, FieldElementObject objectPlaced, bool firstTime)
	{
		base.ActivateCommandsOnPlacement (parentElement, objectPlaced, firstTime);

		Turret turretMob = objectPlaced as Turret;
		if (turretMob) {

			TurretStateControl state = turretMob.characterStateControl as TurretStateControl;

			// look for/setup the commands particular to turrets
			foreach (GameFieldCommand command in initCommands) {
				if (command.command == TileCommandKey.HEALTH) {
					// int.Parse throws on non-numeric text; a value of "5" gives a turret at 5 of
					// 5 health.
					int newHealth = int.Parse (command.value);
					state.maxHealth = newHealth;
					state.currHealth = newHealth;
				}

				if (command.command == TileCommandKey.STATIC) {
					// bool.Parse accepts "true" or "false" in any case and throws on anything
					// else.
					bool isStatic = bool.Parse (command.value);
					state.isRotationLocked = isStatic;
				}

				if (command.command == TileCommandKey.DIRECTION) {
					string pointTo = command.value.ToUpper ();
					TurretStateControl _state = turretMob.characterStateControl as TurretStateControl;
					// EAST is 0, SOUTH 90, WEST 180, NORTH 270 degrees; other values leave
					// startRotation as it was.
					if (pointTo == "NORTH") {
						_state.startRotation = 270;
					} else if (pointTo == "SOUTH") {
						_state.startRotation = 90;
					} else if (pointTo == "EAST") {
						_state.startRotation = 0;
					} else if (pointTo == "WEST") {
						_state.startRotation = 180;
					}
				}

				if (command.command == TileCommandKey.TURRET_LOCKED_180) {
					state.locked180 = true;
				}

			}

		}
	}

}
