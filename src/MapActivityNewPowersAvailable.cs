/*
 * Unlocks a set of special powers once and records the activity as complete in save data. While it
 * is incomplete, EvaluateStatus hands it to the chapter sequence as an auto activity; once
 * complete, it evaluates its child activities instead. LaunchActivity has two paths. Normally it
 * unlocks the listed powers per player, stores their de-duplicated names plus flags for the
 * new-power popup and map-menu icon, saves, then shows the popup and re-evaluates the map after
 * the popup closes. With debugAllPowersSilent, it unlocks every power in the resource lists for
 * four characters and re-evaluates the map at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapActivityNewPowersAvailable : MapActivity
{

    /// <summary>
    /// Each entry pairs one power name with the players that receive it.
    /// </summary>
    public List<LevelControl.PowerUnlock> newPowers;
    /// <summary>
    /// When true, LaunchActivity ignores newPowers, grants all known powers and shows no popup.
    /// </summary>
    public bool debugAllPowersSilent;

    public override void EvaluateStatus()
    {
        // No child activities, skip their immediate EvaluateStatus call

        if (IsCompleted() == false)
        {
            MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
        }
        else
        {
            // evaluate any child activities
            for (int i = 0; i < childActivities.Count; i++)
            {
                childActivities[i].EvaluateStatus();
            }
        }
    }


    public override void LaunchActivity()
    {
        base.LaunchActivity();
        // set the unlock values
        // run the new powers unlocked ui, in chapter sequence and level end such that
        // leveling up is taken care of first.
        if (debugAllPowersSilent == false)
        {
            // add the names of the powers to the save control
            List<string> powerNames = new List<string>();
            // An entry with power X for Rose and Wolf unlocks X for both players but adds X to
            // powerNames once, because Contains is checked first; an entry with an empty player
            // array adds nothing.
            for (int i = 0; i < newPowers.Count; i++)
            {
                for (int j = 0; j < newPowers[i].player.Length; j++)
                {
                    PlayerType pt = newPowers[i].player[j];
                    string powerName = newPowers[i].power;
                    if (powerNames.Contains(powerName) == false)
                        powerNames.Add(powerName);

                    SaveControl.instance.SetPowerUnlocked(pt, powerName);
                }
            }
            // The popup flags, the name list and completion are all written and saved before the
            // popup coroutine starts.
            SaveControl.instance.SetShowPowersAvail(true);
            SaveControl.instance.SetShowNewPowerIconInMapMenu(true);
            SaveControl.instance.SetNewPowers(powerNames);
            SaveControl.instance.SetMapActivityComplete(this, true, true);
            SaveControl.instance.Save();

            StartCoroutine(ShowPopupThenEvaluateMap());
        }
        else
        {
            // add all of the powers
            // simply init all characters as having all powers
            for (int i = 0; i < SpecialPowerResourceControl.instance.roseSpecialPowers.Length; i++)
            {
                SaveControl.instance.SetPowerUnlocked(PlayerType.Rose, SpecialPowerResourceControl.instance.roseSpecialPowers[i]);
            }
            for (int i = 0; i < SpecialPowerResourceControl.instance.wolfSpecialPowers.Length; i++)
            {
                SaveControl.instance.SetPowerUnlocked(PlayerType.Wolf, SpecialPowerResourceControl.instance.wolfSpecialPowers[i]);
            }
            for (int i = 0; i < SpecialPowerResourceControl.instance.docSpecialPowers.Length; i++)
            {
                SaveControl.instance.SetPowerUnlocked(PlayerType.Doc, SpecialPowerResourceControl.instance.docSpecialPowers[i]);
            }
            for (int i = 0; i < SpecialPowerResourceControl.instance.sevenSpecialPowers.Length; i++)
            {
                SaveControl.instance.SetPowerUnlocked(PlayerType.Seven, SpecialPowerResourceControl.instance.sevenSpecialPowers[i]);
            }

            SaveControl.instance.SetMapActivityComplete(this, true, true);
            SaveControl.instance.Save();

            MapMasterControl.instance.chapterSequence.EvaluateMap(); // quickly re-evaluate the map
        }
    }
    
    /// <summary>
    /// Polls isActivated every frame after the popup opens, so the map is only re-evaluated once
    /// the popup is dismissed.
    /// </summary>
    IEnumerator ShowPopupThenEvaluateMap()
    {
        yield return new WaitForSeconds(0.5f);
        // run the popup for abilities being unlocked
        UINewPowerAvailable.instance.Activate();

        while(UINewPowerAvailable.instance.isActivated)
        {
            yield return null;
        }

        MapMasterControl.instance.chapterSequence.EvaluateMap(); // quickly re-evaluate the map
    }

    public override bool IsCompleted()
    {
        return SaveControl.instance.GetMapActivityComplete(this);
    }

    public override void DebugSetComplete()
    {
        // Called while still incomplete, this registers the activity as an auto activity; the loop
        // below then repeats LaunchActivity's grants without setting any popup flags.
        EvaluateStatus();

        List<string> powerNames = new List<string>();
        for (int i = 0; i < newPowers.Count; i++)
        {
            for (int j = 0; j < newPowers[i].player.Length; j++)
            {
                PlayerType pt = newPowers[i].player[j];
                string powerName = newPowers[i].power;
                if (powerNames.Contains(powerName) == false)
                    powerNames.Add(powerName);

                SaveControl.instance.SetPowerUnlocked(pt, powerName);
            }
        } 

        SaveControl.instance.SetMapActivityComplete(this, true, true);
        SaveControl.instance.Save();
        
        base.DebugSetComplete();
    }
}
