/*
 * Serializable per-character save data holding health, the four stats, level, xp, weapon name and
 * perk levels. AdjustPerDifficulty rebuilds maxHealth from baseMaxHealth, the HP perk and the
 * easy-mode bonus. ZeroAllPerks resets every perk level but does not touch maxHealth, which keeps
 * its old value until AdjustPerDifficulty runs again.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterInfo 
{
    /// <summary>
    /// Static, so it is shared by every instance rather than stored per character.
    /// </summary>
    public static int easyMaxHealthBonus = 15; //added on to maxHealth for easy mode

    public PlayerType playerType;

    //saved objects
    public int currentHealth;
    /// <summary>
    /// Derived by AdjustPerDifficulty and overwritten on each call; baseMaxHealth is the input.
    /// </summary>
    public int maxHealth;

    public int str;
    public int agi;
    public int vit;
    public int wil;

    public int currentLevel;
    public int maxLevel;

    public int xp;

    public int baseMaxHealth;

    public string weaponName;

    // Perks
    public int strengthBoostLevel;
    public int agilityBoostLevel;
    public int vitalityBoostLevel;
    public int willBoostLevel;
    public int strengthAffinityLevel;
    public int agilityAffinityLevel;
    public int vitalityAffinityLevel;
    public int willAffinityLevel;
    public int hpBoostLevel;
    public int overchargeLevel;
    public int meleeTileAffinity;
    public int rangedTileAffinity;
    public int heartTileAffinity;
    public int willTileAffinity;
    public int harverstorLevel;
    public int nitriumResistanceLevel;
    public int powerMasteryLevel;
    public int regenLevel;
    public int swiftJusticeLevel;
    public int specialAbilityLevel;

    public CharacterInfo()
    {

    }

    /// <summary>
    /// Example: with baseMaxHealth 100 and hpBoostLevel 2, Easy gives 115 plus twice
    /// Perk.HPGainedPerPerk, and any other difficulty gives 100 plus the same perk amount.
    /// currentHealth is left unchanged.
    /// </summary>
    public void AdjustPerDifficulty(SaveControl.Difficulty difficulty)
    {
        if (difficulty == SaveControl.Difficulty.Easy)
        {
            maxHealth = baseMaxHealth + easyMaxHealthBonus;
            maxHealth += Perk.HPGainedPerPerk * hpBoostLevel;
        }
        else
        {
            maxHealth = baseMaxHealth;
            maxHealth += Perk.HPGainedPerPerk * hpBoostLevel;
        }
    }

    public void ZeroAllPerks()
    {
        strengthBoostLevel = 0;
        agilityBoostLevel = 0;
        vitalityBoostLevel = 0;
        willBoostLevel = 0;
        strengthAffinityLevel = 0;
        agilityAffinityLevel = 0;
        vitalityAffinityLevel = 0;
        willAffinityLevel = 0;
        hpBoostLevel = 0;
        overchargeLevel = 0;
        meleeTileAffinity = 0;
        rangedTileAffinity = 0;
        heartTileAffinity = 0;
        willTileAffinity = 0;
        harverstorLevel = 0;
        nitriumResistanceLevel = 0;
        powerMasteryLevel = 0;
        regenLevel = 0;
        swiftJusticeLevel = 0;
        specialAbilityLevel = 0;
    }
}
