using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

/// <summary>
/// Colour and size of one shard.
/// </summary>
[System.Serializable]
public class ShardInfo
{
    public Gem.GemColour colour;
    public Gem.GemSize size;
}

/// <summary>
/// Gem prefab data giving combat bonuses, status effects and resistances, and race-based damage
/// changes, with lookup tables built from the inspector lists.
/// </summary>
public class CraftedGem : MonoBehaviour
{
    /// <summary>
    /// Also the prefab's name under Prefabs/Gems, used to load it.
    /// </summary>
    public string itemID;       //crafted item id, all Gem List for ingame this is what is used

    public string localizedNameKey;
    public string localizedDescKey;

    public Sprite icon;

    //bonuses
    public float criticalChanceBonus;       //bonus critical chance

    public int baseDamageBonus;          //bonus damage per attack

    public bool providesExtraActionPoint;   //if true, gives 1 more free AP

    [Space(10)]
    public bool providesRessurection;       //if true, player doesnt die when they are supposed to
    /// <summary>
    /// 1.0 restores full health and 0.5 half.
    /// </summary>
    public float healthReviveScalar;      //the percengage of health restored. example: 1.0 is full health

    [Space(10)]
    public float leechPercentageOfDealtDamage;  //if ammount is 0.1 then added health = 0.1*DamageDealt

    public bool singleUseOnly = false;          //is the gem a one time use gem? must check before destroying!
    public bool shouldDestroy = false;          //false up to break time, and set to true when in game and must destroy
    public bool hasBeenEvaluated = false;       //in game are all the bonuses for this already applied? 

    [Header("Turn this on and character race will be ignored.")]
    public bool universalDamageAdjustment;
    public List<DamageAdjustmentEntry> damageAdjustmentEntries;
    [Space(10)]
    private Dictionary<CharacterRace, float> damageAdjustment;

    [Space(10)]
    public List<ResistStatusEffectEntry> resistStatusEntries;
    public List<ApplyStatusEffectEntry> applyStatusEntries;
    private Dictionary<PersistentStateControl.PersistentEffectType, ResistStatusEffectEntry> resistStatusEffects;
    private Dictionary<PersistentStateControl.PersistentEffectType, ApplyStatusEffectEntry> applyStatusEffects;

    [Space(10)]
    public int bonusHitPoints;

    /// <summary>
    /// Resources.Load paths are relative to a Resources folder, so an id of "X" loads
    /// "Prefabs/Gems/X" from it.
    /// </summary>
    public static string GetPathFromID(string id)
    {
        //all prefabs will be in the prefabs folder/assets/ResourcesPrefabs/Gems
        return "Prefabs/Gems/" + id;
    }

    //give the item id, find the prefab and return it's craftedgem component
    //used for UI purposes
    //if you want the component
    public static CraftedGem LoadCraftedGem(string id)
    {
        // The path always has the folder prefix, so it is never empty; an unknown id fails at the
        // load and returns null.
        string path = GetPathFromID(id);

        if (!string.IsNullOrEmpty(path))
        {
            var objectResource = Resources.Load(path) as GameObject;
            if (objectResource)
            {
                // The returned component is on the prefab asset, not an instance in the scene.
                CraftedGem gem = objectResource.GetComponent<CraftedGem>();
                if (gem)
                    return gem;
            }
        }


        return null;
    }



    [System.Serializable]
    public struct ApplyStatusEffectEntry
    {
        public PersistentStateControl.PersistentEffectType effectType;
        public float inflictProbability;
        public int turnDuration;
    }

    [System.Serializable]
    public struct ResistStatusEffectEntry
    {
        public PersistentStateControl.PersistentEffectType effectType;
        public bool isImmune;
        public float resistanceBonus;
    }

    [System.Serializable]
    public struct DamageAdjustmentEntry
    {
        public CharacterRace race;
        public float adjustment;
    }

    /// <summary>
    /// Tables are built in Awake, so a prefab read through LoadCraftedGem, never instanced, has
    /// null tables until PopulateDictionaries is called.
    /// </summary>
    void Awake()
    {
        PopulateDictionaries();
    }

    /// <summary>
    /// Rebuilds all three tables from the lists; for a duplicate key the later entry wins, and any
    /// earlier AddStatusEffect or AddResistanceBonus is lost.
    /// </summary>
    public void PopulateDictionaries()
    {
        applyStatusEffects = new Dictionary<PersistentStateControl.PersistentEffectType, ApplyStatusEffectEntry>();
        resistStatusEffects = new Dictionary<PersistentStateControl.PersistentEffectType, ResistStatusEffectEntry>();
        damageAdjustment = new Dictionary<CharacterRace, float>();

        foreach (DamageAdjustmentEntry entry in damageAdjustmentEntries)
        {
            damageAdjustment[entry.race] = entry.adjustment;
        }

        foreach (ResistStatusEffectEntry entry in resistStatusEntries)
        {
            resistStatusEffects[entry.effectType] = entry;
        }

        foreach (ApplyStatusEffectEntry entry in applyStatusEntries)
        {
            applyStatusEffects[entry.effectType] = entry;
        }
    }

    /// <summary>
    /// Adds or replaces an entry in the table only, not in the serialized list.
    /// </summary>
    public void AddStatusEffect(PersistentStateControl.PersistentEffectType effectType,
        float effectInflictProbability, int effectTurnDuration)
    {
        ApplyStatusEffectEntry entry = new ApplyStatusEffectEntry
        {
            effectType = effectType,
            inflictProbability = effectInflictProbability,
            turnDuration = effectTurnDuration
        };
        applyStatusEffects[effectType] = entry;
    }

    public void AddResistanceBonus(PersistentStateControl.PersistentEffectType effectType,
        bool isImmune, float resistanceBonus)
    {
        ResistStatusEffectEntry entry = new ResistStatusEffectEntry
        {
            effectType = effectType,
            isImmune = isImmune,
            resistanceBonus = resistanceBonus
        };
        resistStatusEffects[effectType] = entry;
    }

    public float GetCriticalChanceBonus()
    {
        return criticalChanceBonus;
    }

    public int GetBaseDamageBonus()
    {
        return baseDamageBonus;
    }

    public bool ProvidesExtraActionPoint()
    {
        return providesExtraActionPoint;
    }

    public bool ProvidesRessurection()
    {
        return providesRessurection;
    }

    //bool return will tell if the gem modified anything at all
    public bool GetStatusEffect(PersistentStateControl.PersistentEffectType effectType,
        out float inflictProbability, out int turnDuration)
    {
        if (applyStatusEffects != null && applyStatusEffects.ContainsKey(effectType))
        {
            ApplyStatusEffectEntry entry = applyStatusEffects[effectType];
            inflictProbability = entry.inflictProbability;
            turnDuration = entry.turnDuration;
            return true;
        }
        inflictProbability = 0.0f;
        turnDuration = 0;
        return false;
    }

    //bool return will tell if the gem modified anything at all
    public bool GetResistEffectBonus(PersistentStateControl.PersistentEffectType effectType,
        out bool immune, out float resistanceBonus)
    {
        if (resistStatusEffects != null && resistStatusEffects.ContainsKey(effectType))
        {
            ResistStatusEffectEntry entry = resistStatusEffects[effectType];
            immune = entry.isImmune;
            resistanceBonus = entry.resistanceBonus;
            return true;
        }
        immune = false;
        resistanceBonus = 0.0f;
        return false;
    }

    //leach the damage
    public float GetLeechBonus(float damageDealt)
    {
        return leechPercentageOfDealtDamage * damageDealt;
    }

    /// <summary>
    /// Adds or removes damage from a dealer of the given race; 0 means no change.
    /// </summary>
    public float GetDamageAdjustment(CharacterRace damageDealerRace)
    {
        // In universal mode the first list entry applies to every race, and its race field is
        // ignored.
        if (universalDamageAdjustment &&
            damageAdjustmentEntries.Count > 0)
        {
            if (damageAdjustmentEntries.Count > 1)
            {
                Debug.LogWarning("Multiple entries found for damage adjustment in gem: " + gameObject.name);
                Debug.LogWarning("Just using the first entry - look at why this situation exists!");
            }
            return damageAdjustmentEntries[0].adjustment;
        }

        if (damageAdjustment != null && damageAdjustment.ContainsKey(damageDealerRace))
        {
            return damageAdjustment[damageDealerRace];
        }

        //willl hit the case if damageadjustment is null or if the race isnt in the dictionary
        return 0;
    }

    public string GetLocalizedDescription()
    {
        // The keys must exist in the I2 Localization sources.
        return ScriptLocalization.Get(localizedDescKey);
    }

    public string GetLocalizedName()
    {
        return ScriptLocalization.Get(localizedNameKey);
    }
}
