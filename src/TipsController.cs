/*
 * Tallies what hurt the player during a level and, when the level is failed, picks one localized
 * tip at random from every category that applies. Awake turns the inspector lists into lookup
 * dictionaries keyed by character type, race, objective type and effect, and creates empty damage
 * tallies. During play, CharacterDamagedPlayer and EffectDamagedPlayer add up damage and
 * TriggerBespokeTip flags scripted tips. GenerateLevelFailedTip then gathers candidates: a basic
 * tip while the talent terminal is locked, triggered bespoke tips, the current objective's tip,
 * and enemy, race and effect tips when the top source reached damageThreshold. OnEnable and
 * OnDisable maintain the static instance, with a scene search as the fallback.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class TipsController : MonoBehaviour
{
    public bool tipsEnabled = true;

    public LevelFailReason levelFailedReason;

    /// <summary>
    /// Minimum total damage the top enemy or effect must reach before its tips become candidates.
    /// The comparison is &gt;=, so exactly 15 qualifies.
    /// </summary>
    public int damageThreshold = 15;

    public List<CharacterTip> characterTips;
    /// <summary>
    /// Built once in Awake from characterTips. A later entry with the same characterType overwrites
    /// an earlier one, and the race and effect dictionaries behave the same way.
    /// </summary>
    private Dictionary<CharacterType, string> characterTipsDict;

    public List<RaceTip> raceTips;
    private Dictionary<CharacterRace, string> raceTipsDict;

    public List<ObjectiveTip> objectiveTips;
    /// <summary>
    /// Each objective maps to its own copied list of keys, so one key can be picked at random per
    /// lookup. If an objective type appears twice, the last entry wins.
    /// </summary>
    private Dictionary<MissionObjectiveType, List<string>> objectiveTipsDict;

    public List<EffectTip> effectTips;
    private Dictionary<PersistentStateControl.PersistentEffectType, string> effectTipsDict;

    public List<string> basicTips;

    public List<BespokeTip> bespokeTips;

    /// <summary>
    /// Running damage totals per enemy type, created empty in Awake. GenerateLevelFailedTip looks
    /// for the largest.
    /// </summary>
    private Dictionary<CharacterType, int> damageDealt;
    /// <summary>
    /// The most recent race reported for each enemy type, used to pick a race tip for the top
    /// enemy.
    /// </summary>
    private Dictionary<CharacterType, CharacterRace> races;
    private Dictionary<PersistentStateControl.PersistentEffectType, int> effectDamage;

    private static TipsController pInstance = null;
    /// <summary>
    /// Returns the cached component, or searches the scene when nothing is cached. The result is
    /// null if no TipsController is found.
    /// </summary>
    public static TipsController instance
    {
        get
        {
            if (pInstance)
            {
                return pInstance;
            }
            pInstance = GameObject.FindObjectOfType(typeof(TipsController)) as TipsController;
            return pInstance;
        }
    }

    /// <summary>
    /// Clearing the cache on disable makes the getter search again instead of handing back this
    /// disabled component.
    /// </summary>
    void OnDisable()
    {
        pInstance = null;
    }

    void OnEnable()
    {
        pInstance = this;
    }

    private void Awake()
    {
        levelFailedReason = LevelFailReason.UNDEFINED;

        damageDealt = new Dictionary<CharacterType, int>();
        races = new Dictionary<CharacterType, CharacterRace>();
        effectDamage = new Dictionary<PersistentStateControl.PersistentEffectType, int>();

        characterTipsDict = new Dictionary<CharacterType, string>();
        for (int i = 0; i < characterTips.Count; i++)
        {
            characterTipsDict[characterTips[i].characterType] = characterTips[i].tipKey;
        }

        raceTipsDict = new Dictionary<CharacterRace, string>();
        for (int i = 0; i < raceTips.Count; i++)
        {
            raceTipsDict[raceTips[i].race] = raceTips[i].tipKey;
        }

        objectiveTipsDict = new Dictionary<MissionObjectiveType, List<string>>();
        for (int i = 0; i < objectiveTips.Count; i++)
        {
            List<string> tipKeys = new List<string>();
            for (int j = 0; j < objectiveTips[i].tipKeys.Count; j++)
            {
                tipKeys.Add(objectiveTips[i].tipKeys[j]);
            }
            objectiveTipsDict[objectiveTips[i].objectiveType] = tipKeys;
        }

        effectTipsDict = new Dictionary<PersistentStateControl.PersistentEffectType, string>();
        for (int i = 0; i < effectTips.Count; i++)
        {
            effectTipsDict[effectTips[i].effect] = effectTips[i].tipKey;
        }
    }


    #region Failure Tip Generator

    public void SetLevelFailedReason(LevelFailReason reason)
    {
        levelFailedReason = reason;
    }

    public string GenerateLevelFailedTip()
    {
        // With tips disabled the result is an empty string, the same as when no candidate is
        // found.
        if (!tipsEnabled)
        {
            return "";
        }

        string generatedTip = "";

        List<string> possibleTips = new List<string>();

        // A basic tip is a candidate only until the save records the talent terminal as unlocked.
        if (ShouldUseBasicTips())
        {
            string basicTip = GetBasicTip();
            possibleTips.Add(basicTip);
        }

        List<string> bespokeTipStrings = GetTriggeredBespokeTips();

        if (bespokeTipStrings != null && bespokeTipStrings.Count > 0)
        {
            for (int i = 0; i < bespokeTipStrings.Count; i++)
            {
                possibleTips.Add(bespokeTipStrings[i]);
            }
        }

        bespokeTipStrings.Clear();

        // Uses the current level's objectiveType. An objective without an entry yields an empty
        // string and adds nothing.
        string objectiveTip = GetTipForObjectiveFailed(MasterControl.instance.currLevelControl.objectiveType);
        if (!string.IsNullOrEmpty(objectiveTip))
        {
            possibleTips.Add(objectiveTip);
        }

        int damageAmount = 0;
        // Enemy and effect totals are checked against the threshold separately, so one failure can
        // offer both an enemy tip and an effect tip.
        CharacterType enemy = GetEnemyDealtMostDamage(out damageAmount);

        int effectDamageAmount = 0;
        PersistentStateControl.PersistentEffectType effect = GetEffectDealtMostDamage(out effectDamageAmount);

        // Example: an enemy with 20 total damage and damageThreshold 15 adds its character tip
        // and, if its race has an entry, a race tip.
        if (enemy != CharacterType.Undefined && damageAmount >= damageThreshold)
        {
            // Get enemy tip
            string enemyTip = GetTipForEnemy(enemy);
            if (!string.IsNullOrEmpty(enemyTip))
            {
                possibleTips.Add(enemyTip);
            }

            // Get race tip
            if (races.ContainsKey(enemy))
            {
                CharacterRace race = races[enemy];
                string raceTip = GetTipforRace(race);
                if (!string.IsNullOrEmpty(raceTip))
                {
                    possibleTips.Add(raceTip);
                }
            }
        }

        if (effect != PersistentStateControl.PersistentEffectType.Undefined && effectDamageAmount >= damageThreshold)
        {
            // Get effect tip
            string effectTip = GetTipForEffect(effect);
            if (!string.IsNullOrEmpty(effectTip))
            {
                possibleTips.Add(effectTip);
            }
        }

        if (possibleTips.Count > 0)
        {
            // Every candidate is equally likely. With three candidates, Range(0, 3) returns 0, 1
            // or 2, because the int overload excludes the upper bound.
            int tipIndex = UnityEngine.Random.Range(0, possibleTips.Count);
            generatedTip = possibleTips[tipIndex];
        }

        return generatedTip;
    }

    public void EffectDamagedPlayer(PersistentStateControl.PersistentEffectType effect, int damage)
    {
        int oldDamage;
        // TryGetValue leaves oldDamage at 0 for an effect not seen before, so its first hit stores
        // just that hit's damage.
        effectDamage.TryGetValue(effect, out oldDamage);

        effectDamage[effect] = oldDamage + damage;
    }

    public void CharacterDamagedPlayer(CharacterType enemy, CharacterRace race, int damage)
    {
        // Jackal actually does 50 but we don't want to show his tip because he takes centre stage for the 2nd boss

        if (enemy == CharacterType.JackalCollector)
        {
            // Every hit from this type is tallied as 100 whatever damage is passed in, which puts
            // it over damageThreshold on its first hit.
            damage = 100;
        }

        int oldDamage;
        damageDealt.TryGetValue(enemy, out oldDamage);

        damageDealt[enemy] = oldDamage + damage;
        // Overwritten on every hit, so the latest race reported for the type is the one used.
        races[enemy] = race;
    }

    public CharacterType GetEnemyDealtMostDamage(out int damage)
    {
        CharacterType enemy = CharacterType.Undefined;
        // Starting at 0 with a strict > means totals of zero or less never win. On a tie, the
        // entry met first during enumeration is kept.
        int maxDamage = 0;

        if (damageDealt != null)
        {
            foreach (KeyValuePair<CharacterType, int> data in damageDealt)
            {
                if (data.Value > maxDamage)
                {
                    maxDamage = data.Value;
                    enemy = data.Key;
                }
            }
        }

        // Returns Undefined with damage 0 when nothing has been recorded. The effect version below
        // works the same way.
        damage = maxDamage;
        return enemy;
    }


    public PersistentStateControl.PersistentEffectType GetEffectDealtMostDamage(out int damage)
    {
        PersistentStateControl.PersistentEffectType effect = PersistentStateControl.PersistentEffectType.Undefined;
        int maxDamage = 0;

        if (effectDamage != null)
        {
            foreach (KeyValuePair<PersistentStateControl.PersistentEffectType, int> data in effectDamage)
            {
                if (data.Value > maxDamage)
                {
                    maxDamage = data.Value;
                    effect = data.Key;
                }
            }
        }

        damage = maxDamage;
        return effect;
    }

    private bool ShouldUseBasicTips()
    {
        if (!SaveControl.instance.GetTalentTerminalUnlocked())
        {
            return true;
        }

        return false;
    }

    private string GetTipForObjectiveFailed(MissionObjectiveType objectiveType)
    {
        string tip = "";
        if (objectiveTipsDict.ContainsKey(objectiveType))
        {
            List<string> tipList = objectiveTipsDict[objectiveType];
            // Picks one key at random from the objective's list and localizes it.
            tip = ScriptLocalization.Get(tipList[UnityEngine.Random.Range(0, tipList.Count)]);
        }

        return tip;
    }

    private string GetTipForEnemy(CharacterType enemy)
    {
        string tip = "";
        if (characterTipsDict.ContainsKey(enemy))
        {
            tip = ScriptLocalization.Get(characterTipsDict[enemy]);
        }

        return tip;
    }

    private string GetTipforRace(CharacterRace race)
    {
        string tip = "";
        if (raceTipsDict.ContainsKey(race))
        {
            tip = ScriptLocalization.Get(raceTipsDict[race]);
        }

        return tip;
    }

    private string GetTipForEffect(PersistentStateControl.PersistentEffectType effect)
    {
        string tip = "";
        if (effectTipsDict.ContainsKey(effect))
        {
            tip = ScriptLocalization.Get(effectTipsDict[effect]);
        }

        return tip;
    }

    private string GetBasicTip()
    {
        string tip = "";
        if (basicTips.Count > 0)
        {
            tip = ScriptLocalization.Get(basicTips[UnityEngine.Random.Range(0, basicTips.Count)]);
        }

        return tip;
    }

    private List<string> GetTriggeredBespokeTips()
    {
        List<string> bespokeTipStrings = new List<string>();
        for (int i = 0; i < bespokeTips.Count; i++)
        {
            if (bespokeTips[i].isTriggered)
            {
                // Picks one key at random for each triggered tip, so each triggered tip adds one
                // candidate per call.
                string tip = ScriptLocalization.Get(bespokeTips[i].tipKeys[UnityEngine.Random.Range(0, bespokeTips[i].tipKeys.Count)]);
                bespokeTipStrings.Add(tip);
            }
        }

        return bespokeTipStrings;
    }

    /// <summary>
    /// Triggers only the first entry whose id matches; an unknown id does nothing. Nothing in this
    /// class clears isTriggered, so a triggered tip stays a candidate.
    /// </summary>
    public void TriggerBespokeTip(string tipID)
    {
        foreach (BespokeTip bespokeTip in bespokeTips)
        {
            if (bespokeTip.id == tipID)
            {
                bespokeTip.Trigger();
                return;
            }
        }
    }

    #endregion


    #region Tip Structs

    /// <summary>
    /// Holds the value passed to SetLevelFailedReason; Awake resets it to UNDEFINED.
    /// </summary>
    public enum LevelFailReason
    {
        UNDEFINED = 0,
        PRIMARY_FAILED = 1,
        PLAYER_KILLED = 2,
        ALL_PLAYERS_KILLED = 3,
    }

    [System.Serializable]
    public struct CharacterTip
    {
        public CharacterType characterType;
        public string tipKey;
    }

    [System.Serializable]
    public struct RaceTip
    {
        public CharacterRace race;
        public string tipKey;
    }

    [System.Serializable]
    public struct ObjectiveTip
    {
        public MissionObjectiveType objectiveType;
        public List<string> tipKeys;
    }

    [System.Serializable]
    public struct EffectTip
    {
        public PersistentStateControl.PersistentEffectType effect;
        public string tipKey;
    }

    [System.Serializable]
    public class BespokeTip
    {
        public string id;
        public bool isTriggered;
        public List<string> tipKeys;

        public void Trigger()
        {
            isTriggered = true;
        }
    }

    #endregion
}
