/*
 * Maps each playable character to the names of its special power prefabs, turns those names into
 * Resources paths and loads them, and supplies per-type colours and per-level costs. The instance
 * property finds a scene component or, failing that, instantiates one from a Resources prefab;
 * OnDisable clears that cached reference so the next access looks again. Name lists, colours and
 * costs come from the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

using DarkTonic.MasterAudio;

public class SpecialPowerResourceControl : MonoBehaviour
{

	/// <summary>
	/// Joined directly to a power name to form its Resources.Load path, so it needs its trailing
	/// slash.
	/// </summary>
	public string specialResourcePath = "Prefabs/SpecialPower/";

	public int[] specialPowerCostsPerLevel = {200, 500, 1000, 1500, 2500};

	public string[] roseSpecialPowers;
	public string[] wolfSpecialPowers;
	public string[] docSpecialPowers;
	public string[] sevenSpecialPowers;

	/// <summary>
	/// Checked by exact, case-sensitive string match in KeepPowerLocked.
	/// </summary>
	public string[] thesePowersLockedFromStart;

	public Color colMelee;
	public Color colRanged;
	public Color colHeart;
	public Color colWill;
	public Color colJustice;

	public bool debugUnlockAllPowers;
	
	public bool debugGivePowers;
	public List<string> debugRosePowers;
	public List<string> debugWolfPowers;
	public List<string> debugSevenPowers;
	public List<string> debugDocPowers;

	private static SpecialPowerResourceControl pInstance;

	public static SpecialPowerResourceControl instance {
		get {
			if (pInstance == null) {
				pInstance = FindObjectOfType (typeof(SpecialPowerResourceControl)) as SpecialPowerResourceControl;
				if (pInstance == null) {
					pInstance = Instantiate (Resources.Load<SpecialPowerResourceControl> ("Prefabs/SpecialPower/SpecialPowerResourceControl")) as SpecialPowerResourceControl;
				}
			}
			return pInstance;
		}
	}
	
	void OnDisable()
	{
		// Stops the property from handing out a disabled or destroyed instance.
		pInstance = null;
	}
	
	void Awake()
	{
	
	}
	
	// Use this for initialization
	void Start () 
	{
		// Save SpecialPower State.
		SaveControl.instance.Save();
	}
	
	private bool KeepPowerLocked(string powerName)
	{
		for(int ii = 0; ii < thesePowersLockedFromStart.Length; ++ii)
		{
			if(powerName == thesePowersLockedFromStart[ii])
			{
				return true;
			}
		}
		
		return false;	
	}
	

	/// <summary>
	/// Returns a new array on each call, so callers can change it without touching the inspector
	/// list; appendPath prefixes each name with specialResourcePath. The Wolf, Doc and Seven
	/// versions below work the same way on their own lists.
	/// </summary>
	public string[] GetRoseSpecialPowers(bool appendPath)
	{
		string[] powerArray = new string[roseSpecialPowers.Length];

		for(int ii = 0; ii < roseSpecialPowers.Length; ++ii)
		{
			if(appendPath)
			{
				powerArray[ii] = specialResourcePath + roseSpecialPowers[ii];
			}
			else
			{
				powerArray[ii] = roseSpecialPowers[ii];
			}
		}
		
		return powerArray;
	}
	
	public string[] GetWolfSpecialPowers(bool appendPath)
	{
		string[] powerArray = new string[wolfSpecialPowers.Length];

		for(int ii = 0; ii < wolfSpecialPowers.Length; ++ii)
		{
			if(appendPath)
			{
				powerArray[ii] = specialResourcePath + wolfSpecialPowers[ii];
			}
			else
			{
				powerArray[ii] = wolfSpecialPowers[ii];
			}
		}
		
		return powerArray;
	}
	
	public string[] GetDocSpecialPowers(bool appendPath)
	{
		string[] powerArray = new string[docSpecialPowers.Length];

		for(int ii = 0; ii < docSpecialPowers.Length; ++ii)
		{
			if(appendPath)
			{
				powerArray[ii] = specialResourcePath + docSpecialPowers[ii];
			}
			else
			{
				powerArray[ii] = docSpecialPowers[ii];
			}
		}
		
		return powerArray;
	}
	
	public string[] GetSevenSpecialPowers(bool appendPath)
	{
		string[] powerArray = new string[sevenSpecialPowers.Length];

		for(int ii = 0; ii < sevenSpecialPowers.Length; ++ii)
		{
			if(appendPath)
			{
				powerArray[ii] = specialResourcePath + sevenSpecialPowers[ii];
			}
			else
			{
				powerArray[ii] = sevenSpecialPowers[ii];
			}
		}
		
		return powerArray;
	}
	
	public string GetFullResourcePath(string specialPowerName)
	{
		// Null or empty names give an empty string rather than the bare prefix.
		if(string.IsNullOrEmpty(specialPowerName))
		{
			return "";	
		}
		else
		{
			return specialResourcePath + specialPowerName;
		}
		
	}
	public string[] GetPowerResourcePaths(PlayerType whichCharacter, bool appendPath)
	{
		if(whichCharacter == PlayerType.Rose)
		{
			return GetRoseSpecialPowers(appendPath);
		}
		else if(whichCharacter == PlayerType.Doc)
		{
			return GetDocSpecialPowers(appendPath);
		}
		else if(whichCharacter == PlayerType.Seven)
		{
			return GetSevenSpecialPowers(appendPath);
		}
		else if(whichCharacter == PlayerType.Wolf)
		{
			return GetWolfSpecialPowers(appendPath);
		}
		
		// Any other player type gets an empty array.
		return new string[0];
	}
	
	public SpecialPower[] GetPowerResourceReferences(PlayerType whichCharacter)
	{
		// Names come back unprefixed because GetSpecialPowerResource adds the prefix; passing true
		// here would double it.
		string[] powerPaths = GetPowerResourcePaths(whichCharacter, false);
		List<SpecialPower> powerRefs = new List<SpecialPower>();
		
		for( int ii = 0; ii < powerPaths.Length; ++ii)
		{
			// Resources.Load returns null when no asset matches, so such names leave null entries
			// in the result.
			powerRefs.Add(GetSpecialPowerResource(powerPaths[ii]));
		}
		
		return powerRefs.ToArray();
	}
	
		
	/// <summary>
	/// Comparison for List.Sort giving ascending costLevel; SortPowersByGroup does the same on
	/// sortingGroup. Ties return 0, and List.Sort does not keep the order of tied items.
	/// </summary>
	private int SortPowersByCostLevel(SpecialPower p1, SpecialPower p2)
	{
		
		if(p1.costLevel < p2.costLevel)
		{
			return -1;
		}
		else if(p1.costLevel == p2.costLevel)
		{
			return 0;
		}
		
		return 1;
	}
	
	private int SortPowersByGroup(SpecialPower p1, SpecialPower p2)
	{
		if(p1.sortingGroup < p2.sortingGroup)
		{
			return -1;
		}
		else if(p1.sortingGroup == p2.sortingGroup)
		{
			return 0;
		}
		
		return 1;
	}
	
	public SpecialPower GetSpecialPowerResource(string powerName)
	{
		return Resources.Load<SpecialPower>(GetFullResourcePath(powerName));
	}
	
	public Color GetColForPowerType(SpecialPower.SpecialType powerType)
	{
		if(powerType == SpecialPower.SpecialType.Ranged) { return colRanged; }
		if(powerType == SpecialPower.SpecialType.Melee) { return colMelee; }
		if(powerType == SpecialPower.SpecialType.Health) { return colHeart; }
		if(powerType == SpecialPower.SpecialType.Will) { return colWill; }
		if(powerType == SpecialPower.SpecialType.Justice) { return colJustice; }
	
		 // Any other type logs a warning and falls back to black.
		 Debug.LogWarning("Unhandled colour type");
		return Color.black;
	}
	
	public int SpecialPowerLevelToCost(int level)
	{
		// Out-of-range levels clamp to the ends: with the five default costs, level 7 gives 2500
		// and level -1 gives 200. An empty array still leaves index 0 to be read.
		level = Mathf.Clamp(level, 0, specialPowerCostsPerLevel.Length - 1);
		return specialPowerCostsPerLevel[level];
	}
}
