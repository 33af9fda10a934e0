using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using System;

/// <summary>
/// SaveControl is a persistent MonoBehaviour used throughout the game and reached through the static instance property.
/// This controls the saving / loading / persistence of any playerdata into the device data and any class that needs to store data
/// on a gamelevel by game level basis
/// </summary>
public class SaveControl : MonoBehaviour {

	// this is the baseMasterKey for the bucket storing all strings.  It is combined before use with the active profileID.
	private static string baseMasterStringKey = "MasterString";
	private static string baseMasterBoolKey = "MasterBool";
	private static string baseMasterIntKey = "MasterInt";

	//RC DEFAULT is not PlayerPrefs compliant, any attempt to use it as a valid profileName will throw an exception in PlayerPrefs
	private static string defaultProfileName = "RC DEFAULT";
	private static string defaultProfileID = "Default";

	public static string SelectedPlayerProfile = "";

	//cached PlayerProfile Members - see CachePlayerProfileData()
	public static string selectedPlayerProfile_profileID = "";
	public static string selectedPlayerProfile_name = "";
	public static bool selectedPlayerProfile_unlockedRose = false;
	public static bool selectedPlayerProfile_unlockedWolf = false;
	public static bool selectedPlayerProfile_unlockedDoc = false;
	public static bool selectedPlayerProfile_unlockedSeven = false;
	public static string selectedPlayerProfile_currentChapter = "";
	public static string selectedPlayerProfile_currentLevel = "";
	public static int selectedPlayerProfile_currentMoney = 0;
	public static int selectedPlayerProfile_currentTokens = 0;
	public static string selectedPlayerProfile_saveDateTime = "";

	public const int SAVE_FILE_VERSION = 2;
	private System.Collections.Generic.Dictionary<string, string> stringValues;
	private System.Collections.Generic.Dictionary<string, bool> boolValues;
	private System.Collections.Generic.Dictionary<string, int> intValues;

	List<string> missionsCompleted = new List<string>();
	List<string> missionsSkipped = new List<string>();

	/// <summary>
	/// Desktop profiles get their own buckets, for example "&lt;profileID&gt;-MasterString".
	/// Mobile, or a desktop with no profile selected, uses the bare base key. The bool and int keys
	/// below follow the same rule.
	/// </summary>
	private string masterStringKey
    {
		get
        {
			//For mobile, we can ignore using this system and just look at one RCPlayerPrefs bucket
			if ( PlatformUtility.isMobilePlatform || SelectedPlayerProfile.Length == 0 )
            {
				return baseMasterStringKey;
            }
            else
            {
				return SelectedPlayerProfile + "-" + baseMasterStringKey;
            }
        }
    }
	private string masterBoolKey
    {
		get
        {
			//For mobile, we can ignore using this system and just look at one RCPlayerPrefs bucket
			if ( PlatformUtility.isMobilePlatform || SelectedPlayerProfile.Length == 0 )
            {
				return baseMasterBoolKey;
            }
            else
            {
				return SelectedPlayerProfile + "-" + baseMasterBoolKey;
            }
        }
    }
	private string masterIntKey
    {
		get
        {
			//For mobile, we can ignore using this system and just look at one RCPlayerPrefs bucket
			if ( PlatformUtility.isMobilePlatform || SelectedPlayerProfile.Length == 0 )
            {
				return baseMasterIntKey;
            }
            else
            {
				return SelectedPlayerProfile + "-" + baseMasterIntKey;
            }
        }
    }
	private const string masterVersionKey = "Version";

	private char[] listSplitChar;
	private char[] elementSplitChar;

	public GUISkin guiSkin;
	private bool debugValues = false;
	private Vector2 debugStringPos = new Vector2(0f, 0f);
	private Vector2 debugBoolPos = new Vector2(0f, 0f);
	private Vector2 debugIntPos = new Vector2( 0f, 0f );
	private string debugStringKey = "KEY";
	private string debugStringValue = "VALUE";
	private string debugIntKey = "KEY";
	private string debugIntValue = "VALUE";
	private string debugBoolKey = "KEY";
	private bool debugBoolValue = false;

	long totalPlayTime = 0;

	public CharacterType debugOverrideSpawnThis;

	public enum AntialiasingSetting
    {
		None,
		Fast,
		Good
    }

	public enum Difficulty
    {
		Normal,
		Easy
    }

	public static void Init()
    {
		if ( PlatformUtility.isMobilePlatform )
        {
			//no changes required, we will fall back to the single 'master' player profile
			SaveControl temp = instance;
        }
        else
        {
			//init new structure
			RCPlayerPrefs.RCPlayerPrefsData temp = RCPlayerPrefs.getInstance();
		}
    }

	#region PlayerProfile Methods

	/// <summary>
	/// The profile list lives under one key outside every profile's buckets, so switching or
	/// deleting a profile never overwrites it. An empty or missing value gives an empty list.
	/// </summary>
	public static List<PlayerProfile> GetPlayerProfileList()
    {
		//player profiles are technically not stored within SaveControl... they're at a higher scope than any single player, so we don't want them getting wiped out 
		//when players switch profiles...

		// The lib we use appears to be weak to null strings?
		var fullPlayerProfileList = RCPlayerPrefs.GetString( "PLAYER_PROFILE_LIST", "");

		if ( !string.IsNullOrEmpty( fullPlayerProfileList ) ) {
			return JsonConvert.DeserializeObject<List<PlayerProfile>>( fullPlayerProfileList );
		}		

		return new List<PlayerProfile>();
    }

	public static void SetPlayerProfileList( List<PlayerProfile> playerProfileList, bool doSave = true )
	{
		string serializedPlayerProfileList = JsonConvert.SerializeObject( playerProfileList );
		RCPlayerPrefs.SetString( "PLAYER_PROFILE_LIST", serializedPlayerProfileList );

		//now save this data as its separate
		if ( doSave )
        {
			RCPlayerPrefs.Save();
        }
	}

	/// <summary>
	/// Create a new player profile based on name, determine the save date (profileID), add to the end of profile list and return it to the caller
	/// </summary>
	public static PlayerProfile CreatePlayerProfile( string name, string customProfileID = "", bool doSave = false )
	{
		//NOTE: Not seeing any reason to preload the profile(s) in Awake() because we want to pretty much always have them fed from disk
		List<PlayerProfile> playerProfileList = SaveControl.GetPlayerProfileList();

		//create the new playerProfile and set it up appropriately
		PlayerProfile newPlayerProfile = new PlayerProfile();
		newPlayerProfile.name = name;
		// An empty custom ID means a player profile, whose ID is its creation timestamp. Two
		// profiles made within the same millisecond would share an ID.
		if ( customProfileID.Length == 0 )
        {
			//DateTime.Now.ToString() ... is saved to newPlayerProfile.profileID
			newPlayerProfile.profileID = DateTimeToSaveString( System.DateTime.Now );
        }
        else
        {
			//use the customProfileID (for system profiles, not possible for player profiles)
			//- first check that it doesn't already exist, if it does we generate a new ID instead
			PlayerProfile existingPlayerProfile = null;
			int ppCount = playerProfileList.Count;
			// The loop stops at the first match. Profile IDs are expected to be unique.
			for ( int i=0; existingPlayerProfile == null && i<ppCount; i++ )
			{
				if ( playerProfileList[i].profileID == customProfileID )
				{
					existingPlayerProfile = playerProfileList[i];
				}
			}
			if ( existingPlayerProfile == null )
			{
				newPlayerProfile.profileID = customProfileID;
			} else
			{
				// A custom ID that is already taken falls back to a timestamp ID, so the caller
				// must use the returned profile's ID and not the one it asked for.
				Debug.LogError( "SaveControl.CreatePlayerProfile() - Custom Profile ID (" + customProfileID + ") already exists! Generating a new ID." );
				newPlayerProfile.profileID = DateTimeToSaveString( System.DateTime.Now );
			}
        }
		newPlayerProfile.unlockedCharacters = new List<PlayerType>();
		newPlayerProfile.unlockedCharacters.Add( PlayerType.Rose );
		// updating this to comply with the way the game actually stores this... perhaps there should be a global place for this?
		newPlayerProfile.currentChapter = I2.Loc.ScriptLocalization.Start_Profiles.DefaultEpisode;
		newPlayerProfile.currentLevel = I2.Loc.ScriptLocalization.Start_Profiles.DefaultGameName;
		newPlayerProfile.currentMoney = 0;
		newPlayerProfile.currentTokens = 0;

		//add to the list of player profiles
		playerProfileList.Add( newPlayerProfile );
		// doSave defaults to false here, so the list is staged in RCPlayerPrefs until some later
		// Save call writes it to disk.
		SetPlayerProfileList( playerProfileList, doSave );

		//return the new object to the caller in case they want a reference
		return newPlayerProfile;
	}

	public static bool DeletePlayerProfile( string profileID, bool doSave = true )
	{
		List<PlayerProfile> playerProfileList = GetPlayerProfileList();

		//find the playerProfile object with the associated profileID within the list
		PlayerProfile targetPlayerProfile = null;
		int ppCount = playerProfileList.Count;
		for ( int i = 0; targetPlayerProfile == null && i < ppCount; i++ )
		{
			if ( playerProfileList[i].profileID == profileID )
			{
				targetPlayerProfile = playerProfileList[i];
			}
		}

		//if a match is found, remove it from the list
		if ( targetPlayerProfile != null )
        {
			//first we need to remove the associated player data from disk - even on mobile, this shouldn't just be left sitting around to collect dust after a reset
			string targetStrBucketKey = BuildMasterStringKey( profileID );
			if ( RCPlayerPrefs.HasKey( targetStrBucketKey ) )
			{
				RCPlayerPrefs.DeleteKey( targetStrBucketKey );
			}
			string targetIntBucketKey = BuildMasterIntKey( profileID );
			if ( RCPlayerPrefs.HasKey( targetIntBucketKey ) )
			{
				RCPlayerPrefs.DeleteKey( targetIntBucketKey );
			}
			string targetBoolBucketKey = BuildMasterBoolKey( profileID );
			if ( RCPlayerPrefs.HasKey( targetBoolBucketKey ) )
			{
				RCPlayerPrefs.DeleteKey( targetBoolBucketKey );
			}

			playerProfileList.Remove( targetPlayerProfile );
			// Never saves here. The single RCPlayerPrefs.Save below commits the bucket deletions
			// and the new list together when doSave is set.
			SetPlayerProfileList( playerProfileList, false );

			//if the removed profile is the current one, blank out the cached vars so we don't get a false
			//profile returned on UpdateSelectedPlayerProfileData()
			if ( SaveControl.SelectedPlayerProfile == profileID )
			{
				SaveControl.SelectedPlayerProfile = "";
				SaveControl.selectedPlayerProfile_profileID = "";
				SaveControl.selectedPlayerProfile_name = "";
				SaveControl.selectedPlayerProfile_unlockedRose = false;
				SaveControl.selectedPlayerProfile_unlockedWolf = false;
				SaveControl.selectedPlayerProfile_unlockedDoc = false;
				SaveControl.selectedPlayerProfile_unlockedSeven = false;
				SaveControl.selectedPlayerProfile_currentChapter = "";
				SaveControl.selectedPlayerProfile_currentLevel = "";
				SaveControl.selectedPlayerProfile_currentMoney = 0;
				SaveControl.selectedPlayerProfile_currentTokens = 0;
				SaveControl.selectedPlayerProfile_saveDateTime = "";
			}

			if ( doSave )
			{
				RCPlayerPrefs.Save();
			}

			return true;
		}

		return false;

	}

	public static bool SelectPlayerProfile( string profileID )
	{
		//validate the passed argument
		List<PlayerProfile> playerProfileList = SaveControl.GetPlayerProfileList();
		//NOTE: Not seeing any reason to preload the profile(s) in Awake() because we want to pretty much always have them fed from disk
		//find the playerProfile object with the parameter supplied as a profileID
		PlayerProfile targetPlayerProfile = null;
		int ppCount = playerProfileList.Count;
		for ( int i = 0; targetPlayerProfile == null && i < ppCount; i++ )
		{
			if ( playerProfileList[i].profileID == profileID )
			{
				targetPlayerProfile = playerProfileList[i];
			}
		}

		if ( targetPlayerProfile == null )
		{
			Debug.LogWarning( "SaveControl.SelectPlayerProfile: Trying to select a profileID (" + profileID + ") which doesn't exist!" );
			return false;
		}

		// Must be set before CreateDictionaries below, since the masterXKey properties read
		// SelectedPlayerProfile to pick which buckets to load.
		SaveControl.SelectedPlayerProfile = profileID;
		
		//"preload" all data for this player profile... should make updates from the profile list the easier because we just read members of this class.
		CachePlayerProfileData( targetPlayerProfile );

		//this can't be done nicely through RCPlayerPrefs
		RCPlayerPrefs.SetString( "LAST_SELECTED_PROFILE", profileID );

		//this is to resolve a need to "refresh" baseMasterStringKey from scene to scene
		if ( pInstance != null )
        {
			//This initialises baseMaster (Int,String and Bool)
			pInstance.CreateDictionaries();
			pInstance.SetLiveHelpEnabled(true, false);
			pInstance.SetupDefaultCharacterStatsIfNecessary(); //needed for the stats of the characters a la health stats
			pInstance.Save(); 
        }
		return true;
	}
	#endregion
	
	/// <summary>
	/// Trims the ID first. The masterXKey properties do not trim, so an ID with surrounding spaces
	/// resolves to different buckets here than while that profile is selected.
	/// </summary>
	public static string BuildMasterStringKey( string profileID )
	{
		return profileID.Trim() + "-" + baseMasterStringKey;
	}

	public static string BuildMasterIntKey( string profileID )
	{
		return profileID.Trim() + "-" + baseMasterIntKey;
	}

	public static string BuildMasterBoolKey( string profileID )
	{
		return profileID.Trim() + "-" + baseMasterBoolKey;
	}

	private static void CachePlayerProfileData( PlayerProfile playerProfile )
	{
		SaveControl.selectedPlayerProfile_name = playerProfile.name;
		SaveControl.selectedPlayerProfile_profileID = playerProfile.profileID;
		SaveControl.selectedPlayerProfile_unlockedRose = false;
		SaveControl.selectedPlayerProfile_unlockedWolf = false;
		SaveControl.selectedPlayerProfile_unlockedDoc = false;
		SaveControl.selectedPlayerProfile_unlockedSeven = false;
		for ( int i=0, unlockedCount = playerProfile.unlockedCharacters.Count; i < unlockedCount; i++ )
		{
			PlayerType iterPlayerType = playerProfile.unlockedCharacters[i];
			if ( iterPlayerType == PlayerType.Rose )
            {
				SaveControl.selectedPlayerProfile_unlockedRose = true;
            }
			else if ( iterPlayerType == PlayerType.Wolf )
            {
				SaveControl.selectedPlayerProfile_unlockedWolf = true;
            }
			else if ( iterPlayerType == PlayerType.Doc )
            {
				SaveControl.selectedPlayerProfile_unlockedDoc = true;
            }
			else if ( iterPlayerType == PlayerType.Seven )
            {
				SaveControl.selectedPlayerProfile_unlockedSeven = true;
            }
        }
		SaveControl.selectedPlayerProfile_currentChapter = playerProfile.currentChapter;
		SaveControl.selectedPlayerProfile_currentLevel = playerProfile.currentLevel;
		SaveControl.selectedPlayerProfile_currentMoney = playerProfile.currentMoney;
		SaveControl.selectedPlayerProfile_currentTokens = playerProfile.currentTokens;
		SaveControl.selectedPlayerProfile_saveDateTime = playerProfile.saveDateTime;
	}

	

	public static bool UpdateSelectedPlayerProfileData( bool doSave = true )
	{
		// Guards against writing one profile's cached fields into another profile's entry. After
		// DeletePlayerProfile both IDs are "" and this check passes, but the lookup below then
		// finds nothing.
		if ( SaveControl.SelectedPlayerProfile != SaveControl.selectedPlayerProfile_profileID )
		{
			Debug.LogWarning( "SaveControl.UpdateSelectedPlayerProfileData() - SelectedPlayerProfile does not match the cached profileID!!" );
			return false;
		}

		//NOTE: Not seeing any reason to preload the profile(s) in Awake() because we want to pretty much always have them fed from disk
		List<PlayerProfile> playerProfileList = SaveControl.GetPlayerProfileList();
		//find the playerProfile object with profileID = SaveControl.SelectedPlayerProfile
		PlayerProfile targetPlayerProfile = null;
		int ppCount = playerProfileList.Count;
		for ( int i = 0; targetPlayerProfile == null && i < ppCount; i++ )
		{
			if ( playerProfileList[i].profileID == SaveControl.SelectedPlayerProfile )
			{
				targetPlayerProfile = playerProfileList[i];
			}
		}

		if ( targetPlayerProfile == null )
		{
			Debug.LogWarning( "SaveControl.UpdateSelectedPlayerProfileData() - SelectedPlayerProfile could not be found in the list of PlayerProfiles!!" );
			return false;
		}

		targetPlayerProfile.name = SaveControl.selectedPlayerProfile_name;
		targetPlayerProfile.profileID = SaveControl.selectedPlayerProfile_profileID;
		targetPlayerProfile.currentChapter = SaveControl.selectedPlayerProfile_currentChapter;
		targetPlayerProfile.currentLevel = SaveControl.selectedPlayerProfile_currentLevel;
		targetPlayerProfile.currentMoney = SaveControl.selectedPlayerProfile_currentMoney;
		targetPlayerProfile.currentTokens = SaveControl.selectedPlayerProfile_currentTokens;
		targetPlayerProfile.saveDateTime = SaveControl.selectedPlayerProfile_saveDateTime;
		List<PlayerType> unlockedPlayerList = new List<PlayerType>();
		if ( SaveControl.selectedPlayerProfile_unlockedRose )
        {
			unlockedPlayerList.Add(PlayerType.Rose);
        }
		if ( SaveControl.selectedPlayerProfile_unlockedWolf )
		{
			unlockedPlayerList.Add( PlayerType.Wolf );
		}
		if ( SaveControl.selectedPlayerProfile_unlockedDoc )
		{
			unlockedPlayerList.Add( PlayerType.Doc );
		}
		if ( SaveControl.selectedPlayerProfile_unlockedSeven )
		{
			unlockedPlayerList.Add( PlayerType.Seven );
		}
		// Unlocks are rebuilt only from the four cached flags, so any other PlayerType stored in
		// the list is dropped on write-back.
		targetPlayerProfile.unlockedCharacters = unlockedPlayerList;

		SaveControl.SetPlayerProfileList( playerProfileList, doSave );

		return true;
	}

	/// <summary>
	/// Gets the save control instance.
	/// </summary>
	/// <value>The instance.</value>
	public static SaveControl instance
	{
		get
		{		
			// On desktop, touching the instance first makes sure a profile is selected, because
			// the bucket keys depend on it. The order tried is the last selected profile, then the
			// default profile, then a newly created default profile.
			if ( !PlatformUtility.isMobilePlatform)
			{
				//if we're on a platform that requires a player profile
				if ( string.IsNullOrEmpty( SaveControl.SelectedPlayerProfile ) )
				{
					//First try to get the last accessed player profile for this PC build. Note that there could still be a circumstance where this call
					//results in a null or blank SelectedPlayerProfile if we could not find the entry in list of player profiles
					bool selectedLastProfile = false;
					if ( RCPlayerPrefs.HasKey( "LAST_SELECTED_PROFILE" ) )
					{
						string lastSelectedPlayerProfileID = RCPlayerPrefs.GetString( "LAST_SELECTED_PROFILE", "" );
						selectedLastProfile = SelectPlayerProfile( lastSelectedPlayerProfileID );
						if ( selectedLastProfile )
						{
							Debug.LogWarning( "PC build. No explicit player profile selected. Using last used one: " + lastSelectedPlayerProfileID );
						}
						else
                        {
							Debug.LogWarning( "PC build. No explicit player profile selected. Last used one no longer exists: " + lastSelectedPlayerProfileID );
                        }
					}
					if ( !selectedLastProfile )
					{
						//see if we have the special default saveFile PlayerProfile... if we do, then use it, if not create a new one with the default name/id, add it to list etc
					//- see if it exists and load it...
						List<PlayerProfile> playerProfileList = SaveControl.GetPlayerProfileList();
						PlayerProfile defaultProfile = null;
						int ppCount = playerProfileList.Count;
						for ( int i = 0; defaultProfile == null && i < ppCount; i++ )
						{
							if ( playerProfileList[i].profileID == defaultProfileID )
							{
								defaultProfile = playerProfileList[i];
							}
						}
						if ( defaultProfile != null )
						{
							Debug.LogWarning( "PC build. No explicit player profile selected. Using special default profile: " + defaultProfileID );
							SelectPlayerProfile( defaultProfileID );
						}
						else
                        {
							Debug.LogWarning( "PC build. No explicit player profile selected. CREATING special default profile: " + defaultProfileID );
							// defaultProfileName is only a display name. The ID is
							// defaultProfileID, which is what the bucket keys are built from.
							CreatePlayerProfile( defaultProfileName, defaultProfileID );
							SelectPlayerProfile( defaultProfileID );
						}
                    }
                }
			}

			
			if ( pInstance )
			{
				return pInstance;
			}
			
			// This reuses a SaveControl already in the scene before loading the prefab. Awake
			// marks the object DontDestroyOnLoad, so one instance survives scene loads.
			pInstance = FindObjectOfType(typeof(SaveControl)) as SaveControl;
			
			if ( !pInstance )
			{
				UnityEngine.Object prefab = Resources.Load ("Prefabs/SaveControl/SaveControl");
				pInstance = (Instantiate( prefab ) as GameObject).GetComponent<SaveControl>();
			}
			
			return pInstance;
		}
	}
	private static SaveControl pInstance;

	/// <summary>
	/// Awake this instance, dont destroy on load, and create initial dictioniaries
	/// </summary>
	void Awake()
	{
		// The split characters must be set before CreateDictionaries, which uses them. The class
		// cannot parse its buckets until Awake has run.
		DontDestroyOnLoad( this.gameObject );

		listSplitChar = new char[] { '~' };
		elementSplitChar = new char[] { '!' };

		CreateDictionaries();
		SetLiveHelpEnabled( true, false );
		SetupDefaultCharacterStatsIfNecessary();
		Save();
		StartCoroutine( PlayTimeRoutine() );
	}

	IEnumerator PlayTimeRoutine()
	{
		var wait1 = new WaitForSeconds( 10.0f );

		while ( true )
		{
			yield return wait1;
			//Every 10 seconds, we add another 10 seconds to playtime.
			//That's enough resolutions to get the time recorded between people opening the app
			//and closing it without really adding any performance overhead.
			//(Backgrounding the app via OS navigation will also pause the playtime recording)
			if ( totalPlayTime < Int64.MaxValue - 10000 )
			{
				totalPlayTime += 10000;
				SaveTotalPlayTime();
			}
			yield return null;
		}
	}

	#region String Keys

	/// <summary>
	/// Sets the string.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	internal void SetString( string key, string value )
	{
		// Keys are stripped of '!' because '!' separates a key from its value in the stored
		// bucket. Only the setters strip it, so a getter asked for a key containing '!' never
		// finds it.
		key = key.Replace( "!", "" );
		
		if ( stringValues.ContainsKey( key ) )
		{
			stringValues[key] = value;
		}
		else
		{
			stringValues.Add( key, value );
		}
	}

	/// <summary>
	/// Gets the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="key">Key.</param>
	internal string GetString( string key )
	{
		if( stringValues.ContainsKey( key ) )
		{
			return stringValues[key]; 
		}
		
		return "";
	}

	/// <summary>
	/// Sets the int.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	internal void SetInt( string key, int value )
	{
		key = key.Replace( "!", "" );

		if ( intValues.ContainsKey( key ) )
		{
			intValues[key] = value;
		}
		else
		{
			intValues.Add( key, value );
		}
	}
	
	/// <summary>
	/// Gets the int.
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="key">Key.</param>
	internal int GetInt( string key )
	{
		if ( intValues.ContainsKey( key ) )
		{
			return intValues[key];
		}

		return 0;
	}

	/// <summary>
	/// Sets the bool.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	internal void SetBool( string key, bool value )
	{
		key = key.Replace( "!", "" );
		
		if ( boolValues.ContainsKey( key ) )
		{
			boolValues[key] = value;
		}
		else
		{
			boolValues.Add( key, value );
		}
	}
	
	/// <summary>
	/// Gets the bool.
	/// </summary>
	/// <returns>The bool.</returns>
	/// <param name="key">Key.</param>
	internal bool GetBool( string key, bool defaultValue = false )
	{
		if ( boolValues.ContainsKey( key ) )
		{
			return boolValues[key];
		}
		
		return defaultValue;
	}

	internal bool ContainsKey( string key )
	{
		if ( boolValues.ContainsKey( key ) )
		{
			return true;
		}
		
		if (intValues.ContainsKey( key ) )
		{
			return true;
		}
		
		if ( stringValues.ContainsKey( key ) )
		{
			return true;
		}
		
		return false;
	}

	#endregion
	
	/// <summary>
	/// Creates the dictionaries.
	/// </summary>
	private void CreateDictionaries()
	{
		stringValues = new System.Collections.Generic.Dictionary<string, string>();
		boolValues = new System.Collections.Generic.Dictionary<string, bool>();
		intValues = new System.Collections.Generic.Dictionary<string, int>();

		// Each bucket is stored as "key!value~key!value~". Splitting on '~' with
		// RemoveEmptyEntries drops the empty piece that the trailing '~' leaves behind. A blank or
		// missing bucket gives no entries.
		string[] stringList = RCPlayerPrefs.GetString( masterStringKey, "" ).Split( listSplitChar, System.StringSplitOptions.RemoveEmptyEntries );
		foreach (string item in stringList)
		{
			// SetString, SetInt and SetBool strip '!' from keys, so a key holds no '!'. Splitting
			// into at most two parts keeps any '!' in a value intact, but a value holding '~'
			// breaks the list split above it.
			string[] element = item.Split( elementSplitChar, 2 );
			// Add throws on a duplicate key, and element[1] throws on an entry with no '!'. A
			// malformed string bucket therefore stops loading partway.
			stringValues.Add( element[0], element[1] );
		}
		string[] intList = RCPlayerPrefs.GetString( masterIntKey, "" ).Split( listSplitChar, System.StringSplitOptions.RemoveEmptyEntries );
		foreach (string item in intList)
		{
			string[] element = item.Split( elementSplitChar );
			// int.Parse throws on a non-numeric value, so an int bucket edited by hand or imported
			// can abort CreateDictionaries.
			intValues.Add( element[0], int.Parse(element[1])  );
		}	
		string[] boolList = RCPlayerPrefs.GetString( masterBoolKey, "" ).Split( listSplitChar, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string item in boolList)
		{
			string[] element = item.Split( elementSplitChar );
			// Only the bool bucket tolerates a repeated key, and the last value wins. A repeated
			// key without a value part keeps the earlier value.
			if ( !boolValues.ContainsKey( element[0] ) )
			{
				// Save writes bools as "1" or "0". Anything other than "1" reads back as false.
				boolValues.Add( element[0], element[1] == "1" ? true : false );
			}
			else
			{
				if ( element.Length > 1 )
				{
					boolValues[ element[0] ] = element[1] == "1" ? true : false;
				}
			}

		}

		// The upgrade runs after all three dictionaries are filled because it reads existing flags
		// and stats. It also runs on every load and profile switch, so each step is guarded by its
		// own one-time flag.
		UpgradeSaveFile();
		RefreshEquippedWeaponStats( PlayerType.Rose );
		RefreshEquippedWeaponStats( PlayerType.Wolf );
		RefreshEquippedWeaponStats( PlayerType.Doc );
		RefreshEquippedWeaponStats( PlayerType.Seven );
		SetAudioEnabled( GetAudioEnabled() );
		SetMusicEnabled( GetMusicEnabled() );

		// Reload the cached play time so PlayTimeRoutine keeps counting from the stored total and
		// not from zero.
		totalPlayTime = GetTotalPlayTime();

	}

	/// <summary>
	/// Updates save file with new version, and fixes any new data that isn't compatible with older data
	/// </summary>
	private void UpgradeSaveFile()
	{
		// GetSaveVersion falls back to SAVE_FILE_VERSION when no version is stored. A brand-new
		// save therefore never counts as version 1.
		int saveVersion = GetSaveVersion();
		if (saveVersion != SAVE_FILE_VERSION)
		{
			Debug.LogWarning("Save File Version is: " + saveVersion + ", Game code is using Save File Version: " + SAVE_FILE_VERSION);
		}

		// The version is written before the upgrade steps run, and it is not scoped to a profile.
		// Every profile shares one version key.
		RCPlayerPrefs.SetInt( masterVersionKey, SAVE_FILE_VERSION );

		//Updating Doc start stats needs to happen here as
		//he needs an update for episode 2 unlock, but this won't happen
		//if you update a profile and try to play ep 3
		if (saveVersion == 1 || GetHasResetDocForEpisode2() == false)
        {
			SetupDefaultCharacterStatsIfNecessary();
			RespecCharacter(PlayerType.Doc);
			SetHasResetDocForEpisode2(true);
		}

		//Likewise, Seven gets fixes for ep3 unlock
		if (GetHasResetSevenForEpisode3() == false)
		{
			// Seven gets a full default rebuild here, including weapons and powers, not only a
			// respec.
			SetupDefaultCharacterStats(PlayerType.Seven, false);
			RespecCharacter(PlayerType.Seven);
			SetHasResetSevenForEpisode3(true);
		}

		if (GetHasMadeDocUnknownPriorToEp2() == false)
        {
			//If we HAVEN'T seen ch 1, but we HAVE seen Ch2 then we're a new user on the latest app
			//We don't want to see Doc before ep 2 though
			if (GetChapterCompletedStory(Chapter.Chapter1) == false)
            {
				SetPlayerIsKnownToUser(PlayerType.Doc, false, false);
            }
			
			//Regardless of whether we've made it to ep2, for the remainder of the applifetime we will have made this change.
			SetHasMadeDocUnknownPriorToEp2(true);
			Save();
        }
		if ( GetHasMadeSevenUnknownPriorToEp3() == false )
		{
			SetPlayerIsKnownToUser( PlayerType.Seven, false, false );
			//For the remainder of the applifetime we will have made this change.
			SetHasMadeSevenUnknownPriorToEp3( true );
			Save();
		}

		// Fix missed token and money rewards from missions

		if ( GetHasFixedMissionRewards() == false ) {
			FixMissionRewards();
			SetHasFixedMissionRewards( true );
			Save();
		}

		if ( GetHasFixedMissionRewards2() == false ) {
			FixMissionRewards2();
			SetHasFixedMissionRewards2( true );
			Save();
		}

		if ( GetHasPatchedBaseMaxHealth() == false)
		{
			// A stat record whose baseMaxHealth is 0 is refilled from the character prefab. This
			// list must stay in step with the characters that LoadPlayerStats can return.
			PlayerType[] players = new PlayerType[4] { PlayerType.Rose, PlayerType.Wolf, PlayerType.Seven, PlayerType.Doc };
			for ( int iter = 0; iter < players.Length; iter++ )
			{
				CharacterInfo tempInfo = LoadPlayerStats( players[iter] );
				if ( (tempInfo != null) && (tempInfo.baseMaxHealth == 0) )
				{
					tempInfo.baseMaxHealth = GetPlayerBaseMaxHealth( players[iter] );
					SavePlayerStats( tempInfo, false );
				}
			}
			SetHasPatchedBaseMaxHealth( true );
			Save();
		}

		if ( GetHasFixedEp4CryoYellowShards() == false ) {
			FixEp4CryoYellowShardsIfNeeded();
			SetHasFixedEp4CryoYellowShards( true );
			Save();
		}
	}

	/// <summary>
	/// Refreshes the equipped weapon stats, ensurign up to date values are updated in each saved weaponInfo
	/// </summary>
	/// <param name="player">Player.</param>
	public void RefreshEquippedWeaponStats( PlayerType player )
	{
		List<WeaponInfo> weapons = GetWeapons( player );
		List<WeaponInfo> tempWeaponInfo = new List<WeaponInfo>();
		
		if ( weapons == null || weapons.Count == 0)
		{
			return;
		}
		
		for ( int i = 0; i < weapons.Count; i++ )
		{
			WeaponInfo newWeaponInfo = BuildWeaponInfoFromResource( weapons[i] );
			if ( newWeaponInfo != null )
			{
				tempWeaponInfo.Add( newWeaponInfo );
			}
		}
		
		SetWeapons( player, tempWeaponInfo );
	}

	/// <summary>
	/// Saves all playerData
	/// </summary>
	public static void SaveAll()
	{
		if ( pInstance == null)
        {
			RCPlayerPrefs.Save();
        }
        else
        {
			instance.Save();
        }		
	}

	/// <summary>
	/// Save all data to PlayerPreferences Serialised into single data strings per type.
	/// </summary>
	internal void Save()
	{
		// Achievement counts are copied into the string dictionary first so that they go out in
		// the same write as everything else.
		if ( RCAchievements.instance != null && RCAchievements.instance.counts != null )
		{
			SetPersistAchievementCounts( RCAchievements.instance.counts );
		}

		StringBuilder tempString = new StringBuilder();
		
		//stats
		foreach (var item in stringValues)
		{
			tempString.Append(item.Key);
			tempString.Append(elementSplitChar[0]);
			tempString.Append(item.Value);
			tempString.Append(listSplitChar[0]);
		}

		RCPlayerPrefs.SetString( masterStringKey, tempString.ToString() );

		//ints
		tempString = new StringBuilder();
		foreach (var item in intValues)
		{
			tempString.Append(item.Key);
			tempString.Append(elementSplitChar[0]);
			tempString.Append(item.Value.ToString());
			tempString.Append(listSplitChar[0]);
		}
		RCPlayerPrefs.SetString( masterIntKey, tempString.ToString() );

		//bools
		tempString = new StringBuilder();
		foreach ( var item in boolValues )
		{
			tempString.Append( item.Key );
			tempString.Append( elementSplitChar[0] );
			tempString.Append( item.Value ? "1" : "0" );
			tempString.Append( listSplitChar[0] );
		}
		RCPlayerPrefs.SetString( masterBoolKey, tempString.ToString() );

		//it's been requested that UI values should be stored to the player profile for each of the two player profiles
		if ( !PlatformUtility.isMobilePlatform )
        {
			if ( !string.IsNullOrEmpty( SaveControl.SelectedPlayerProfile ) )
			{
				selectedPlayerProfile_currentMoney = GetMoney();

				// This maps the furthest unlocked chapter to a label. Chapter5 is not listed, so
				// it shows as "Unknown Episode".
				Chapter temp = GetFurthestChapterUnlocked();
				if ( temp == Chapter.Chapter1 )
				{
					selectedPlayerProfile_currentChapter = "Episode 1";
				}
				else if ( temp == Chapter.Chapter2 )
				{
					selectedPlayerProfile_currentChapter = "Episode 2";
				}
				else if ( temp == Chapter.Chapter3 )
				{
					selectedPlayerProfile_currentChapter = "Episode 3";
				}
				else if (temp == Chapter.Chapter4)
                {
					selectedPlayerProfile_currentChapter = "Episode 4";
				}
				else
				{
					selectedPlayerProfile_currentChapter = "Unknown Episode";
				}

				selectedPlayerProfile_unlockedRose = GetIsPlayerKnownToUser(PlayerType.Rose);
				selectedPlayerProfile_unlockedWolf = GetIsPlayerKnownToUser( PlayerType.Wolf );
				selectedPlayerProfile_unlockedDoc = GetIsPlayerKnownToUser( PlayerType.Doc );
				selectedPlayerProfile_unlockedSeven = GetIsPlayerKnownToUser( PlayerType.Seven );
				//This should geenerate a string like: 27 Dec 2019 14:50
				selectedPlayerProfile_saveDateTime = System.DateTime.Now.ToString( "d MMM yyyy HH:mm" );

				UpdateSelectedPlayerProfileData( false );
			}
		}

		RCPlayerPrefs.Save();

	}

	/// <summary>
	/// Delete all player and game data saved to PlayerPreferneces...
	/// </summary>
	public void DeleteAll()
	{
		// Blanking the buckets and then reloading leaves empty dictionaries, apart from what
		// UpgradeSaveFile recreates during CreateDictionaries.
		RCPlayerPrefs.SetString( masterBoolKey, "" );
		RCPlayerPrefs.SetString( masterIntKey, "" );
		RCPlayerPrefs.SetString( masterStringKey, "" );
		
		this.CreateDictionaries();
		this.Save();
		
		return;
	}

	public string currentLevelControlResource
    {
		get
        {
			return GetString("CurrentLevelControlResource");
        }
		set
        {
			SetString("CurrentLevelControlResource", value);
		}
    }

	public List<PlayerType> currentLevelRoster
    {
		get
        {
			List<PlayerType> roster = new List<PlayerType>();

			string stringvalue0 = GetString("CurrentLevelPlayer0");
			if ( !string.IsNullOrEmpty( stringvalue0 ) )
				roster.Add((PlayerType)Enum.Parse(typeof(PlayerType), stringvalue0));

			string stringvalue1 = GetString("CurrentLevelPlayer1");
			if (!string.IsNullOrEmpty(stringvalue1))
				roster.Add((PlayerType)Enum.Parse(typeof(PlayerType), stringvalue1));

			string stringvalue2 = GetString("CurrentLevelPlayer2");
			if (!string.IsNullOrEmpty(stringvalue2))
				roster.Add((PlayerType)Enum.Parse(typeof(PlayerType), stringvalue2));

			string stringvalue3 = GetString("CurrentLevelPlayer3");
			if (!string.IsNullOrEmpty(stringvalue3))
				roster.Add((PlayerType)Enum.Parse(typeof(PlayerType), stringvalue3));

			return roster;
        }
		set
        {
			SetString("CurrentLevelPlayer0", "");
			SetString("CurrentLevelPlayer1", "");
			SetString("CurrentLevelPlayer2", "");
			SetString("CurrentLevelPlayer3", "");

			// Slots are cleared first, so a shorter roster leaves no stale players behind. Only
			// the first four entries are stored.
			if (value.Count == 1)
			{
				SetString("CurrentLevelPlayer0", value[0].ToString());
			}
			else if (value.Count > 1)
            {
				SetString("CurrentLevelPlayer0", value[0].ToString());
				SetString("CurrentLevelPlayer1", value[1].ToString());

				if (value.Count > 2)
				{
					SetString("CurrentLevelPlayer2", value[2].ToString());
				}

				if (value.Count > 3)
				{
					SetString("CurrentLevelPlayer3", value[3].ToString());
				}

			}
			
        }
    }


	public bool GetLevelComplete( string levelName )
    {
		// The stored list is reparsed on every call. An empty or missing value deserializes to
		// null and is treated as "not complete".
		missionsCompleted = JsonConvert.DeserializeObject<List<string>>( GetString( "MissionHistory" ) );

		if (missionsCompleted == null)
        {
			return false;
        }

        return missionsCompleted.Contains(levelName);
    }

	public void SetLevelComplete( string levelName, bool save = true, bool isComplete = true, bool clearConvoData = true )
	{
		// if first time completing level, clear the skip option for this level
		SetLevelSkipped( levelName, false, false );

		// if first time completing level, clear convos that need to say persist... and new convo data
		if ( clearConvoData && isComplete )
        {
			ClearNonPersistConversations();
			ClearNewConversationData();
		}

		missionsCompleted = JsonConvert.DeserializeObject<List<string>>( GetString( "MissionHistory" ) );

		if ( missionsCompleted == null )
		{
			missionsCompleted = new List<string>();
		}

		if ( isComplete )
		{
			if ( !missionsCompleted.Contains( levelName ) )
			{
				missionsCompleted.Add( levelName );
			}
		}
		else
		{
			missionsCompleted.Remove( levelName );
		}

		string serializedMissions = JsonConvert.SerializeObject( missionsCompleted );
		SetString( "MissionHistory", serializedMissions );

		if ( save )
		{
			Save();
		}
	}


	public List<string> GetLevelCompleteHistory()
	{
		List<string> history = JsonConvert.DeserializeObject<List<string>>(GetString("MissionHistory"));

		if ( history == null )
		{
			return new List<string>();
		}

		return history;
	}

	public bool GetLevelSkipped( string levelName )
	{
		missionsSkipped = JsonConvert.DeserializeObject<List<string>>( GetString( "SkippedMissionHistory" ) );

		if ( missionsSkipped == null )
		{
			return false;
		}

		return missionsSkipped.Contains( levelName );
	}

	public void SetLevelSkipped( string levelName, bool save = true, bool isComplete = true )
	{
		missionsSkipped = JsonConvert.DeserializeObject<List<string>>( GetString( "SkippedMissionHistory" ) );

		if ( missionsSkipped == null )
		{
			missionsSkipped = new List<string>();
		}

		if ( isComplete )
		{
			if ( !missionsSkipped.Contains( levelName ) )
			{
				missionsSkipped.Add( levelName );
			}
		}
		else
		{
			missionsSkipped.Remove( levelName );
		}

		string serializedMissions = JsonConvert.SerializeObject( missionsSkipped );
		SetString( "SkippedMissionHistory", serializedMissions );

		if ( save )
		{
			Save();
		}
	}

	public List<string> GetLevelSkippedHistory()
	{
		List<string> history = JsonConvert.DeserializeObject<List<string>>( GetString( "SkippedMissionHistory" ) );

		if ( history == null )
		{
			return new List<string>();
		}

		return history;
	}

	public int GetNumTimesFailedLevel(string levelName)
    {
		int result = 0;

		// Only one level's failures are tracked at a time. Failing a different level restarts the
		// count at 1 under the new level name.
		if (GetString("TrackingNumFailsForLevel") == levelName)
        {
			result = GetInt("TrackingNumFailsCount");
		}

		return result;
    }

	public int GetNumTimesFailedLevelAndIncrement(string levelName)
	{
		int result = 0;

		if (GetString("TrackingNumFailsForLevel") == levelName)
		{
			result = GetInt("TrackingNumFailsCount");
			result++;
			SetInt("TrackingNumFailsCount", result);
			Save();
		}
		else
		{
			SetString("TrackingNumFailsForLevel", levelName);
			result = 1;
			SetInt("TrackingNumFailsCount", result);
			Save();
		}

		return result;
	}

	public void ResetNumTimesFailedLevel()
    {
		SetInt("TrackingNumFailsCount", 0);
		Save();
	}

	/// <summary>
	/// Sets the player purchased perks.
	/// </summary>
	/// <param name="playerType">Player type.</param>
	/// <param name="purchasedPerkString">Purchased perk string.</param>
	public void SetPlayerPurchasedPerks( PlayerType playerType, string purchasedPerkString, bool doSave = true )
	{
		instance.SetString( playerType + "_PERKS_PURCHASED", purchasedPerkString );
		if (doSave)
        {
			instance.Save();
        }
	}

	/// <summary>
	/// Gets the player purchased perks.
	/// </summary>
	/// <returns>The player purchased perks.</returns>
	/// <param name="playerType">Player type.</param>
	public string GetPlayerPurchasedPerks( PlayerType playerType )
	{
		return instance.GetString( playerType + "_PERKS_PURCHASED" );
	}

	public bool GetGameTipsDisabled()
    {
        return GetBool("GameTipsDisabled", false);
    }

	public void SetGameTipsDisabled(bool value, bool save = true)
    {
		SetBool("GameTipsDisabled", value);
		if (save)
        {
			Save();
		}
    }

	public void SavePlayerStats( PlayerStateControl player, bool doSave = true )
	{
		if ( player )
		{
			// Prefab-only characters never write stats, so the save keeps whatever was stored
			// earlier.
			if ( player.usePrefabStatsOnly )
			{
				return;
			}

			CharacterInfo info = player.GetCharacterInfo();
			// crash when retry from start
			if ( info == null )
				return;

			SavePlayerStats ( info, doSave );
		}
	}

	public void SavePlayerStats( CharacterInfo info, bool doSave = true ) {
		PlayerType type = info.playerType;

		string stats = JsonConvert.SerializeObject( info );
		string masterKey = type + "_STATS";

		SetString( masterKey, stats );
		// The HAS_STATS flag is what LoadPlayerStats checks first. Stats written under the key
		// without this flag would be ignored.
		SetBool ( "HAS_STATS_" + info.playerType, true );
		
		if (doSave)
        {
			this.Save();
        }
		
		return;
	}

	public CharacterInfo LoadPlayerStats(PlayerType playerType)
	{
		CharacterInfo info = null;

		if (GetBool("HAS_STATS_" + playerType.ToString()))
        {
			string statsKey = playerType.ToString() + "_STATS";

			info = JsonConvert.DeserializeObject<CharacterInfo>(GetString(statsKey));
		}

		// Older stat records have baseMaxHealth 0. They are patched from the prefab and saved at
		// once, so loading can cause a disk write.
		if ( info != null && info.baseMaxHealth == 0 )
		{
			info.baseMaxHealth = GetPlayerBaseMaxHealth( playerType );
			SavePlayerStats( info, true );
		}

		return info;
	}

	private int GetPlayerBaseMaxHealth( PlayerType player )
	{
		GameObject playerPrefab = null;
		PlayerStateControl playerStateControl = null;
		if ( player == PlayerType.Rose )
		{
			playerPrefab = Resources.Load( "Prefabs/PlayerControl/RosePlayerControl" ) as GameObject;
		}
		else if ( player == PlayerType.Wolf )
		{
			playerPrefab = Resources.Load( "Prefabs/PlayerControl/WolfPlayerControl" ) as GameObject;
		}
		else if ( player == PlayerType.Seven )
		{
			playerPrefab = Resources.Load( "Prefabs/PlayerControl/SevenPlayerControl" ) as GameObject;
		}
		else if ( player == PlayerType.Doc )
		{
			playerPrefab = Resources.Load( "Prefabs/PlayerControl/DocPlayerControl" ) as GameObject;
		}
		if ( playerPrefab != null )
		{
			playerStateControl = playerPrefab.GetComponent<PlayerStateControl>();
		}
		if ( playerStateControl != null )
		{
			return playerStateControl.BaseMaxHealth;
		} else
		{
			return 0;
		}
	}

	public bool GetHasPatchedBaseMaxHealth () {
		return GetBool( "HAS_PATCHED_BASE_MAX_HEALTH", false );
	}

	public void SetHasPatchedBaseMaxHealth ( bool done ) {
		SetBool( "HAS_PATCHED_BASE_MAX_HEALTH", done );
	}

	public void SetupDefaultCharacterStatsIfNecessary()
	{
		// Always false, so defaults are written only for characters that have no saved stats.
		bool forceUpdate = false; // version 2.0.0 updates to the Hard difficulty setup

		// The flag is seeded only when it is missing, so an existing choice is never overwritten.
		if (!ContainsKey( "NitriumUpgradesLocked" ))
		{
			SetNitriumUpgradesLocked( true );
		}

		List<PlayerType> players = new List<PlayerType> ();
		players.Add ( PlayerType.Rose );
		players.Add ( PlayerType.Wolf );
		players.Add ( PlayerType.Seven );
		players.Add ( PlayerType.Doc );

		foreach ( PlayerType playerType in players ) {
			var loadedPlayerStats = LoadPlayerStats( playerType );
			if ( (loadedPlayerStats == null) || forceUpdate ) {
				GameObject playerPrefab = null;

				PlayerStateControl playerStateControl = null;
				if (playerType ==  PlayerType.Rose) {
					playerPrefab = Resources.Load( "Prefabs/PlayerControl/RosePlayerControl") as GameObject;
				} else if (playerType == PlayerType.Wolf) {
					playerPrefab = Resources.Load( "Prefabs/PlayerControl/WolfPlayerControl") as GameObject;
				} else if (playerType == PlayerType.Seven) {
					playerPrefab = Resources.Load( "Prefabs/PlayerControl/SevenPlayerControl") as GameObject;
				} else if (playerType == PlayerType.Doc) {
					playerPrefab = Resources.Load( "Prefabs/PlayerControl/DocPlayerControl") as GameObject;
				}

				if (playerPrefab != null) {
					playerStateControl = playerPrefab.GetComponent<PlayerStateControl>();
				}

				if ( playerStateControl != null) {
					CharacterInfo info = playerStateControl.GetCharacterInfo();
					info.weaponName = "";
					info.playerType = playerStateControl.playerType;
					// Easy difficulty scales defaults at creation time. SetDifficulty adjusts
					// stats that already exist.
					if ( SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy ) {
						info.AdjustPerDifficulty( SaveControl.Difficulty.Easy );
					}
					SavePlayerStats( info, true );

					// The purchased-powers list is emptied before the default powers are re-added.
					// Slot 4 holds the justice power.
					instance.SetString( playerStateControl.playerType + "-POWERS", "" );
					SetPlayerSpecialPower( playerType, 0, playerStateControl.defaultPower0, false );
					PurchaseSpecialPower( playerType, playerStateControl.defaultPower0, false );

					SetPlayerSpecialPower( playerType, 1, playerStateControl.defaultPower1, false );
					PurchaseSpecialPower( playerType, playerStateControl.defaultPower1, false );

					SetPlayerSpecialPower( playerType, 2, playerStateControl.defaultPower2, false );
					PurchaseSpecialPower( playerType, playerStateControl.defaultPower2, false );

					SetPlayerSpecialPower( playerType, 3, playerStateControl.defaultPower3, false );
					PurchaseSpecialPower( playerType, playerStateControl.defaultPower3, false );

					SetPlayerSpecialPower( playerType, 4, playerStateControl.defaultPowerJustice, false );
					PurchaseSpecialPower( playerType, playerStateControl.defaultPowerJustice, false );

					Save();
				}
				else {
					Debug.LogError( "SaveControl could not initialise default player stats for " + playerType );
				}

			}
		}

		if ( !ContainsKey( "MONEY" ) ) {
			SetDefaultCash ();
		}

		// Rose's weapon list is used as the marker for whether any default weapons exist. If it is
		// missing or empty, every character's default weapon list is rewritten.
		List<WeaponInfo> weapons = GetWeapons ( PlayerType.Rose );
		if ( (weapons == null) || (weapons.Count == 0) ) {
			SetDebugWeapons();
		}

		Save();
	}

	public void SetupDefaultCharacterStats(PlayerType player, bool doSave = true)
    {
		GameObject playerPrefab = null;

		PlayerStateControl playerStateControl = null;
		if (player == PlayerType.Rose)
		{
			playerPrefab = Resources.Load("Prefabs/PlayerControl/RosePlayerControl") as GameObject;
		}
		else if (player == PlayerType.Wolf)
		{
			playerPrefab = Resources.Load("Prefabs/PlayerControl/WolfPlayerControl") as GameObject;
		}
		else if (player == PlayerType.Seven)
		{
			playerPrefab = Resources.Load("Prefabs/PlayerControl/SevenPlayerControl") as GameObject;
		}
		else if (player == PlayerType.Doc)
		{
			playerPrefab = Resources.Load("Prefabs/PlayerControl/DocPlayerControl") as GameObject;
		}

		if (playerPrefab != null)
		{
			playerStateControl = playerPrefab.GetComponent<PlayerStateControl>();
		}

		if (playerStateControl != null)
		{
			CharacterInfo info = playerStateControl.GetCharacterInfo();
			info.weaponName = "";

			if (player == PlayerType.Rose)
            {
				info.weaponName = "RoseAntiqueDotanuki";
			}
			else if (player == PlayerType.Wolf)
            {
				info.weaponName = "WolfChokeGun";
			}
			else if (player == PlayerType.Doc)
            {
				info.weaponName = "DocTuffGloves";
			}
			else if (player == PlayerType.Seven)
            {
				info.weaponName = "SevenIronCrown";
			}

			SetString("WEAPONS-" + player.ToString(), "");
			// GetWeaponInfoFromResource returns null when the prefab is missing, and the list then
			// holds a null entry.
			WeaponInfo[] weapons = new WeaponInfo[]{ GetWeaponInfoFromResource(info.weaponName) };
			SetWeapons( player, new List<WeaponInfo>(weapons) );

			info.playerType = playerStateControl.playerType;
			if ( SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy ) {
				info.AdjustPerDifficulty( SaveControl.Difficulty.Easy );
			}
			SavePlayerStats(info, true);

			SetPlayerPurchasedPerks( player, "", false );
			SetString( playerStateControl.playerType + "-POWERSUNLOCKED", "" );
			SetString( playerStateControl.playerType + "-POWERS", "" );

			SetPowerUnlocked( player, playerStateControl.defaultPower0, true, false );
			PurchaseSpecialPower(player, playerStateControl.defaultPower0, false);
			SetPlayerSpecialPower( player, 0, playerStateControl.defaultPower0, false );

			SetPowerUnlocked( player, playerStateControl.defaultPower1, true, false );
			PurchaseSpecialPower(player, playerStateControl.defaultPower1, false);
			SetPlayerSpecialPower( player, 1, playerStateControl.defaultPower1, false );

			SetPowerUnlocked( player, playerStateControl.defaultPower2, true, false );
			PurchaseSpecialPower(player, playerStateControl.defaultPower2, false);
			SetPlayerSpecialPower(player, 2, playerStateControl.defaultPower2, false);


			SetPowerUnlocked( player, playerStateControl.defaultPower3, true, false );
			SetPlayerSpecialPower( player, 3, playerStateControl.defaultPower3, false );
			PurchaseSpecialPower(player, playerStateControl.defaultPower3, false);

			SetPowerUnlocked( player, playerStateControl.defaultPowerJustice, true, false );
			PurchaseSpecialPower( player, playerStateControl.defaultPowerJustice, false );
			SetPlayerSpecialPower( player, 4, playerStateControl.defaultPowerJustice, false ); //ignore overwrite

			if (doSave)
            {
				Save();
			}
		}
		else
		{
			Debug.LogError("SaveControl could not initialise default player stats for " + player);
		}

	}

	public void SetDefaultCash()
	{
		SetMoney( 0 );
		// we want default value as 0
		SetMoneyDisplayedInMap( 0, false );
	}

	public void SetDebugWeapons()
	{
		List<WeaponInfo> roseWeaponInfo = new List<WeaponInfo>();
		WeaponInfo antiqueDotanuki = new WeaponInfo();

		antiqueDotanuki.weaponName = "RoseAntiqueDotanuki";

		roseWeaponInfo.Add( antiqueDotanuki );

		SetWeapons( PlayerType.Rose, roseWeaponInfo );

		List<WeaponInfo> sevenWeaponInfo = new List<WeaponInfo>();
		WeaponInfo ironCrown = new WeaponInfo();

		ironCrown.weaponName = "SevenIronCrown";

		sevenWeaponInfo.Add( ironCrown );

		SetWeapons( PlayerType.Seven, sevenWeaponInfo );

		List<WeaponInfo> docWeaponInfo = new List<WeaponInfo>();
		WeaponInfo tuffGloves = new WeaponInfo();

		tuffGloves.weaponName = "DocTuffGloves";

		docWeaponInfo.Add( tuffGloves );

		SetWeapons( PlayerType.Doc, docWeaponInfo );

		List<WeaponInfo> wolfWeaponInfo = new List<WeaponInfo>();
		WeaponInfo chokeGun = new WeaponInfo();

		chokeGun.weaponName = "WolfChokeGun";

		wolfWeaponInfo.Add( chokeGun );

		SetWeapons( PlayerType.Wolf, wolfWeaponInfo );

		SetEquippedWeapon( PlayerType.Rose, "RoseAntiqueDotanuki" );
		SetEquippedWeapon( PlayerType.Wolf, "WolfChokeGun" );
		SetEquippedWeapon( PlayerType.Seven, "SevenIronCrown" );
		SetEquippedWeapon( PlayerType.Doc, "DocTuffGloves" );
	}

	public void SetDebugPowers()
	{
		List<string> rosePowers = new List<string>();
		List<string> wolfPowers = new List<string>();
		List<string> sevenPowers = new List<string>();
		List<string> docPowers = new List<string>();

		//Rose
		rosePowers.Add( "SpecialWaveBlade" );
		rosePowers.Add( "SpecialMeleeRush" );
		rosePowers.Add( "SpecialRampage" );
		rosePowers.Add( "SpecialBladeStorm" );
		rosePowers.Add( "SpecialBladeFocus" );
		rosePowers.Add( "SpecialBallisticShield" );
		rosePowers.Add( "SpecialBleedAttack" );
		rosePowers.Add( "SpecialFireBlade" );
		rosePowers.Add( "SpecialIronShirt" );
		rosePowers.Add( "SpecialBladesOfJustice" );

		//Wolf
		wolfPowers.Add( "SpecialRicochet" );
		wolfPowers.Add( "SpecialOrbitalStrike" );
		wolfPowers.Add( "SpecialLuckyShot" );
		wolfPowers.Add( "SpecialOverwatch" );
		wolfPowers.Add( "SpecialPointBlankShot" );
		wolfPowers.Add( "SpecialStickyBomb" );
		wolfPowers.Add( "SpecialRPG" );
		wolfPowers.Add( "SpecialTranquiliserDart" );
		wolfPowers.Add( "SpecialEmpRound" );
		wolfPowers.Add( "SpecialAccuracyRush" );
		wolfPowers.Add( "SpecialAccuracyBoost" );
		wolfPowers.Add( "SpecialPiercingShot" );
		wolfPowers.Add( "SpecialBulletCatch" );
		wolfPowers.Add( "SpecialSatelliteStrike" );
		// Stored in Doc's list, not Wolf's.
		docPowers.Add( "SpecialRangedRush" );


		//Seven
		sevenPowers.Add( "SpecialTouchOfFear" );
		sevenPowers.Add( "SpecialTerrorise" );
		sevenPowers.Add( "SpecialSuicidePact" );
		sevenPowers.Add( "SpecialDeathTouch" );
		sevenPowers.Add( "SpecialPsychicScream" );
		sevenPowers.Add( "SpecialMindStorm" );
		sevenPowers.Add( "SpecialVoidRift" );
		sevenPowers.Add( "SpecialClearMind" );
		sevenPowers.Add( "SpecialReflect" );
		sevenPowers.Add( "SpecialLevitate" );
		sevenPowers.Add( "SpecialMindRush" );
		sevenPowers.Add( "SpecialTeleport" );
		sevenPowers.Add( "SpecialDomination" );

		//Doc
		docPowers.Add( "SpecialHeal" );
		docPowers.Add( "SpecialCannonFist" );
		docPowers.Add( "SpecialCriticalFocus" );
		docPowers.Add( "SpecialExplosiveTouch" );
		docPowers.Add( "SpecialKnockbackPunch" );
		docPowers.Add( "SpecialGroundPunch" );
		docPowers.Add( "SpecialBlazingFist" );
		docPowers.Add( "SpecialTransfusion" );
		docPowers.Add( "SpecialDetox" );
		docPowers.Add( "SpecialRegen" );
		docPowers.Add( "SpecialTacticalScramble" );
		docPowers.Add( "SpecialHealthRush" );
		docPowers.Add( "SpecialMeleeFocus" );
		docPowers.Add( "SpecialPathOfPeace" );
		docPowers.Add( "SpecialStrengthOfMind" );
		docPowers.Add( "SpecialStrengthOfBody" );

		SetPurchasedSpecialPowers( PlayerType.Rose, rosePowers );
		SetPurchasedSpecialPowers( PlayerType.Wolf, wolfPowers );
		SetPurchasedSpecialPowers( PlayerType.Seven, sevenPowers );
		SetPurchasedSpecialPowers( PlayerType.Doc, docPowers );

		//rose should have some, as should the rest of the characters
		SetPlayerSpecialPower( PlayerType.Rose, 0, "SpecialBladeFocus", false );
		SetPlayerSpecialPower( PlayerType.Rose, 1, "SpecialWaveBlade", false );
		SetPlayerSpecialPower( PlayerType.Rose, 2, "SpecialFireBlade", false );
		SetPlayerSpecialPower( PlayerType.Rose, 3, "SpecialMeleeRush", false );

		SetPlayerSpecialPower( PlayerType.Wolf, 0, "SpecialPiercingShot", false );
		SetPlayerSpecialPower( PlayerType.Wolf, 1, "SpecialRPG", false );
		SetPlayerSpecialPower( PlayerType.Wolf, 2, "SpecialEmpRound", false );
		SetPlayerSpecialPower( PlayerType.Wolf, 3, "SpecialOverwatch", false );

		SetPlayerSpecialPower( PlayerType.Seven, 0, "SpecialTouchOfFear", false );
		SetPlayerSpecialPower( PlayerType.Seven, 1, "SpecialPsychicScream", false );
		SetPlayerSpecialPower( PlayerType.Seven, 2, "SpecialReflect", false );
		SetPlayerSpecialPower( PlayerType.Seven, 3, "SpecialTeleport", false );

		SetPlayerSpecialPower( PlayerType.Doc, 0, "SpecialCriticalFocus", false );
		SetPlayerSpecialPower( PlayerType.Doc, 1, "SpecialGroundPunch", false );
		SetPlayerSpecialPower( PlayerType.Doc, 2, "SpecialHeal", false );
		SetPlayerSpecialPower( PlayerType.Doc, 3, "SpecialMeleeRush", false );

	}

	/// <summary>
	/// Sets/Records a Convo entry as viewed
	/// </summary>
	/// <param name="convoName"></param>
	/// <param name="save"></param>
	public void ConversationViewed( string convoName, bool save = false )
	{
		List<string> convoViewedList = GetAllConversationsViewed();
		if ( !convoViewedList.Contains( convoName ) )
		{
			convoViewedList.Add( convoName );
		}
		string serializedConvoViewList = JsonConvert.SerializeObject( convoViewedList );
		SetString( "ConversationsViewed", serializedConvoViewList );
		if ( save )
		{
			Save();
		}
	}

	/// <summary>
	/// Gets the boolean state of the conversation being viewed or not
	/// </summary>
	/// <param name="convoName">Convo name.</param>
	public bool GetConversationViewed( string convoName )
	{
		List<string> conversationList = GetAllConversationsViewed();
		return conversationList.Contains( convoName );

	}

	/// <summary>
	/// Gets the all conversations viewed from Json storage
	/// </summary>
	/// <returns>The all conversations viewed.</returns>
	public List<string> GetAllConversationsViewed()
	{
		List<string> conversationViews = JsonConvert.DeserializeObject<List<string>>( GetString( "ConversationsViewed" ) );

		if ( conversationViews == null )
		{
			return new List<string>();
		}
		return conversationViews;
	}

	/// <summary>
	/// Sets the players money.
	/// </summary>
	public void SetMoney( int money )
	{
		SetInt( "MONEY", money );
	}

	/// <summary>
	/// Adds money to the player.
	/// </summary>
	public void AddMoney( int amount )
	{
		int money = GetInt( "MONEY" );
		money += amount;
		
		SetInt( "MONEY", money );
	}
	
	/// <summary>
	/// Gets the players money.
	/// </summary>
	/// <returns>The money.</returns>
	public int GetMoney()
	{
		return GetInt( "MONEY" );
	}

	/// <summary>
	/// Gets the money displayed in map in Shop UI. We want to only display newly awarded money for each level, 
	/// and not carry this UI item between levels. But we need to reset this varialbe only when the player exits out of this level
	/// and not between level starts and exits like losing a level or having a failure and retrying again.
	/// </summary>
	/// <returns>The money displayed in map.</returns>
	public int GetMoneyDisplayedInMap()
	{
		return GetInt( "MONEY_DISPLAYED_ON_MAP" );
	}

	public void SetMoneyDisplayedInMap( int value, bool save = true )
	{
		SetInt( "MONEY_DISPLAYED_ON_MAP", value );
		if (save)
        {
			Save();
        }
	}

	public void AddGemShards( Gem.GemColour colour, int amount, bool doSave = false )
	{
		int shards = GetGemShards( colour );
		shards += amount;
		// Shard counts are clamped at 0, so removing more than is held empties the count without
		// going negative.
		if ( shards < 0 ) {
			shards = 0;
		}
		SetInt( "SHARDS_" + colour.ToString(), shards );
		if (doSave)
        {
			Save();
        }
	}


	public int GetGemShards( Gem.GemColour colour )
	{
		return GetInt( "SHARDS_" + colour.ToString() );
	}

	public void UnlockRecipe(string id)
	{
		List<string> unlockedRecipes = GetUnlockedRecipes();

		if (unlockedRecipes == null)
			unlockedRecipes = new List<string>();

		if (!unlockedRecipes.Contains(id))
			unlockedRecipes.Add(id);

		string data = JsonConvert.SerializeObject(unlockedRecipes);
		SetString("RECIPES", data);
	}

	public List<string> GetUnlockedRecipes()
	{
		return JsonConvert.DeserializeObject<List<string>>(GetString("RECIPES"));
	}

	public void  SetGemMeltdownUnlocked(bool unlocked)
    {
		SetBool("GEM_MELTDOWN_UNLOCKED", unlocked);
    }

	public bool GetGemMeltdownUnlocked()
    {
		return GetBool("GEM_MELTDOWN_UNLOCKED");
    }

	public int GetMinutesSinceLastFudgedCritical()
	{
		string lastFudgeDateTimeStr = GetString("DATETIME_LAST_FUDGED_CRIT");
		if (!string.IsNullOrEmpty(lastFudgeDateTimeStr))
		{
			DateTime lastFudgeDateTime = SaveStringToDateTime(lastFudgeDateTimeStr);
			DateTime currDateTime = System.DateTime.Now;
			// Minutes are truncated toward zero. Example: 90 seconds gives 1. A clock set
			// backwards gives a negative value.
			int minutesSinceLastFudge = (int)(currDateTime - lastFudgeDateTime).TotalMinutes;
			return minutesSinceLastFudge;
		}
		return 0;
	}

	public int GetMinutesSinceLastFudgedLuckyShot()
	{
		string lastFudgeDateTimeStr = GetString("DATETIME_LAST_FUDGED_LUCKYSHOT");
		if (!string.IsNullOrEmpty(lastFudgeDateTimeStr))
		{
			DateTime lastFudgeDateTime = SaveStringToDateTime(lastFudgeDateTimeStr);
			DateTime currDateTime = System.DateTime.Now;
			int minutesSinceLastFudge = (int)(currDateTime - lastFudgeDateTime).TotalMinutes;
			return minutesSinceLastFudge;
		}
		return 0;
	}

	public void SaveTimeDateNaggedshops()
	{
		DateTime dateTime = DateTime.Now;
		SetString("DATETIME_LAST_NAGGED_SHOPS", DateTimeToSaveString( dateTime ) );
	}

	public int GetMinutesSinceLastNaggedShops()
	{
		string lastFudgeDateTimeStr = GetString("DATETIME_LAST_NAGGED_SHOPS");
		if (!string.IsNullOrEmpty(lastFudgeDateTimeStr))
		{
			DateTime lastFudgeDateTime = SaveStringToDateTime(lastFudgeDateTimeStr);
			DateTime currDateTime = System.DateTime.Now;
			int minutesSinceLaststopNag = (int)(currDateTime - lastFudgeDateTime).TotalMinutes;
			return minutesSinceLaststopNag;
		}
		// This nag check returns -1 when it has never run, and the visit checks return 0. Callers
		// can tell "never" apart from "just now" only here and in the Android review check.
		return -1;
	}

	public void SaveTimeDateNaggedAndroidReview()
	{
		DateTime dateTime = DateTime.Now;
		SetString("DATETIME_LAST_NAGGED_ANDROID_REVIEW", DateTimeToSaveString( dateTime ));
	}

	public int GetMinutesSinceLastNaggedAndroidReview()
	{
		string lastFudgeDateTimeStr = GetString("DATETIME_LAST_NAGGED_ANDROID_REVIEW");
		if (!string.IsNullOrEmpty(lastFudgeDateTimeStr))
		{
			DateTime lastFudgeDateTime = SaveStringToDateTime(lastFudgeDateTimeStr);
			DateTime currDateTime = System.DateTime.Now;
			int minutesSinceLastFudge = (int)(currDateTime - lastFudgeDateTime).TotalMinutes;
			return minutesSinceLastFudge;
		}
		return -1;
	}

	public void SaveTimeDateVisitedPowerShop()
	{
		DateTime dateTime = DateTime.Now;
		SetString("DATETIME_VISITED_POWERSHOP", DateTimeToSaveString( dateTime ));
	}

	public int GetMinutesSinceLastVisitedPowerShop()
	{
		string last = GetString("DATETIME_VISITED_POWERSHOP");

		if (!string.IsNullOrEmpty(last))
		{
			DateTime lastVisit = SaveStringToDateTime(last);
			DateTime currDateTime = System.DateTime.Now;
			int mins = (int)(currDateTime - lastVisit).TotalMinutes;
			return mins;
		}

		return 0;
	}

	public void SaveTimeDateVisitedArmoury()
	{
		DateTime dateTime = DateTime.Now;
		SetString("DATETIME_VISITED_ARMOURY", DateTimeToSaveString( dateTime ));
	}

	public int GetMinutesSinceLastVisitedArmoury()
	{
		string last = GetString("DATETIME_VISITED_ARMOURY");

		if (!string.IsNullOrEmpty(last))
		{
			DateTime lastVisit = SaveStringToDateTime(last);
			DateTime currDateTime = System.DateTime.Now;
			int mins = (int)(currDateTime - lastVisit).TotalMinutes;
			return mins;
		}

		return 0;

	}

	public void SaveTimeDateVisitedUpgrades()
	{
		DateTime dateTime = DateTime.Now;
		SetString("DATETIME_VISITED_UPGRADES", DateTimeToSaveString( dateTime ));
	}

	public int GetMinutesSinceLastVisitedUpgrades()
	{
		string last = GetString("DATETIME_VISITED_UPGRADES");

		if (!string.IsNullOrEmpty(last))
		{
			DateTime lastVisit = SaveStringToDateTime(last);
			DateTime currDateTime = System.DateTime.Now;
			int mins = (int)(currDateTime - lastVisit).TotalMinutes;
			return mins;
		}

		return 0;
	}
	public int GetTokenCount(PlayerType playerType)
    {
		return GetInt("TokensEarned_" + playerType.ToString());
	}

	public void SetTokenCount(PlayerType playerType, int amount, bool save = true)
    {
		SetInt("TokensEarned_" + playerType, amount);
		if (save)
			Save();
    }

	public void AddTokensForPlayer(PlayerType playerType, int amount, bool save = true)
    {
		int result = GetTokenCount(playerType);
		result += amount;

		if (result < 0)
		{
			result = 0;
		}

		SetTokenCount(playerType, result, save);

	}

	public void AddTokensAll( int amount, bool save = true ) {
		AddTokensForPlayer( PlayerType.Rose, amount, false );
		AddTokensForPlayer( PlayerType.Wolf, amount, false );
		AddTokensForPlayer( PlayerType.Doc, amount, false );
		AddTokensForPlayer( PlayerType.Seven, amount, false );
		if ( save ) {
			Save();
		}
	}

	public void SaveMapState(MapMissionSequence.MapState mapState)
    {
		string serializedMap = JsonConvert.SerializeObject( mapState );
		SetString("MapState", serializedMap );
		Save();
    }

	public MapMissionSequence.MapState LoadMapState()
    {
		string serializedMap = GetString("MapState");
		if (!string.IsNullOrEmpty(serializedMap))
        {
            return JsonConvert.DeserializeObject<MapMissionSequence.MapState>(serializedMap);
        }
		return null;
    }

	public void DeleteMapState(bool save = true)
    {
		SetString("MapState", "");
		if (save)
			Save();
    }

	public void SetMapActivityComplete( MapActivity activity, bool isComplete = true, bool doSave = true )
    {
		// The key includes the current map area, so MapMasterControl.instance and its
		// chapterSequence must be set before any of these activity methods are called.
		string key = MapMasterControl.instance.chapterSequence.mapAreaName + "_ActivityCompleted_" + activity.name;
		SetBool(key, isComplete);
		if (doSave)
			Save();
    }

	public bool GetMapActivityComplete(MapActivity activity)
    {
		string keyValue = MapMasterControl.instance.chapterSequence.mapAreaName + "_ActivityCompleted_" + activity.name;
		return GetBool( keyValue );
    }


	public void SetMapActivityLocked(MapActivity activity, bool isLocked = true)
    {
		string key = MapMasterControl.instance.chapterSequence.mapAreaName + "_ActivityLocked_" + activity.name;
		SetBool(key, isLocked);
		Save();
    }

	public bool GetMapActivityLocked(MapActivity activity)
    {
		string keyValue = MapMasterControl.instance.chapterSequence.mapAreaName + "_ActivityLocked_" + activity.name;
		return GetBool(keyValue);
    }

	public void SetMapActivityTimesLaunched(MapActivity activity, int numTimesLaunched)
    {
		string key = MapMasterControl.instance.chapterSequence.mapAreaName + "_ActivityLaunched_" + activity.name;
		SetInt(key, numTimesLaunched);
		Save();
    }

	public int GetMapActivityTimesLaunched( MapActivity activity )
    {
		string keyValue = MapMasterControl.instance.chapterSequence.mapAreaName + "_ActivityLaunched_" + activity.name;
		return GetInt(keyValue);
    }

	public void SetMapActivityWasEvaluatedOnce( MapActivity activity )
	{
		string key = MapMasterControl.instance.chapterSequence.mapAreaName + "_ActivityEvaluated_" + activity.name;
		SetBool( key, true );
		Save();
	}

    public void DebugRemoveMapActivityEntries()
    {
    }
	
	/// <summary>
	/// Call when player gets a critical.
	/// Will generate a timestamp to measure if they've received one for long enough
	/// on the next attempt to get a critical.
	/// </summary>
	public void FudgedCritical()
	{
		DateTime dateTime = DateTime.Now;
		SetString("DATETIME_LAST_FUDGED_CRIT", DateTimeToSaveString( dateTime ));
		Save();
	}

	/// <summary>
	/// Call when player gets a lucky shot.
	/// Will generate a timestamp to measure if they've received one for long enough
	/// on the next attempt to get a lucky shot.
	/// </summary>
	public void FudgedLuckyShot()
	{
		DateTime dateTime = DateTime.Now;
		SetString("DATETIME_LAST_FUDGED_LUCKYSHOT", DateTimeToSaveString( dateTime ));
		Save();
	}

	/// <summary>
	/// Increment the justice coin counter for the player
	/// </summary>
	/// <param name="playerType"></param>
	/// <param name="maxJustice"></param>
	public void JusticeCoinPickedUp(PlayerType playerType, int maxJustice = 5)
	{
		string masterKey = "JUSTICE_" + playerType.ToString();
		int justiceCount = GetInt( masterKey );
		justiceCount++;

		// A pickup past the cap is ignored and not clamped. Example: with maxJustice 5 and a count
		// of 5, the count stays 5.
		if ( justiceCount <= maxJustice )
			SetInt( masterKey, justiceCount );
	}

	/// <summary>
	/// Used for debug
	/// </summary>
	/// <param name="playerType"></param>
	/// <param name="maxJustice"></param>
	public void AddJusticeCoins(PlayerType playerType, int amount, int maxJustice = 5)
	{
		string masterKey = "JUSTICE_" + playerType.ToString();
		int justiceCount = GetInt( masterKey );
		justiceCount += amount;

		if (justiceCount < 0)
			justiceCount = 0;

		if ( justiceCount > maxJustice )
			justiceCount = maxJustice;

		SetInt( masterKey, justiceCount );
	}


	/// <summary>
	/// Reset the player justice coin counter back to zero
	/// </summary>
	/// <param name="playerType"></param>
	public void ClearJusticeCoins(PlayerType playerType)
    {
		string masterKey = "JUSTICE_" + playerType.ToString();
		SetInt( masterKey, 0 );
	}

	/// <summary>
	/// Get the justice coin counter for the player
	/// </summary>
	/// <param name="playerType"></param>
	/// <returns></returns>
	public int GetJusticeCoins(PlayerType playerType)
    {
		string masterKey = "JUSTICE_" + playerType.ToString();
		return GetInt( masterKey );
	}

	public bool GetMissionComplete( string levelName, string missionName )
	{
		string masterKey = "COMPLETEDMISSION_" + levelName + "_" + missionName;

		return GetBool( masterKey, false );

	}

	public void SetMissionComplete( string levelName, string missionName, bool isComplete = true )
	{
		string masterKey = "COMPLETEDMISSION_" + levelName + "_" + missionName;

		SetBool( masterKey, isComplete );
	}

	public bool LiveHelpEnabled()
	{
		return GetBool( "LIVE_HELP", false );
	}

	public void SetLiveHelpEnabled( bool on, bool doSave = true )
	{
		SetBool( "LIVE_HELP", on );
		if (doSave)
        {
			Save();
		}
	}

	/// <summary>
	/// What a gem or shard is worth, in increments of gem pieces for crafting
	/// </summary>
	/// <param name="gemsPickedUp"></param>
	public void GemPickedUp(List<GemInfo> gemsPickedUp)
    {
		Dictionary<Gem.GemColour, int> gems = new Dictionary<Gem.GemColour, int>();

		for (int i=0; i<gemsPickedUp.Count; i++)
        {
			// Example: two gems, one shard and one crystal of the same colour add 1+1+2+3 = 7
			// shards of that colour.
			int shardsForGemSize = 1; //1 shard for a gem, 2 for a shard, 3 for a crystal

			if (gemsPickedUp[i].gemSize == Gem.GemSize.Shard)
            {
				shardsForGemSize = 2;
			}
			else if (gemsPickedUp[i].gemSize == Gem.GemSize.Crystal)
            {
				shardsForGemSize = 3;
			}

			if (!gems.ContainsKey(gemsPickedUp[i].gemColour))
            {
				gems.Add(gemsPickedUp[i].gemColour, shardsForGemSize);
            }
            else
            {
				gems[gemsPickedUp[i].gemColour] += shardsForGemSize;
            }
        }

		// Shard additions are summed per colour first, so each colour is written once, with no
		// save.
		foreach (KeyValuePair<Gem.GemColour, int> binnedGem in gems)
		{
			AddGemShards(binnedGem.Key, binnedGem.Value, false);
		}
	}



	/// <summary>
	/// Gets all Crafted Items in inventory organised in Dictionary by name, amount
	/// </summary>
	/// <returns>The Crafted items in inventory.</returns>
	public Dictionary<string, int> GetCraftedItemsInInventory()
	{
		Dictionary<string, int> craftedInventoryItems = JsonConvert.DeserializeObject<Dictionary<string, int> >(GetString("CRAFTED_ITEM_INVENTORY"));

		if (craftedInventoryItems == null)
		{
			craftedInventoryItems = new Dictionary<string, int>();
		}

		return craftedInventoryItems;
	}

	/// <summary>
	/// Save new List of CraftedItems or update an existing list
	/// </summary>
	/// <param name="craftedGemsInventory"></param>
	public void SaveCraftedItems(Dictionary<string,int> craftedGemsInventory, bool doSave = true)
	{
		SetString("CRAFTED_ITEM_INVENTORY", JsonConvert.SerializeObject( craftedGemsInventory ));
		if (doSave)
			Save();
	}

	/// <summary>
	/// Add new item or increment existing amount of crafted item
	/// </summary>
	/// <param name="itemName"></param>
	public void AddCraftedItem(string itemName, bool doSave = true)
	{
		Dictionary<string, int> craftedInventoryItems = GetCraftedItemsInInventory();
		if ( craftedInventoryItems.ContainsKey( itemName ) )
        {
			craftedInventoryItems[itemName] += 1;
        }
        else
        {
			craftedInventoryItems[itemName] = 1;
        }

		SaveCraftedItems( craftedInventoryItems, doSave );
	}

	public void RemoveCraftedItem(string itemName, Recipe.Ingredient[] ingredients = null, bool refundShards = true, bool doSave = false)
    {
		bool found = false;
		var craftedInventoryItems = GetCraftedItemsInInventory();
		if (craftedInventoryItems != null) {
			if (craftedInventoryItems.ContainsKey(itemName)) {
				if (craftedInventoryItems[itemName] > 0) {
					found = true;
					craftedInventoryItems[itemName] -= 1;
				}
				else
				{
					Debug.LogWarning("Went to remove a Crafted Item: " + itemName + ", but player has none. How could this be?");
				}
			}
		}

		if (found) { // only save if we found it
			SaveCraftedItems( craftedInventoryItems, false );
			if (refundShards && ingredients != null)
			{
				for (int i = 0; i < ingredients.Length; i++)
				{
					AddGemShards( ingredients[i].color, ingredients[i].amount, false );
				}
			}
			if (doSave)
				Save();
        }
	}

	public void ClearCraftedItems()
    {
		SetString("CRAFTED_ITEM_INVENTORY", "");
    }
	
	public void SetGems(List<GemInfo> gems)
    {
		SetString("GEM_INVENTORY", JsonConvert.SerializeObject(gems));
    }

	/// <summary>
	/// Remove a gem either by closely comparing the content, or by loosely comparing the colour and size
	/// </summary>
	/// <param name="gemToRemove"></param>
	/// <param name="exact"></param>
	public void RemoveGem(GemInfo gemToRemove, bool exact = true)
    {
		List<GemInfo> gems = GetAllGems();
		GemInfo target = null;
		foreach (GemInfo item in gems)
        {
			if (exact)
            {
				//rare case, its just for checking
				if (item.Compare(gemToRemove))
				{
					// not this condition.
					if (item.gemSize == Gem.GemSize.Any || item.gemColour == Gem.GemColour.Any)
                    {
						continue;
                    }
					target = item;
					break;
				}
			}
            else
            {
				//check colour and size. colour could be yellow, and size could be crystal. or colour could be random and size medium
				if (item.gemColour == gemToRemove.gemColour && item.gemSize == gemToRemove.gemSize)
				{
					if (item.gemSize == Gem.GemSize.Any || item.gemColour == Gem.GemColour.Any)
					{
						continue;
					}
					target = item;
					break;
				}
			}
        }

        if (target != null)
        {
			gems.Remove(target);
			SetGems(gems);
			target = null;
        }
    }

	public List<GemInfo> GetAllGems()
    {

		// The lib we use appears to be weak to null strings?
		var stringValue = GetString("GEM_INVENTORY"); 

		List<GemInfo> gems = new List<GemInfo>();
		if ( !string.IsNullOrEmpty( stringValue ) ) {
			gems = JsonConvert.DeserializeObject<List<GemInfo>>(stringValue);
		}

		return gems;
	}

	#region Weapons

	public void SetWeaponSocketsEnabled( bool enabled, bool save )
    {
		SetBool( "ITEM_SOCKETS_ENABLED", enabled );
		if (save)
        {
			Save();
        }
    }

	public bool GetWeaponSocketsEnabled()
    {
		return GetBool( "ITEM_SOCKETS_ENABLED", false );
    }

	public WeaponInfo GetWeaponInfoFor(PlayerType player, string weaponName)
    {
		List<WeaponInfo> weapons = GetWeapons(player);
		if ( (weapons != null) && (weapons.Count > 0) )
		{
			foreach ( WeaponInfo weapon in weapons )
			{
				if ( weapon.weaponName == weaponName )
				{
					return weapon;
				}
			}
		}

		return null;
    }

    /// <summary>
    /// Gets the weapons.
    /// </summary>
    /// <returns>The weapons.</returns>
    /// <param name="player">Player.</param>
    public List<WeaponInfo> GetWeapons( PlayerType player)
	{
		List<WeaponInfo> weapons = new List<WeaponInfo>();
		
		string stats = this.GetString("WEAPONS-" + player.ToString());
		
		// A missing or empty list returns null rather than an empty list. Callers check for both.
		if ( !string.IsNullOrEmpty( stats ) )
		{
			weapons = JsonConvert.DeserializeObject<List<WeaponInfo>>(stats);

			return weapons;
		}
		
		return null;
	}

	public void SetWeapons(PlayerType player, List<WeaponInfo> weapons)
    {
		string tempString = JsonConvert.SerializeObject(weapons);
		this.SetString("WEAPONS-" + player, tempString);
	}

	protected WeaponInfo GetWeaponInfoFromResource( string weaponName )
    {
		//BUG: this method is able to create weapons for all playable players - there is no method to restrict this from happening or record the characters
		//that a weapon prefab is designed for
		Weapon equippedWeapon = Resources.Load< Weapon >( "Prefabs/WeaponObjects/" + weaponName );
		if ( equippedWeapon )
		{
			return new WeaponInfo( equippedWeapon );
		}
		return null;
    }

	protected WeaponInfo BuildWeaponInfoFromResource( WeaponInfo oldWeaponInfo )
    {
		WeaponInfo newWeaponInfo = null;
		//BUG: this method is able to create weapons for all playable players - there is no method to restrict this from happening or record the characters
		//that a weapon prefab is designed for
		GameObject newWeaponObj = Resources.Load( "Prefabs/WeaponObjects/" + oldWeaponInfo.weaponName ) as GameObject;
		if ( newWeaponObj )
		{
			Weapon newWeapon = newWeaponObj.GetComponent<Weapon>();
			if ( newWeapon )
			{
				newWeaponInfo = new WeaponInfo( newWeapon );
				//apply socket gem ids to this new WeaponInfo in case we change the number of item sockets on it during development and there would be an index mismatch
				newWeaponInfo.itemIDs = new List<string>(); 
				// Socket IDs past the new prefab's slot count are dropped, not refunded.
				for ( int i=0, count=oldWeaponInfo.itemIDs.Count; i<count; i++ )
				{
					//only apply the old ID if we have a corresponding item socket in the weapon prefab
					if ( i < newWeaponInfo.numItemSlots )
                    {
						newWeaponInfo.itemIDs.Add( oldWeaponInfo.itemIDs[i] );
					}
				}
			}
		} else
        {
			Debug.LogWarning( "Tried to update WeaponInfo with new data, but couldn't load weapon prefab for: " + oldWeaponInfo.weaponName);
        }
		return newWeaponInfo;
    }
	
	public void SetWeaponInfo(PlayerType player, WeaponInfo newWeapon, bool addIfDoesNotExist = false)
    {
		//re-save weapons list
		List<WeaponInfo> weapons = GetWeapons( player );
		int index = -1;
		//search for weapon info being replaced
		for (int i=0; i<weapons.Count; i++)
        {
			if ( weapons[i].weaponName == newWeapon.weaponName )
            {
				index = i;
				break;
			}
        }

		if (index != -1)
        { // found
			weapons[ index ] = newWeapon;
		}
        else if (addIfDoesNotExist)
        { // weapon not in the list, and addIfDoesNotExist is true
			weapons.Add( newWeapon );
		}

		SetWeapons( player, weapons );
	}

	/// <summary>
	/// Adds a weaponInfo object to the player list
	/// </summary>
	/// <param name="newWeapon">Weapon info.</param>
	/// <param name="player">Player.</param>
	public void AddWeapon(WeaponInfo newWeapon, PlayerType player)
	{
		List<WeaponInfo> weapons = GetWeapons(player);

		if (weapons == null || weapons.Count == 0)
		{
			weapons = new List<WeaponInfo>();
		}

		foreach (var weapon in weapons)
        {
			if (weapon.Compare(newWeapon))
            {
				return;
			}
		}
		weapons.Add(newWeapon);
		
		SetWeapons(player, weapons);
	}

	public void RemoveWeapon(string weaponNameToRemove, PlayerType player, bool doSave = true, bool refundGems = true)
    {
		List<WeaponInfo> weapons = GetWeapons(player);
		WeaponInfo targetWeapon = null;

		if (weapons != null) {
			for ( int i = (weapons.Count - 1); i >= 0; i-- )
			{
				Debug.Log("weapon name: " + weapons[i].weaponName);
				if (weapons[i].weaponName == weaponNameToRemove)
				{
					targetWeapon = weapons[i];
					break;
				}
			}

			if (targetWeapon != null)
			{
				Debug.Log("--- removing weapon: " + targetWeapon.weaponName);

				weapons.Remove(targetWeapon);
				if (refundGems)
                {
					RefundGemsFromWeapon(targetWeapon);
				}
				SetWeapons(player, weapons);
			}
			else
			{
				Debug.LogError("couldnt find weapon to remove: " + weaponNameToRemove);
			}
		}

		if (doSave)
        {
			Save();
        }
	}

	public void SetEquippedWeapon(PlayerType player, string a_weaponName, bool doSave = true)
    {
		CharacterInfo info = LoadPlayerStats(player);
		// Throws if the character has no stored stats, because LoadPlayerStats then returns null.
		info.weaponName = a_weaponName;
		SavePlayerStats(info, doSave);
	}

	public string GetEquippedWeapon(PlayerType player)
    {
		CharacterInfo info = LoadPlayerStats(player);
		if (info != null)
			return info.weaponName;
		return "";
	}

	public void SetAvailableWeapons(List<string> availWeapons)
    {
		string tempString = JsonConvert.SerializeObject(availWeapons);
		SetString("AVAIL_WEAPS", tempString);
	}

	/// <summary>
	/// Looks up the available string list, adds the new item and saves the list.
	/// </summary>
	/// <param name="weaponName">Weapon name.</param>
	public void MakeWeaponAvailable(string weaponName)
    {
		List<string> tempList = GetAllAvailableWeapons();

		if (tempList == null)
		{
			tempList = new List<string>();
		}

		if (!tempList.Contains(weaponName))
		{
			tempList.Add(weaponName);
		}

		SetAvailableWeapons(tempList);
	}

	/// <summary>
	/// Gets all available weapon names in one string list.
	/// </summary>
	/// <returns>The available weapons.</returns>
	public List<string> GetAllAvailableWeapons()
    {
		return JsonConvert.DeserializeObject<List<string>>(GetString("AVAIL_WEAPS"));
	}

	public void SellWeapon(PlayerType player, string weaponName, int refundCredits, bool doSave = true)
    {
		if (doSave)
        {
			instance.Save();
		}
	}

	#endregion
	
	/// <summary>
	/// Sets the new powers string list
	/// </summary>
	/// <param name="newPowers">New power names.</param>
	public void SetNewPowers(List<string> newPowers)
    {
		string tempString = JsonConvert.SerializeObject(newPowers);
		SetString("NEW_POWERS", tempString);
	}

	/// <summary>
	/// Empties the new powers string list
	/// </summary>
	public void ClearNewPowers()
    {
		SetString("NEW_POWERS", "");
	}

	/// <summary>
	/// Gets all the new powers that the player has received
	/// </summary>
	/// <returns>The new powers.</returns>
	public List<string> GetNewPowers()
    {
		List<string> result = new List<string>();
		string powersList = GetString("NEW_POWERS");

		if (!string.IsNullOrEmpty(powersList))
		{
			result = JsonConvert.DeserializeObject<List<string>>(powersList);
		}

		return result;
	}

	public string GetPlayerSpecialPower(PlayerType playerType, int specialSlot)
	{

		string powerMasterKey = (playerType) + "_PowerName_" + specialSlot;
		return GetString( powerMasterKey );
	}

	public void SetPlayerSpecialPower( PlayerType playerType, int playerSlot, string powerName, bool save = true )
	{
		string powerMasterKey = (playerType) + "_PowerName_" + playerSlot;
		SetString(powerMasterKey, powerName);
		if (save)
        {
			Save();
		}
	}

	public bool GetPowerUnlocked(PlayerType playerType, string powerName)
    {
		string powersString = GetString( playerType + "-POWERSUNLOCKED" );
		if ( !string.IsNullOrEmpty( powersString ) )
		{
			List<string> list = JsonConvert.DeserializeObject<List<string>>(powersString);
			if (list.Contains(powerName))
            {
				return true;
            }
		}

		return false;
    }

	public List<string> GetAllUnlockedPowers(PlayerType playerType)
    {
		string powersString = GetString( playerType + "-POWERSUNLOCKED" );
		if ( !string.IsNullOrEmpty( powersString ) ) {
			return JsonConvert.DeserializeObject<List<string>>( powersString );
		}
		return new List<string>();
	}

	public void SetPowerUnlocked(PlayerType playerType, string powerName, bool unlock = true, bool save = true)
    {
		string powersString = playerType + "-POWERSUNLOCKED";
		List<string> powers = new List<string>();
		string unlockedPowersString = GetString( powersString );
		if ( !string.IsNullOrEmpty( unlockedPowersString ) )
		{
			powers = JsonConvert.DeserializeObject<List<string>>( unlockedPowersString );
		}

		if (!powers.Contains(powerName))
		{
			powers.Add( powerName );
			string updatedUnlockedPowersString = JsonConvert.SerializeObject( powers );
			SetString( powersString, updatedUnlockedPowersString );
			if (save)
            {
				Save();
			}
		}
	}

	/// <summary>
	/// Adds a player special power to their purchased list
	/// </summary>
	/// <param name="player"></param>
	/// <param name="powerName"></param>
	/// <param name="save"></param>
	public void PurchaseSpecialPower(PlayerType player, string powerName, bool save = true)
    {

		bool change = false;
		if (string.IsNullOrEmpty(powerName))
        {
			return;
        }

		if (!GetPowerUnlocked(player, powerName))
        {
			// Passing false as the unlock argument still adds the power, since SetPowerUnlocked
			// never reads that argument. This step can also trigger its own Save.
			SetPowerUnlocked(player, powerName, false, true);
			change = true;
		}

		List<string> powers = GetPurchasedSpecialPowers(player);

		if (powers == null)
		{
			powers = new List<string>();
		}

		if (!powers.Contains(powerName))
        {
			powers.Add(powerName);
			SetPurchasedSpecialPowers(player, powers);
			change = true;
		}

		if (change && save)
        {
			Save();
		}
	}

	/// <summary>
	/// Gets all special powers purchased by a player type
	/// </summary>
	/// <param name="player"></param>
	/// <returns></returns>
	public List<string> GetPurchasedSpecialPowers(PlayerType player)
	{
		string powers = GetString(player + "-POWERS");
		if ( !string.IsNullOrEmpty( powers ) )
		{
			return JsonConvert.DeserializeObject<List<string>>( powers );
		}

		return null;

	}

	public void SetPurchasedSpecialPowers(PlayerType player, List<string> powers)
    {
		string tempString = JsonConvert.SerializeObject( powers );
		SetString(player + "-POWERS", tempString);

	}

	/// <summary>
	/// Records a victory for a particular character
	/// </summary>
	/// <param name="player"></param>
	public void AddVictory(PlayerType player)
    {
		
		int wins = GetInt(player + "-VICTORIES");
		wins++;
		SetInt(player + "-VICTORIES", wins);
	}

	public int GetVictories(PlayerType player)
    {
		return GetInt(player + "-VICTORIES");
	}

	/// <summary>
	/// Reset a character back to their default weapon, for free, and add the gems back to their inventory.
	/// </summary>
	/// <param name="playerType"></param>
	public void RespecCharacter(PlayerType playerType, bool doSave = true)
	{
		List<string> missionsCompletedAlready = instance.GetLevelCompleteHistory();
		List<string> missionsSkippedAlready = instance.GetLevelSkippedHistory();
		List<string> allMissionsPlayed = new List<string>();
		allMissionsPlayed.AddRange( missionsCompletedAlready );
		allMissionsPlayed.AddRange( missionsSkippedAlready );

		// determine refund of tokens
		int refundTokens = 0;
		int losttokens = 0;
		for ( int i = 0; i < allMissionsPlayed.Count; i++ ) {
			SessionSettings.CachedLevelInformation thisLevelInfo = SessionSettings.instance.GetCachedLevelInformation( allMissionsPlayed[i], true );
			// losttokens is summed from the second out value (the mission total) but never used.
			// Only the collected count becomes the new token balance.
			int refundPerThisMission = 0; // should be tied to calculation used in SessionsSettings.Chapterustility.GetUnlockRosterForChapter()
			int lostTokensPerThisMission = 0;
			CountMissionTokens( thisLevelInfo, out refundPerThisMission, out lostTokensPerThisMission );
			refundTokens += refundPerThisMission;
			losttokens += lostTokensPerThisMission;
		}

		// determine refund of money
		int refundMoney = 0;
		List<WeaponInfo> allEquippedWeapons = GetWeapons( playerType );
		if ( allEquippedWeapons == null )
			allEquippedWeapons = new List<WeaponInfo>();
		for ( int i = 0; i < allEquippedWeapons.Count; i++ ) {
			var aWeapon = allEquippedWeapons[i];
			if ( !string.IsNullOrEmpty( aWeapon.weaponName ) ) {
				GameObject weaponObjh = Resources.Load( "Prefabs/WeaponObjects/" + aWeapon.weaponName ) as GameObject;
				if ( weaponObjh == null )
				{
					Debug.LogError("SaveControl.RespecCharacter: could not load weapon : " + aWeapon.weaponName );
					continue;
				}
				// Refund money is the prefab cost of every weapon the character holds, the default
				// one included.
				int weaponPrice = weaponObjh.GetComponent<Weapon>().cost;
				refundMoney += weaponPrice;
			}
		}

		SetPlayerPurchasedPerks(playerType, "", false);

		GameObject playerPrefab = null;
		PlayerStateControl playerStateControl = null;
		if (playerType == PlayerType.Rose)
		{
			playerPrefab = Resources.Load( "Prefabs/PlayerControl/RosePlayerControl") as GameObject;
		}
		else if (playerType == PlayerType.Wolf)
		{
			playerPrefab = Resources.Load( "Prefabs/PlayerControl/WolfPlayerControl") as GameObject;
		}
		else if (playerType == PlayerType.Seven)
		{
			playerPrefab = Resources.Load( "Prefabs/PlayerControl/SevenPlayerControl") as GameObject;
		}
		else if ( playerType == PlayerType.Doc) {
			playerPrefab = Resources.Load( "Prefabs/PlayerControl/DocPlayerControl") as GameObject;
		}

		if (playerPrefab != null)
		{
			playerStateControl = playerPrefab.GetComponent<PlayerStateControl>();
		}

		if (playerStateControl != null)
		{
			CharacterInfo info = playerStateControl.GetCharacterInfo();
			if (playerType == PlayerType.Rose) {
				info.weaponName = "RoseAntiqueDotanuki";
			} else if ( playerType == PlayerType.Wolf ) {
				info.weaponName = "WolfChokeGun";
			} else if ( playerType == PlayerType.Doc ) {
				info.weaponName = "DocTuffGloves";
			} else if ( playerType == PlayerType.Seven ) {
				info.weaponName = "SevenIronCrown";
			}
			info.playerType = playerStateControl.playerType;
			info.ZeroAllPerks();
			if ( SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy ) {
				info.AdjustPerDifficulty( SaveControl.Difficulty.Easy );
			}
			SavePlayerStats( info, false );
		} else
		{
			Debug.LogError("SaveControl.RespecCharacter: could not initialise default player stats for " + playerType );
		}

		if (playerType == PlayerType.Rose)
		{
			List<WeaponInfo> weaponList = GetWeapons(PlayerType.Rose);
			RefundGemsFromWeapons( weaponList );

			List<WeaponInfo> newDefaultWeapon = new List<WeaponInfo>();
			// Built from the stored default weapon before the list is replaced. If the character
			// does not own that weapon, the lookup returns null.
			WeaponInfo newEquippedWeapon = new WeaponInfo( instance.GetWeaponInfoFor( PlayerType.Rose, "RoseAntiqueDotanuki" ), false );
			newDefaultWeapon.Add( newEquippedWeapon );
			SetWeapons( PlayerType.Rose, newDefaultWeapon );
		} else if ( playerType == PlayerType.Wolf )
		{
			List<WeaponInfo> weaponList = GetWeapons( PlayerType.Wolf );
			RefundGemsFromWeapons( weaponList );

			List<WeaponInfo> newDefaultWeapon = new List<WeaponInfo>();
			WeaponInfo newEquippedWeapon = new WeaponInfo( instance.GetWeaponInfoFor( PlayerType.Wolf, "WolfChokeGun" ), false );
			newDefaultWeapon.Add( newEquippedWeapon );
			SetWeapons( PlayerType.Wolf, newDefaultWeapon );
		} else if ( playerType == PlayerType.Doc )
		{
			List<WeaponInfo> weaponList = GetWeapons( PlayerType.Doc );
			RefundGemsFromWeapons( weaponList );

			List<WeaponInfo> newDefaultWeapon = new List<WeaponInfo>();
			RefundGemsFromWeapons( newDefaultWeapon );

			WeaponInfo newEquippedWeapon = new WeaponInfo(instance.GetWeaponInfoFor( PlayerType.Doc, "DocTuffGloves" ), false );
			newDefaultWeapon.Add( newEquippedWeapon );
			SetWeapons( PlayerType.Doc, newDefaultWeapon );
		} else if ( playerType == PlayerType.Seven )
		{
			List<WeaponInfo> weaponList = GetWeapons( PlayerType.Seven );
			RefundGemsFromWeapons( weaponList );

			List<WeaponInfo> newDefaultWeapon = new List<WeaponInfo>();
			RefundGemsFromWeapons( newDefaultWeapon );

			WeaponInfo newEquippedWeapon = new WeaponInfo(instance.GetWeaponInfoFor( PlayerType.Seven, "SevenIronCrown" ), false );
			newDefaultWeapon.Add( newEquippedWeapon );
			SetWeapons( PlayerType.Seven, newDefaultWeapon );
		}

		SetTokenCount( playerType, refundTokens, false );
		AddMoney( refundMoney );

		if (doSave)
			Save();
	}
	
	/// <summary>
	/// Refunds the gems. Used after respec'ing a player
	/// </summary>
	/// <param name="weap"></param>
	public void RefundGemsFromWeapon(WeaponInfo weap)
    {
		List<WeaponInfo> asList = new List<WeaponInfo>();
		asList.Add( weap );
		RefundGemsFromWeapons( asList );
	}

	public void RefundGemsFromWeapons( List<WeaponInfo> weapons )
	{
		if ( weapons == null ) return;
		for ( int i = 0; i < weapons.Count; i++ ) {
			for ( int j = 0; j < weapons[i].itemIDs.Count; j++ ) {
				Debug.Log( "Refunding gem: " + weapons[i].itemIDs[j] );
				AddCraftedItem( weapons[i].itemIDs[j] );
			}
		}
	}

	/// <summary>
	/// Records the current play time
	/// </summary>
	public void SaveTotalPlayTime()
    {
		string totalPlayTimeString = totalPlayTime.ToString();
		SetString("TOTAL_PLAYTIME", totalPlayTimeString);
	}

	public long GetTotalPlayTime()
    {
		string playTimeString = GetString("TOTAL_PLAYTIME");
		long totalPlayTime = 0;
		long.TryParse(playTimeString, out totalPlayTime);
		return totalPlayTime;
    }

	/// <summary>
	/// Output total tokens collected for the entire mission, and maximum available tokens to collect.
	/// </summary>
	/// <param name="levelInformation"></param>
	/// <param name="tokensCollected"></param>
	/// <param name="tokensTotal"></param>
	private void CountMissionTokens(SessionSettings.CachedLevelInformation levelInformation, out int tokensCollected, out int tokensTotal )
    {
		tokensCollected = 0;
		tokensTotal = 0;

		if ( levelInformation != null )
		{
			for ( int i = 0; i < levelInformation.missionTokensAwarded.Count; i++ )
			{
				// For a Story mission the first entry counts as 1 token, whatever its listed
				// award. The level's completion decides it, not a mission flag.
				if ( i == 0 && levelInformation.missionType == LevelControl.MissionType.Story ) {
					tokensTotal += 1;
				}
				else {
					tokensTotal += levelInformation.missionTokensAwarded[i];
				}

				// we need to scan through the mission names and see if they are 
				// complete or not then marking the tokens for that mission off
				if ( i == 0 )
				{
					if ( SaveControl.instance.GetLevelComplete( levelInformation.levelName ) )
					{
						if ( levelInformation.missionType == LevelControl.MissionType.Story ) {
							tokensCollected += 1;
						}
						else {
							tokensCollected += levelInformation.missionTokensAwarded[i];
						}
					}
				}
				else
				{
					if ( SaveControl.instance.GetMissionComplete( levelInformation.levelName, levelInformation.uiMissionNames[i] ) )
					{
						tokensCollected += levelInformation.missionTokensAwarded[i];
					}
				}
			}

		}
	}

	/// <summary>
	/// Determines if the player has ever seen
	/// </summary>
	/// <returns><c>true</c>, if known to player was gotten, <c>false</c> otherwise.</returns>
	/// <param name="playerType">Player type.</param>
	public bool GetIsPlayerKnownToUser(PlayerType playerType)
    {
		if (playerType == PlayerType.Rose)
			return true;

		string masterKey = playerType.ToString()+"_KnownToPlayer";
		return GetBool(masterKey, false);
	}

	/// <summary>
	/// Sets the is player known to user.
	/// </summary>
	/// <param name="playerType">Player type.</param>
	/// <param name="isKnown">If set to <c>true</c> is known.</param>
	/// <param name="save">If set to <c>true</c> save.</param>
	public void SetPlayerIsKnownToUser(PlayerType playerType, bool isKnown = true, bool save = true)
    {
		string masterKey = playerType.ToString()+"_KnownToPlayer";
		SetBool(masterKey, isKnown);
		if (save)
			Save();
	}

	/// <summary>
	/// Returns whether or not a tutorial has been shown to the player
	/// </summary>
	/// <returns></returns>
	public bool GetDisplayedReplayTutorial()
    {
		return GetBool("DisplayedReplayTutorial", false);
	}

	/// <summary>
	/// Records in the save file that the user has seen the ~brand new~ convo replay tutorial gui
	/// </summary>
	public void SetDisplayedReplayTutorial()
    {
		SetBool("DisplayedReplayTutorial", true);
		Save();
	}

	public bool GetDisplayedChatTutorial()
    {
		return GetBool("DisplayedChatTutorial", false);
	}

	public void SetDisplayedChatTutorial()
    {
		SetBool("DisplayedChatTutorial", true);
		Save();
	}

	public bool GetRangedTutorialCompleted()
    {
		return GetBool("RangedTutorialComplete", false);
    }

	public void SetRangedTutorialCompleted()
    {
		SetBool("RangedTutorialComplete", true);
		Save();
    }

	public bool GetPowerTutorialCompleted()
    {
		return GetBool("PowerTutorialComplete", false);
    }

	public void SetPowerTutorialCompleted()
    {
		SetBool("PowerTutorialComplete", true);
		Save();
    }

	public bool GetCoverTutorialCompleted()
    {
		return GetBool("CoverTutorialComplete", false);
    }

	public void SetCoverTutorialCompleted()
    {
		SetBool("CoverTutorialComplete", true);
		Save();
    }

	public bool GetJusticeTerminalTutorialComplete()
    {
		return GetBool("JusticeTerminalComplete", false);
    }

	public void SetJusticeTerminalTutorialComplete()
    {
		SetBool("JusticeTerminalComplete", true);
		Save();
    }
	
	public bool GetSevenTutorialCompleted()
    {
		return GetBool( "SevenTutorialComplete", false );
    }

	public void SetSevenTutorialCompleted()
    {
		SetBool( "SevenTutorialComplete", true );
		Save();
    }

	public void SetNitriumUpgradesLocked(bool locked)
    {
		SetBool("NitriumUpgradesLocked", locked);
		Save();
    }

	public bool GetNitriumUpgradesLocked()
    {
		return GetBool("NitriumUpgradesLocked");
    }

	#region Chapters and Conversations Utilities
	/// <summary>
	/// Get whether or not a chapter has been unlocked.
	/// </summary>
	/// <param name="chapter"></param>
	/// <returns></returns>
	public bool GetChapterUnlocked(Chapter chapter)
	{
		if (chapter == Chapter.Chapter1 || chapter == Chapter.UNDEFINED)
			return true;

		string masterKey = "ChapterUnlocked_" + chapter.ToString();
		bool isChapterUnlocked = GetBool( masterKey, false );
		// A chapter counts as unlocked only when its unlock flag and its availability both hold.
		return isChapterUnlocked && GetChapterAvailable( chapter );
	}

	/// <summary>
	/// Set a chapter to unlocked.
	/// </summary>
	/// <param name="chapter"></param>
	public void SetChapterUnlocked(Chapter chapter)
	{
		string masterKey = "ChapterUnlocked_" + chapter.ToString();
		SetBool( masterKey, true );
	}

	public Chapter GetFurthestChapterUnlocked()
    {
		if (GetChapterUnlocked(Chapter.Chapter5))
        {
			return Chapter.Chapter5;
        }

		if (GetChapterUnlocked(Chapter.Chapter4))
		{
			return Chapter.Chapter4;
		}

		if (GetChapterUnlocked(Chapter.Chapter3))
		{
			return Chapter.Chapter3;
		}

		if (GetChapterUnlocked(Chapter.Chapter2))
        {
			return Chapter.Chapter2;
        }

		if (GetChapterUnlocked(Chapter.Chapter1))
        {
			return Chapter.Chapter1;
        }

		// Chapter1 always counts as unlocked, so this last return is reached only if that rule
		// changes.
		return Chapter.Chapter1;
    }

	public bool GetChapterCompletedStory( Chapter chapter )
    {
		string masterKey = "ChapterCompletedStory_" + chapter.ToString();
		return GetBool( masterKey, false );
	}

	public void SetChapterCompletedStory( Chapter chapter )
    {
		string masterKey = "ChapterCompletedStory_" + chapter.ToString();
		SetBool( masterKey, true );
	}

	public Chapter GetFurthestChapterCompletedStory()
    {
		if ( GetChapterCompletedStory( Chapter.Chapter5 ) )
		{
			return Chapter.Chapter5;
		}

		if ( GetChapterCompletedStory( Chapter.Chapter4 ) )
		{
			return Chapter.Chapter4;
		}

		if ( GetChapterCompletedStory( Chapter.Chapter3 ) )
		{
			return Chapter.Chapter3;
		}

		if ( GetChapterCompletedStory( Chapter.Chapter2 ) )
		{
			return Chapter.Chapter2;
		}

		if ( GetChapterCompletedStory( Chapter.Chapter1 ) )
		{
			return Chapter.Chapter1;
		}

		return Chapter.UNDEFINED;
	}

	public void SetChapterAvailable( Chapter chapter )
	{
		string masterKey = "ChapterAvailable_" + chapter.ToString();
		SetBool( masterKey, true );
		Save();
	}

	//Chapters 1 to 4 are always available; later chapters need their availability flag
	public bool GetChapterAvailable( Chapter chapter )
	{
		if ( chapter == Chapter.Chapter1 )
		{
			return true;
		}
		if ( chapter == Chapter.Chapter2 )
		{
			return true;
		}
		if ( chapter == Chapter.Chapter3 )
		{
			return true;
		}
		if ( chapter == Chapter.Chapter4 )
		{
			return true;
		}
		string masterKey = "ChapterAvailable_" + chapter.ToString();
		return GetBool( masterKey, false );
	}

	public bool GetShouldShowPreviewButton()
    {
		// preview button removed temporarily
		return false;
	}

	public bool GetShouldShowRecapCh3Button()
    {
		return false;
	}

	// Accessors for the map menu options list
	public bool GetJusticeStationUnlocked()
    {
		return GetBool("LocationJusticeUnlocked", false);
    }

	public bool GetTalentTerminalUnlocked()
    {
		return GetBool("LocationTalentsUnlocked", false);
    }

	public bool GetArmouryUnlocked()
    {
		return GetBool("LocationArmouryUnlocked", false);
    }

	/// <summary>
	/// This one is different - is bespoke via ShopType.bla since its inception, 
	/// and also doesnt fit with other characters speaking so calling the refinery shop
	/// a Shop (until we can give you some proper character sayings as you walk up to the shop)
	/// </summary>
	/// <returns></returns>
	public bool GetReplayUnlocked()
    {
		return GetBool("LocationReplayUnlocked", false);
    }

	public bool GetRefineryUnlocked()
    {
		return GetBool("LocationRefineryUnlocked", false);
    }

	public void SetReplayUnlocked()
    {
		SetBool("LocationReplayUnlocked", true);
	}

	public bool GetMapConversationsUnlocked()
    {
		return GetBool("MapConversationsUnlocked", false);
    }

	public void SetJusticeStationUnlocked()
    {
		SetBool("LocationJusticeUnlocked", true);
    }

	public void SetTalentTerminalUnlocked()
    {
		SetBool("LocationTalentsUnlocked", true);
    }

	public void SetArmouryUnlocked()
    {
		SetBool("LocationArmouryUnlocked", true);
    }

	public void SetRefineryUnlocked()
	{
		SetBool("LocationRefineryUnlocked", true);
	}

	public void SetJusticeStationLocked()
	{
		SetBool("LocationJusticeUnlocked", false);
	}

	public void SetTalentTerminalLocked()
	{
		SetBool("LocationTalentsUnlocked", false);
	}

	public void SetArmouryLocked()
	{
		SetBool("LocationArmouryUnlocked", false);
	}

	public void SetRefineryLocked()
	{
		SetBool("LocationRefineryUnlocked", false);
	}

	public void SetReplayLocked()
	{
		SetBool("LocationReplayUnlocked", false);
	}

	public void SetMapConversationsLocked()
	{
		SetBool("MapConversationsUnlocked", false);
	}

	public void SetMapConversationsUnlocked()
    {
		SetBool("MapConversationsUnlocked", true);
    }

	public void UnlockShopLocation(ShopType shopType, bool save = true)
	{
		switch (shopType)
		{
			case ShopType.Armoury: SetArmouryUnlocked(); break;
			case ShopType.Justice: SetJusticeStationUnlocked(); break;
			case ShopType.Refinery: SetRefineryUnlocked(); break;
			case ShopType.Talents: SetTalentTerminalUnlocked(); break;
			case ShopType.Conversation: SetMapConversationsUnlocked(); break;
			case ShopType.Replay: SetReplayUnlocked(); break;
			case ShopType.Info: break;
			default: Debug.LogError("Unhandled shop type, new type defined?"); return;
		}

		if (save)
			Save();
	}

	public void LockShopLocation(ShopType shopType, bool save = true)
	{
		switch (shopType)
		{
			case ShopType.Armoury: SetArmouryLocked(); break;
			case ShopType.Justice: SetJusticeStationLocked(); break;
			case ShopType.Refinery: SetRefineryLocked(); break;
			case ShopType.Talents: SetTalentTerminalLocked(); break;
			case ShopType.Conversation: SetMapConversationsLocked(); break;
			case ShopType.Replay: SetReplayLocked(); break;
			case ShopType.Info: break;
			default: Debug.LogError("Unhandled shop type, new type defined?"); return;
		}

		if (save)
			Save();
	}


	public bool GetConversationCharacterKnown( UIPartyConversation.ConversationCharacterType type )
    {
		if ( type == UIPartyConversation.ConversationCharacterType.Rose )
		{
			return true;
		}

		return GetBool( type + "_known", false );
	}

	public void SetConversationCharacterKnown( UIPartyConversation.ConversationCharacterType type, bool value = true )
	{
		SetBool( type + "_known", value );
	}

	public void SaveMapConversations(Dictionary<UIPartyConversation.ConversationCharacterType, List<string>> conversationList )
    {
		string data = JsonConvert.SerializeObject(conversationList);
		SetString("MapConversations", data);
		Save();
	}

	public Dictionary<UIPartyConversation.ConversationCharacterType, List<string>> GetMapConversations()
    {

		string data = GetString("MapConversations");

		if (!string.IsNullOrEmpty(data))
        {
			return JsonConvert.DeserializeObject< Dictionary<UIPartyConversation.ConversationCharacterType, List<string>> >(data);
        }

		return new Dictionary<UIPartyConversation.ConversationCharacterType, List<string>>();
	}

	public List<UIPartyConversation.ConversationCharacterType> GetNewConversationData()
    {
		string data = GetString("NewConversationData");
		if (!string.IsNullOrEmpty(data))
        {
			return JsonConvert.DeserializeObject< List<UIPartyConversation.ConversationCharacterType> >(data);
        }
		return new List<UIPartyConversation.ConversationCharacterType>();
	}

	public void SaveHasNewConversationData(List<UIPartyConversation.ConversationCharacterType> newConversationData)
    {
		string data = JsonConvert.SerializeObject(newConversationData);
		SetString("NewConversationData", data);
		Save();
	}

	public void ClearNewConversationData()
    {
		string data = JsonConvert.SerializeObject(new List<UIPartyConversation.ConversationCharacterType>());
		SetString("NewConversationData", data);
		Save();
	}

	public List<string> GetPersistentConversations()
    {
		string data = GetString("PersistentConvos");
		if (!string.IsNullOrEmpty(data))
        {
			return JsonConvert.DeserializeObject<List<string>>(data);
        }
		return new List<string>();
	}

	public void SetConversationPersistent(string convo)
    {
		List<string> result = GetPersistentConversations();

		if (!result.Contains(convo))
        {
			result.Add(convo);
			SetString("PersistentConvos", JsonConvert.SerializeObject(result));
		}
	}

	public void ClearNonPersistConversations(bool save = false)
    {
		List<string> persistentConvos = GetPersistentConversations();
		Dictionary<UIPartyConversation.ConversationCharacterType, List<string> > convos = GetMapConversations();

		foreach (KeyValuePair<UIPartyConversation.ConversationCharacterType, List<string>> character in convos)
        {
			List<string> itemsToDelete = new List<string>();
			foreach (string convoName in character.Value)
            {
				if (!persistentConvos.Contains(convoName))
                {
					itemsToDelete.Add(convoName);
                }
            }

			foreach (string item in itemsToDelete)
            {
				character.Value.Remove(item);
            }
			itemsToDelete.Clear();
        }
		//the save parameter is ignored, SaveMapConversations() always saves
		SaveMapConversations(convos);
	}

	public void ClearAllConversations()
    {
		Dictionary<UIPartyConversation.ConversationCharacterType, List<string> > convos = new Dictionary<UIPartyConversation.ConversationCharacterType, List<string> >();
		SetString("MapConversations", JsonConvert.SerializeObject(convos));
		ClearNewConversationData();
	}

	public bool GetNewConvoIconInMapMenuAndReset()
    {
		bool result = GetBool("ShowNewIconInMap", false);
		if (result) {
			SetShowNewConvoIconInMapMenu(false);
			Save();
		}

		return result;
	}

	public bool GetNewPowersIconInMapMenuAndReset()
	{
		bool result = GetBool("ShowNewPowerIconInMap", false);
		if ( result )
		{
			SetShowNewPowerIconInMapMenu( false );
			Save();
		}

		return result;
	}

	public bool GetPowerAvailPopupAndReset()
    {
		bool result = GetBool( "ShowPowersAvail", false );
		if (result)
        {
			SetShowPowersAvail( false );
			Save();
		}

		return result;

	}

	public void SetShowNewConvoIconInMapMenu(bool value)
    {
		SetBool("ShowNewIconInMap", value);
	}

	public void SetShowNewPowerIconInMapMenu( bool value )
	{
		SetBool( "ShowNewPowerIconInMap", value );
	}

	public void SetShowPowersAvail( bool value )
    {
		SetBool( "ShowPowersAvail", value );
    }

	public bool HasDoneGemsPickupConvo()
	{
		return GetBool( "DONE_GEMS_INTRO", false );
	}

	public void SetHasDoneGemsPickupConvo( bool done )
	{
		SetBool( "DONE_GEMS_INTRO", done );
	}

	public bool HasDoneHealthSpawnConvo()
	{
		return GetBool( "DONE_HEALTH_SPAWN_INTRO", false );
	}

	public void SetHasDoneHealthSpawnConvo( bool done )
	{
		SetBool( "DONE_HEALTH_SPAWN_INTRO", done );
	}

	public bool HasDoneJusticeSpawnConvo()
	{
		return GetBool( "DONE_JUSTICE_SPAWN_INTRO", false );
	}

	public void SetHasDoneJusticeSpawnConvo( bool done )
	{
		SetBool( "DONE_JUSTICE_SPAWN_INTRO", done );
	}

	public bool HasDoneJusticeChargedConvo()
	{
		return GetBool( "DONE_JUSTICE_CHARGED_INTRO", false );
	}

	public void SetHasDoneJusticeChargedConvo( bool done )
	{
		SetBool( "DONE_JUSTICE_CHARGED_INTRO", done );
	}

	public bool HasDoneLastJusticeForLevelConvo()
	{
		return GetBool( "DONE_LAST_JUSTICE_SPAWN_INTRO", false );
	}

	public void SetHasDoneLastJusticeForLevelConvo( bool done )
	{
		SetBool( "DONE_LAST_JUSTICE_SPAWN_INTRO", done );
	}

	public bool GetHasShownChapter2Prologue()
	{
		return GetBool( "ShownChapter2Prologue", false );
	}

	public void SetHasShownChapter2Prologue( bool value = true, bool save = true )
	{
		SetBool( "ShownChapter2Prologue", value );
		if ( save )
		{
			Save();
		}
	}

	public void SetCanNagJusticeCharged(bool canNag)
    {
		SetBool("CAN_NAG_JUSTICE_POWER_CHARGED", canNag);
    }

	public bool GetCanNagJusticeCharged()
    {
		return GetBool( "CAN_NAG_JUSTICE_POWER_CHARGED", false );
	}

	public void SetHasPlayedCutscene( string cutsceneName, bool played )
    {
		// Names are trimmed and lower-cased, so " Intro" and "intro" share one flag.
		SetBool( "PLAYED_CUTSCENE_" + cutsceneName.Trim().ToLower(), played );
	}

	public bool GetHasPlayedCutscene( string cutsceneName )
    {
		return GetBool( "PLAYED_CUTSCENE_" + cutsceneName.Trim().ToLower(), false );
	}

	/// <summary>
	/// Sets whether the given player has harvesting enabled or not.
	/// </summary>
	/// <param name="playerType">Player type.</param>
	/// <param name="enabled">whether harvesting is enabled or not.</param>
	public void SetPlayerHarvestEnabled( PlayerType playerType, bool enabled )
    {
		SetBool("HARVEST_ENABLED_" + playerType.ToString().ToUpper(), enabled);
	}

	/// <summary>
	/// Returns whether the given player has harvesting enabled or not.
	/// </summary>
	/// <param name="playerType">Player type.</param>
	public bool GetPlayerHarvestEnabled( PlayerType playerType )
	{
		string boolKey = "HARVEST_ENABLED_" + playerType.ToString().ToUpper();
		// Unlike GetBool, a missing key reads as enabled.
		return !boolValues.ContainsKey( boolKey ) || boolValues[boolKey];
	}

	public void SetEverUsedAutoHarvester(bool hasUsed)
    {
		SetBool("HAS_USED_AUTOHARVEST", hasUsed);
    }

	public bool GetEverUsedAutoHarvester()
    {
		return GetBool("HAS_USED_AUTOHARVEST");
    }

	public void SaveBulletinData(List<Bulletin> bulletinData)
    {
		string data = JsonConvert.SerializeObject(bulletinData);
		SetString("BulletinData", data);
		Save();
    }

	public List<Bulletin> LoadBulletinData()
    {
		string data = GetString("BulletinData");
		if (!string.IsNullOrEmpty(data))
        {
			return JsonConvert.DeserializeObject<List<Bulletin>>(data);
        }
		return new List<Bulletin>();
    }

	/// <summary>
	/// Returns whether or not the user has done the actual justice mission intro level which involves the chase through the station, letter, and station driver
	/// </summary>
	/// <returns></returns>
	public bool GetHasDoneJusticeMissionIntro()
    {
		return GetBool("JUSTICE_MISSION_INTRO", false);
    }

	/// <summary>
	/// Set done all justice objective intro
	/// </summary>
	public void JusticeMissionIntroDone()
    {
		SetBool("JUSTICE_MISSION_INTRO", true);
		Save();
    }

	/// <summary>
	/// Marks Doc to reset his special powers/unlocks to the new promotion granted to him
	/// </summary>
	/// <param name="done"></param>
	public void SetHasResetDocForEpisode2(bool done)
    {
		SetBool("HAS_RESET_DOC_FOR_EPISODE2", done);
	}

	/// <summary>
	/// Has our saved file done a one time upgrade to help Doc's ep 2 special promotion
	/// </summary>
	/// <returns></returns>
	public bool GetHasResetDocForEpisode2()
    {
		return GetBool("HAS_RESET_DOC_FOR_EPISODE2", false);
	}

	public void SetHasResetSevenForEpisode3(bool done)
    {
		SetBool("HAS_RESET_SEVEN_FOR_EPISODE3_v2", done);
	}

	public bool GetHasResetSevenForEpisode3()
    {
		return GetBool("HAS_RESET_SEVEN_FOR_EPISODE3_v2", false);
	}

	public void SetHasMadeDocUnknownPriorToEp2(bool done)
    {
		SetBool("FIX_MADE_DOC_UNKNOWN", done);
	}

	public bool GetHasMadeDocUnknownPriorToEp2()
    {
		return GetBool("FIX_MADE_DOC_UNKNOWN", false);
	}

	public void SetHasMadeSevenUnknownPriorToEp3( bool done )
	{
		SetBool( "FIX_MADE_SEVEN_UNKNOWN", done );
	}

	public bool GetHasMadeSevenUnknownPriorToEp3()
	{
		return GetBool( "FIX_MADE_SEVEN_UNKNOWN", false );
	}

	public bool GetDeclinedRatings()
    {
		return GetBool("STORE_RATING_DECLINED", false);
	}

	public void SetDeclinedRatings(bool value)
    {
		SetBool("STORE_RATING_DECLINED", value);
	}

	public void SetHasUsedWormhole(bool value)
    {
		SetBool("HAS_USED_WORMHOLE", value);
	}

	public bool GetHasUsedWormhole()
    {
		return GetBool("HAS_USED_WORMHOLE");
	}

	public void SetPlayerHasSelectedDifficulty(bool value)
    {
		SetBool("HAS_SELECTED_DIFFICULTY", value);
	}

	public bool GetPlayerHasSelectedDifficulty()
    {
		return GetBool("HAS_SELECTED_DIFFICULTY");
	}

	public Difficulty GetDifficulty()
    {
		return (Difficulty)GetInt("GAME_DIFFICULTY");
    }

	public void SetDifficulty(Difficulty difficulty)
    {
		// Setting the same difficulty again does nothing, so the stat adjustment below is never
		// applied twice in a row.
		if (GetDifficulty() != difficulty)
        {
			SetInt("GAME_DIFFICULTY", (int)difficulty);

			// apply to existing player stats now in the game
			PlayerType[] players = new PlayerType[4] { PlayerType.Rose, PlayerType.Wolf, PlayerType.Seven, PlayerType.Doc };
			for ( int iter = 0; iter < players.Length; iter++ ) {
				CharacterInfo tempInfo = LoadPlayerStats(players[iter]);
				if ( tempInfo != null ) {
					tempInfo.AdjustPerDifficulty( difficulty );
					SavePlayerStats( tempInfo, false );
				}
			}
			Save();
		}
    }

	public bool GetHasFixedMissionRewards() {
		return GetBool( "HAS_FIXED_EP2_REWARDS", false );
	}

	public void SetHasFixedMissionRewards( bool done ) {
		SetBool( "HAS_FIXED_EP2_REWARDS", done );
	}

	public bool GetHasFixedMissionRewards2() {
		return GetBool( "HAS_FIXED_EP3_REWARDS", false );
	}

	public void SetHasFixedMissionRewards2( bool done ) {
		SetBool( "HAS_FIXED_EP3_REWARDS", done );
	}

	private void FixMissionRewards() {
		if ( GetLevelComplete( "Ch1.12-Datacast" ) ) {
			AddMoney( 400 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice02" ) ) {
			AddMoney( 25 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice03" ) ) {
			AddMoney( 50 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice04" ) ) {
			AddMoney( 160 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice05" ) ) {
			AddMoney( 200 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice06" ) ) {
			AddMoney( 225 );
		}
		if ( GetLevelComplete( "Ch2.07-MeanStreets" ) ) {
			AddMoney( 400 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice07" ) ) {
			AddMoney( 150 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice08" ) ) {
			AddMoney( 400 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice09" ) ) {
			AddMoney( 450 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice10" ) ) {
			AddMoney( 370 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice11" ) ) {
			AddMoney( 350 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice12" ) ) {
			AddMoney( 370 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice13" ) ) {
			AddMoney( 460 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice14" ) ) {
			AddMoney( 505 );
		}
		if ( GetLevelComplete( "Ch2.XX-Justice15" ) ) {
			AddMoney( 570 );
		}
		if ( GetLevelComplete( "Ch2.17-CargoBay" ) ) {
			AddMoney( 700 );
		}
		if ( GetMissionComplete( "Ch2.17-CargoBay", "S2" ) ) {
			AddMoney( 25 );
		}
		if ( GetMissionComplete( "Ch2.17-CargoBay", "S3" ) ) {
			AddMoney( 25 );
		}
	}

	private void FixMissionRewards2() {
		if ( GetLevelComplete( "Ch3.06-PoisonFactory" ) ) {
			AddMoney( 950 );
			AddTokensAll(1, false); // forgot this one!
		}
		if ( GetLevelComplete( "Ch3.09-Incubator" ) ) {
			AddMoney( 900 );
		}
		if ( GetLevelComplete( "Ch3.23-DeathTrain" ) ) {
			AddMoney( 1000 );
		}
	}

	private void FixEp4CryoYellowShardsIfNeeded(bool doSave = false) {
		string levelID = "4-19-Cryo";
		List<GemSpawn> gemsInBucket = GetLevelControlGemBucket( levelID );

		// if exists, parse thru the stuff grabbed from savefile, 
		// merge duplicate colours, and if yellow was duplicated keep the largest one and add 10 to it.
		
		if (gemsInBucket != null)
        {
			bool yellowFound = false, dupliesFound = false;
			Dictionary<Gem.GemColour, GemSpawn> pairOfGems = new Dictionary<Gem.GemColour, GemSpawn>();

			for (int i = 0; i < gemsInBucket.Count; i++)
			{
				GemSpawn currGemSpawn = gemsInBucket[i];
				
				// Within the bucket, duplicate non-yellow entries are summed. Duplicate yellow
				// entries keep the larger amount, then 10 is added once. Example: yellow 3 and 5
				// become 15.
				if (!pairOfGems.ContainsKey(currGemSpawn.colour))
				{
					// first entry of this colour
					pairOfGems[currGemSpawn.colour] = currGemSpawn;
                }
                else
                {
					//already contains this colour, so merge into the existing entry
					if (currGemSpawn.colour == Gem.GemColour.Yellow)
                    {
						yellowFound = true;
						int currGemValue = pairOfGems[currGemSpawn.colour].amount;
						int nextGemValue = currGemSpawn.amount;
						if (nextGemValue > currGemValue)
                        {
							pairOfGems[currGemSpawn.colour].amount = nextGemValue;
                        }
                    }
                    else
                    {
						dupliesFound = true;
						int currGemValue = pairOfGems[currGemSpawn.colour].amount;
						int nextGemValue = currGemSpawn.amount;
						int newAmount = currGemValue + nextGemValue;
						pairOfGems[currGemSpawn.colour].amount = newAmount;
                    }
				}
            }

			if (yellowFound && pairOfGems.ContainsKey(Gem.GemColour.Yellow))
            {
				GemSpawn toYellow = pairOfGems[Gem.GemColour.Yellow];
				if (toYellow != null)
				{
					toYellow.amount += 10;
				}
            }

			//finally, update the save with the balanced list
			if (yellowFound || dupliesFound)
            {
				List<GemSpawn> newGemBucket = new List<GemSpawn>();

				foreach (GemSpawn item in pairOfGems.Values)
                {
					newGemBucket.Add(item);
                }

				SetLevelControlGemBucket( levelID, newGemBucket, doSave );
			}
        }
	}

	public bool GetHasFixedEp4CryoYellowShards() {
		return GetBool( "HAS_FIXED_EP4_CRYO_YELLOW_SHARDS", false );
	}

	public void SetHasFixedEp4CryoYellowShards( bool done ) {
		SetBool( "HAS_FIXED_EP4_CRYO_YELLOW_SHARDS", done );
	}

	#endregion

	public int GetSaveVersion()
    {
		// A save with no version stored is reported as the current version.
		return RCPlayerPrefs.GetInt(masterVersionKey, SAVE_FILE_VERSION);
	}

	/// <summary>
	/// For review nagging, it was designed to prevent review nagging after the player has rated the game, unfortunately
	/// it's not able to be accessed easily on the app stores - so instead we'll just track the version in playerprefs
	/// with a DateTime attribute.
	/// </summary>
	public void RecordRatedGame()
    {
		int saveVersion = GetSaveVersion();
		string saveVersionStr = saveVersion.ToString();
		string dateTimeStr = DateTimeToSaveString( System.DateTime.Now );
		SetString("RATED_GAME_DATETIME", dateTimeStr );
		SetString("RATED_GAME_SAVE_VER", saveVersionStr );
		Save();
    }

	/// <summary>
	/// Committing a file resilient save to disk
	/// </summary>
	public void WriteSaveToFile()
	{
		WriteToFile( "TTESaveBools" , RCPlayerPrefs.GetString( masterBoolKey, "" ) );
		WriteToFile( "TTESaveInts" , RCPlayerPrefs.GetString( masterIntKey, "" ) );
		WriteToFile( "TTESaveStrings" , RCPlayerPrefs.GetString( masterStringKey, "" ) );
	}

	/// <summary>
	/// Committing save on-disk to game's save location (not recommended)
	/// </summary>
	public void ImportSaveFromFile()
	{
		RCPlayerPrefs.SetString( masterBoolKey, ImportFromFile("TTESaveBools").Trim());
		RCPlayerPrefs.SetString( masterIntKey, ImportFromFile("TTESaveInts").Trim());
		RCPlayerPrefs.SetString( masterStringKey, ImportFromFile("TTESaveStrings").Trim());

		CreateDictionaries();
	}

	/// <summary>
	///  Writes new save to file. It doesn't append to existing returned file-string
	/// </summary>
	/// <param name="fileName"></param>
	/// <param name="contents"></param>
	void WriteToFile( string fileName, string contents)
	{
		StreamWriter sw = File.CreateText( fileName );
		sw.WriteLine( contents );
		sw.Close();
	}

	/// <summary>
	/// Read a text file from disk, returns its contents
	/// </summary>
	/// <param name="fileName"></param>
	/// <returns></returns>
	string ImportFromFile( string fileName )
	{
		if ( File.Exists( fileName ) )
		{
			return File.ReadAllText( fileName );
		}

		Debug.Log( "Could not Open the file: " + fileName + " for reading." );
		return "";
	}

    #region DateTime converters

	public static string DateTimeToSaveString( DateTime dateTime )
	{
		return dateTime.ToString( "yyyy/MM/dd HH:mm:ss.fff" );
	}

	public static DateTime SaveStringToDateTime(string dateTimeStr)
    {
		try {
			DateTime result = System.DateTime.ParseExact( dateTimeStr, "yyyy/MM/dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture );
			return result;
		} catch ( System.Exception ex ) {
			// Falls back to a culture-dependent parse for strings not in the save format. If that
			// also fails it throws to the caller.
			return DateTime.Parse( dateTimeStr );
		}
    }

	/// <summary>
	/// Mobile friendly save file conversion
	/// </summary>
	/// <returns></returns>
	public string GenerateSaveControlString( out DateTime timeStamp )
	{
		string delim = "@&@";
		StringBuilder sb = new StringBuilder();

		timeStamp = System.DateTime.Now;
		sb.Append( DateTimeToSaveString( timeStamp ) );
		sb.Append( delim );
		sb.Append( GetSaveVersion().ToString() );
		sb.Append( delim );
		sb.Append( RCPlayerPrefs.GetString( masterBoolKey, "" ) );
		sb.Append( delim );
		sb.Append( RCPlayerPrefs.GetString( masterIntKey, "" ) );
		sb.Append( delim );
		sb.Append( RCPlayerPrefs.GetString( masterStringKey, "" ) );

		return sb.ToString();
	}

	/// <summary>
	/// Generates a save file based on input string. The input string MUST match output format with delimiter
	/// </summary>
	/// <param name="saveControlStr"></param>
	public bool ImportSaveControlString( string saveControlStr, out DateTime dateTime )
	{
		//never trust user input!
		try
		{
			string delim = "@&@";
			// The export is timestamp, version, bools, ints and strings joined by "@&@", so any
			// count other than 5 is rejected. A bucket containing "@&@" cannot round-trip.
			string[] splitStr = saveControlStr.Split( new string[] { delim }, System.StringSplitOptions.None );
			
			if ( splitStr.Length == 5 )
			{
				DateTime targetDateTime = SaveStringToDateTime( splitStr[0].Trim() );
				string saveVersionStr = splitStr[1].Trim();
				string targetBools = splitStr[2].Trim();
				string targetInts = splitStr[3].Trim();
				string targetStrings = splitStr[4].Trim();

				int saveVersion = 0;
				int.TryParse( saveVersionStr, out saveVersion );

				// The number 2 here is written out rather than taken from SAVE_FILE_VERSION. A
				// missing or non-numeric version parses to 0 and is accepted.
				if ( saveVersion <= 2 )
				{
					string previousBools = RCPlayerPrefs.GetString( masterBoolKey, "" );
					string previousInts = RCPlayerPrefs.GetString( masterIntKey, "" );
					string previousStrings = RCPlayerPrefs.GetString( masterStringKey, "" );

					//finally, we can apply to current save:
					RCPlayerPrefs.SetString( masterBoolKey, targetBools );
					RCPlayerPrefs.SetString( masterIntKey, targetInts );
					RCPlayerPrefs.SetString( masterStringKey, targetStrings );

					// The buckets are replaced before reparsing. If a malformed payload throws in
					// CreateDictionaries, the previous buckets are put back and reloaded, and the
					// import is then reported as failed.
					try
					{
						CreateDictionaries();
					}
					catch
					{
						RCPlayerPrefs.SetString( masterBoolKey, previousBools );
						RCPlayerPrefs.SetString( masterIntKey, previousInts );
						RCPlayerPrefs.SetString( masterStringKey, previousStrings );
						CreateDictionaries();
						throw;
					}

					dateTime = targetDateTime;
					return true;
				}
			}

			dateTime = System.DateTime.Now;
			return false;

		} catch ( System.Exception e )
		{
			dateTime = System.DateTime.Now;
			return false;
		}

	}
		

	public bool GetSaveControlStringHeader( string saveControlStr, out DateTime dateTime )
	{
		//never trust user input!
		try
		{
			string delim = "@&@";
			string[] splitStr = saveControlStr.Split( new string[] { delim }, System.StringSplitOptions.None );
			
			if ( splitStr.Length == 5 )
			{
				DateTime targetDateTime = SaveStringToDateTime( splitStr[0].Trim() );
				string saveVersionStr = splitStr[1].Trim();
				int saveVersion = 0;
				int.TryParse( saveVersionStr, out saveVersion );

				if ( saveVersion <= 2 )
				{
					dateTime = targetDateTime;
					return true;
				}
			}

			dateTime = System.DateTime.Now;
			return false;

		} catch ( System.Exception e )
		{
			dateTime = System.DateTime.Now;
			return false;
		}
		
	}
    #endregion DateTime converters


	#region Debugging code

	/// <summary>
	/// Debug show debug values.
	/// </summary>
	/// <param name="show"></param>
	public void ShowDebugValues( bool show )
	{
		debugValues = show;
	}
	
	#endregion //Debugging code

	#region Public Setters/Getters

	/// <summary>
	/// Generic setter for flag declaring the start episode override
	/// </summary>
	/// <param name="chapter"></param>
	public static void SetStartSceneChapter( Chapter chapter )
	{
		RCPlayerPrefs.SetString( "START_SCENE_CHAPTER", chapter.ToString() );
	}

	public static Chapter GetStartSceneChapter()
	{
		// The chapter defaults to Chapter1 and is parsed case-insensitively. An unknown name
		// throws.
		string chapterString = RCPlayerPrefs.GetString( "START_SCENE_CHAPTER", "Chapter1" );
		return (Chapter)System.Enum.Parse( typeof( Chapter ), chapterString, true );
	}

	public static bool GetFirstPlayHappened()
	{
		return RCPlayerPrefs.GetInt( "FIRST_TIME_PLAY", 0 ) == 1;
	}

	public static void SetFirstPlayHappened()
	{
		RCPlayerPrefs.SetInt( "FIRST_TIME_PLAY", 1 );
	}

	/// <summary>
	/// Music the enabled.
	/// </summary>
	public static void SetMusicEnabled(bool on)
	{
		int intValue = on ? 1 : 0;
		
		RCPlayerPrefs.SetInt("MUSIC_ENABLED", intValue);
	}
	
	/// <summary>
	/// Sets the audio enabled.
	/// </summary>
	public static void SetAudioEnabled(bool on)
	{
		int intValue = on ? 1 : 0;
		
		RCPlayerPrefs.SetInt("AUDIO_ENABLED", intValue);
	}

	public static bool GetMusicEnabled()
	{
		return RCPlayerPrefs.GetInt("MUSIC_ENABLED", 1) == 1;
	}
	
	public static bool GetAudioEnabled()
	{
		return RCPlayerPrefs.GetInt("AUDIO_ENABLED", 1) == 1;
	}
	
	/// <summary>
	/// Sets the Audio volume.
	/// </summary>
	/// <param name="value">Volume between 0 and 1.</param>
	public static void SetAudioVolume(float value)
	{
		if(value < 0)
		{
			value = 0;
		}
		else if(value > 1)
		{
			value = 1;
		}
		
		// Volume is stored as an integer in thousandths. Example: 0.4567 is stored as 457 and
		// reads back as 0.457.
		RCPlayerPrefs.SetInt("AUDIO_VOLUME", Mathf.RoundToInt(value * 1000));
	}
	
	/// <summary>
	/// Gets the audio volume.
	/// </summary>
	/// <returns>The audio volume.</returns>
	public static float GetAudioVolume()
	{
		return ((float)RCPlayerPrefs.GetInt("AUDIO_VOLUME", 1000)) / 1000;
	}
	
	/// <summary>
	/// Sets the Music volume.
	/// </summary>
	/// <param name="value">Volume between 0 and 1.</param>
	public static void SetMusicVolume(float value)
	{
		if(value < 0)
		{
			value = 0;
		}
		else if(value > 1)
		{
			value = 1;
		}
		
		RCPlayerPrefs.SetInt("MUSIC_VOLUME", Mathf.RoundToInt(value * 1000));
	}
	
	/// <summary>
	/// Gets the music volume.
	/// </summary>
	/// <returns>The music volume.</returns>
	public static float GetMusicVolume()
	{
		return ((float)RCPlayerPrefs.GetInt("MUSIC_VOLUME", 1000)) / 1000;
	}

	public static void DisableCameraBlur()
	{
		RCPlayerPrefs.SetInt("CAMERA_BLUR_DISABLED", 1);
		RCPlayerPrefs.Save();
	}

	public static void EnableCameraBlur()
	{
		RCPlayerPrefs.SetInt("CAMERA_BLUR_DISABLED", 0);
		RCPlayerPrefs.Save();
	}

	public static bool GetCameraBlurDisabled()
	{
		return RCPlayerPrefs.GetInt("CAMERA_BLUR_DISABLED", 0) == 1;
	}

	public static void SetCameraZoomEnabled( bool on )
	{
		int intValue = on ? 1 : 0;
		
		RCPlayerPrefs.SetInt("CAMERA_ZOOM_ENABLED", intValue);
	}

	/// <summary>
	/// This is a bit dodgy, but if the user hasn't explicitly chosen the zoom setting,
	/// return true only if we're running on mobile.
	/// </summary>
	/// <returns></returns>
	public static bool GetCameraZoomEnabled()
	{
		int baseSetting = 1;
		if ( !PlatformUtility.isMobilePlatform )
		{
			baseSetting = 0;
		}

		return RCPlayerPrefs.GetInt("CAMERA_ZOOM_ENABLED", baseSetting) == 1;
	}


	public static void SetFastForwardEnabled(bool on)
	{
		int intValue = on ? 1 : 0;
		
		RCPlayerPrefs.SetInt("FAST_FORWARD_ENABLED", intValue);
	}

	public static bool GetFastForwardEnabled()
	{
		return RCPlayerPrefs.GetInt("FAST_FORWARD_ENABLED", 0) == 1;
	}

	public static void SetMoveConfirmEnabled( bool on )
	{
		int intValue = on ? 1 : 0;
		
		RCPlayerPrefs.SetInt("MOVE_CONFIRM_ENABLED", intValue);
	}
	
	public static bool GetMoveConfirmEnabled()
	{
		return RCPlayerPrefs.GetInt("MOVE_CONFIRM_ENABLED", 0 ) == 1;
	}


	public static AntialiasingSetting GetAntialiasingSetting()
	{
		// The stored default 2 is the third enum value, Good.
		return (AntialiasingSetting)RCPlayerPrefs.GetInt("ANTIALIASING_LEVEL", 2);
	}

	public static void SetAntialiasingSetting(AntialiasingSetting setting, bool doSave = false)
	{
		RCPlayerPrefs.SetInt("ANTIALIASING_LEVEL", ((int)setting));

		if (doSave)
			RCPlayerPrefs.Save();
	}

	public void SetLevelControlGemBucket(string levelID, List<GemSpawn> allowedGems, bool save = false)
    {
		UnityEngine.Debug.Log("Initialising Gem Bucket for level: " + levelID + " : " + allowedGems);
		Dictionary<string, List<GemSpawn> > gemBuckets = GetAllLevelControlShardBuckets();

		// overwrites, so we need to reset it with the level's default
		gemBuckets[levelID] = allowedGems;

		string saveBuckets = JsonConvert.SerializeObject(gemBuckets);
		SetString("LEVEL_SHARD_BUCKETS", saveBuckets);
		if (save)
			Save();
	}

	public Dictionary<string, List<GemSpawn> > GetAllLevelControlShardBuckets()
	{
		string levelShardState = GetString("LEVEL_SHARD_BUCKETS");
		Dictionary<string, List<GemSpawn> > gemBuckets = null;
		if (string.IsNullOrEmpty(levelShardState))
        {
			gemBuckets = new Dictionary<string, List<GemSpawn> >();
        }
        else
        {
			gemBuckets = JsonConvert.DeserializeObject< Dictionary<string, List<GemSpawn> > >(levelShardState);
        }
		return gemBuckets;
	}

	public List<GemSpawn> GetLevelControlGemBucket(string levelID)
    {
		Dictionary<string, List<GemSpawn> > gemBuckets = GetAllLevelControlShardBuckets();
		if (gemBuckets.ContainsKey(levelID))
        {
			return gemBuckets[levelID];
        }
        else
        {
			return null;
		}
    }

	/// <summary>
	/// When you pick up shards during a level, we pass their info to this to work out which levels are eligible to be spawned again on a retry.
	/// Note: Some levels you cant spawn gem on, so they're not added to the eligibility bucket. Doesn't make it go through here.
	/// </summary>
	/// <param name="levelID"></param>
	/// <param name="pickedUpShards"></param>
	public void ShardsPickedUpAdjustBuckets(string levelID, List<GemInfo> pickedUpShards, bool save = false)
    {
		UnityEngine.Debug.Log(pickedUpShards.Count + " shards were picked up this level");
		List<GemSpawn> eligibleShards = GetLevelControlGemBucket(levelID);
		if ( eligibleShards == null || eligibleShards.Count == 0 || pickedUpShards == null || pickedUpShards.Count == 0 ) {
			return;
		}

		for ( int i = 0; i < pickedUpShards.Count; i++ ) {
			var gemInfo = pickedUpShards[i];
			for ( int j = 0; j < eligibleShards.Count; j++ ) {
				var eligibleBucket = eligibleShards[j];
				if ( eligibleBucket.colour == gemInfo.gemColour )
				{
					// Each picked-up shard takes 1 from every eligible entry of its colour, with a
					// floor of 0.
					eligibleBucket.amount--;
					if ( eligibleBucket.amount < 0 )
					{
						eligibleBucket.amount = 0;
					}
				}
			}
		}
			
        SetLevelControlGemBucket( levelID, eligibleShards, save );
	}

	public bool GetShardBucketInitialised( string levelID )
    {
		Dictionary<string, List<GemSpawn> > gemBuckets = GetAllLevelControlShardBuckets();
		return gemBuckets.ContainsKey( levelID );
    }

	//key maintenance methods
	public Dictionary<string, int> GetPersistAchievementCounts()
	{
		UnityEngine.Debug.Log( "...checking persist achievements" );
		string savedString = GetString( "ACHIEVEMENT_COUNTS" );
		if ( string.IsNullOrEmpty( savedString ) )
		{
			UnityEngine.Debug.LogWarning( "setting up default values :) " );
			return new Dictionary<string, int>() { { "kills", 0 }, { "justicePowers", 0 }, { "tiles", 0 } };
		} else
		{
			// Counts that are already stored are returned as saved. The three defaults appear only
			// when nothing is stored.
			return JsonConvert.DeserializeObject<Dictionary<string, int>>( savedString );
		}
	}

	//key maintenance methods
	public void SetPersistAchievementCounts( Dictionary<string,int> counts )
	{
		string countsString = JsonConvert.SerializeObject( counts );
		SetString( "ACHIEVEMENT_COUNTS", countsString );
	}

	/// <summary>
	/// Concats to the Completed list of achievements
	/// </summary>
	/// <param name="achievementID"></param>
	/// <param name="save"></param>
	public void AchievementCompleted(string achievementID, bool save = false)
    {
		List<string> idList = GetAllAchievementsCompleted();

		if (! idList.Contains(achievementID) )
        {
			idList.Add(achievementID);
			string serializedCompletedAcheivements = JsonConvert.SerializeObject( idList );
			SetString( "ACHIEVEMENTS_COMPLETED", serializedCompletedAcheivements );

			if (save)
            {
				Save();
            }
		}
	}

	public bool GetIsAchievementCompleted(string achievementID)
    {
		List<string> idList = GetAllAchievementsCompleted();
		if (idList != null && idList.Count > 0 && idList.Contains(achievementID))
        {
			return true;
        }
        else
        {
			return false;
        }
    }


	public List<string> GetAllAchievementsCompleted()
    {

		// The lib we use appears to be weak to null strings?
		var stringValue = GetString("ACHIEVEMENTS_COMPLETED");

		List<string> idList = null;
		if ( !string.IsNullOrEmpty( stringValue ) ) {
			idList = JsonConvert.DeserializeObject<List<string>>(stringValue);
		}
		else
		{
			idList = new List<string>();
		}
		return idList;
	}


	public void ClearAllAchievementsCompleted(bool save = false)
    {
		SetString("ACHIEVEMENTS_COMPLETED", "");
		SetString("ACHIEVEMENT_COUNTS", "");
		if (save)
        {
			Save();
        }
	}
	#endregion

}
