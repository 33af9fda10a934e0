/*
 * A session-wide singleton, created on first use, that survives scene loads and carries launch,
 * debug, cheat and mode flags between scenes. It caches level summaries loaded from resources once
 * per level name, in a static list that every instance shares. It also holds per-character special
 * power summaries copied from loaded power prefabs. BuildCachedPowerInfo must fill those power
 * lists before GetPower can find anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class SessionSettings : MonoBehaviour
{
	/// <summary>
	/// Snapshot of a level's names, missions, mission type, allowed players and replay flag, copied
	/// from its LevelControl resource.
	/// </summary>
	public class CachedLevelInformation
	{
		public string levelName;

		public string levelNameDisplayText;

		public string levelNameKey;

		/// <summary>
		/// Filled together with missionTokensAwarded, so entry i of each refers to the same
		/// mission.
		/// </summary>
		public List<string> uiMissionNames;

		public List<int> missionTokensAwarded;

		public LevelControl.MissionType missionType;

		public List<PlayerType> allowedPlayers;

		public bool supportArReplay;

		public CachedLevelInformation()
		{
			uiMissionNames = new List<string>();
			missionTokensAwarded = new List<int>();
		}
	}

	/// <summary>
	/// Copy of a special power's display and cost data, filled by CreatePowerInfo from the loaded
	/// prefab.
	/// </summary>
	public class CachedSpecialPowerInformation
	{
		/// <summary>
		/// The key GetPower matches against.
		/// </summary>
		public string resourceName;

		public string transformName;

		public string powerID;

		public string powerName;

		public SpecialPower.SpecialType powerType;

		public string description;

		public int actionPointCost;

		public int powerCost;

		public string damageString;

		public string rangeString;

		public string durationString;

		public AttackEffectiveness effectivenessOrganic;

		public AttackEffectiveness effectivenessCyber;

		public AttackEffectiveness effectivenessMutant;

		public Sprite uiIcon;

		public int goldCost;

		public string GetPowerID()
		{
			return powerID;
		}

		public string GetPowerName()
		{
			return powerName;
		}

		public SpecialPower.SpecialType GetPowerType()
		{
			return powerType;
		}

		public string GetDescription()
		{
			return description;
		}

		public string GetDamageString()
		{
			return damageString;
		}

		public string GetRangeString()
		{
			return rangeString;
		}

		public string GetDurationString()
		{
			return durationString;
		}

		public AttackEffectiveness GetEffectivenessOrganic()
		{
			return effectivenessOrganic;
		}

		public AttackEffectiveness GetEffectivenessCyber()
		{
			return effectivenessCyber;
		}

		public AttackEffectiveness GetEffectivenessMutant()
		{
			return effectivenessMutant;
		}

		/// <summary>
		/// Builds the cost label: the power cost in the power type's color, then the action point
		/// cost as localized text. Example: powerCost 3 with actionPointCost 2 gives a colored "3"
		/// and type text, a space, then the multi-AP string with &lt;NUM&gt; replaced by 2. A
		/// powerCost of 0 leaves a leading space, and both at 0 give an empty string.
		/// </summary>
		public string CreateTileCostText()
		{
			string text = "";
			if (powerCost > 0)
			{
				text = text + "<color=#" + TTEColors.instance.GetSpecialColorHex(GetPowerType()) + ">";
				text = text + powerCost + " " + SpecialPower.GetPowerTypeText(powerType);
				text += "</color>";
			}
			if (actionPointCost > 0)
			{
				// A cost of exactly one action point has its own string.
				if (actionPointCost == 1)
				{
					text = text + " " + I2.Loc.ScriptLocalization.Power.TileCost1AP;
				}
				else
				{
					text = text + " " + I2.Loc.ScriptLocalization.Power.TileCostMultipleAP.Replace("<NUM>", actionPointCost.ToString());
				}
			}
			return text;
		}
	}

	private static SessionSettings pInstance;

	[HideInInspector]
	public MapMasterControl.DebugLaunchOptions debugLaunchOptions;

	public bool debugHasStartedActivityOutOfSequence;

	public bool debugForceVictory;

	public string debugCustomMapName = "";

	public bool cheatUnlockAll;

	public bool cheatUnlockRefinery;

	public Chapter currentChapter;

	/// <summary>
	/// Name of a scene queued for later loading, read once through GetAsyncLevelAndClear.
	/// </summary>
	public string aSyncLevelLoad = "";

	public string sceneToLoadAfterMovie;

	public bool showSkipInMovie;

	public bool isReplayLevel;

	public bool playerProfileIsSelected;

	public bool launchInARMode;

	public bool wonLastMission;

	public bool appleiPhoneXDisplay;

	private bool _checkedWhetherARModeIsSupported;

	private bool _isArSupported;

	public InputMode inputMode;

	private static List<CachedLevelInformation> cachedLevelInformation;

	public List<CachedSpecialPowerInformation> rosePowers;

	public List<CachedSpecialPowerInformation> wolfPowers;

	public List<CachedSpecialPowerInformation> docPowers;

	public List<CachedSpecialPowerInformation> sevenPowers;

	public string demoBuildStartScene = "Start";

    public bool demoBuild;

    public bool playedPrologueAfterSplash;

    /// <summary>
    /// Returns the cached instance, or else one found in the loaded scenes, or else a copy of the
    /// prefab from Resources. Unity's object test treats a destroyed instance as missing, so it
    /// gets replaced.
    /// </summary>
    public static SessionSettings instance
	{
		get
		{
			if (pInstance)
			{
				return pInstance;
			}
			pInstance = Object.FindObjectOfType<SessionSettings>();
			if (pInstance == null)
			{
				pInstance = Object.Instantiate(Resources.Load<SessionSettings>("Prefabs/Utilities/SessionSettings"));
			}
			return pInstance;
		}
	}

	/// <summary>
	/// Always reports false.
	/// </summary>
	public bool isARSupported => false;

	private void Awake()
	{
		// Keeps these settings alive across scene loads.
		Object.DontDestroyOnLoad(base.gameObject);
	}

	/// <summary>
	/// Resets only the unlock-all cheat and the current chapter; other flags and all caches keep
	/// their values.
	/// </summary>
	public void ResetAll()
	{
		cheatUnlockAll = false;
		currentChapter = Chapter.Chapter1;
	}

	/// <summary>
	/// One-shot read: returns the queued scene and empties it, so a second call returns an empty
	/// string.
	/// </summary>
	public string GetAsyncLevelAndClear()
	{
		string result = aSyncLevelLoad;
		aSyncLevelLoad = "";
		return result;
	}

	/// <summary>
	/// Returns the cached summary whose levelName equals the argument. Otherwise it loads the
	/// LevelControl resource, under Prefabs/LevelData/ unless appendPathToName is false, then
	/// caches and returns its summary. A missing resource gives null and is not cached, so the next
	/// call tries the load again.
	/// </summary>
	public CachedLevelInformation GetCachedLevelInformation(string levelName, bool appendPathToName = true)
	{
		// The cache is static, so it outlives a replaced singleton.
		if (cachedLevelInformation == null)
		{
			cachedLevelInformation = new List<CachedLevelInformation>();
		}
		for (int i = 0; i < cachedLevelInformation.Count; i++)
		{
			if (cachedLevelInformation[i].levelName == levelName)
			{
				return cachedLevelInformation[i];
			}
		}
		CachedLevelInformation levelInformation = new CachedLevelInformation();
		string path = "Prefabs/LevelData/" + levelName;
		if (!appendPathToName)
		{
			path = levelName;
		}
		LevelControl levelControl = Resources.Load<LevelControl>(path);
		if (levelControl != null)
		{
			levelInformation = new CachedLevelInformation();
			levelInformation.levelName = levelControl.name;
			levelInformation.levelNameDisplayText = levelControl.levelNameDisplayText;
			levelInformation.levelNameKey = levelControl.levelNameKey;
			MissionObjective[] orderedMissionArray = levelControl.GetOrderedMissionArray();
			for (int j = 0; j < orderedMissionArray.Length; j++)
			{
				levelInformation.uiMissionNames.Add(orderedMissionArray[j].GetSaveMissionName());
				levelInformation.missionTokensAwarded.Add(orderedMissionArray[j].rewardTokens);
			}
			levelInformation.missionType = levelControl.missionType;
			// Copied into a new list, so edits to it leave the prefab's allowedCharacters
			// untouched.
			levelInformation.allowedPlayers = new List<PlayerType>(levelControl.allowedCharacters);
			levelInformation.supportArReplay = levelControl.supportARReplay;
			cachedLevelInformation.Add(levelInformation);
			return levelInformation;
		}
		return null;
	}

	/// <summary>
	/// Builds each character's list only while it is still null, so later calls reuse it; each name
	/// from SpecialPowerResourceControl becomes one entry, in the same order.
	/// </summary>
	public void BuildCachedPowerInfo()
	{
		if (rosePowers == null)
		{
			rosePowers = new List<CachedSpecialPowerInformation>();
			string[] roseSpecialPowers = SpecialPowerResourceControl.instance.GetRoseSpecialPowers(false);
			for (int i = 0; i < roseSpecialPowers.Length; i++)
			{
				rosePowers.Add(CreatePowerInfo(roseSpecialPowers[i]));
			}
		}
		if (wolfPowers == null)
		{
			wolfPowers = new List<CachedSpecialPowerInformation>();
			string[] wolfSpecialPowers = SpecialPowerResourceControl.instance.GetWolfSpecialPowers(false);
			for (int j = 0; j < wolfSpecialPowers.Length; j++)
			{
				wolfPowers.Add(CreatePowerInfo(wolfSpecialPowers[j]));
			}
		}
		if (sevenPowers == null)
		{
			sevenPowers = new List<CachedSpecialPowerInformation>();
			string[] sevenSpecialPowers = SpecialPowerResourceControl.instance.GetSevenSpecialPowers(false);
			for (int k = 0; k < sevenSpecialPowers.Length; k++)
			{
				sevenPowers.Add(CreatePowerInfo(sevenSpecialPowers[k]));
			}
		}
		if (docPowers == null)
		{
			docPowers = new List<CachedSpecialPowerInformation>();
			string[] docSpecialPowers = SpecialPowerResourceControl.instance.GetDocSpecialPowers(false);
			for (int m = 0; m < docSpecialPowers.Length; m++)
			{
				docPowers.Add(CreatePowerInfo(docSpecialPowers[m]));
			}
		}
	}

	/// <summary>
	/// Searches only the given player's list and returns the first entry with that resourceName.
	/// Other player types, or no match, give null.
	/// </summary>
	public CachedSpecialPowerInformation GetPower(PlayerType player, string resourceName)
	{
		if (player == PlayerType.Rose)
		{
			for (int i = 0; i < rosePowers.Count; i++)
			{
				if (rosePowers[i].resourceName == resourceName)
				{
					return rosePowers[i];
				}
			}
		}
		else if (player == PlayerType.Doc)
		{
			for (int j = 0; j < docPowers.Count; j++)
			{
				if (docPowers[j].resourceName == resourceName)
				{
					return docPowers[j];
				}
			}
		}
		else if (player == PlayerType.Wolf)
		{
			for (int k = 0; k < wolfPowers.Count; k++)
			{
				if (wolfPowers[k].resourceName == resourceName)
				{
					return wolfPowers[k];
				}
			}
		}
		else if (player == PlayerType.Seven)
		{
			for (int l = 0; l < sevenPowers.Count; l++)
			{
				if (sevenPowers[l].resourceName == resourceName)
				{
					return sevenPowers[l];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Loads the SpecialPower prefab at the path SpecialPowerResourceControl gives for the name and
	/// copies its fields; the prefab must exist there, since its members are read directly.
	/// </summary>
	private CachedSpecialPowerInformation CreatePowerInfo(string resourceName)
	{
		SpecialPower specialPower = Resources.Load<SpecialPower>(SpecialPowerResourceControl.instance.GetFullResourcePath(resourceName));
		return new CachedSpecialPowerInformation
		{
			transformName = specialPower.transform.name,
			powerID = specialPower.GetPowerID(),
			resourceName = resourceName,
			powerName = specialPower.GetPowerName(),
			powerType = specialPower.GetPowerType(),
			description = specialPower.GetDescription(),
			powerCost = specialPower.powerCost,
			actionPointCost = specialPower.actionPointCost,
			damageString = specialPower.GetDamageString(),
			rangeString = specialPower.GetRangeString(),
			durationString = specialPower.GetDurationString(),
			effectivenessOrganic = specialPower.GetEffectivenessOrganic(),
			effectivenessCyber = specialPower.GetEffectivenessCyber(),
			effectivenessMutant = specialPower.GetEffectivenessMutant(),
			uiIcon = specialPower.uiIcon,
			goldCost = specialPower.goldCost
		};
	}
}
