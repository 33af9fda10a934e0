/*
 * Exposes localized UI strings as read-only static properties, and each one passes a fixed
 * slash-separated key to ScriptLocalization.Get and returns whatever that call returns. The
 * properties are grouped into nested static classes whose names flatten the key path. All segments
 * but the last, joined by underscores, give the class, and the last segment gives the property, so
 * "Map/GemCrafting/Forge" becomes Map_GemCrafting.Forge. Nothing is stored and no call order is
 * required, because every read makes its own Get call. Callers refer to keys through compile-time
 * names instead of typing the strings themselves.
 */
using System;

namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static partial class LevelName
		{
			/// <summary>
			/// Level titles sit under the "LevelName/" key prefix. A segment that starts with a
			/// digit cannot start a C# identifier, so the property gets a leading underscore and
			/// each hyphen becomes an underscore: "2-01-Mutants" turns into _2_01_Mutants. Only the
			/// string literal decides which entry is looked up. Renaming the property affects
			/// callers but not the text they receive. Editing the literal changes the text but
			/// leaves callers compiling.
			/// </summary>
			public  static string _2_01_Mutants { get {return ScriptLocalization.Get("LevelName/2-01-Mutants"); }}
			/// <summary>
			/// The getter has no backing field, so each read calls Get again. A caller that stores
			/// the returned string keeps that one result until it reads the property again.
			/// </summary>
			public  static string _2_02_HuntingGhosts { get {return ScriptLocalization.Get("LevelName/2-02-HuntingGhosts"); }}
			public  static string _2_03_Runaway { get {return ScriptLocalization.Get("LevelName/2-03-Runaway"); }}
			public  static string _2_04_Crash { get {return ScriptLocalization.Get("LevelName/2-04-Crash"); }}
			public  static string _2_05_Survivors { get {return ScriptLocalization.Get("LevelName/2-05-Survivors"); }}
			public  static string _2_06_Forged { get {return ScriptLocalization.Get("LevelName/2-06-Forged"); }}
			public  static string _2_07_MeanStreets { get {return ScriptLocalization.Get("LevelName/2-07-MeanStreets"); }}
			public  static string _2_08_InMemoriam { get {return ScriptLocalization.Get("LevelName/2-08-InMemoriam"); }}
			public  static string _2_09_HardLessons { get {return ScriptLocalization.Get("LevelName/2-09-HardLessons"); }}
			public  static string _2_10_TheBeacon { get {return ScriptLocalization.Get("LevelName/2-10-TheBeacon"); }}
			public  static string _2_11_Escape { get {return ScriptLocalization.Get("LevelName/2-11-Escape"); }}
			public  static string _2_12_Underground { get {return ScriptLocalization.Get("LevelName/2-12-Underground"); }}
			public  static string _2_13_CrossingOver { get {return ScriptLocalization.Get("LevelName/2-13-CrossingOver"); }}
			public  static string _2_14_Docked { get {return ScriptLocalization.Get("LevelName/2-14-Docked"); }}
			public  static string _2_15_Cruising { get {return ScriptLocalization.Get("LevelName/2-15-Cruising"); }}
			public  static string _2_16_Disembark { get {return ScriptLocalization.Get("LevelName/2-16-Disembark"); }}
			public  static string _2_17_CargoBay { get {return ScriptLocalization.Get("LevelName/2-17-CargoBay"); }}
			public  static string _2_18_FloorSix { get {return ScriptLocalization.Get("LevelName/2-18-FloorSix"); }}
			/// <summary>
			/// This key has no two-digit index after its first segment. It still gets the leading
			/// underscore, because its first segment, "2", is a digit.
			/// </summary>
			public  static string _2_ButcherVsDoctor { get {return ScriptLocalization.Get("LevelName/2-ButcherVsDoctor"); }}
			/// <summary>
			/// The list is ordered by key text, compared character by character, not by number.
			/// "2-J1-" comes before "2-J10-" because '-' (0x2D) sorts below '0' (0x30), and J15
			/// comes before J2 because '1' sorts below '2'. Keeping that order places a J16 entry
			/// after J15 and before J2.
			/// </summary>
			public  static string _2_J1_Justice1 { get {return ScriptLocalization.Get("LevelName/2-J1-Justice1"); }}
			public  static string _2_J10_Justice10 { get {return ScriptLocalization.Get("LevelName/2-J10-Justice10"); }}
			public  static string _2_J11_Justice11 { get {return ScriptLocalization.Get("LevelName/2-J11-Justice11"); }}
			public  static string _2_J12_Justice12 { get {return ScriptLocalization.Get("LevelName/2-J12-Justice12"); }}
			public  static string _2_J13_Justice13 { get {return ScriptLocalization.Get("LevelName/2-J13-Justice13"); }}
			public  static string _2_J14_Justice14 { get {return ScriptLocalization.Get("LevelName/2-J14-Justice14"); }}
			public  static string _2_J15_Justice15 { get {return ScriptLocalization.Get("LevelName/2-J15-Justice15"); }}
			public  static string _2_J2_Justice2 { get {return ScriptLocalization.Get("LevelName/2-J2-Justice2"); }}
			public  static string _2_J3_Justice3 { get {return ScriptLocalization.Get("LevelName/2-J3-Justice3"); }}
			public  static string _2_J4_Justice4 { get {return ScriptLocalization.Get("LevelName/2-J4-Justice4"); }}
			public  static string _2_J5_Justice5 { get {return ScriptLocalization.Get("LevelName/2-J5-Justice5"); }}
			public  static string _2_J6_Justice6 { get {return ScriptLocalization.Get("LevelName/2-J6-Justice6"); }}
			public  static string _2_J7_Justice7 { get {return ScriptLocalization.Get("LevelName/2-J7-Justice7"); }}
			public  static string _2_J8_Justice8 { get {return ScriptLocalization.Get("LevelName/2-J8-Justice8"); }}
			public  static string _2_J9_Justice9 { get {return ScriptLocalization.Get("LevelName/2-J9-Justice9"); }}
			/// <summary>
			/// Third-group levels repeat the pattern with a "3-" prefix. The index is zero-padded
			/// to two digits, which keeps "3-02" ahead of "3-10" in string order; an unpadded "3-2"
			/// would sort after "3-10".
			/// </summary>
			public  static string _3_01_TheRefinery { get {return ScriptLocalization.Get("LevelName/3-01-TheRefinery"); }}
			public  static string _3_02_Lockout { get {return ScriptLocalization.Get("LevelName/3-02-Lockout"); }}
			public  static string _3_03_Detour { get {return ScriptLocalization.Get("LevelName/3-03-Detour"); }}
			public  static string _3_04_TheFail { get {return ScriptLocalization.Get("LevelName/3-04-TheFail"); }}
			public  static string _3_05_HotSource { get {return ScriptLocalization.Get("LevelName/3-05-HotSource"); }}
			public  static string _3_06_PoisonFactory { get {return ScriptLocalization.Get("LevelName/3-06-PoisonFactory"); }}
			public  static string _3_07_ThePowerCore { get {return ScriptLocalization.Get("LevelName/3-07-ThePowerCore"); }}
			public  static string _3_08_UnderFire { get {return ScriptLocalization.Get("LevelName/3-08-UnderFire"); }}
			public  static string _3_09_Incubator { get {return ScriptLocalization.Get("LevelName/3-09-Incubator"); }}
			public  static string _3_10_Overrun { get {return ScriptLocalization.Get("LevelName/3-10-Overrun"); }}
			public  static string _3_11_KillSquad { get {return ScriptLocalization.Get("LevelName/3-11-KillSquad"); }}
			public  static string _3_12_Reuinion { get {return ScriptLocalization.Get("LevelName/3-12-Reuinion"); }}
			public  static string _3_13_Breakthrough { get {return ScriptLocalization.Get("LevelName/3-13-Breakthrough"); }}
			public  static string _3_14_Malady { get {return ScriptLocalization.Get("LevelName/3-14-Malady"); }}
			public  static string _3_15_RescueTeam { get {return ScriptLocalization.Get("LevelName/3-15-RescueTeam"); }}
			public  static string _3_16_Beltway { get {return ScriptLocalization.Get("LevelName/3-16-Beltway"); }}
			public  static string _3_17_Barracks { get {return ScriptLocalization.Get("LevelName/3-17-Barracks"); }}
			public  static string _3_18_Gameplan { get {return ScriptLocalization.Get("LevelName/3-18-Gameplan"); }}
			/// <summary>
			/// _3_19_Justice and the _3_J entries share a word but read separate keys, such as
			/// "LevelName/3-19-Justice" against "LevelName/3-J1-Justice1", so each has its own
			/// table entry.
			/// </summary>
			public  static string _3_19_Justice { get {return ScriptLocalization.Get("LevelName/3-19-Justice"); }}
			public  static string _3_20_LastTrain { get {return ScriptLocalization.Get("LevelName/3-20-LastTrain"); }}
			public  static string _3_21_Breakin { get {return ScriptLocalization.Get("LevelName/3-21-Breakin"); }}
			public  static string _3_22_Cargo { get {return ScriptLocalization.Get("LevelName/3-22-Cargo"); }}
			public  static string _3_23_DeathTrain { get {return ScriptLocalization.Get("LevelName/3-23-DeathTrain"); }}
			/// <summary>
			/// This run holds only J1 to J5, so no two-digit J index breaks the numeric-looking
			/// order as it does in the second group.
			/// </summary>
			public  static string _3_J1_Justice1 { get {return ScriptLocalization.Get("LevelName/3-J1-Justice1"); }}
			public  static string _3_J2_Justice2 { get {return ScriptLocalization.Get("LevelName/3-J2-Justice2"); }}
			public  static string _3_J3_Justice3 { get {return ScriptLocalization.Get("LevelName/3-J3-Justice3"); }}
			public  static string _3_J4_Justice4 { get {return ScriptLocalization.Get("LevelName/3-J4-Justice4"); }}
			public  static string _3_J5_Justice5 { get {return ScriptLocalization.Get("LevelName/3-J5-Justice5"); }}
			/// <summary>
			/// Fourth-group names follow the same prefix, padding and hyphen-to-underscore rules.
			/// </summary>
			public  static string _4_01_TrainStation { get {return ScriptLocalization.Get("LevelName/4-01-TrainStation"); }}
			public  static string _4_02_MovementStreets { get {return ScriptLocalization.Get("LevelName/4-02-MovementStreets"); }}
			public  static string _4_03_GatedCommunity { get {return ScriptLocalization.Get("LevelName/4-03-GatedCommunity"); }}
			public  static string _4_04_JusticePlaza { get {return ScriptLocalization.Get("LevelName/4-04-JusticePlaza"); }}
			public  static string _4_05_DowntownArena { get {return ScriptLocalization.Get("LevelName/4-05-DowntownArena"); }}
			public  static string _4_06_CanalBridge { get {return ScriptLocalization.Get("LevelName/4-06-CanalBridge"); }}
			public  static string _4_07_EngineEntry { get {return ScriptLocalization.Get("LevelName/4-07-EngineEntry"); }}
			public  static string _4_08_EngineLobby { get {return ScriptLocalization.Get("LevelName/4-08-EngineLobby"); }}
			/// <summary>
			/// The four MemStack entries differ only in their last word, and each reads its own
			/// key.
			/// </summary>
			public  static string _4_09_MemStackDoc { get {return ScriptLocalization.Get("LevelName/4-09-MemStackDoc"); }}
			public  static string _4_10_MemStackWolf { get {return ScriptLocalization.Get("LevelName/4-10-MemStackWolf"); }}
			public  static string _4_11_MemStackRose { get {return ScriptLocalization.Get("LevelName/4-11-MemStackRose"); }}
			public  static string _4_12_MemStackSeven { get {return ScriptLocalization.Get("LevelName/4-12-MemStackSeven"); }}
			public  static string _4_13_Malware1 { get {return ScriptLocalization.Get("LevelName/4-13-Malware1"); }}
			public  static string _4_14_Malware2 { get {return ScriptLocalization.Get("LevelName/4-14-Malware2"); }}
			public  static string _4_15_Kansa { get {return ScriptLocalization.Get("LevelName/4-15-Kansa"); }}
			public  static string _4_16_Liftoff { get {return ScriptLocalization.Get("LevelName/4-16-Liftoff"); }}
			public  static string _4_17_Processing { get {return ScriptLocalization.Get("LevelName/4-17-Processing"); }}
			public  static string _4_18_Lounge { get {return ScriptLocalization.Get("LevelName/4-18-Lounge"); }}
			public  static string _4_19_Cryo { get {return ScriptLocalization.Get("LevelName/4-19-Cryo"); }}
			public  static string _4_20_LifeSupport { get {return ScriptLocalization.Get("LevelName/4-20-LifeSupport"); }}
			public  static string _4_21_Security { get {return ScriptLocalization.Get("LevelName/4-21-Security"); }}
			public  static string _4_22_Reactor { get {return ScriptLocalization.Get("LevelName/4-22-Reactor"); }}
			public  static string _4_23_Bridge { get {return ScriptLocalization.Get("LevelName/4-23-Bridge"); }}
			public  static string _4_24_EscapePods { get {return ScriptLocalization.Get("LevelName/4-24-EscapePods"); }}
			public  static string _4_25_FreeFall { get {return ScriptLocalization.Get("LevelName/4-25-FreeFall"); }}
			/// <summary>
			/// Keys from here on begin with letters, so no leading underscore is added, and "AR-01"
			/// just has its hyphen replaced to give AR_01. The order follows the keys, not the
			/// property names. "2-…" sorts before "AR-01" because '2' (0x32) precedes 'A' (0x41),
			/// whereas the property _2_01_Mutants would sort after AR_01 since '_' is 0x5F.
			/// </summary>
			public  static string AR_01 { get {return ScriptLocalization.Get("LevelName/AR-01"); }}
			public  static string AR_02 { get {return ScriptLocalization.Get("LevelName/AR-02"); }}
			public  static string AR_03 { get {return ScriptLocalization.Get("LevelName/AR-03"); }}
			public  static string AR_04 { get {return ScriptLocalization.Get("LevelName/AR-04"); }}
			public  static string AR_05 { get {return ScriptLocalization.Get("LevelName/AR-05"); }}
			public  static string AR_06 { get {return ScriptLocalization.Get("LevelName/AR-06"); }}
			public  static string AR_07 { get {return ScriptLocalization.Get("LevelName/AR-07"); }}
			public  static string Awakening { get {return ScriptLocalization.Get("LevelName/Awakening"); }}
			public  static string Betrayal { get {return ScriptLocalization.Get("LevelName/Betrayal"); }}
			public  static string Defender { get {return ScriptLocalization.Get("LevelName/Defender"); }}
			public  static string FightingBack { get {return ScriptLocalization.Get("LevelName/FightingBack"); }}
			public  static string GangWar { get {return ScriptLocalization.Get("LevelName/GangWar"); }}
			public  static string GatheringIntel { get {return ScriptLocalization.Get("LevelName/GatheringIntel"); }}
			public  static string Gauntlet { get {return ScriptLocalization.Get("LevelName/Gauntlet"); }}
			public  static string HouseOfHealing { get {return ScriptLocalization.Get("LevelName/HouseOfHealing"); }}
			public  static string Incubator7 { get {return ScriptLocalization.Get("LevelName/Incubator7"); }}
			public  static string LineOfFire { get {return ScriptLocalization.Get("LevelName/LineOfFire"); }}
			public  static string NoHealthForYou { get {return ScriptLocalization.Get("LevelName/NoHealthForYou"); }}
			/// <summary>
			/// RUMBLE precedes Retail_01 because characters are compared by code. Uppercase 'U'
			/// (0x55) sorts before lowercase 'e' (0x65), whereas a case-insensitive order would
			/// have put Retail first.
			/// </summary>
			public  static string RUMBLE { get {return ScriptLocalization.Get("LevelName/RUMBLE"); }}
			/// <summary>
			/// The key "Retail-01" keeps its hyphen while the property name replaces it with an
			/// underscore, as with the AR entries.
			/// </summary>
			public  static string Retail_01 { get {return ScriptLocalization.Get("LevelName/Retail-01"); }}
			public  static string Retail_02 { get {return ScriptLocalization.Get("LevelName/Retail-02"); }}
			public  static string Retail_03 { get {return ScriptLocalization.Get("LevelName/Retail-03"); }}
			public  static string Retail_04 { get {return ScriptLocalization.Get("LevelName/Retail-04"); }}
			public  static string TheThirdWay { get {return ScriptLocalization.Get("LevelName/TheThirdWay"); }}
			public  static string TheTrap { get {return ScriptLocalization.Get("LevelName/TheTrap"); }}
			/// <summary>
			/// LevelName.Wanted and Map_Bulletin_Justice.Wanted share a property name but read
			/// "LevelName/Wanted" and "Map/Bulletin/Justice/Wanted", two separate entries. The
			/// enclosing class is what tells them apart at the call site.
			/// </summary>
			public  static string Wanted { get {return ScriptLocalization.Get("LevelName/Wanted"); }}
		}

		/// <summary>
		/// Map is not partial and holds one property, for the key "Map/New". Deeper "Map/…" keys
		/// are not nested inside it. They sit in sibling classes whose names spell the path with
		/// underscores, such as Map_CommsButtons for "Map/CommsButtons/".
		/// </summary>
		public static class Map
		{
			/// <summary>
			/// New is a legal property name even though new is a C# keyword, because identifiers
			/// are case-sensitive and only lowercase new is reserved.
			/// </summary>
			public  static string New { get {return ScriptLocalization.Get("Map/New"); }}
		}

		/// <summary>
		/// A four-segment key collapses into one class name: "Map/Bulletin/Justice/Crimes" splits
		/// into the class Map_Bulletin_Justice and the property Crimes.
		/// </summary>
		public static class Map_Bulletin_Justice
		{
			public  static string Crimes { get {return ScriptLocalization.Get("Map/Bulletin/Justice/Crimes"); }}
			public  static string Name { get {return ScriptLocalization.Get("Map/Bulletin/Justice/Name"); }}
			public  static string Wanted { get {return ScriptLocalization.Get("Map/Bulletin/Justice/Wanted"); }}
		}

		public static class Map_CommsButtons
		{
			/// <summary>
			/// Each property here reads one label under "Map/CommsButtons/". The six are
			/// independent, so a caller that reads all of them makes six separate Get calls.
			/// </summary>
			public  static string Chat { get {return ScriptLocalization.Get("Map/CommsButtons/Chat"); }}
			public  static string ColonyTimes { get {return ScriptLocalization.Get("Map/CommsButtons/ColonyTimes"); }}
			public  static string GunsAndAmmo { get {return ScriptLocalization.Get("Map/CommsButtons/GunsAndAmmo"); }}
			/// <summary>
			/// Map_CommsButtons.JusticeEngine and Map_InfoOverlay_LocationName.JusticeEngine read
			/// different keys. Changing the text of one entry leaves the other as it was.
			/// </summary>
			public  static string JusticeEngine { get {return ScriptLocalization.Get("Map/CommsButtons/JusticeEngine"); }}
			public  static string NewsFeeds { get {return ScriptLocalization.Get("Map/CommsButtons/NewsFeeds"); }}
			public  static string Solarcon { get {return ScriptLocalization.Get("Map/CommsButtons/Solarcon"); }}
		}

		public static class Map_ConfirmGemDestruction
		{
			/// <summary>
			/// These two keys are independent strings. Nothing here combines them, so any joining
			/// or ordering of the two results is left to the caller.
			/// </summary>
			public  static string ConfirmConfiguration { get {return ScriptLocalization.Get("Map/ConfirmGemDestruction/ConfirmConfiguration"); }}
			public  static string NewConfigWillDestroy { get {return ScriptLocalization.Get("Map/ConfirmGemDestruction/NewConfigWillDestroy"); }}
		}

		public static class Map_GemCrafting
		{
			public  static string CraftingComplete { get {return ScriptLocalization.Get("Map/GemCrafting/CraftingComplete"); }}
			/// <summary>
			/// Forge appears in four classes in this file: Map_GemCrafting, Map_Highlight,
			/// Map_InfoOverlay_LocationName and Map_InfoOverlay_LocationText. Each reads its own
			/// key, such as "Map/GemCrafting/Forge" against "Map/Highlight/Forge".
			/// </summary>
			public  static string Forge { get {return ScriptLocalization.Get("Map/GemCrafting/Forge"); }}
			public  static string NitriumShards { get {return ScriptLocalization.Get("Map/GemCrafting/NitriumShards"); }}
			/// <summary>
			/// Map_GemCrafting.NoGemsText and Map_GemInventory.NoGemsText share a property name but
			/// read keys under different second segments, so they are distinct entries.
			/// </summary>
			public  static string NoGemsText { get {return ScriptLocalization.Get("Map/GemCrafting/NoGemsText"); }}
			public  static string NoGemsTitle { get {return ScriptLocalization.Get("Map/GemCrafting/NoGemsTitle"); }}
		}

		public static class Map_GemCraftingResult
		{
			/// <summary>
			/// A single-property class. The key segment "GemCraftingResult" becomes part of the
			/// class name rather than a class nested inside Map_GemCrafting.
			/// </summary>
			public  static string HasBeenAddedToInventory { get {return ScriptLocalization.Get("Map/GemCraftingResult/HasBeenAddedToInventory"); }}
		}

		public static class Map_GemDegrade
		{
			/// <summary>
			/// Both keys sit under "Map/GemDegrade/" and are read independently of each other.
			/// </summary>
			public  static string GemShattered { get {return ScriptLocalization.Get("Map/GemDegrade/GemShattered"); }}
			public  static string GemsHaveALimitedNumberOfUses { get {return ScriptLocalization.Get("Map/GemDegrade/GemsHaveALimitedNumberOfUses"); }}
		}

		public static class Map_GemInventory
		{
			public  static string NoGems { get {return ScriptLocalization.Get("Map/GemInventory/NoGems"); }}
			public  static string NoGemsText { get {return ScriptLocalization.Get("Map/GemInventory/NoGemsText"); }}
		}

		public static class Map_GeneralInfo
		{
			/// <summary>
			/// Class works as a property name because only lowercase class is a keyword. The key
			/// segment "Class" is copied into the name unchanged.
			/// </summary>
			public  static string Class { get {return ScriptLocalization.Get("Map/GeneralInfo/Class"); }}
			public  static string Powers { get {return ScriptLocalization.Get("Map/GeneralInfo/Powers"); }}
			public  static string Talents { get {return ScriptLocalization.Get("Map/GeneralInfo/Talents"); }}
			public  static string Victories { get {return ScriptLocalization.Get("Map/GeneralInfo/Victories"); }}
		}

		public static class Map_Highlight
		{
			/// <summary>
			/// Several highlight names repeat location names from Map_InfoOverlay_LocationName,
			/// such as Beacon and CanalEntrance. They read keys under "Map/Highlight/", so the
			/// highlight label and the overlay location name are separate table entries.
			/// </summary>
			public  static string AbandonedClinic { get {return ScriptLocalization.Get("Map/Highlight/AbandonedClinic"); }}
			/// <summary>
			/// This key segment is spelled "Armoury", while the overlay classes use "Armory". The
			/// literal is the only link to an entry, so the two spellings cannot be swapped without
			/// changing which entry is read.
			/// </summary>
			public  static string Armoury { get {return ScriptLocalization.Get("Map/Highlight/Armoury"); }}
			public  static string Beacon { get {return ScriptLocalization.Get("Map/Highlight/Beacon"); }}
			public  static string BroadcastTower { get {return ScriptLocalization.Get("Map/Highlight/BroadcastTower"); }}
			public  static string CanalEntrance { get {return ScriptLocalization.Get("Map/Highlight/CanalEntrance"); }}
			public  static string CrashSite { get {return ScriptLocalization.Get("Map/Highlight/CrashSite"); }}
			public  static string Forge { get {return ScriptLocalization.Get("Map/Highlight/Forge"); }}
			public  static string JusticeStation { get {return ScriptLocalization.Get("Map/Highlight/JusticeStation"); }}
			public  static string Memorial { get {return ScriptLocalization.Get("Map/Highlight/Memorial"); }}
			public  static string Recyc { get {return ScriptLocalization.Get("Map/Highlight/Recyc"); }}
			public  static string Streets { get {return ScriptLocalization.Get("Map/Highlight/Streets"); }}
			public  static string TalentTerminal { get {return ScriptLocalization.Get("Map/Highlight/TalentTerminal"); }}
		}

		public static class Map_InfoNavigation
		{
			/// <summary>
			/// Powers and Talents also exist in Map_GeneralInfo. The pairs read
			/// "Map/InfoNavigation/…" and "Map/GeneralInfo/…", so they are separate entries.
			/// </summary>
			public  static string Powers { get {return ScriptLocalization.Get("Map/InfoNavigation/Powers"); }}
			public  static string Summary { get {return ScriptLocalization.Get("Map/InfoNavigation/Summary"); }}
			public  static string Talents { get {return ScriptLocalization.Get("Map/InfoNavigation/Talents"); }}
			public  static string Weapons { get {return ScriptLocalization.Get("Map/InfoNavigation/Weapons"); }}
		}

		public static class Map_InfoOverlay_LocationName
		{
			/// <summary>
			/// Location names here and texts in Map_InfoOverlay_LocationText use the same property
			/// name for a location, and only the fourth key segment differs. For example, Arena
			/// reads "Map/InfoOverlay/LocationName/Arena" here and
			/// "Map/InfoOverlay/LocationText/Arena" there. The segment "AdmininstrationHalls" is
			/// kept letter for letter in both classes.
			/// </summary>
			public  static string AdmininstrationHalls { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/AdmininstrationHalls"); }}
			public  static string ArcadiaSensoplex { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/ArcadiaSensoplex"); }}
			public  static string Arena { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Arena"); }}
			public  static string Armory { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Armory"); }}
			public  static string Astrogation { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Astrogation"); }}
			public  static string BallField { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/BallField"); }}
			public  static string Beacon { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Beacon"); }}
			/// <summary>
			/// BroadcastTowers and BroadcastTowersCh4 read different entries. The suffix is kept as
			/// written in both the property name and the key.
			/// </summary>
			public  static string BroadcastTowers { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/BroadcastTowers"); }}
			public  static string BroadcastTowersCh4 { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/BroadcastTowersCh4"); }}
			public  static string CanalEntrance { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/CanalEntrance"); }}
			/// <summary>
			/// The variant marker comes first in this name, so Ch2Armory sorts among the C names
			/// rather than next to Armory. The list order follows the key text, not the base name.
			/// </summary>
			public  static string Ch2Armory { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Ch2Armory"); }}
			public  static string Ch2JusticeStation { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Ch2JusticeStation"); }}
			public  static string ColonialSpaceport { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/ColonialSpaceport"); }}
			public  static string CommandDecks { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/CommandDecks"); }}
			public  static string Cryostasis { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Cryostasis"); }}
			public  static string DeliveryHub { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/DeliveryHub"); }}
			public  static string Distillery { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Distillery"); }}
			public  static string DocsCompound { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/DocsCompound"); }}
			public  static string Economy { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Economy"); }}
			public  static string Engine { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Engine"); }}
			/// <summary>
			/// Because of using System, Environment could also name System.Environment. Inside this
			/// class, member lookup finds the property first, so code added here that needs the
			/// system type must write System.Environment.
			/// </summary>
			public  static string Environment { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Environment"); }}
			public  static string Forge { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Forge"); }}
			public  static string FoundersDistrict { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/FoundersDistrict"); }}
			public  static string FoundersSquare { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/FoundersSquare"); }}
			public  static string Gallery { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Gallery"); }}
			public  static string Garden { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Garden"); }}
			public  static string Hydroponics { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Hydroponics"); }}
			public  static string HyperRailTerminus { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/HyperRailTerminus"); }}
			/// <summary>
			/// HyperRailTerminus and HyperRailTerminusCh3 are separate keys, and a suffixed name
			/// sorts directly after its base because the base is a prefix of it.
			/// </summary>
			public  static string HyperRailTerminusCh3 { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/HyperRailTerminusCh3"); }}
			public  static string JusticeEngine { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/JusticeEngine"); }}
			/// <summary>
			/// JusticeStation, Ch2JusticeStation and JusticeStationCh3 are three separate keys
			/// built on one base name, each with its own entry.
			/// </summary>
			public  static string JusticeStation { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/JusticeStation"); }}
			public  static string JusticeStationCh3 { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/JusticeStationCh3"); }}
			/// <summary>
			/// NitriumAuthority is a prefix of NitriumAuthorityOffices, which is why it sorts
			/// first. The two read separate keys.
			/// </summary>
			public  static string NitriumAuthority { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/NitriumAuthority"); }}
			public  static string NitriumAuthorityOffices { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/NitriumAuthorityOffices"); }}
			public  static string OldSchool { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/OldSchool"); }}
			public  static string Passenger { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Passenger"); }}
			public  static string PlayGround { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/PlayGround"); }}
			public  static string Pods { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Pods"); }}
			/// <summary>
			/// PrimaryProcessing, SecondaryProcessing and TertiaryProcessing sit apart in the list,
			/// because ordering uses the whole key segment and not the shared Processing suffix.
			/// </summary>
			public  static string PrimaryProcessing { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/PrimaryProcessing"); }}
			public  static string Prison { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Prison"); }}
			public  static string Recyc { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Recyc"); }}
			public  static string Replicator { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Replicator"); }}
			public  static string SecondaryProcessing { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/SecondaryProcessing"); }}
			public  static string Shuttle { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/Shuttle"); }}
			public  static string ShuttleBays { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/ShuttleBays"); }}
			/// <summary>
			/// ShuttlePadCh3 is not a variant of Shuttle or ShuttleBays as far as lookup goes; each
			/// of the three reads its own key.
			/// </summary>
			public  static string ShuttlePadCh3 { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/ShuttlePadCh3"); }}
			public  static string TalentTerminal { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/TalentTerminal"); }}
			public  static string TalentTerminalCh3 { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/TalentTerminalCh3"); }}
			public  static string TertiaryProcessing { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationName/TertiaryProcessing"); }}
		}

		public static partial class Map_InfoOverlay_LocationText
		{
			/// <summary>
			/// Declared partial, unlike the other Map classes here, so the compiler merges any
			/// other partial declaration of Map_InfoOverlay_LocationText into this one type, and
			/// property names must be unique across them. Each property reads the "LocationText"
			/// key for the location whose name comes from the same-named property in
			/// Map_InfoOverlay_LocationName.
			/// </summary>
			public  static string AdmininstrationHalls { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/AdmininstrationHalls"); }}
			public  static string ArcadiaSensoplex { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/ArcadiaSensoplex"); }}
			public  static string Arena { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/Arena"); }}
			public  static string Armory { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/Armory"); }}
			public  static string Astrogation { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/Astrogation"); }}
			public  static string BallField { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/BallField"); }}
			public  static string Beacon { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/Beacon"); }}
			public  static string BroadcastTowers { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/BroadcastTowers"); }}
			public  static string BroadcastTowersCh4 { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/BroadcastTowersCh4"); }}
			public  static string CanalEntrance { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/CanalEntrance"); }}
			public  static string Ch2Armory { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/Ch2Armory"); }}
			public  static string Ch2JusticeStation { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/Ch2JusticeStation"); }}
			public  static string ColonialSpaceport { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/ColonialSpaceport"); }}
			public  static string CommandDecks { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/CommandDecks"); }}
			public  static string Cryostasis { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/Cryostasis"); }}
			public  static string DeliveryHub { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/DeliveryHub"); }}
			public  static string Distillery { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/Distillery"); }}
			public  static string DocsCompound { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/DocsCompound"); }}
			public  static string Economy { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/Economy"); }}
			public  static string Engine { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/Engine"); }}
			/// <summary>
			/// As in Map_InfoOverlay_LocationName, this property shadows System.Environment for
			/// unqualified use inside this class.
			/// </summary>
			public  static string Environment { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/Environment"); }}
			public  static string Forge { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/Forge"); }}
			public  static string FoundersDistrict { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/FoundersDistrict"); }}
			/// <summary>
			/// FoundersDistrict and FoundersSquare read separate entries. Only the literal ties a
			/// property to its text, so copying a line to add a location means editing both the
			/// property name and the last key segment.
			/// </summary>
			public  static string FoundersSquare { get {return ScriptLocalization.Get("Map/InfoOverlay/LocationText/FoundersSquare"); }}
		}


	}
}
