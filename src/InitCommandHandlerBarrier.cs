/*
 * Applies a tile's footer commands to the object placed on it, setting up either a
 * DestructibleBarrier's state control or a Turret's state control. Commands run in list order, so
 * a later command with the same key overwrites an earlier one.
 */
using UnityEngine;

public class InitCommandHandlerBarrier : InitCommandHandler
{
    protected override void ActivateCommandsOnPlacement(FieldElement parentElement, FieldElementObject objectPlaced, bool firstTime)
    {
        if (objectPlaced is DestructibleBarrier)
        {
            var statecontrol = ((DestructibleBarrier)objectPlaced).characterStateControl as DestructibleBarrierStateControl;

            for (int i = 0; i < initCommands.Count; i++)
            {
                if (initCommands[i].command == TileCommandKey.HEALTH)
                {
                    // HEALTH sets the maximum and then fills current health to it through
                    // SetHealth, so the barrier starts at full health.
                    int hp = int.Parse(initCommands[i].value);
                    statecontrol.maxHealth = hp;
                    statecontrol.SetHealth(statecontrol.maxHealth);
                }            
                if (initCommands[i].command == TileCommandKey.ENEMY_OWNED)
                {
                    // ENEMY_OWNED reads no value; the command's presence alone sets both flags.
                    statecontrol.enemyOwned = true;
                    statecontrol.isPowerTarget = true;
                }
                if (initCommands[i].command == TileCommandKey.GEM_COL)
                {
                    // GEM_COL only takes effect when the barrier's state control is a gem crate
                    // control; otherwise the colour value is ignored.
                    DestructibleGemCrateStateControl gemCrateState = ((DestructibleBarrier)objectPlaced).characterStateControl as DestructibleGemCrateStateControl;
                    if (gemCrateState)
                    {
                        gemCrateState.SetGemColour(initCommands[i].value);
                    }
                }
            }
        }

        if (objectPlaced is Turret)
        {
            var turret = (objectPlaced as Turret);
            if (turret)
            {
                TurretStateControl stateControl = turret.characterStateControl as TurretStateControl; 
                foreach (GameFieldCommand command in initCommands)
                {
                    if (command.command == TileCommandKey.HEALTH)
                    {
                        // For turrets, current health is assigned directly rather than through
                        // SetHealth.
                        int hp = int.Parse(command.value);
                        stateControl.maxHealth = hp;
                        stateControl.currHealth = hp;
                    }
                    if (command.command == TileCommandKey.STATIC)
                    {
                        // bool.Parse accepts only "true" or "false", case-insensitively, and
                        // throws on any other text.
                        bool temp = bool.Parse(command.value);
                        stateControl.isRotationLocked = temp;
                    }
                    if (command.command == TileCommandKey.TURRET_INIT_FACING)
                    {
                        // Upper-casing makes the direction match case-insensitive, so "south"
                        // gives 90. Any value other than the four names leaves startRotation
                        // unchanged.
                        string rot = command.value.ToUpper();
                        TurretStateControl tSateControl = turret.characterStateControl as TurretStateControl;
                        if (rot == "NORTH")
                        {
                            tSateControl.startRotation = 270;
                        }
                        else if (rot == "SOUTH")
                        {
                            tSateControl.startRotation = 90;
                        }
                        else if (rot == "EAST")
                        {
                            tSateControl.startRotation = 0;
                        }
                        else if (rot == "WEST")
                        {
                            tSateControl.startRotation = 180;
                        }
                    }
                    if (command.command == TileCommandKey.TURRET_LOCKED_180)
                    {
                         // The command's value is not read; its presence alone sets the lock.
                         stateControl.locked180 = true;
                    }
                }
            }    
        }
    }
}
