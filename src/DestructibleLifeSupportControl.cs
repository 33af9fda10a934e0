/*
 * A barrier variant that blocks collectibles from spawning on its tile. After the normal barrier
 * death, it heals every player in the turn list by a fixed amount and shows a flash effect and a
 * "+N HP" label on each one.
 */
using UnityEngine;

public class DestructibleLifeSupportControl : DestructibleBarrierStateControl
{
    public int healPlayersOnDestruction;

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);
        // Set after base Init, so the tile stays closed to collectible spawns for as long as this
        // object occupies it.
        spawnFieldElement.allowCollectibleSpawn = false;
    }
    public override void KillCharacter(
        MonoBehaviour killerIfKnown = null,
        Vector3 positionOfKiller = new Vector3(),
        SpecialDeathType specialDeathType = SpecialDeathType.None,
        bool informCharacterModel = true)
    {
        // The base death runs first, including any splash damage, so the heal is applied after the
        // splash.
        base.KillCharacter(killerIfKnown, positionOfKiller, specialDeathType, informCharacterModel);
        for (var i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if (MasterControl.instance.characterTurnList[i] is PlayerStateControl)
            {
                CharacterStateControl targetChar = MasterControl.instance.characterTurnList[i];
                // For example, healPlayersOnDestruction 10 gives each player +10 health and the
                // label "+10 HP"; non-player characters in the list are skipped.
                targetChar.ModifyHealth(healPlayersOnDestruction);
                var healTrigger = EnvironmentControl.instance.GetHealthFlashFX();
                healTrigger.transform.position = targetChar.characterModelRef.transform.position;
                healTrigger.Activate();
                string healAmount = "+" + healPlayersOnDestruction.ToString() + " HP"; 
                targetChar.characterModelRef.DisplayUIInfo(healAmount, false);
            }
        }
    }
}
