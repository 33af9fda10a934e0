/*
 * Pooled persistent-effect effector placed for a hover mine. When a character hostile to the
 * registered mine is added to the tile, that mine explodes. The base round countdown and
 * turn-begin effect are overridden to do nothing, so it never expires by rounds.
 */
using System.Collections;
using PathologicalGames;
using UnityEngine;

public class FieldElementEffectorMineProximity : FieldElementEffectorPersistentEffect
{
    private HoverMineStateControl owner;

    /// <summary>
    /// Loads the prefab from Resources and spawns a copy from the shared PooledObjects pool.
    /// RegisterParentMine has to be called before a character arrives, because the hostility check
    /// uses the owner.
    /// </summary>
    public static FieldElementEffectorMineProximity GetMineEffector()
    {
        GameObject effector =
            Resources.Load("Prefabs/FieldElementEffectors/EffectorMineProximity") as GameObject;
        return
            PoolManager.Pools["PooledObjects"].Spawn(effector.transform)
                .GetComponent<FieldElementEffectorMineProximity>();
    }

    public void RegisterParentMine(HoverMineStateControl hovermine)
    {
        owner = hovermine;
    }

    public override IEnumerator ObjectAddedToParent(FieldElementObject fieldElementObject)
    {
        //if a character hostile to the mine that spawned this effector is added here, explode the mine.
        if (fieldElementObject is Character)
        {
            Character characterStateControl = fieldElementObject as Character;
            if (characterStateControl.characterStateControl.IsHostile(owner) && owner)
            {
                owner.Explode(true);
            }
        }

        yield break;
    }

    public override void RoundComplete()
    {
    }

    public override IEnumerator CharacterOnMeTurnBegins(Character character)
    {
        yield break;
    }

}
