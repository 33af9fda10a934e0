/*
 * Tracks the timed status effects and temporary immunities on one character. Each effect lives in
 * one dictionary slot per enum value, filled by Init with null. Adding an effect goes through a
 * resist roll, a block check and then either a refresh or a new prefab instance. The many per-slot
 * loops forward turn, attack, damage and collection events to every active effect, or combine
 * their flags and modifiers. Init must run before any other instance method, because each of them
 * reads the slot table, the cached enum array or the immunity list that Init creates.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using I2.Loc;



public class PersistentStateControl : MonoBehaviour {



    /// <summary>
    /// Declaration order matters: every loop over active effects walks System.Enum.GetValues, which
    /// for this enum returns the values in declaration order. So hooks, UI icon cycling and name
    /// strings follow this order.
    /// </summary>
    public enum PersistentEffectType {

        Stun,

        Sleep,

        Terror,

        Blind,

        Bleed,

        Poison,

        Fire,

        Cursed,

        Virus,

        TimeBomb,

        Weaken,

        Shaken,

        Strengthened,

        Focus,

        Explode,

        Regen,

        AutoCrit,

        Invulnerable,

        Reflect,

        Gobbled_Justice,

        Gobbled_Gem,

        Action_Drained,



        /// <summary>
        /// Undefined has no branch in RollForResistEffect and no prefab path in EffectResource, so
        /// trying to add it only logs and fails.
        /// </summary>
        Undefined,



        NitriumPoison,

    }



    /// <summary>
    /// Cached result of System.Enum.GetValues, filled in Init. Each loop in the class uses it to
    /// visit every slot of persistentEffects in a fixed order.
    /// </summary>
    PersistentEffectType[] persistentEffectTypes;

    int currentIndexTypeForUISprite;

    PersistentTargetedEffect currentEffectForInfo;

    /// <summary>
    /// Cursor for the effect-icon carousel that GetNextEffectSpriteForUI advances. It starts at the
    /// int default of 0 and counts over active effects first, then temporary immunities.
    /// </summary>
    int currEffectIconForInfoIndex;

    /// <summary>
    /// The sprite GetNextEffectSpriteForUI last chose, kept so GetCurrEffectSpriteForUI can return
    /// it again without moving the cursor.
    /// </summary>
    Sprite currEffectIconForInfoSprite;



    /// <summary>
    /// Base chance to resist each matching effect, in 0 to 1. ApplyResistBonus adds bonuses to it
    /// and clamps the sum, and a total of exactly 1 makes RollForResistEffect report immunity.
    /// </summary>
    [Range(0f, 1f)]

    public float stunnedResistance;

    [Range(0f, 1f)]

    public float sleepResistance;

    [Range(0f, 1f)]

    public float terrorResistance;

    [Range(0f, 1f)]

    public float blindResitance;

    [Range(0f, 1f)]

    public float bleedResistance;

    [Range(0f, 1f)]

    public float poisonResistance;

    [Range(0f, 1f)]

    public float fireResistance;

    [Range(0f, 1f)]

    public float cursedResistance;

    [Range(0f, 1f)]

    public float virusResistance;

    [Range(0f, 1f)]

    public float timeBombResistance;

    [Range(0f, 1f)]

    public float weakenResistance;

    [Range(0f, 1f)]

    public float shakenResistance;

    [Range(0f, 1f)]

    public float explodeResistance;

    /// <summary>
    /// When set, Action_Drained is rejected as immune before any roll or bonus is looked at.
    /// </summary>
    public bool immuneActionDrain;



    CharacterStateControl characterStateControl;



    /// <summary>
    /// Invoked with the owning character each time RemoveEffectFromList clears a slot, if any
    /// handler is attached.
    /// </summary>
    public CharacterEvent effectRemovedEvents;



    /// <summary>
    /// A value type, so an entry read from the list is a copy. Code that changes rounds has to
    /// write the copy back into the list, as CharacterTurnEnd and AddTemporaryImmunity do.
    /// </summary>
    public struct TemporaryImmunity {



        public PersistentEffectType type;

        public int rounds;



        public TemporaryImmunity(PersistentEffectType type, int rounds) {



            this.type = type;

            this.rounds = rounds;



        }

    }



    /// <summary>
    /// At most one entry per effect type, since AddTemporaryImmunity merges duplicates. Entries are
    /// removed once their rounds count drops to zero or below at a turn end.
    /// </summary>
    public List<TemporaryImmunity> temporaryImmunity;



    /// <summary>
    /// NitriumPoison has a fixed localized name. Every other type looks up the term "Effect/Name/"
    /// plus the enum name through I2 Localization, and the result replaces each "#" in the immunity
    /// template.
    /// </summary>
    public static string GetTemporaryImmunityName(TemporaryImmunity immunity) {



        if (immunity.type == PersistentEffectType.NitriumPoison) {

            return (ScriptLocalization.Effect_Name.NitriumPoisonImmune);

        }



        string immuneName = ScriptLocalization.Get("Effect/Name/" + immunity.type.ToString());



        return ScriptLocalization.Effect.EffectImmunity.Replace("#", immuneName);

    }



    /// <summary>
    /// Same lookup as GetTemporaryImmunityName, but the name is put into the temporary-immunity
    /// flavour template, and NitriumPoison has its own flavour term.
    /// </summary>
    public static string GetTemporaryImmunityFlavourText(TemporaryImmunity immunity) {



        if (immunity.type == PersistentEffectType.NitriumPoison) {

            return (ScriptLocalization.Effect_Flavour.NitriumPoisonImmune);

        }



        string immuneName = ScriptLocalization.Get("Effect/Name/" + immunity.type.ToString());



        return ScriptLocalization.Effect.TemporaryImmunity.Replace("#", immuneName);

    }



    public static int GetTemporaryImmunityDuration(TemporaryImmunity immunity) {



        return (immunity.rounds);



    }



    /// <summary>
    /// One slot per enum value, created in Init. A slot holds null while that effect is absent.
    /// Because every key exists, indexing with any enum value never throws after Init.
    /// </summary>
    Dictionary<PersistentEffectType, PersistentTargetedEffect> persistentEffects;



    public Dictionary<PersistentEffectType, PersistentTargetedEffect> GetPersistentEffects() {



        return (persistentEffects);

    }



    /// <summary>
    /// Stores the owning character and builds empty state. The dictionary gets an entry for every
    /// enum value, set to null, so later code can index it and compare with null without checking
    /// for the key first.
    /// </summary>
    public void Init(CharacterStateControl characterStateControl) {

        this.characterStateControl = characterStateControl;



        temporaryImmunity = new List<TemporaryImmunity>();



        persistentEffectTypes = (PersistentEffectType[])System.Enum.GetValues(typeof(PersistentEffectType));

        persistentEffects = new Dictionary<PersistentEffectType, PersistentTargetedEffect>();



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            persistentEffects.Add(persistentEffectTypes[i] /*type*/  , null);

        }



    }



    /// <summary>
    /// Walks the list backwards so RemoveAt does not shift an entry that has not been visited yet.
    /// For example, rounds 1 becomes 0 and the entry is removed, while rounds 3 becomes 2 and the
    /// copy is stored back.
    /// </summary>
    public void CharacterTurnEnd() {



        for (int i = temporaryImmunity.Count - 1; i > -1; i--) {



            TemporaryImmunity immunity = temporaryImmunity[i];



            immunity.rounds--;



            if (immunity.rounds <= 0) {

                temporaryImmunity.RemoveAt(i);

            }

            else {

                temporaryImmunity[i] = immunity;

            }



        }



    }



    /// <summary>
    /// Clearing the slot is what makes HasEffect, the Can checks and the event loops stop seeing
    /// the effect. Listeners are told only after the slot is already null.
    /// </summary>
    public void RemoveEffectFromList(PersistentTargetedEffect effect) {

        persistentEffects[effect.effectType] = null;

        if(effectRemovedEvents != null) {

            effectRemovedEvents(characterStateControl);

        }

    }



    /// <summary>
    /// Calls CleanUpAndDestroy on every active effect whose type is not in exceptions. A null
    /// exceptions list means none are kept.
    /// </summary>
    public void RemoveAllStatusEffects(List<PersistentEffectType> exceptions = null) {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null) {

                // The slot is not nulled here; the effect is cleaned up through CleanUpAndDestroy
                // with the owning character.
                if (exceptions == null || !exceptions.Contains(persistentEffectTypes[i])) {

                    persistentEffects[persistentEffectTypes[i]].CleanUpAndDestroy(characterStateControl);

                }

            }

        }

    }



    /// <summary>
    /// Returns true when the effect should land. For types with a resistance, it lands when
    /// Random.value is strictly above the total resistance and no temporary immunity exists. With
    /// resistance 0.3 it lands about 70% of the time, and at 1 it never lands because Random.value
    /// is at most 1. immune reports only a total of exactly 1; a temporary immunity blocks the
    /// effect but leaves immune false.
    /// </summary>
    public bool RollForResistEffect(PersistentEffectType effect, out bool immune) {



        //check for the actual resistance states

        if (effect == PersistentEffectType.Bleed) {

            float resistValue = ApplyResistBonus(PersistentEffectType.Bleed, bleedResistance);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.Fire) {

            float resistValue = ApplyResistBonus(PersistentEffectType.Fire, fireResistance);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.Cursed) {

            float resistValue = ApplyResistBonus(PersistentEffectType.Cursed, cursedResistance);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.Virus) {

            float resistValue = ApplyResistBonus(PersistentEffectType.Virus, virusResistance);

            // For Virus, immune is also reported true for any character whose race is not CYBER.
            // The landing roll itself does not use race.
            immune = resistValue == 1f || characterStateControl.characterRace != CharacterRace.CYBER;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.TimeBomb) {

            float resistValue = ApplyResistBonus(PersistentEffectType.TimeBomb, timeBombResistance);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.Poison) {

            float resistValue = ApplyResistBonus(PersistentEffectType.Poison, poisonResistance);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.Stun) {

            float resistValue = ApplyResistBonus(PersistentEffectType.Stun, stunnedResistance);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.Weaken) {

            float resistValue = ApplyResistBonus(PersistentEffectType.Weaken, weakenResistance);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.Shaken) {

            float resistValue = ApplyResistBonus(PersistentEffectType.Shaken, shakenResistance);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.Sleep) {

            float resistValue = ApplyResistBonus(PersistentEffectType.Sleep, sleepResistance);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.Blind) {

            float resistValue = ApplyResistBonus(PersistentEffectType.Blind, blindResitance);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.Terror) {

            float resistValue = ApplyResistBonus(PersistentEffectType.Terror, terrorResistance);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.Strengthened) {

            // Strengthened, Focus, Regen, AutoCrit, Invulnerable, Reflect, both Gobbled types and
            // NitriumPoison always land, with no roll and no temporary-immunity check.
            immune = false;

            return (true);

        }

        else if (effect == PersistentEffectType.Focus) {

            immune = false;

            return (true);

        }

        else if (effect == PersistentEffectType.Explode) {

            float resistValue = ApplyResistBonus(PersistentEffectType.Explode, explodeResistance);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.Regen) {

            immune = false;

            return (true);

        }

        else if (effect == PersistentEffectType.AutoCrit) {

            immune = false;

            return (true);

        }

        else if (effect == PersistentEffectType.Invulnerable) {

            immune = false;

            return (true);

        }

        else if (effect == PersistentEffectType.Reflect) {

            immune = false;

            return (true);

        }

        else if (effect == PersistentEffectType.Gobbled_Justice) {

            immune = false;

            return (true);

        }

        else if (effect == PersistentEffectType.Gobbled_Gem) {

            immune = false;

            return (true);

        }

        else if (effect == PersistentEffectType.Action_Drained) {



            // The flag rejects the effect before any bonus is added, so nothing from
            // ApplyResistBonus can override it.
            if (immuneActionDrain) {

                immune = true;

                return (false);

            }



            // Action_Drained has no base resistance field, so it starts from 0 and only the
            // physical and weapon bonuses can resist it.
            float resistValue = ApplyResistBonus(PersistentEffectType.Action_Drained, 0);

            immune = resistValue == 1f;

            return (UnityEngine.Random.value > resistValue && !HasTemporaryImmunity(effect));

        }

        else if (effect == PersistentEffectType.NitriumPoison) {

            immune = false;

            return (true);

        }

        else {

            // Reached by Undefined. It is treated as resisted but not immune, so the caller shows
            // the resist feedback for it.
            Debug.LogWarning("Unhandled persistent effect in RollForResist!");

            immune = false;

            return false;

        }

    }



    /// <summary>
    /// Types whose resistance also gets the character's physical effect bonus in ApplyResistBonus.
    /// </summary>
    bool isPhysicalEffect(PersistentEffectType type) {

        switch (type) {

            case PersistentEffectType.Stun:

            case PersistentEffectType.Blind:

            case PersistentEffectType.Weaken:

            case PersistentEffectType.Action_Drained:

                return (true);

            default:

                return (false);

        }

    }



    /// <summary>
    /// Types whose resistance also gets the character's mind effect bonus in ApplyResistBonus.
    /// </summary>
    bool isMindEffect(PersistentEffectType type) {

        return (type == PersistentEffectType.Sleep || type == PersistentEffectType.Terror ||

            type == PersistentEffectType.Shaken || type == PersistentEffectType.Cursed);

    }



    /// <summary>
    /// The types that Invulnerable or Reflect keep off the character in TryAddEffectToCharacter. It
    /// is the same set that RemoveNegativeEffects clears.
    /// </summary>
    bool isNegativeEffect(PersistentEffectType type) {

        return (type == PersistentEffectType.Bleed || type == PersistentEffectType.Blind ||

            type == PersistentEffectType.Cursed || type == PersistentEffectType.Explode ||

            type == PersistentEffectType.Fire || type == PersistentEffectType.Poison ||

            type == PersistentEffectType.Shaken || type == PersistentEffectType.Sleep ||

            type == PersistentEffectType.Stun || type == PersistentEffectType.Terror ||

            type == PersistentEffectType.TimeBomb || type == PersistentEffectType.Virus ||

            type == PersistentEffectType.Weaken || type == PersistentEffectType.Action_Drained);

    }



    /// <summary>
    /// Adds the physical or mind bonus when the type is in that group, plus the weapon's bonus, to
    /// the base and clamps the result into 0 to 1. For example, base 0.2, physical bonus 0.1 and
    /// weapon bonus 0.15 give 0.45, while 0.8 + 0.5 clamps to 1 and means immunity.
    /// </summary>
    float ApplyResistBonus(PersistentEffectType type, float baseResistance) {

        float totalResist = 0;



        if (isPhysicalEffect(type)) {

            totalResist += characterStateControl.GetCharacterPhyFXResistanceBonus();

        }



        if (isMindEffect(type)) {

            totalResist += characterStateControl.GetCharacterMindFXResistanceBonus();

        }



        float weaponResistBonus = 0;



        Weapon weapon = characterStateControl.weapon;

        if (weapon != null) {



            bool setToMax;

            weapon.GetResistEffectBonus(type, out setToMax, out weaponResistBonus);



            // When the weapon asks for maximum resistance, its bonus becomes 1. The clamped total
            // is then 1, and so immune, unless the other terms are negative.
            if (setToMax) {

                weaponResistBonus = 1f;

            }



        }



        return (Mathf.Clamp01(baseResistance + totalResist + weaponResistBonus));

    }



    /// <summary>
    /// These overloads differ only in whether a custom duration or data object is passed. All of
    /// them return whether the effect landed or was refreshed.
    /// </summary>
    public bool AddEffectToCharacter(PersistentEffectType type, bool showUIStatus = true) {

        return (TryAddEffectToCharacter(type, showUIStatus, false, 0));

    }



    public bool AddEffectToCharacter(PersistentEffectType type, int customDuration, bool showUIStatus = true) {

        return (TryAddEffectToCharacter(type, showUIStatus, true, customDuration));

    }



    public bool AddEffectToCharacter(PersistentEffectType type, int customDuration, PersistentTargetedEffectData customDataObj, bool showUIStatus = true) {

        return (TryAddEffectToCharacter(type, showUIStatus, true, customDuration, customDataObj));

    }



    /// <summary>
    /// Flow: give up on a dead target, map Outsider poison to Regen, work out a block from
    /// Invulnerable or Reflect, roll resistance, then refresh an existing instance or create a new
    /// one. Both success paths notify the level control through EffectAdded.
    /// </summary>
    bool TryAddEffectToCharacter(PersistentEffectType type, bool showUIStatus, bool useCustomDuration, int customDurationValue, PersistentTargetedEffectData customDataObject = null) {



        if (!characterStateControl.IsAlive()) {

            //don't try and add new effects if the target is already dead

            return (false);

        }



        //convert outsider poison -> regen

        if (type == PersistentEffectType.Poison && characterStateControl.characterRace == CharacterRace.OUTSIDER) {

            // After this swap the effect is Regen, which always lands in RollForResistEffect and
            // is not a negative type, so an Outsider hit by poison always gains Regen.
            type = PersistentEffectType.Regen;

        }



        bool immune;



        // effectBlocked is computed before the roll, but the roll still runs and sets immune. A
        // blocked effect therefore shows resist or immune feedback based on that roll.
        bool effectBlocked = isNegativeEffect(type) && (HasEffect(PersistentEffectType.Invulnerable) || HasEffect(PersistentEffectType.Reflect));



        //resist check here

        if (RollForResistEffect(type, out immune) && !effectBlocked) {



            // Refresh path: the existing instance is kept, its duration is reset and
            // AddedToCharacter is not run again.
            if (persistentEffects[type] != null) {

                //already has effect - refresh it to max duration or custom duration if provided



                if (useCustomDuration) {

                    persistentEffects[type].SetDuration(customDurationValue);

                }

                else {

                    persistentEffects[type].SetDuration(persistentEffects[type].defaultDuration);

                }



                // The data object is always replaced, so a refresh without one sets it to null.
                persistentEffects[type].customDataObject = customDataObject;



                // Unlike the new-instance path, this path does not check disableUIInfoMessages
                // before showing the message.
                if (showUIStatus && characterStateControl.IsAlive()) {

                    characterStateControl.characterModelRef.DisplayUIInfo(persistentEffects[type].GetEffectAddedUIInfo(), false);



                }



                MasterControl.instance.currLevelControl.EffectAdded(characterStateControl, type);



                return (true);



            }

            else {

                //doesn't already have effect

                GameObject effectInstance = UnityEngine.Object.Instantiate((UnityEngine.Resources.Load(EffectResource(type))) as GameObject);

                // The prefab loaded from the EffectResource path must carry a
                // PersistentTargetedEffect component.
                PersistentTargetedEffect persistentEffect = effectInstance.GetComponent<PersistentTargetedEffect>();

                if (useCustomDuration) {

                    persistentEffect.SetDuration(customDurationValue);

                }

                else {

                    persistentEffect.SetDuration(persistentEffect.defaultDuration);

                }

                persistentEffect.customDataObject = customDataObject;

                // Setting transform.parent keeps the world transform, which would change
                // localScale under a scaled character. The prefab's local scale is saved and put
                // back after reparenting.
                Vector3 scale = effectInstance.transform.localScale;

                effectInstance.transform.parent = characterStateControl.transform;

                effectInstance.transform.localScale = scale;



                // The slot is filled before AddedToCharacter starts, so the effect can already be
                // found by HasEffect while its added coroutine runs.
                persistentEffects[type] = persistentEffect;



                if (showUIStatus && characterStateControl.IsAlive() && !characterStateControl.disableUIInfoMessages) {

                    characterStateControl.characterModelRef.DisplayUIInfo(persistentEffect.GetEffectAddedUIInfo(), false);

                }





                // The coroutine runs on this component, so it stops if this MonoBehaviour is
                // disabled or destroyed.
                StartCoroutine(persistentEffect.AddedToCharacter(characterStateControl));



                MasterControl.instance.currLevelControl.EffectAdded(characterStateControl, type);



                return (true);

            }



        }

        else {

            //showed resist/immune, no effect added

            if (showUIStatus && !characterStateControl.disableUIInfoMessages) {

                // Feedback comes from the prefab for the final type, which may be Regen for an
                // Outsider. immune chooses between the immune and the resist string.
                characterStateControl.characterModelRef.DisplayUIInfo(EffectResistFeedbackString(type, immune), false);

            }

            return (false);

        }



    }



    /// <summary>
    /// Loads the effect prefab only to read its strings; nothing is instantiated here.
    /// </summary>
    public static string EffectResistFeedbackString(PersistentEffectType type, bool immune) {

        PersistentTargetedEffect effectPrefab = Resources.Load<PersistentTargetedEffect>(EffectResource(type));

        if (immune) {

            return (effectPrefab.GetImmuneString());

        }

        else {

            return (effectPrefab.GetResistString());

        }

    }



    /// <summary>
    /// Paths are relative to a Resources folder. Types without a case log an error and return an
    /// empty path.
    /// </summary>
    public static string EffectResource(PersistentEffectType type) {



        switch (type) {

            case PersistentEffectType.Bleed: return ("Prefabs/Effects/BleedEffect");

            case PersistentEffectType.Blind: return ("Prefabs/Effects/BlindEffect");

            case PersistentEffectType.Fire: return ("Prefabs/Effects/BurnEffect");

            case PersistentEffectType.Poison: return ("Prefabs/Effects/PoisonEffect");

            case PersistentEffectType.Sleep: return ("Prefabs/Effects/SleepEffect");

            case PersistentEffectType.Stun: return ("Prefabs/Effects/StunEffect");

            case PersistentEffectType.Terror: return ("Prefabs/Effects/TerrorEffect");

            case PersistentEffectType.Cursed: return ("Prefabs/Effects/CursedEffect");

            case PersistentEffectType.Virus: return ("Prefabs/Effects/VirusEffect");

            case PersistentEffectType.TimeBomb: return ("Prefabs/Effects/TimeBombEffect");

            case PersistentEffectType.Weaken: return ("Prefabs/Effects/WeakenedEffect");

            case PersistentEffectType.Shaken: return ("Prefabs/Effects/ShakenEffect");

            case PersistentEffectType.Strengthened: return ("Prefabs/Effects/StrengthenEffect");

            case PersistentEffectType.Focus: return ("Prefabs/Effects/FocusEffect");

            case PersistentEffectType.Explode: return ("Prefabs/Effects/ExplodeEffect");

            case PersistentEffectType.Regen: return ("Prefabs/Effects/RegenEffect");

            case PersistentEffectType.AutoCrit: return ("Prefabs/Effects/AutoCritEffect");

            case PersistentEffectType.Invulnerable: return ("Prefabs/Effects/InvulnerableEffect");

            case PersistentEffectType.Reflect: return ("Prefabs/Effects/ReflectEffect");

            case PersistentEffectType.Gobbled_Justice: return ("Prefabs/Effects/GobbledJusticeCoinEffect");

            case PersistentEffectType.Gobbled_Gem: return ("Prefabs/Effects/GobbledGemEffect");

            case PersistentEffectType.Action_Drained: return ("Prefabs/Effects/ActionDrainedEffect");

            case PersistentEffectType.NitriumPoison: return ("Prefabs/Effects/NitriumPoisonEffect");



            default:

                Debug.LogError("Unhandled PersistentEffectType when retrieving effect resource in persistent state control!");

                return ("");



        }



    }



    /// <summary>
    /// Does nothing when the effect is absent; otherwise hands the new value to the effect's
    /// ReplaceDuration.
    /// </summary>
    public void ReplaceEffectDuration(PersistentEffectType effectType, int newDuration) {



        if (HasEffect(effectType)) {



            persistentEffects[effectType].ReplaceDuration(newDuration);



        }



    }



    /// <summary>
    /// Adds to the effect's current minimum duration. For example, a minimum of 2 extended by 3 is
    /// replaced with 5. Absent effects are left alone.
    /// </summary>
    public void ExtendEffectDuration(PersistentEffectType effectType, int durationExtend) {



        if (HasEffect(effectType)) {



            int currentMinDuration = persistentEffects[effectType].GetMinDuration();



            persistentEffects[effectType].ReplaceDuration(currentMinDuration + durationExtend);



        }



    }



    /// <summary>
    /// Movement is blocked if any single active effect blocks it. CanAttack, CanUsePower and
    /// CanCollectTiles follow the same any-blocks rule with their own flags.
    /// </summary>
    public bool CanMove() {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null && persistentEffects[persistentEffectTypes[i]].blocksMovement) {

                return (false);

            }

        }



        return (true);

    }



    public bool CanAttack() {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null && persistentEffects[persistentEffectTypes[i]].blocksAttacking) {

                return (false);

            }

        }



        return (true);

    }



    public bool CanUsePower() {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null && persistentEffects[persistentEffectTypes[i]].blocksPowers) {

                return (false);

            }

        }



        return (true);

    }



    public bool CanCollectTiles() {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null && persistentEffects[persistentEffectTypes[i]].blocksCollectingTiles) {

                return (false);

            }

        }



        return (true);

    }



    /// <summary>
    /// Inverse of the Can checks: one active effect with the flag is enough to return true.
    /// </summary>
    public bool GiveAutoCrit() {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null && persistentEffects[persistentEffectTypes[i]].givesAutoCriticalHit) {

                return (true);

            }

        }



        return (false);

    }



    /// <summary>
    /// Scans every slot and compares each effect's own effectType instead of looking only at the
    /// slot for type. The two agree while each effect sits in the slot of its own type.
    /// </summary>
    public bool HasEffect(PersistentEffectType type) {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null && persistentEffects[persistentEffectTypes[i]].effectType == type) {

                return (true);

            }

        }



        return (false);

    }



    /// <summary>
    /// Destruction goes through CleanUpAndDestroy with the owning character. Calling it for an
    /// empty slot is a no-op.
    /// </summary>
    public void RemoveEffect(PersistentEffectType type) {



        if (persistentEffects[type] != null) {

            persistentEffects[type].CleanUpAndDestroy(characterStateControl);

        }



    }



    /// <summary>
    /// Clears Blind, Cursed, Shaken, Sleep, Stun, Terror and Weaken. Bleed, Poison, Fire, Virus,
    /// TimeBomb, Explode and Action_Drained stay.
    /// </summary>
    public void RemoveNegativeMentalEffects() {



        RemoveEffect(PersistentEffectType.Blind);

        RemoveEffect(PersistentEffectType.Cursed);

        RemoveEffect(PersistentEffectType.Shaken);

        RemoveEffect(PersistentEffectType.Sleep);

        RemoveEffect(PersistentEffectType.Stun);

        RemoveEffect(PersistentEffectType.Terror);

        RemoveEffect(PersistentEffectType.Weaken);

    }



    /// <summary>
    /// Clears each of the fourteen types that isNegativeEffect lists, one RemoveEffect call per
    /// type.
    /// </summary>
    public void RemoveNegativeEffects() {

        RemoveEffect(PersistentEffectType.Stun);

        RemoveEffect(PersistentEffectType.Sleep);

        RemoveEffect(PersistentEffectType.Terror);

        RemoveEffect(PersistentEffectType.Blind);

        RemoveEffect(PersistentEffectType.Bleed);

        RemoveEffect(PersistentEffectType.Poison);

        RemoveEffect(PersistentEffectType.Fire);

        RemoveEffect(PersistentEffectType.Cursed);

        RemoveEffect(PersistentEffectType.Virus);

        RemoveEffect(PersistentEffectType.TimeBomb);

        RemoveEffect(PersistentEffectType.Weaken);

        RemoveEffect(PersistentEffectType.Shaken);

        RemoveEffect(PersistentEffectType.Explode);

        RemoveEffect(PersistentEffectType.Action_Drained);

    }



    /// <summary>
    /// Returns true for any entry of the type, whatever its remaining rounds; entries at zero are
    /// already gone after the last CharacterTurnEnd.
    /// </summary>
    public bool HasTemporaryImmunity(PersistentEffectType type) {

        for (int i = 0; i < temporaryImmunity.Count; i++) {

            if (temporaryImmunity[i].type == type) {

                return (true);

            }

        }



        return (false);

    }



    /// <summary>
    /// Keeps at most one entry per type. An existing entry of 2 rounds becomes 3 when 3 is added,
    /// but stays 2 when 1 is added. A new entry with zero or fewer rounds is still added and is
    /// dropped at the next CharacterTurnEnd.
    /// </summary>
    public void AddTemporaryImmunity(PersistentEffectType type, int rounds) {



        //check for existing and take the immunity that lasts longer

        for (int i = 0; i < temporaryImmunity.Count; i++) {



            if (temporaryImmunity[i].type == type) {



                if (temporaryImmunity[i].rounds < rounds) {

                    TemporaryImmunity updatedImmunity = temporaryImmunity[i];

                    updatedImmunity.rounds = rounds;

                    temporaryImmunity[i] = updatedImmunity;

                }



                return;

            }



        }



        //add new immunity to effect type for number of rounds on the character

        TemporaryImmunity immunity = new TemporaryImmunity(type, rounds);

        temporaryImmunity.Add(immunity);



    }



    /// <summary>
    /// A minimum duration of -1 is the expired marker here; the Reflect effect is then removed
    /// through RemoveEffect.
    /// </summary>
    public void CheckReflectionEffectsForExpired() {

        if (persistentEffects[PersistentEffectType.Reflect] != null && persistentEffects[PersistentEffectType.Reflect].GetMinDuration() == -1) {

            RemoveEffect(PersistentEffectType.Reflect);

        }

    }



    /// <summary>
    /// Same expiry rule as CheckReflectionEffectsForExpired, applied to Invulnerable.
    /// </summary>
    public void CheckInvulnerableEffectsForExpired() {

        if (persistentEffects[PersistentEffectType.Invulnerable] != null && persistentEffects[PersistentEffectType.Invulnerable].GetMinDuration() == -1) {

            RemoveEffect(PersistentEffectType.Invulnerable);

        }

    }



    /// <summary>
    /// These are the same two effects that block negative effects in TryAddEffectToCharacter.
    /// </summary>
    public bool HasReflectOrShield() {

        return (HasEffect(PersistentEffectType.Reflect) || HasEffect(PersistentEffectType.Invulnerable));

    }



    /// <summary>
    /// Each effect's coroutine is run to completion before the next one starts, in enum declaration
    /// order. TargetTurnEnds, TargetAttackInit, TargetAttackExecuted and TargetPointsCollected
    /// chain their hooks the same way.
    /// </summary>
    public IEnumerator TargetTurnBegins(CharacterStateControl characterStateControl) {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null) {

                yield return StartCoroutine(persistentEffects[persistentEffectTypes[i]].TargetTurnBegins(characterStateControl));

            }

        }



    }



    public IEnumerator TargetTurnEnds(CharacterStateControl characterStateControl) {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null) {

                yield return StartCoroutine(persistentEffects[persistentEffectTypes[i]].TargetTurnEnds(characterStateControl));

            }

        }



    }



    public IEnumerator TargetAttackInit(CharacterStateControl characterStateControl, CharacterStateControl attackTarget) {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {



            if (persistentEffects[persistentEffectTypes[i]] != null) {

                yield return StartCoroutine(persistentEffects[persistentEffectTypes[i]].TargetAttackInit(characterStateControl, attackTarget));

            }

        }



    }



    public IEnumerator TargetAttackExecuted(CharacterStateControl characterStateControl, CharacterStateControl attackTarget) {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null) {

                yield return StartCoroutine(persistentEffects[persistentEffectTypes[i]].TargetAttackExecuted(characterStateControl, attackTarget));

            }

        }



    }



    /// <summary>
    /// Each hook is started without yielding, so all effects' TargetKilled coroutines begin in the
    /// same call and then run side by side. TargetDamaged works the same way.
    /// </summary>
    public void TargetKilled(CharacterStateControl characterStateControl) {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null) {

                StartCoroutine(persistentEffects[persistentEffectTypes[i]].TargetKilled(characterStateControl));

            }

        }



    }



    public void TargetDamaged(CharacterStateControl characterStateControl) {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null) {

                StartCoroutine(persistentEffects[persistentEffectTypes[i]].TargetDamaged(characterStateControl));

            }

        }



    }



    public IEnumerator TargetPointsCollected(CharacterStateControl character, CollectibleType type, int number = 1) {



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null) {

                // The effects receive the stored owning character, and the type and number
                // arguments are passed through.
                yield return StartCoroutine(persistentEffects[persistentEffectTypes[i]].TargetPointsCollected(characterStateControl, type, number));

            }

        }



    }



    /// <summary>
    /// Sums each active effect's additive attack adjustment. With no active effects attackAddition
    /// stays 0.
    /// </summary>
    public void TargetAttackStrengthAdjustments(CharacterStateControl character, out float attackAddition) {



        attackAddition = 0f;



        for (int i = 0; i < persistentEffectTypes.Length; i++) {



            if (persistentEffects[persistentEffectTypes[i]] != null) {



                float effectAddition;

                persistentEffects[persistentEffectTypes[i]].TargetAttackStrengthAdjustments(characterStateControl, out effectAddition);

                attackAddition += effectAddition;



            }



        }



    }



    /// <summary>
    /// Counts only non-null slots. It is the number of entries GetNextEffectSpriteForUI indexes
    /// before switching to the immunity list.
    /// </summary>
    public int PersistentEffectCount() {



        int count = 0;



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null) {

                count++;

            }

        }



        return (count);



    }



    /// <summary>
    /// Effects and temporary immunities each get one icon, so this is PersistentEffectCount plus
    /// the immunity list length.
    /// </summary>
    public int GetNumEffectIconsToShow() {



        int count = 0;



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null) {

                count++;

            }

        }



        int numImmunityToShow = temporaryImmunity.Count;



        return count + numImmunityToShow;



    }



    public Sprite GetNextEffectSpriteForUI() {



        //for immunity, need to provide the effect identifiers for immunity - temporaryImmunity list has a list of immunities



        int effectCount = PersistentEffectCount();



        int immunityCount = temporaryImmunity.Count;



        int totalNum = effectCount + immunityCount;



        // With nothing to show, the stored sprite is cleared, and the cursor is left as it is.
        if (totalNum == 0) {

            currEffectIconForInfoSprite = null;

            return (currEffectIconForInfoSprite);

        }



        // The cursor moves before it is read. Starting from 0, the first call shows position 1
        // unless there is only one icon. With 2 effects and 1 immunity the positions go 1, 2, 0, 1
        // and so on.
        currEffectIconForInfoIndex++;



        //Methodology: Check if the current index is greater than the effect count. If so, get the icon from the immunity list.

        //If it's less than the effect count, goes through the effect count list using the index, then return the sprite from there



        if (currEffectIconForInfoIndex >= totalNum) {

            currEffectIconForInfoIndex = 0;

        }



        // Positions below effectCount refer to active effects in enum order; higher positions
        // index the immunity list.
        if (currEffectIconForInfoIndex < effectCount) {

            //get sprite from current effects list



            int effectIndex = -1;



            // Counts non-null slots until the running index reaches the cursor. The sprite from
            // the last slot counted is the one at that position.
            for (int i = 0; effectIndex != currEffectIconForInfoIndex && i < persistentEffectTypes.Length; i++) {

                if (persistentEffects[persistentEffectTypes[i]] != null) {

                    effectIndex++;

                    currEffectIconForInfoSprite = persistentEffects[persistentEffectTypes[i]].uiIcon;

                }

            }



            // A mismatch can only happen if the slots and the effectCount read at the start
            // disagree. The stored sprite is then cleared, and the method returns null.
            if (effectIndex == currEffectIconForInfoIndex) {

                return (currEffectIconForInfoSprite);

            }

            else {

                Debug.LogError("Issue with indicies in GetNextEffectSpriteForUI()");

                currEffectIconForInfoSprite = null;

            }



        }

        else {

            //get from immunity list

            int immunityIndex = currEffectIconForInfoIndex - effectCount;



            // For example, with 2 active effects and cursor 2, this reads immunity entry 0.
            PersistentEffectType type = temporaryImmunity[immunityIndex].type;



            // Immunity icons come from the shared ImmunityIconHelper instance, keyed by the immune
            // effect type.
            currEffectIconForInfoSprite = ImmunityIconHelper.instance.getImmunityIcon(type);



        }



        return (currEffectIconForInfoSprite);

    }



    public Sprite GetCurrEffectSpriteForUI() {



        return (currEffectIconForInfoSprite);



    }



    /// <summary>
    /// Builds a new list on each call in enum order. Changing the list does not change the slots,
    /// though the effects in it are the live instances.
    /// </summary>
    public List<PersistentTargetedEffect> GetEffectsAsList() {



        List<PersistentTargetedEffect> effectList = new List<PersistentTargetedEffect>();



        for (int i = 0; i < persistentEffectTypes.Length; i++) {

            if (persistentEffects[persistentEffectTypes[i]] != null) {

                effectList.Add(persistentEffects[persistentEffectTypes[i]]);

            }

        }



        return (effectList);



    }



    /// <summary>
    /// Returns null when the effect is absent.
    /// </summary>
    public PersistentTargetedEffect GetEffect(PersistentEffectType t) {



        return (persistentEffects[t]);



    }



    /// <summary>
    /// Joins the names of attack-blocking effects with spaces in enum order. The trailing space is
    /// trimmed, so the result is empty when nothing blocks attacks.
    /// </summary>
    public string GetUIStringOfEffectsPreventingAttacks() {



        string effectNames = "";



        for (int i = 0; i < persistentEffectTypes.Length; i++) {



            if (persistentEffects[persistentEffectTypes[i]] != null && persistentEffects[persistentEffectTypes[i]].blocksAttacking) {

                effectNames += persistentEffects[persistentEffectTypes[i]].GetEffectName() + " ";

            }



        }



        effectNames = effectNames.Trim();



        return (effectNames);



    }



    /// <summary>
    /// Bonuses from all active effects are added together, for example 0.1 and 0.15 give 0.25.
    /// </summary>
    public float GetExtraCriticalChance() {



        float extraCriticalChance = 0;



        for (int i = 0; i < persistentEffectTypes.Length; i++) {



            if (persistentEffects[persistentEffectTypes[i]] != null) {

                extraCriticalChance += persistentEffects[persistentEffectTypes[i]].GetExtraCriticalChance();

            }

        }



        return (extraCriticalChance);



    }



    /// <summary>
    /// Modifiers multiply, starting from 1. For example, 1.5 and 0.5 give 0.75, and no active
    /// effects give 1.
    /// </summary>
    public float GetAttackDamageModifier() {



        float attackModifier = 1;



        for (int i = 0; i < persistentEffectTypes.Length; i++) {



            if (persistentEffects[persistentEffectTypes[i]] != null) {

                attackModifier *= persistentEffects[persistentEffectTypes[i]].AttackDamageModifier();

            }

        }



        return (attackModifier);

    }



}
