/*
 * Assigns and buys a fixed loadout of special powers for the listed players the first time the map
 * evaluates this activity, then saves and records completion without registering as an auto
 * activity.
 */
using System;
using UnityEngine;

public class MapActivitySetPowers : MapActivity
{
    /// <summary>
    /// One player's loadout: power0 to power3 fill slots 0 to 3, and powerJustice fills slot 4.
    /// </summary>
    [Serializable]
    public struct SetPowers
    {
        public PlayerType playerType;
        public string power0;
        public string power1;
        public string power2;
        public string power3;
        public string powerJustice;
    }

    public SetPowers[] setUpPowers;

    public override int numberOfChildrenTypes
    {
        get
        {
            return 0; // child cinematics get run manually
        }
    }

    public override void EvaluateStatus()
    {
        // No child activities, skip their immediate EvaluateStatus call
        if (IsCompleted() == false)
        {
            // Each entry first assigns all five slots, then calls PurchaseSpecialPower for the
            // four regular powers; powerJustice is assigned but not passed to
            // PurchaseSpecialPower.
            for (int i = 0; i < setUpPowers.Length; i++)
            {
                // set power! then try to purchase it!
                SaveControl.instance.SetPlayerSpecialPower(setUpPowers[i].playerType, 0, setUpPowers[i].power0);
                SaveControl.instance.SetPlayerSpecialPower(setUpPowers[i].playerType, 1, setUpPowers[i].power1);
                SaveControl.instance.SetPlayerSpecialPower(setUpPowers[i].playerType, 2, setUpPowers[i].power2);
                SaveControl.instance.SetPlayerSpecialPower(setUpPowers[i].playerType, 3, setUpPowers[i].power3);
                SaveControl.instance.SetPlayerSpecialPower(setUpPowers[i].playerType, 4, setUpPowers[i].powerJustice);

                SaveControl.instance.PurchaseSpecialPower(setUpPowers[i].playerType, setUpPowers[i].power0);
                SaveControl.instance.PurchaseSpecialPower(setUpPowers[i].playerType, setUpPowers[i].power1);
                SaveControl.instance.PurchaseSpecialPower(setUpPowers[i].playerType, setUpPowers[i].power2);
                SaveControl.instance.PurchaseSpecialPower(setUpPowers[i].playerType, setUpPowers[i].power3);
            }
            // Save is called once after every entry is processed, before the completion flag is
            // set.
            SaveControl.instance.Save();
            
            SaveControl.instance.SetMapActivityComplete(this, true, true);
        }
    }

    public override bool IsCompleted()
    {
        return SaveControl.instance.GetMapActivityComplete(this);
    }

    public override void DebugSetComplete()
    {
        // Applies the loadout through EvaluateStatus if it is not yet done.
        EvaluateStatus();
        base.DebugSetComplete();
    }

}
