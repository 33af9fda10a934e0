/*
 * Base class for projectiles that fly to a field element, may bounce off a reflecting target,
 * apply their hit, and then optionally ricochet on to queued targets. Activate records source,
 * target and the reflection allowance, then starts a coroutine that waits for any delay and runs
 * the subclass's MoveToTarget. Next, DidHitTarget either relaunches the same object as a
 * reflection or lets the subclass's AtTargetRoutine apply damage, and ProjectileComplete then
 * starts the next ricochet leg or clears isActive. Subclasses share the effects list, which stores
 * persistent effects registered for the next hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DarkTonic.MasterAudio;

public abstract class Projectile: MonoBehaviour {
    [HideInInspector] public bool isActive = false;
    public CharacterStateControl targetCharacter { get; protected set;}
    /// <summary>
    /// Starting reflection allowance. Each check against a character decrements it before testing,
    /// so 6 permits at most 5 reflections in a row.
    /// </summary>
    protected const int totalReflectionsAllowed = 6;
    /// <summary>
    /// Carried from leg to leg when a reflection relaunches the projectile. Ricochet legs call
    /// Activate with the default, so each ricochet starts again at 6.
    /// </summary>
    protected int numberOfReflections;
    [HideInInspector] public CharacterStateControl sourceCharacter;
    public string customDamagePrefix;

    List<CharacterStateControl> ricochetTargets;
    public bool isRicochetBullet = false;
    protected bool usePlayerDuckLogic = false;

    /// <summary>
    /// Delay before a reflected shot leaves the reflecting character.
    /// </summary>
    protected const float reflectionDelayTime = 0.08f;

    protected List<PersistentEffectSetupData> effects;

    protected virtual void Awake() {
        effects = new List<PersistentEffectSetupData>();
        ricochetTargets = new List<CharacterStateControl>();
    }

    public void Activate(Transform startTransform, CharacterStateControl source, CharacterStateControl target, int damage, string damageUIPrefix, float delay = 0.0f, int reflectionCount = Projectile.totalReflectionsAllowed) {
        Activate(startTransform, source, target.characterFieldElement, damage, damageUIPrefix, delay, reflectionCount);
    }

    /// <summary>
    /// Only the Transform-start overload can duck players in the way, and only when
    /// usePlayerDuckLogic is set. targetCharacter is null when the element holds no character.
    /// </summary>
    public void Activate(Transform startTransform, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix, float delay = 0.0f, int reflectionCount = Projectile.totalReflectionsAllowed) {
        this.numberOfReflections = reflectionCount;
        this.sourceCharacter = source;
        this.targetCharacter = target.GetCharacterStateControl();
        this.isActive = true;

        StartCoroutine(ActivateRoutine(startTransform, source, target, damage, damageUIPrefix, delay));
    }

    /// <summary>
    /// Ducking happens before the delay, using the transform's position at launch time. Later steps
    /// read startTransform.position again, so they see wherever the transform has moved to by then.
    /// </summary>
    IEnumerator ActivateRoutine(Transform startTransform, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix, float delay = 0.0f) {
        if (usePlayerDuckLogic) {
            DuckPlayersInWay(startTransform, target);
        }

        if(delay > 0.0f) {
            yield return new WaitForSeconds(delay);
        }

        yield return StartCoroutine(MoveToTarget(startTransform.position, source, target, damage, damageUIPrefix));
        
        // A false result means a reflection has already relaunched this object on a new coroutine.
        // This routine then ends without AtTargetRoutine or ProjectileComplete, and isActive stays
        // true for the new leg.
        if(DidHitTarget(startTransform.position, source, target, damage, damageUIPrefix) == true) {
            yield return StartCoroutine(AtTargetRoutine(startTransform.position, source, target, damage, damageUIPrefix));

            ProjectileComplete(startTransform.position, source, target, damage, damageUIPrefix);
        }
    }

    public void Activate(Vector3 startPosition, CharacterStateControl source, CharacterStateControl target, int damage, string damageUIPrefix = "", float delay = 0.0f, int reflectionCount = Projectile.totalReflectionsAllowed) {
        Activate(startPosition, source, target.characterFieldElement, damage, damageUIPrefix, delay, reflectionCount);
    }

    public void Activate(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix, float delay = 0.0f, int reflectionCount = Projectile.totalReflectionsAllowed) {
        this.numberOfReflections = reflectionCount;
        this.sourceCharacter = source;
        this.targetCharacter = target.GetCharacterStateControl();
        this.isActive = true;

        StartCoroutine(ActivateRoutine(startPosition, source, target, damage, damageUIPrefix, delay));
    }

    IEnumerator ActivateRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix, float delay = 0.0f) {
        if (delay > 0.0f) {
            yield return new WaitForSeconds(delay);
        }

        yield return StartCoroutine(MoveToTarget(startPosition, source, target, damage, damageUIPrefix));
        
        if (DidHitTarget(startPosition, source, target, damage, damageUIPrefix) == true) {
            yield return StartCoroutine(AtTargetRoutine(startPosition, source, target, damage, damageUIPrefix));

            ProjectileComplete(startPosition, source, target, damage, damageUIPrefix);
        }
    }

    protected virtual IEnumerator MoveToTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        yield break;
    }

    /// <summary>
    /// Runs only after the flight finishes. The reflected shot starts at the reflecting character's
    /// attack transform, uses that character as its new source and has an empty prefix. It flies
    /// back to the original source's element, or to a random empty element if there was no source.
    /// </summary>
    bool DidHitTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        CharacterStateControl targetCharacter = target.GetCharacterStateControl();
        if (targetCharacter && CheckForReflection(targetCharacter)) {
            targetCharacter.characterModelRef.ShowShieldHitFX("REFLECT");
            MasterAudio.PlaySoundAndForget("Reflective Barrier Reflection");
            FieldElement newTarget;
            if(source == null) {
                newTarget = GameField.instance.GetRandomEmptyFieldElement();
            } else {
                newTarget = source.characterFieldElement;
            }
            Activate(targetCharacter.characterModelRef.preferredAttackTransform.position, targetCharacter, newTarget, damage, "", Projectile.reflectionDelayTime, this.numberOfReflections);
            
            return false;
        }
        return true;
    }

    protected virtual IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        yield break;
    }

    /// <summary>
    /// The first queued ricochet target is relaunched from the character just hit, and it is
    /// removed only after that new leg has started. customDamagePrefix is prepended once, and the
    /// Contains check stops it stacking on later legs. isActive is cleared only in the branch where
    /// no ricochet target is queued.
    /// </summary>
    void ProjectileComplete(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        CharacterStateControl nextTargetControlRef = null;
        if (ricochetTargets != null) {
            if (ricochetTargets.Count > 0) {
                nextTargetControlRef = ricochetTargets[0];
            }
        }

        if (nextTargetControlRef) {
            if (targetCharacter) {
                if (string.IsNullOrEmpty(customDamagePrefix) == false) {
                    if (damageUIPrefix.Contains(customDamagePrefix) == false) {
                        damageUIPrefix = customDamagePrefix + damageUIPrefix;
                    }
                }
                Activate(targetCharacter.characterModelRef.preferredAttackTransform.position, targetCharacter, nextTargetControlRef.characterFieldElement, damage, damageUIPrefix);
                this.ricochetTargets.RemoveAt(0);
                MasterAudio.PlaySound("Ricochet");
            }
        }
        else {
            isActive = false;
        }
    }

    /// <summary>
    /// The decrement happens before the comparison, so a non-reflecting target also uses up
    /// allowance. Because of short-circuiting, CheckProjectileReflection is not called once the
    /// count reaches 0.
    /// </summary>
    protected bool CheckForReflection(CharacterStateControl target) {
        if(target) {
            this.numberOfReflections--;

            if(this.numberOfReflections > 0 && target.CheckProjectileReflection(this) == true) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Zero duration selects the constructor without a duration and attaches customData afterwards.
    /// Any other value goes through the constructor that takes the duration. Entries accumulate
    /// until a subclass clears the list after a hit.
    /// </summary>
    public void RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType effect, int duration = 0, PersistentTargetedEffectData customData = null) {
        if (duration == 0) {
            PersistentEffectSetupData setup = new PersistentEffectSetupData(effect, true, 0.0f);
            setup.customDataObj = customData;
            effects.Add(setup);
        } else {
            PersistentEffectSetupData setup = new PersistentEffectSetupData(effect, duration, customData, true);
            effects.Add(setup);
        }
    }

    /// <summary>
    /// Replaces any existing queue with this single target.
    /// </summary>
    public void RegisterRichochetTarget(CharacterStateControl target) {
        this.ricochetTargets = new List<CharacterStateControl>();
        this.ricochetTargets.Add(target);
    }

    /// <summary>
    /// Copies the list, so later changes to the caller's list do not affect the queue.
    /// </summary>
    public void RegisterRicochetTargets(List<CharacterStateControl> targets) {
        this.ricochetTargets = new List<CharacterStateControl>(targets);
    }

    /// <summary>
    /// Peeks at the next ricochet target without removing it.
    /// </summary>
    public CharacterStateControl GetRicochetTarget() {
        if(ricochetTargets != null) {
            if(ricochetTargets.Count > 0) {
                return ricochetTargets[0];
            }
        }
        return null;
    }

    /// <summary>
    /// Aims at the occupant's preferred attack transform when there is one, otherwise at the
    /// element's locator.
    /// </summary>
    protected Transform GetAttackPositionFromFieldElement(FieldElement target) {
        if (target.GetCharacter()) {
            return target.GetCharacter().preferredAttackTransform;
        }
        return target.GetLocator();
    }

    /// <summary>
    /// Casts a 0.2-radius sphere from the start toward the target aim point. No max distance is
    /// given, so players beyond the target are also caught. Each player hit ducks unless it stands
    /// on the target element or is the shooter.
    /// </summary>
    protected void DuckPlayersInWay(Transform startTransform, FieldElement target) {
        Vector3 startPosition = startTransform.position;
        Vector3 targetPosition = target.GetLocator().position;
        Character targetCharacter = target.GetCharacter();
        if (targetCharacter != null) {
            targetPosition = targetCharacter.preferredAttackTransform.position;
        }

        RaycastHit[] hits;
        hits = Physics.SphereCastAll(new Ray(startPosition, targetPosition - startPosition), 0.2f);

        for (int i = 0; i < hits.Length; ++i) {
            Player player = hits[i].collider.GetComponent<Player>();
            if (player != null) {
                if (player.characterStateControl.characterFieldElement != target && player.characterStateControl != sourceCharacter) {
                    player.Duck(1.5f, 0.2f);
                }
            }
        }
    }
}
