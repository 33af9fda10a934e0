using System.Collections;
using UnityEngine;

/// <summary>
/// Base for one scripted level event; StartActivity is run as a coroutine and the virtual hooks let
/// subclasses react to game events between turns.
/// </summary>
public abstract class LevelActivity : MonoBehaviour
{
    public bool yieldToActivity = true;
    public abstract IEnumerator StartActivity();

    public virtual void Init(){}

    /// <summary>
    /// Return true to ask for StartActivity to run now; the default never triggers mid-level.
    /// </summary>
    public virtual bool CheckMidLevelActivation()
    {
        return false;
    }

    // Use this for interruptions like characterKilled events.
    public virtual void CharacterKilled(CharacterStateControl characterStateControl)
    {

    }

    // Use this for interruptions like characterDamaged events.
    public virtual void CharacterDamaged(CharacterStateControl characterStateControl, MonoBehaviour damageSource)
    {

    }

    // Use this for interruptions like characterInstantiated events.
    public virtual void CharacterInstantiated(CharacterStateControl characterStateControl)
    {

    }

    // Use this for interruptions like playerKilledCharacter events.
    public virtual void PlayerKilledCharacter(PlayerStateControl killer, CharacterStateControl victim)
    {

    }

    // Use this for interruptions like EffectAdded events.
    public virtual void EffectAdded(CharacterStateControl target, PersistentStateControl.PersistentEffectType effectType)
    {

    }
    
    public virtual void CharacterExited(CharacterStateControl characterStateControl)
    {

    }

    /// <summary>
    /// Default finishes after one frame, so a caller that yields on it always waits a single frame.
    /// </summary>
    public virtual IEnumerator CharacterTurnBeginsRoutine(CharacterStateControl spawnedCharacter)
    {
        yield return null;
    }
}
