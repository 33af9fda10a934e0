/*
 * Serializable record of one player's save profile: identity, unlocked characters, current chapter
 * and level, money, tokens and save time held as a string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PlayerProfile
{
    public string profileID;
    public string name;
    public List<PlayerType> unlockedCharacters;
    public string currentChapter;
    public string currentLevel;
    public int currentMoney;         // player's total money
    public int currentTokens;        // player's total tokens
    public string saveDateTime;


}
