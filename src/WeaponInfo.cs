/*
 * Serializable record of a weapon's name, item slot count and item IDs. It can be built empty,
 * copied from another record or read from a live Weapon.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WeaponInfo
{
    public string weaponName;
    public int numItemSlots;
    public List<string> itemIDs;

    public WeaponInfo()
    {
        itemIDs = new List<string>();
    }

    public WeaponInfo(WeaponInfo other, bool copyGems = true)
    {
        weaponName = other.weaponName;
        numItemSlots = other.numItemSlots;
        // Always gets its own list; items are copied only when copyGems is true.
        itemIDs = new List<string>();
        if(copyGems && other.itemIDs != null && other.itemIDs.Count > 0)
        {
            foreach(string gem in other.itemIDs)
            {
                itemIDs.Add(gem);
            }
        }
    }

    public WeaponInfo(Weapon weapon)
    {
        string name = weapon.name;
        // Removes the "(Clone)" suffix Unity adds to instantiated objects, so the bare object name
        // is stored.
        name = name.Replace("(Clone)", "");
        weaponName = name;
        numItemSlots = weapon.numItemSlots;
        itemIDs = new List<string>();
        
        for (int i = 0; i < weapon.craftedItems.Count; ++i)
        {
            CraftedGem gem = weapon.craftedItems[i];
            if(gem != null)
            {
                string gemName = gem.gameObject.name;
                gemName = gemName.Replace("(Clone)", "");

                // The index counts null entries too. With 2 slots and items A, null, B, A is kept
                // and B at index 2 is dropped with a warning.
                if(i < numItemSlots)
                {
					itemIDs.Add (gemName);
                }
                else
                {
                    Debug.LogWarning("Created WeaponInfo "+name+" has more Items than Item Slots, extra items will be lost!");
                }
            }
        }
    }

    public bool Compare(WeaponInfo other)
    {
        // Matches by name only; slots and items are ignored.
        return weaponName == other.weaponName;
    }

    public bool HasGemAboutToBreak()
    {
        return false;
    }
}
