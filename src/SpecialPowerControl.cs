using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a character's five power slots: 0 melee, 1 ranged, 2 health, 3 will, 4 the level or
/// justice slot.
/// </summary>
public class SpecialPowerControl : MonoBehaviour {
	[HideInInspector]
	public SpecialPower[] specialPowers;

	public string debugSpecialPower0;
	public string debugSpecialPower1;
	public string debugSpecialPower2;
	public string debugSpecialPower3;
    public string debugSpecialPowerJustice;

    /// <summary>
    /// Determines which powers are instantiated onto the character if it is a player. If 
    /// usePrefabStatsOnly is true, then this will not load the powers from character select,
    /// and instead uses the level specific powers for the player, or the default powers.
    /// </summary>
    /// <param name="characterStateControl">Scene element to attach components to at runtime</param>
    public virtual void InstantiatePowers(CharacterStateControl characterStateControl) {
        // The array is always replaced, so non-players end up with five empty slots.
        specialPowers = new SpecialPower[5];
        PlayerStateControl playerStateControl = characterStateControl as PlayerStateControl;

        if (playerStateControl)
        {
            if (!playerStateControl.usePrefabStatsOnly)
            {
                // Melee
                InstantiatePowerIndex(playerStateControl, 0);

                // Ranged
                InstantiatePowerIndex(playerStateControl, 1);

                // Health
                InstantiatePowerIndex(playerStateControl, 2);

                // Will
                InstantiatePowerIndex(playerStateControl, 3);

                // Special Power from level, if any
                string specialPowerString = SaveControl.instance.GetPlayerSpecialPower(playerStateControl.playerType, 4);
                string specialPowerResourcePath = SpecialPowerResourceControl.instance.GetFullResourcePath(specialPowerString);

                // A level's own power path overrides the saved slot 4 choice.
                string specialPowerResourcePathFromLevel = MasterControl.instance.currLevelControl.specialPowerResourcePath;
                if (!string.IsNullOrEmpty(specialPowerResourcePathFromLevel))
                {
                    specialPowerResourcePath = specialPowerResourcePathFromLevel;
                }

                if (!string.IsNullOrEmpty(specialPowerResourcePath))
                {
                    SpecialPower specialPower = InstantiatePowerObject(specialPowerResourcePath);
                    if (specialPower != null)
                    {
                        specialPowers[4] = specialPower;
                        // The power ID is the part of the path after the last "/", which is what
                        // CheckForSwappedPowers and HasPower compare against.
                        string specialPowerString2 = specialPowerResourcePath.Substring(specialPowerResourcePath.LastIndexOf("/") + 1);
                        specialPower.SetPowerID(specialPowerString2);
                    }
                }
            }
            else
            {
                LevelSpecificPowersForPlayer levelSpecificPowersForPlayer = MasterControl.instance.currLevelControl.GetLevelSpecificPowersForPlayer(playerStateControl.playerType);
                if (levelSpecificPowersForPlayer != null)
                {
                    InstantiatePowers(playerStateControl, levelSpecificPowersForPlayer);
                }
                else
                {
                    InstantiateDefaultPowers(playerStateControl);
                }
            }
        }
    }

    private void InstantiatePowerIndex(PlayerStateControl playerStateControl, int index)
    {
        string specialPowerString = SaveControl.instance.GetPlayerSpecialPower(playerStateControl.playerType, index);

        if (!string.IsNullOrEmpty(specialPowerString))
        {
            string specialPowerResourcePath = SpecialPowerResourceControl.instance.GetFullResourcePath(specialPowerString);
            SpecialPower specialPower = InstantiatePowerObject(specialPowerResourcePath);

            if (specialPower != null)
            {
                specialPowers[index] = specialPower;
                string powerID = specialPowerResourcePath.Substring(specialPowerResourcePath.LastIndexOf("/") + 1);
                specialPower.SetPowerID(powerID);
            }
        }
    }

    private void InstantiateDefaultPowers(PlayerStateControl playerStateControl)
    {
        List<string> arr = new List<string>();
        arr.Add(playerStateControl.defaultPower0);
        arr.Add(playerStateControl.defaultPower1);
        arr.Add(playerStateControl.defaultPower2);
        arr.Add(playerStateControl.defaultPower3);
        arr.Add(playerStateControl.defaultPowerJustice);

        for (int i = 0, len = arr.Count; i < len; ++i)
        {
            string specialPowerDefaultString = arr[i];

            if (!string.IsNullOrEmpty(specialPowerDefaultString))
            {
                string specialPowerResourcePath = SpecialPowerResourceControl.instance.GetFullResourcePath(specialPowerDefaultString);
                SpecialPower specialPower = InstantiatePowerObject(specialPowerResourcePath);

                if (specialPower != null)
                {
                    specialPowers[i] = specialPower;
                    string powerID = specialPowerResourcePath.Substring(specialPowerResourcePath.LastIndexOf("/") + 1);
                    specialPower.SetPowerID(powerID);
                }
            }
        }
    }

    /// <summary>
    /// Slot 4 is filled only when the loadout enables justice; otherwise it is set to null.
    /// </summary>
    private void InstantiatePowers(PlayerStateControl p, LevelSpecificPowersForPlayer loadout)
    {
        List<string> arr = new List<string>();
        arr.Add(loadout.powerMelee);
        arr.Add(loadout.powerRanged);
        arr.Add(loadout.powerHealth);
        arr.Add(loadout.powerWill);
        
        if (loadout.enableJusticePower)
        {
            arr.Add(p.defaultPowerJustice);
        }
        else
        {
            arr.Add("");
        }

        for (int i = 0, len = arr.Count; i < len; ++i)
        {
            string specialPowerDefaultString = arr[i];

            if (!string.IsNullOrEmpty(specialPowerDefaultString))
            {
                string specialPowerResourcePath = SpecialPowerResourceControl.instance.GetFullResourcePath(specialPowerDefaultString);
                SpecialPower specialPower = InstantiatePowerObject(specialPowerResourcePath);

                if (specialPower != null)
                {
                    specialPowers[i] = specialPower;
                    string powerID = specialPowerResourcePath.Substring(specialPowerResourcePath.LastIndexOf("/") + 1);
                    specialPower.SetPowerID(powerID);
                }
            }
            else
            {
                specialPowers[i] = null;
            }
        }
    }

    public void CheckForSwappedPowers(PlayerStateControl playerStateControl)
    {
        // Only slots 0 to 3 are compared; slot 4 is never swapped here.
        for (int i = 0; i < 4; i++)
        {
            string specialPowerString = SaveControl.instance.GetPlayerSpecialPower(playerStateControl.playerType, i);
            if (!string.IsNullOrEmpty(specialPowerString))
            {
                string specialPowerResourcePath = SpecialPowerResourceControl.instance.GetFullResourcePath(specialPowerString);
                string specialPowerResourceName = specialPowerResourcePath.Substring(specialPowerResourcePath.LastIndexOf("/") + 1);

                // A power saved into an empty slot (null) is new too.
                if (specialPowers[i] == null || specialPowerResourceName != specialPowers[i].GetPowerID())
                {
                    // If switched, cleanup previous script, and power FX
                    if (specialPowers[i] != null)
                    {
                        GameObject.Destroy(specialPowers[i].gameObject);
                    }

                    // Switch in new power object
                    InstantiatePowerIndex(playerStateControl, i);

                    // Display indicator UI change in HUD
                    UITransitionGame.instance.UISpecialPowerSwapped(playerStateControl, i);

                    // The new power is initialized here because InstantiatePowerIndex only creates
                    // it.
                    specialPowers[i].Init(playerStateControl);
                }
            }
        }
    }

    /// <summary>
    /// Instantiates a Special Power script onto the caster object (child of it)
    /// </summary>
    /// <param name="powerResource">The resource path to load it from</param>
    /// <returns></returns>
    private SpecialPower InstantiatePowerObject(string powerResource)
    {
        // Load the special resource via Unity's resource system, instantiating the prefab it points to
        if (powerResource.Length > 0)
        {
            // Instantiate the scene for the power
            GameObject newPower = Instantiate(Resources.Load(powerResource) as GameObject) as GameObject;

            // Set name back to neat name (so we don't have multiple Clone(Clone) or Clone)
            string nameTrim = newPower.name.Replace("(Clone)", "");
            newPower.name = nameTrim;

            // Save the scale, because afterwards it is sometimes overriden to 1
            Vector3 scaleSave = newPower.transform.localScale;

            // Add it as a child of the character GameObject
            newPower.transform.parent = gameObject.transform;

            // Restore scale after setting parent
            newPower.transform.localScale = scaleSave;

            SpecialPower sp = newPower.GetComponent<SpecialPower>();
            if (sp != null)
            {
                return sp;
            }
        }

        return null;
    }
    
    public void Init(CharacterStateControl characterStateControl)
    {
        if (specialPowers != null)
        {
            for (int i = 0, len = specialPowers.Length; i < len; i++)
            {
                if (specialPowers[i] != null)
                {
                    // Init special powers
                    specialPowers[i].Init(characterStateControl);
                }
            }
        }
    }

    /// <summary>
    /// Charge the powers for the caster. Justice is not charged here, it is only charged by justice coins.
    /// </summary>
    public void ChargeAllPowers()
    {
        // Justice is skipped because it charges only from coins.
        for (int i = 0; i < specialPowers.Length; i++)
        {
			if (specialPowers[i] && specialPowers[i].GetPowerType () != SpecialPower.SpecialType.Justice)
			{
				specialPowers[i].SetReadyInstantly ();
			}
        }
    }

    public bool HasPower(string a_powerID)
    {
        foreach (SpecialPower s in specialPowers)
        {
            if (s != null)
            {
                if (s.GetPowerID() == a_powerID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public bool HasPower(SpecialPower specialPower)
    {
        if (specialPower == null)
        {
            return false;
        }

        for (int i = 0; i < specialPowers.Length; ++i)
        {
            if (specialPower == specialPowers[i])
            {
                return true;
            }
        }

        return false;
    }

    public SpecialPower GetPower(string a_powerID)
    {
        for (int i = 0; i < specialPowers.Length; i++)
        {
            if (specialPowers[i] != null && specialPowers[i].GetPowerID() == a_powerID)
            {
                return specialPowers[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Subtracts the hotswap cost from the justice power, if the character has one.
    /// </summary>
    public void PayHotswapCost()
    {
        // The hotswap cost is taken only from slot 4.
        if (specialPowers[4] != null)
        {
            specialPowers[4].SubtractHotswapCostFromPower();
        }
    }

    /// <summary>
    /// Called in SaveControl for saving and loading. If you really need to use this from any
    /// other script, please double check it is not creating a redundant function as it
    /// shouldn't be needed for anything else.
    /// </summary>
    public static string PowerIDToResource(string id)
    {
        // Must match the folder the power prefabs are loaded from, since saved IDs are turned back
        // into load paths with it.
        return "Prefabs/SpecialPower/" + id;
    }

    public bool IsBurningSoulActive()
    {
        for (int i = 0; i < specialPowers.Length; i++)
        {
            // Only the first matching slot is checked.
            if (specialPowers[i] != null && specialPowers[i].GetPowerID() == "SpecialBurningSoul")
            {
                return specialPowers[i].IsActive();
            }
        }

        return false;
    }
}
