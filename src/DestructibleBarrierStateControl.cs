/*
 * A destructible grid object that acts as a character which is hostile to no one and does nothing
 * on its turn except pause briefly while persistent effects are on it. On death it plays an effect
 * and deals splash damage once to characters in the surrounding tiles. It then spawns the
 * enemy-kill pickups and runs the base kill. After that it decides whether a player earns the
 * heart and coins directly, and leaves an optional persistent effect on its tile. Init must run
 * before KillCharacter, because it resets the splash guard and caches the difficulty flag that the
 * pickup decision reads.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestructibleBarrierStateControl : CharacterStateControl
{

    // ---------------------------------------------------------------------
    // Public vars
    // ---------------------------------------------------------------------
    public TriggerStandard killedFX;
    /// <summary>
    /// Damage dealt to each other character in the splash area on death; zero or less turns the
    /// splash off entirely.
    /// </summary>
    public int splashDamage = 5;
    /// <summary>
    /// Radius passed to GetCustomGridAsList around the barrier's own tile to build the splash area.
    /// </summary>
    public int splashDamageRange = 1;
    public bool spawnHeartOnDestruction = true;
    public bool isPowerTarget;
    /// <summary>
    /// A tile effect is added on death only when this is not Undefined and effectorDuration is
    /// above zero, so the default -1 duration adds nothing.
    /// </summary>
    public PersistentStateControl.PersistentEffectType addEffectorOnDestruction = PersistentStateControl.PersistentEffectType.Undefined;
    public int effectorDuration = -1;
    public bool enemyOwned = false;

    // ---------------------------------------------------------------------
    // Protected vars
    // ---------------------------------------------------------------------
    protected bool volumeDamageCalculated;

    // ---------------------------------------------------------------------
    // Private vars
    // ---------------------------------------------------------------------
    public int numJusticeCoinsOnDestruction; //The number of coins to spawn when killed.
    /// <summary>
    /// Only matters when a player earns the pickups: coins then go through SpawnPickupFromCrate to
    /// that player instead of being scattered around the tile.
    /// </summary>
    public bool pickupAutoCollected;         //Do we want the player to automatically collect the pickups
    /// <summary>
    /// Cached in Init; when true, any player kill earns the pickups, regardless of weapon or
    /// distance.
    /// </summary>
    bool gameIsEasy;
    // ---------------------------------------------------------------------
    // Public functions
    // ---------------------------------------------------------------------
    public override float endPhaseDelayTime => 0f;

    /// <summary>
    /// Resets the splash guard for this spawn and reads the difficulty once, so later difficulty
    /// changes do not affect this barrier.
    /// </summary>
    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);
        volumeDamageCalculated = false;
        gameIsEasy = SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy;
    }

    /// <summary>
    /// Takes no actions; waits 1.5 s only when at least one persistent effect is active on it, then
    /// marks the turn ended.
    /// </summary>
    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        currTurnPhase = TurnPhase.EvaluateTurn;
        state = State.EvaluateTurn;
        if (persistentStateControl.PersistentEffectCount() > 0)
        {
            yield return new WaitForSeconds(1.5f);
        }
        turnEnded = true;
    }

    /// <summary>
    /// Never hostile to any character; the Nitrium box subclass overrides this.
    /// </summary>
    public override bool IsHostile(CharacterStateControl characterController)
    {
        return false;
    }

    /// <summary>
    /// Runs in a fixed order: effect, one-time splash, enemy-kill pickups, base kill, then heart,
    /// coins and tile effect. The heart and coins use the earning player worked out from the
    /// killer.
    /// </summary>
    public override void KillCharacter(
        MonoBehaviour killerIfKnown = null,
        Vector3 positionOfKiller = new Vector3(),
        SpecialDeathType specialDeathType = SpecialDeathType.None,
        bool informCharacterModel = true)
    {
        killedFX.transform.position = characterModelRef.transform.position;
        killedFX.Activate();

        // The guard makes sure the splash is applied at most once, even if KillCharacter runs
        // again for the same spawn.
        if (splashDamage > 0 && !volumeDamageCalculated)
        {
            volumeDamageCalculated = true;
            List<FieldElement> splashList = GameField.instance.GetCustomGridAsList(characterFieldElement, splashDamageRange);
            for (int i = 0; i < splashList.Count; i++)
            {
                if (splashList[i] != null)
                {
                    FieldElementObject fieldElementObject = splashList[i].GetObject();
                    // Skips the barrier's own model in case the grid list includes its own tile;
                    // tiles holding a non-character object are ignored.
                    if (fieldElementObject is Character && fieldElementObject != characterModelRef)
                    {
                        Character characterToKill = fieldElementObject as Character;
                        // Each damage coroutine is started on this component and runs alongside
                        // the others; the barrier is passed as the source and its position as the
                        // hit origin.
                        StartCoroutine(
                            characterToKill.characterStateControl.ReceiveDamage(
                                this,
                                characterModelRef.transform.position,
                                splashDamage));
                    }
                }
            }
        }
        PickupControl.instance.SpawnPickupsEnemyKilled(characterFieldElement);
        // Always passes SpecialDeathType.None to the base, whatever value was passed in.
        base.KillCharacter(killerIfKnown, positionOfKiller, SpecialDeathType.None, informCharacterModel);

        // Stays null unless a player earns the pickups; null means the heart is dropped on the
        // tile and the coins are scattered.
        PlayerStateControl killerPlayerToAwardPickups = null;
        //If the destructible is killed by the player who hit it as a melee strike then spawn the pickups
        if (killerIfKnown != null && killerIfKnown is PlayerStateControl)
        {
            PlayerStateControl killerPlayer = (PlayerStateControl)killerIfKnown;
            // A player kill earns the pickups only with a melee weapon, or with any weapon on
            // Easy.
            if (killerPlayer.weapon is WeaponMelee || gameIsEasy)
            {
                killerPlayerToAwardPickups = killerIfKnown as PlayerStateControl;
            }
        }

        //Or if it was a player projectile and we are nearby
        if (killerPlayerToAwardPickups == null && killerIfKnown != null && killerIfKnown is Projectile)
        {
            Projectile projectileKiller = killerIfKnown as Projectile;
            if (projectileKiller.sourceCharacter != null && projectileKiller.sourceCharacter is PlayerStateControl)
            {
                // Measured from positionOfKiller to the barrier. For example, a player projectile
                // at 1.2 units earns the pickups; one at 2.0 units does not, unless the game is on
                // Easy.
                float dist = Vector3.Distance(positionOfKiller, characterModelRef.transform.position);
                if (dist <= 1.5f || gameIsEasy)
                {
                    killerPlayerToAwardPickups = projectileKiller.sourceCharacter as PlayerStateControl;
                }
            }
        }


        // The heart goes straight to the earning player if there is one; otherwise it is spawned
        // on the barrier's tile.
        if (spawnHeartOnDestruction)
        {
            if (killerPlayerToAwardPickups != null)
            {
                PickupControl.instance.SpawnPickupFromCrate(
                    PickupControl.PickupType.HealthHeart,
                    characterFieldElement,
                    killerPlayerToAwardPickups);
            }
            else
            {
                PickupControl.instance.SpawnPickup(PickupControl.PickupType.HealthHeart, characterFieldElement);
            }
        }

        //Coins
        if (numJusticeCoinsOnDestruction > 0)
        {
            // Coins are awarded directly only when a player earned them and pickupAutoCollected is
            // set; otherwise numJusticeCoinsOnDestruction coins are spawned around the tile, with
            // the trailing 2 passed through as given.
            if (killerPlayerToAwardPickups != null && pickupAutoCollected)
            {
                PickupControl.instance.SpawnPickupFromCrate(
                    PickupControl.PickupType.JusticeCoin,
                    characterFieldElement,
                    killerPlayerToAwardPickups);
            }
            else
            {
                PickupControl.instance.SpawnPickupsAroundPosition(
                    PickupControl.PickupType.JusticeCoin,
                    characterFieldElement,
                    numJusticeCoinsOnDestruction,
                    2);
            }
        }

        // For example, a type other than Undefined with a duration of 3 puts that effect on the
        // tile for 3; a duration of 0 or -1 skips it.
        if (addEffectorOnDestruction != PersistentStateControl.PersistentEffectType.Undefined && effectorDuration > 0)
            characterFieldElement.AddPersistentEffectToTile(addEffectorOnDestruction, effectorDuration);
    }
}
