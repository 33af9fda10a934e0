/*
 * Pooled tile effector that gives a persistent status effect, such as fire or stun, to characters
 * on its tile and removes itself after a number of rounds. GetEffector spawns the matching prefab,
 * and Init ties it to a tile, starts its visuals, resets the countdown and affects a character
 * already there. Characters entering the tile get the effect, with a race-based duration and
 * damage if configured. Characters starting a turn there get it again. When RoundComplete reaches
 * zero, CleanupAndDestroy detaches it, waits for its visuals and returns it to the pool.
 */
using System.Collections;
using UnityEngine;
using PathologicalGames;

public class FieldElementEffectorPersistentEffect : FieldElementEffector
{
    public PersistentStateControl.PersistentEffectType type;
    public TriggerStandard vfx;
    public bool usePerRaceDurations;
    public int duration = 3;
    public int organicDuration;
    public int cyberDuration;
    public int mutantDuration;
    public int obstacleDuration;
    /// <summary>
    /// Rounds left; Init resets it from duration, so a pooled copy that is reused starts fresh.
    /// With duration 3, the third RoundComplete (3, 2, 1, 0) removes the effector.
    /// </summary>
    private int durationCounter;
    public bool addEffectIfCharacterPresent = true;
    public bool playerCharactersImmune;

    public int damage;
    public TriggerStandard damageVFX;

    public bool removeEffectIfCharacterAdded;

    public static FieldElementEffectorPersistentEffect GetEffector(PersistentStateControl.PersistentEffectType type)
    {
        // Only Fire and Stun have prefabs. Any other type leaves the path empty, logs an error and
        // returns null, so callers get null back.
        string effectorPath = "";
        if (type == PersistentStateControl.PersistentEffectType.Fire)
        {
            effectorPath = "Prefabs/FieldElementEffectors/EffectorFire";
        }

        if (type == PersistentStateControl.PersistentEffectType.Stun)
        {
            effectorPath = "Prefabs/FieldElementEffectors/EffectorStun";
        }

        if (effectorPath.Length == 0)
        {
            Debug.LogError("You're trying to add a persistent effect to a tile that we haven't built support for!");
            return null;
        }

        GameObject effector = Resources.Load(effectorPath) as GameObject;
        return
            PoolManager.Pools["PooledObjects"].Spawn(effector.transform)
                .GetComponent<FieldElementEffectorPersistentEffect>();
    }

    public override void Init(FieldElement parentElement)
    {
        base.Init(parentElement);

        if (vfx)
        {
            vfx.Activate();
        }

        durationCounter = duration;

        FieldElementObject fieldElementObject = parentElement.GetObject();
        if (fieldElementObject && fieldElementObject is Character && addEffectIfCharacterPresent)
        {
            ((Character) fieldElementObject).characterStateControl.persistentStateControl.AddEffectToCharacter(type,
                true);
        }
    }

    public override IEnumerator CharacterOnMeTurnBegins(Character character)
    {
        character.characterStateControl.persistentStateControl.AddEffectToCharacter(type, true);
        yield break;
    }

    public override IEnumerator ObjectAddedToParent(FieldElementObject fieldElementObject)
    {
        if (fieldElementObject is Character)
        {
            Character character = fieldElementObject as Character;

            // An immune player character gets neither the effect nor the damage.
            if (character.characterStateControl is PlayerStateControl && playerCharactersImmune)
            {
                yield break;
            }

            if (usePerRaceDurations)
            {
                CharacterRace charRace = character.characterStateControl.characterRace;
                character.characterStateControl.persistentStateControl.AddEffectToCharacter(type,
                    GetPerRaceDuration(charRace), true);
            }
            else
            {
                character.characterStateControl.persistentStateControl.AddEffectToCharacter(type, true);
            }

            if (damage > 0)
            {
                if (damageVFX)
                {
                    damageVFX.Activate();
                }

                yield return
                    StartCoroutine(((Character)fieldElementObject).characterStateControl.ReceiveDamage(
                        this, transform.position,
                        damage, "", true, true, true, true));

                // Removal on entry is checked only after damage has been dealt, so it never
                // happens when damage is zero.
                if (removeEffectIfCharacterAdded)
                {
                    CleanupAndDestroy();
                }
            }
        }
    }

    public override void RoundComplete()
    {
        durationCounter--;
        
        if (durationCounter <= 0)
        {
            CleanupAndDestroy();
        }
    }

    public override void CleanupAndDestroy()
    {
        base.CleanupAndDestroy();

        StartCoroutine(CleanUpAndDestroyRoutine());
    }

    protected IEnumerator CleanUpAndDestroyRoutine()
    {
        // It leaves the tile's effector list before the fade starts, so the list no longer holds
        // it while the visuals finish.
        parentElement.fieldElementEffectors.Remove(this);

        if (vfx)
        {
            vfx.Deactivate();
            while (!vfx.allTargetsComplete)
            {
                yield return null;
            }
        }

        PoolManager.Pools["PooledObjects"].Despawn(transform);
    }

    /// <summary>
    /// Maps the race to its configured duration field, with OUTSIDER using mutantDuration. For
    /// example, an ORGANIC character with organicDuration 2 has 2 passed to AddEffectToCharacter
    /// instead of the default.
    /// </summary>
    protected int GetPerRaceDuration(CharacterRace race)
    {
        if (race == CharacterRace.ORGANIC)
        {
            return organicDuration;
        }
        if (race == CharacterRace.CYBER)
        {
            return cyberDuration;
        }
        if (race == CharacterRace.OUTSIDER)
        {
            return mutantDuration;
        }
        if (race == CharacterRace.OBSTACLE)
        {
            return obstacleDuration;
        }

        //should never get here, but just in case, return one for a duration.
        return 1;
    }
}
