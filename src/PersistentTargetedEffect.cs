/*
 * Base component for a status effect on a character. It keeps a list of stacked durations, rule
 * flags, localized text helpers and virtual coroutine hooks that the character's turn, attack and
 * damage flow calls. Subclasses supply the name, the text, AddedToCharacter and CleanUpAndDestroy.
 * Those that count down call UpdateDurationAndCheckForDestroy from a turn hook, which destroys the
 * effect once no stack is active, and a -1 entry never runs out. The list is created in Awake, so
 * duration calls need the component to have woken first.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public abstract class PersistentTargetedEffect : MonoBehaviour
{
    public PersistentStateControl.PersistentEffectType effectType;
    public Sprite uiIcon;

    [FormerlySerializedAs("duration")]
    public int defaultDuration = 5;
    public PersistentTargetedEffectData customDataObject;
    /// <summary>
    /// Holds one entry per application: -1 never runs out, positive values are turns left, and 0 is
    /// spent.
    /// </summary>
    private List<int> durations;

    public string sfxApplyDamage;

    public bool blocksMovement = false;
    public bool blocksAttacking = false;
    public bool blocksPowers = false;
    public bool blocksCollectingTiles = false;
    public bool givesAutoCriticalHit = false;
        
    // Set this are runtime before using to pick up text from loc file.
    public string flavourTextKey;

    public abstract string GetEffectName();
    public abstract string GetEffectText();

    public abstract IEnumerator AddedToCharacter(CharacterStateControl character);

    public abstract void CleanUpAndDestroy(CharacterStateControl character);
    
    /// <summary>
    /// An empty list counts as inactive. For example, [0, 2] is active and [0, 0] is not.
    /// </summary>
    protected bool effectIsActive
    {
        get
        {
            if(durations.Count == 0 )
            {
                return false;
            }
            for(int i=0; i<durations.Count;i++)
            {
                if(durations[i] == -1 || durations[i] > 0 )
                {
                    return true;
                }
            }
            return false;
        }
    }

    public string GetEffectNameForDamage()
    {
        return GetEffectName() + "\n";
    }

    public string GetEffectAddedUIInfo()
    {
        return "+" + GetEffectName();
    }
        	
    public string GetResistString()
    {
        return I2.Loc.ScriptLocalization.Effect.Resist + " " + GetEffectName();
    }
    
    public string GetImmuneString()
    {
        return I2.Loc.ScriptLocalization.Effect.Immune + " " + GetEffectName();
    }

    private void Awake()
    {
        durations = new List<int>();
    }

    public virtual float GetExtraCriticalChance()
    {
        return 0f;
    }

    public virtual float AttackDamageModifier()
    {
        return 1f;
    }

    public virtual string GetFlavourTextString()
    {
        
        // A missing or empty localized string falls back to a placeholder that names effectType.
        string s = I2.Loc.ScriptLocalization.Get(flavourTextKey);
        
        if (!string.IsNullOrEmpty(s))
        {
            return s;
        }
        return "Placeholder Persistent Effect Flavour Text for " + effectType;
    }

    public virtual IEnumerator TargetPointsCollected(CharacterStateControl character, CollectibleType type, int number = 1)
    {
        yield break;
    }
    /// <summary>
    /// The default turn hooks only remove the effect from a dead character; countdowns live in the
    /// subclass overrides.
    /// </summary>
    public virtual IEnumerator TargetTurnBegins(CharacterStateControl character)
    {
        if(!character.IsAlive())
        {
            CleanUpAndDestroy(character);
        }
        yield break;
    }

    public virtual IEnumerator TargetTurnEnds(CharacterStateControl character)
    {
        if (!character.IsAlive())
        {
            CleanUpAndDestroy(character);
        }
        yield break;
    }

    public virtual IEnumerator TargetAttackInit(CharacterStateControl character, CharacterStateControl attackThisCharacter)
    {
        yield break;
    }

    public virtual IEnumerator TargetAttackExecuted(CharacterStateControl character, CharacterStateControl attackThisCharacter)
    {
        yield break;
    }

    public virtual IEnumerator TargetDamaged(CharacterStateControl character)
    {
        yield break;
    }

    /// <summary>
    /// For example, [1, 3] becomes [0, 2] and the effect stays, while [1] becomes [0] and the
    /// effect is destroyed.
    /// </summary>
    protected void UpdateDurationAndCheckForDestroy(CharacterStateControl character)
    {
        DecreaseDuration();
        if(!effectIsActive)
        {
            CleanUpAndDestroy(character);
        }
    }

    /// <summary>
    /// Decreases the duration by one.
    /// </summary>
    public void DecreaseDuration()
    {
        // Only positive entries drop, so -1 stays permanent and 0 never goes negative.
        for(int i=durations.Count-1; i>-1; i--)
        {
            if (durations[i] != -1 && durations[i] > 0)
            {
                durations[i]--;
            }
        }
    }

    /// <summary>
    /// Gets the duration. If this is lower than 1, the effect is ready to be removed
    /// </summary>
    /// <returns>The duration.</returns>
    public int GetMinDuration()
    {
        // A -1 entry makes the minimum -1, so [3, -1] gives -1, and an empty list gives 0.
        if(durations.Count == 0)
        {
            return 0;
        }
        int d = int.MaxValue;
        for(int i=0; i<durations.Count; i++)
        {
            if(durations[i] < d)
            {
                d = durations[i];
            }
        }
        return d;
    }

    public int GetMaxDuration()
    {
        if(durations.Count == 0)
        {
            return 0;
        }
        // Starting at 0 keeps -1 entries out of the result, so [-1] gives 0 and [3, -1] gives 3.
        int d = 0;
        for(int i=0; i< durations.Count; i++)
        {
            if(durations[i] > d)
            {
                d = durations[i];
            }
        }
        return d;
    }

    public virtual int GetDisplayDuration()
    {
        return GetMaxDuration();
    }

    public virtual IEnumerator TargetKilled(CharacterStateControl character)
    {
        // In other phases the effect stays, and the turn hooks' IsAlive checks can remove it
        // later.
        if (character.currTurnPhase == CharacterStateControl.TurnPhase.End || character.currTurnPhase == CharacterStateControl.TurnPhase.NONE)
        {
            CleanUpAndDestroy(character);
        }
        
        yield break;
    }

    public virtual void TargetAttackStrengthAdjustments(CharacterStateControl character, out float attackAddition)
    {
        attackAddition = 0f;
    }

    /// <summary>
    /// This adds a stack, so applying the effect twice keeps two separate countdowns;
    /// ReplaceDuration below drops all stacks and keeps one.
    /// </summary>
    public void SetDuration(int duration)
    {
        durations.Add(duration);
    }

    public void ReplaceDuration(int duration)
    {
        durations.Clear();
        durations.Add(duration);
    }

    /// <summary>
    /// Call this after the effect has left the character's list: the stunned pose is cleared only
    /// when no Stun or Sleep effect remains.
    /// </summary>
    public void EvaluateShowStunnedAnimations(CharacterStateControl character)
    {
        bool idle = false;
        if (character.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Stun))
        {
            idle = true;
        }
        else if (character.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Sleep))
        {
            idle = true;
        }
            
        if (!idle)
        {
            character.characterModelRef.Stunned(false);
        }
            

    }

}

/// <summary>
/// Effects cast customDataObject back to their own subclass of this type.
/// </summary>
public class PersistentTargetedEffectData
{
    // Use this to out line classes that inherit from EffectData. Set it and pass it to the effect you want to make.
    // Cast it: MyDataClass mdc = (MyDataClass)customDataObject
}
