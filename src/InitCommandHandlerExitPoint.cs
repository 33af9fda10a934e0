using UnityEngine;

/// <summary>
/// Finds the ExitPoint under this tile, unlocks it and locks it again only when told to.
/// </summary>
public class InitCommandHandlerExitPoint : InitCommandHandler
{
		private ExitPoint exitPoint;

		public override void ActivateCommandsOnInit (FieldElement parentElement)
		{
				base.ActivateCommandsOnInit (parentElement);

				exitPoint = GetComponentInChildren<ExitPoint> ();
				if (exitPoint) {
						// First and foremost, unlock the exit point in general so that we don't have to explicitly re-lock it or something
						exitPoint.Unlock ("");

						// Go through and activate the commands that do things on init, as they are all just flags
						foreach (GameFieldCommand command in initCommands) {
								// Only INIT_STATE LOCKED, in any case, locks; other INIT_STATE
								// values do nothing here.
								if (command.command == TileCommandKey.INIT_STATE && command.value.ToUpper () == "LOCKED") {
										exitPoint.Lock ();
								}
						}

				} else {
						Debug.LogError ("Tried to activate InitCommands for an ExitPoint, but found no ExitPoint child!");
				}
		}
}
