/*
 * Holds weapon name lists for four characters. On Start it registers with SaveControl as available
 * every listed name not found in lockTheseWeapons. The getters return a new array for one
 * character, optionally prefixing specialResourcePath so each entry becomes a Resources path.
 * GetWeapons picks the list by PlayerType, and GetWeaponResource loads a Weapon asset from a
 * prefixed name.
 */
using UnityEngine;

public class WeaponResourceControl : MonoBehaviour
{
    public string[] roseWeapons;
    public string[] wolfWeapons;
    public string[] docWeapons;
    public string[] sevenWeapons;

    /// <summary>
    /// Compared with C# string ==, which is exact and case-sensitive; any weapon named here is left
    /// out of Start's registration.
    /// </summary>
    public string[] lockTheseWeapons;

    /// <summary>
    /// Joined by plain concatenation, so it needs its trailing slash: "Sword" becomes
    /// "Prefabs/WeaponObjects/Sword".
    /// </summary>
    public string specialResourcePath = "Prefabs/WeaponObjects/";

    private void Start()
    {
        // The four loops are independent, so a name that appears in two lists is passed to
        // MakeWeaponAvailable once for each list.
        for (int index = 0; index < roseWeapons.Length; index++)
        {
            if (WeaponIsLocked(roseWeapons[index]) == false)
            {
                SaveControl.instance.MakeWeaponAvailable(roseWeapons[index]);
            }
        }

        for (int index = 0; index < wolfWeapons.Length; index++)
        {
            if (WeaponIsLocked(wolfWeapons[index]) == false)
            {
                SaveControl.instance.MakeWeaponAvailable(wolfWeapons[index]);
            }
        }

        for (int index = 0; index < docWeapons.Length; index++)
        {
            if (WeaponIsLocked(docWeapons[index]) == false)
            {
                SaveControl.instance.MakeWeaponAvailable(docWeapons[index]);
            }
        }

        for (int index = 0; index < sevenWeapons.Length; index++)
        {
            if (WeaponIsLocked(sevenWeapons[index]) == false)
            {
                SaveControl.instance.MakeWeaponAvailable(sevenWeapons[index]);
            }
        }
    }

    private bool WeaponIsLocked(string weaponName)
    {
        // Linear scan, run once per weapon name in Start, so the total cost is the number of
        // weapons times the number of locked names.
        for (int index = 0; index < lockTheseWeapons.Length; index++)
        {
            if (lockTheseWeapons[index] == weaponName)
            {
                return true;
            }
        }

        return false;
    }

    public string[] GetRoseWeapons(bool appendPath)
    {
        // A new array on each call, so callers can change its slots without altering the
        // serialized list; the strings themselves are the same references.
        string[] outArray = new string[roseWeapons.Length];
        for (int index = 0; index < roseWeapons.Length; index++)
        {
            if (appendPath)
            {
                outArray[index] = specialResourcePath + roseWeapons[index];
            }
            else
            {
                outArray[index] = roseWeapons[index];
            }
        }
        return outArray;
    }

    public string[] GetWolfWeapons(bool appendPath)
    {
        string[] outArray = new string[wolfWeapons.Length];
        for (int index = 0; index < wolfWeapons.Length; index++)
        {
            if (appendPath)
            {
                outArray[index] = specialResourcePath + wolfWeapons[index];
            }
            else
            {
                outArray[index] = wolfWeapons[index];
            }
        }
        return outArray;
    }

    public string[] GetDocWeapons(bool appendPath)
    {
        string[] outArray = new string[docWeapons.Length];
        for (int index = 0; index < docWeapons.Length; index++)
        {
            if (appendPath)
            {
                outArray[index] = specialResourcePath + docWeapons[index];
            }
            else
            {
                outArray[index] = docWeapons[index];
            }
        }
        return outArray;
    }

    public string[] GetSevenWeapons(bool appendPath)
    {
        string[] outArray = new string[sevenWeapons.Length];
        for (int index = 0; index < sevenWeapons.Length; index++)
        {
            if (appendPath)
            {
                outArray[index] = specialResourcePath + sevenWeapons[index];
            }
            else
            {
                outArray[index] = sevenWeapons[index];
            }
        }
        return outArray;
    }

    public string GetFullResourcePath(string weaponName)
    {
        // A null or empty name gives "" instead of the bare folder path.
        if (string.IsNullOrEmpty(weaponName))
        {
            return "";
        }

        return specialResourcePath + weaponName;
    }

    public string[] GetWeapons(PlayerType whichCharacter, bool appendPath)
    {
        switch (whichCharacter)
        {
            case PlayerType.Rose:
                return GetRoseWeapons(appendPath);
            case PlayerType.Doc:
                return GetDocWeapons(appendPath);
            case PlayerType.Seven:
                return GetSevenWeapons(appendPath);
            case PlayerType.Wolf:
                return GetWolfWeapons(appendPath);
        }
        // A PlayerType with no case above gets an empty array, never null.
        return new string[0];
    }
    
    public Weapon GetWeaponResource(string weaponName)
    {
        // Resources.Load returns null when no Weapon-typed asset exists at that path.
        return Resources.Load<Weapon>(GetFullResourcePath(weaponName));
    }
}
