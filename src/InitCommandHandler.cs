/*
 * Stores the footer commands for one tile and applies them in two phases: ActivateCommandsOnInit
 * handles PATH and TAG entries, and ActivateCommandsOnPlacement passes control to an overridable
 * hook that subclasses use to set up the object placed on the tile. AddCommands must run first,
 * because both phases read initCommands.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InitCommandHandler : MonoBehaviour
{
    private bool firstTimeObjectPlaced = true;

    public List<GameFieldCommand> initCommands;

    public void AddCommands(List<GameFieldCommand> a_initCommands)
    {
        initCommands = a_initCommands;
    }

    public virtual void ActivateCommandsOnInit(FieldElement parentElement)
    {
        for (int i = 0; i < initCommands.Count; i++)
        {
            if (initCommands[i].command == TileCommandKey.PATH)
            {
                // A PATH value holds entries separated by '|', each of the form team-order, e.g.
                // "a-2|b-1" gives ("a", 2) then ("b", 1).
                string[] allPaths = initCommands[i].value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                FieldElement fieldElem = GetComponent<FieldElement>();

                if (fieldElem)
                {
                    foreach (string onePath in allPaths)
                    {
                        string[] pathData = onePath.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                        // Entries that do not split into exactly two parts are skipped, and a
                        // non-numeric order makes int.Parse throw.
                        if (pathData.Length == 2)
                        {
                            string pathTeam = pathData[0];
                            int pathOrder = int.Parse(pathData[1]);

                            fieldElem.AddTutorialPathInfo(pathTeam, pathOrder);
                        }
                    }
                }
            }

            if (initCommands[i].command == TileCommandKey.TAG)
            {
                parentElement.tags.Add(initCommands[i].value);
            }
        }
    }

    public void ActivateCommandsOnPlacement(FieldElement parentElement, FieldElementObject objectPlaced)
    {
        // Only the first placement passes firstTime as true; every later call passes false.
        ActivateCommandsOnPlacement(parentElement, objectPlaced, firstTimeObjectPlaced);
        firstTimeObjectPlaced = false;
    }

    protected virtual void ActivateCommandsOnPlacement(FieldElement parentElement, FieldElementObject objectPlaced, bool firstTime)
    {
        
    }
}
