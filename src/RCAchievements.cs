using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#if UNITY_STANDALONE
using Steamworks;
#endif

public class RCAchievements : Achievement
{
	private static RCAchievements pInstance;
	public static RCAchievements instance
	{
		get
		{
			if(pInstance)
			{
				return pInstance;
			}
			pInstance = FindObjectOfType<RCAchievements>();
			return pInstance;
		}
	}

	public bool useDebugUI;

	private void OnDisable()
	{
		pInstance = null;
	}

	private void OnEnable()
	{
		pInstance = this;
	}

	public void Awake()
	{
		Init();

		if(!SessionSettings.instance.demoBuild)
		{
			SteamInit();
		}
	}

	private List<Achievement> achievements;
	private List<Achievement> pendingAchievements;
	public Dictionary<string, int> counts;

	List<string> achievementIDsToAward;
	Dictionary<string, int> countsToUpload;

	public Achievement GetAchievementByID(string id)
	{
		for(int i=0; i<achievements.Count; i++)
		{
			if(achievements[i].achievementID == id)
			{
				return achievements[i];
			}
		}
		
		return null;
	}
	
	public bool IsEnabledOnCurrentPlatform()
	{
		if(SessionSettings.instance.demoBuild)
		{
			return false;
		}

		if(PlatformUtility.isMobilePlatform)
		{
			return false;
		}
	
		return true;
	}
	
	public virtual void AwardAchievement(Achievement achievement)
	{
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}
	
		if(useDebugUI)
		{
			string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
			string message = "Achievement: " + achievement.achievementID;

			if(sceneName.ToUpper().Contains("PUZZLE"))
			{
				UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(message, 3.0f, UISpecialInfo.Position.Bottom);
			}
			else if(sceneName.ToUpper().Contains("MAP"))
			{
				UIMapMessages.instance.ShowMessage("Achievement", message, null);
			}
		}
	
		achievementIDsToAward.Add(achievement.achievementID);

		if(pendingAchievements.Contains(achievement))
		{
			pendingAchievements.Remove(achievement);
		}
	}

	public void ClearAchievements()
	{
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}

		achievementIDsToAward.Clear();
		countsToUpload.Clear();
		
		SaveControl.instance.ClearAllAchievementsCompleted(false);

#if UNITY_STANDALONE
		SteamClearAchievements();
#endif
		Init();
		
		SaveControl.instance.Save();
	}

	public override void Init()
	{
		if(IsEnabledOnCurrentPlatform())
		{
			pendingAchievements = new List<Achievement>();

			counts = SaveControl.instance.GetPersistAchievementCounts();
			countsToUpload = new Dictionary<string, int>();
	
			Achievement[] achievementsArray = gameObject.GetComponentsInChildren<Achievement>();
			achievements = new List<Achievement>();

			for (int i = 0; i < achievementsArray.Length; i++)
			{
				if (achievementsArray[i] != this && !achievements.Contains(achievementsArray[i]))
				{
					achievements.Add (achievementsArray[i]);
				}
			}

			for (int i = 0; i < achievements.Count; i++)
			{
				achievements[i].Init ();
				if (achievements[i].isPending && !pendingAchievements.Contains(achievements[i]))
				{
					pendingAchievements.Add(achievements[i]);
				}
			}
	
			achievementIDsToAward = new List<string>();
			List<string> achievementIDsCompleted = SaveControl.instance.GetAllAchievementsCompleted();
	
			if(achievementIDsCompleted != null)
			{
				if(achievementIDsCompleted.Contains("ep1DefaultWolfWeapon") && !SaveControl.instance.GetBool("Fixed_ep1DefaultWolfWeapon", false))
				{
	
					achievementIDsToAward.Add("ep1DefaultWolfWeapon");
					SaveControl.instance.SetBool("Fixed_ep1DefaultWolfWeapon", true);
				}
	
	
				if(!achievementIDsCompleted.Contains("Ch1BestWeapons"))
				{
				
					// adding check for Chapter1 BestWeapons bugfix
					var roseWeapons = SaveControl.instance.GetWeapons(PlayerType.Rose);
					var wolfWeapons = SaveControl.instance.GetWeapons(PlayerType.Wolf);
	
					bool hasWeaponToAward = false;
	
					if(roseWeapons != null)
					{
						for(int i=0; i<roseWeapons.Count; i++)
						{
							if(roseWeapons[i].weaponName == "RoseHarmonyBlade")
							{
								hasWeaponToAward = true;
								break;
							}
						}
					}
	
				
					if(wolfWeapons != null)
					{
						for(int i=0; i<wolfWeapons.Count; i++)
						{
							if(wolfWeapons[i].weaponName == "WolfVapourRifle")
							{
								hasWeaponToAward = true;
								break;
							}
						}
					}
	
	
					if(hasWeaponToAward)
					{
						achievementIDsToAward.Add("Ch1BestWeapons");
					}
				}
			}
		}
	}

#region Steamworks

#if UNITY_STANDALONE
	private CGameID m_GameID;

	private bool m_bRequestedStats;
	private bool m_bStatsValid;

	protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserStatsStored_t> m_UserStatsStored;
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;
	private const string TILES_STAT = "tiles";
	private const string KILLS_STAT = "kills";
	private const string JUSTICEPOWERS_STAT = "justicePowers";
#endif

	public void SteamInit()
	{
#if UNITY_STANDALONE
		if(IsEnabledOnCurrentPlatform() && SteamManager.Initialized)
		{
			m_GameID = new CGameID(SteamUtils.GetAppID());

			m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
			m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
			m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
			m_bRequestedStats = false;
			m_bStatsValid = false;
			StartCoroutine(Steam_AwardAchievements());
		}
#endif
	}
	
	public IEnumerator Steam_AwardAchievements()
	{
#if UNITY_STANDALONE
		while(true)
		{
			// Is Steam loaded? If not we can't get stats.
			if (!m_bRequestedStats && SteamManager.Initialized)
			{
				// Always request the stats. The stats' callback will determine what to do with the data once it's received.
				bool bSuccess = SteamUserStats.RequestCurrentStats();
				m_bRequestedStats = bSuccess;
			}
	
			// If the stats are invalid we don't want to save the stats.
			// If Steam isn't running we also don't want to save the stats.
			if (m_bStatsValid && SteamManager.Initialized)
			{
				bool refreshStats = false;

				// Look for any unlocked achievements.
				if(achievementIDsToAward.Count > 0)
				{
					for(int i=0, l=achievementIDsToAward.Count; i<l; i++)
					{
						SteamUserStats.SetAchievement(achievementIDsToAward[i]);
					}
					
					refreshStats = true;
				}

				if(countsToUpload.Count > 0)
				{
					foreach(KeyValuePair<string, int> countUpload in countsToUpload)
					{
						SteamUserStats.SetStat(countUpload.Key, countUpload.Value);
					}

					refreshStats = true;
				}

				if(refreshStats)
				{
					// And store them:
					bool success = SteamUserStats.StoreStats();
					if(success)
					{
						// Store was successful, clear everything now.
						achievementIDsToAward.Clear();
						countsToUpload.Clear();
					}
				}
			}
			
			// every second
			yield return new WaitForSeconds(1.0f);
		}
#endif

		yield break;
	}

#if UNITY_STANDALONE
	private void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
		if (!SteamManager.Initialized)
			return;

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				Debug.Log("Received stats and achievements from Steam\n");

				m_bStatsValid = true;

				// load achievements
				int currentTiles;
				SteamUserStats.GetStat(TILES_STAT, out currentTiles);

				int currentKills;
				SteamUserStats.GetStat(KILLS_STAT, out currentKills);

				int currentJusticePowers;
				SteamUserStats.GetStat(JUSTICEPOWERS_STAT, out currentJusticePowers);

				if(currentTiles > counts[TILES_STAT])
				{
					counts[TILES_STAT] = currentTiles;
				}

				if(currentKills > counts[KILLS_STAT])
				{
					counts[KILLS_STAT] = currentKills;
				}

				if(currentJusticePowers > counts[JUSTICEPOWERS_STAT])
				{
					counts[JUSTICEPOWERS_STAT] = currentJusticePowers;
				}

			}
			else
			{
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	private void OnUserStatsStored(UserStatsStored_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID && EResult.k_EResultOK != pCallback.m_eResult)
		{
			if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
			{
				// One or more stats we set broke a validation rule set up - typically the game server defines
				// these validation rules in the Steamworks configuration pages. The game should handle the error
				// by disabling the affected achievements or stat based mechanisms until an updated game client is
				// deployed.

				// In this case we'll just reload the stats.
				Debug.Log("StoreStats - some failed to validate");

				// Load the latest stats from Steam to find out which stats broke validation rules.
				UserStatsReceived_t callback = new UserStatsReceived_t();
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong)m_GameID;
				OnUserStatsReceived(callback);
			}
			else
			{
				Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	private void OnAchievementStored(UserAchievementStored_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (0 == pCallback.m_nMaxProgress)
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			}
			else
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName +
				          "' progress callback, (" + pCallback.m_nCurProgress + "," +
				          pCallback.m_nMaxProgress + ")");
			}
		}
	}

	private void SteamClearAchievements()
	{
		if(SteamManager.Initialized)
		{
			Achievement[] achievements = gameObject.GetComponentsInChildren<Achievement>();
			
			for(int i=0, l=achievements.Length; i<l; i++)
			{
				SteamUserStats.ClearAchievement(achievements[i].achievementID);
			}
			
			SteamUserStats.SetStat(TILES_STAT, 0);
			SteamUserStats.SetStat(KILLS_STAT, 0);
			SteamUserStats.SetStat(JUSTICEPOWERS_STAT, 0);
			SteamUserStats.StoreStats();
		}

	}
#endif

#endregion // Steamworks

	#region Overrides
	public override void PathMoved(List<FieldElement> path)
	{
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}

		counts[TILES_STAT] += path.Count;
		countsToUpload[TILES_STAT] = counts[TILES_STAT];
	
		for(int i = 0; i < pendingAchievements.Count; i++)
		{
			if(pendingAchievements[i].isPending)
			{
				pendingAchievements[i].PathMoved(path);
			}
		}
	}
	public override void CompletedMovingPath(PlayerStateControl player)
	{	
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}
	
		for(int i = 0; i < pendingAchievements.Count; i++)
		{
			if(pendingAchievements[i].isPending)
			{
				pendingAchievements[i].CompletedMovingPath(player);
			}
		}
	}
	public override void EnemyKilled(CharacterStateControl enemyKilled, MonoBehaviour damageSource)
	{	
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}
	
		counts[KILLS_STAT]++;
		countsToUpload[KILLS_STAT] = counts[KILLS_STAT];

		for(int i = 0; i < pendingAchievements.Count; i++)
		{
			if(pendingAchievements[i].isPending)
			{
				pendingAchievements[i].EnemyKilled(enemyKilled, damageSource);
			}
		}
	}
	public override void SpecialPowerUsed(SpecialPower powerUsed)
	{		
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}

		if(powerUsed.GetPowerType() == SpecialPower.SpecialType.Justice)
		{
			counts[JUSTICEPOWERS_STAT]++;
			countsToUpload[JUSTICEPOWERS_STAT] = counts[JUSTICEPOWERS_STAT];
		}

		for(int i = 0; i < pendingAchievements.Count; i++)
		{
			if(pendingAchievements[i].isPending)
			{
				pendingAchievements[i].SpecialPowerUsed(powerUsed);
			}
		}
	}
	public override void PickupCollected(Pickup pickup, CharacterStateControl characterStateControl)
	{		
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}
	
		for(int i = 0; i < pendingAchievements.Count; i++)
		{
			if(pendingAchievements[i].isPending)
			{
				pendingAchievements[i].PickupCollected(pickup, characterStateControl);
			}
		}
	}

	public override void LevelBegin(LevelControl level)
	{
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}
	
		for(int i = 0; i < pendingAchievements.Count; i++)
		{
			if(pendingAchievements[i].isPending)
			{
				pendingAchievements[i].LevelBegin(level);
			}
		}
	}
	
	public override void LevelCompleted(LevelControl level)
	{
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}
	
		for(int i = 0; i < pendingAchievements.Count; i++)
		{
			if(pendingAchievements[i].isPending)
			{
				pendingAchievements[i].LevelCompleted(level);
			}
		}
	}
	
	public override void DamageDealt(CharacterStateControl target, int damage, MonoBehaviour damageSource)
	{
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}
	
		for(int i = 0; i < pendingAchievements.Count; i++)
		{
			if(pendingAchievements[i].isPending)
			{
				pendingAchievements[i].DamageDealt(target, damage, damageSource);
			}
		}
	}

	public override void PowerPurchased(SessionSettings.CachedSpecialPowerInformation power)
	{
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}
	
		for(int i = 0; i < pendingAchievements.Count; i++)
		{
			if(pendingAchievements[i].isPending)
			{
				pendingAchievements[i].PowerPurchased(power);
			}
		}
	}

	public override void WeaponPurchased(WeaponInfo weapon)
	{
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}
	
		for(int i=0; i<pendingAchievements.Count; i++)
		{
			if(pendingAchievements[i].isPending)
			{
				pendingAchievements[i].WeaponPurchased(weapon);
			}
		}
	}
	
	public override void TalentPurchased(Perk perk)
	{
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}
	
		for(int i=0; i<pendingAchievements.Count; i++)
		{
			if(pendingAchievements[i].isPending)
			{
				pendingAchievements[i].TalentPurchased(perk);
			}
		}
	}
	
	public override void ActivateByID(string a_id)
	{
		if(!IsEnabledOnCurrentPlatform())
		{
			return;
		}
	
		for(int i = 0; i < pendingAchievements.Count; i++)
		{
			if(pendingAchievements[i].achievementID == a_id)
			{
				if(pendingAchievements[i].isPending)
				{
					pendingAchievements[i].ActivateByID(a_id);
				}

				break;
			}
		}
	}
	#endregion // Overrides
}
