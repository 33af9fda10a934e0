/*
 * Pooled persistent-effect effector for a psychic ward. When a character of the target race enters
 * its tile, it plays a shock effect, notifies the registered ward, may show a localized power
 * banner and applies its effect type. Countdown and turn-begin behavior are emptied, so it never
 * expires by rounds.
 */
using System.Collections;
using PathologicalGames;
using UnityEngine;

public class FieldElementEffectorPsychicWard : FieldElementEffectorPersistentEffect
{
    public CharacterRace targetRace;
    public TriggerStandard shockFX;
    private PsychicWard psychicWard;

    public static FieldElementEffectorPsychicWard GetPsychicWardEffector()
    {
        GameObject effector =
            Resources.Load("Prefabs/FieldElementEffectors/EffectorPsychicWard") as GameObject;
        return
            PoolManager.Pools["PooledObjects"].Spawn(effector.transform)
                .GetComponent<FieldElementEffectorPsychicWard>();
    }

    public void RegisterParentWard(PsychicWard psychicWard)
    {
        this.psychicWard = psychicWard;
    }

    public override IEnumerator ObjectAddedToParent(FieldElementObject fieldElementObject)
    {
        if (fieldElementObject is Character)
        {
            Character character = fieldElementObject as Character;
            if (character.characterStateControl.characterRace == targetRace)
            {
                shockFX.Activate();
                // Registering a ward is optional; without one, only the effect and the visuals
                // apply.
                if (psychicWard)
                {
                    psychicWard.MutantEnteredEffector();
                }

                // The banner is skipped when the character already has Fire, but the effect is
                // still added.
                if (!character.characterStateControl.persistentStateControl.HasEffect(
                    PersistentStateControl.PersistentEffectType.Fire))
                {
                    UIPowerInfoSwipe.instance.ActivateOnCharacter(character, I2.Loc.ScriptLocalization.Combat.PsychicWard);
                }

                character.characterStateControl.persistentStateControl.AddEffectToCharacter(type, true);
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
