/*
 * Exposes translated text as static string properties, grouped into nested static classes under
 * ScriptLocalization, one class per key group from Start/GooglePlay through WorldMap/Chapter.
 * Every getter passes one fixed key string, made of the group path plus the term name, to
 * ScriptLocalization.Get and returns that call's result. Nothing is stored, so each read does a
 * new lookup and gives whatever Get returns at that moment. Class names follow the key path with
 * underscores for slashes, and property names follow the last key segment. No property depends on
 * another, so they can be read in any order.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static partial class Start_GooglePlay
		{
			/// <summary>
			/// Keys in this group all begin with "Start/GooglePlay/". This class is declared
			/// partial, so more members under the same name can be declared elsewhere. The getter
			/// holds no cached copy: reading Connect twice calls Get twice, so text shown after the
			/// language changes picks up the new result when it is read again.
			/// </summary>
			public static string Connect { get { return ScriptLocalization.Get ("Start/GooglePlay/Connect"); } }
			public static string ConnectAutomatically { get { return ScriptLocalization.Get ("Start/GooglePlay/ConnectAutomatically"); } }
			public static string Connected { get { return ScriptLocalization.Get ("Start/GooglePlay/Connected"); } }
			/// <summary>
			/// The key is the only link between this property and its text. Renaming the property
			/// leaves the lookup unchanged, but editing the quoted string points it at a different
			/// term.
			/// </summary>
			public static string ConnectionTimedOut { get { return ScriptLocalization.Get ("Start/GooglePlay/ConnectionTimedOut"); } }
			public static string GameSaved { get { return ScriptLocalization.Get ("Start/GooglePlay/GameSaved"); } }
			public static string GooglePlayLogin { get { return ScriptLocalization.Get ("Start/GooglePlay/GooglePlayLogin"); } }
			public static string LoadDataProblem { get { return ScriptLocalization.Get ("Start/GooglePlay/LoadDataProblem"); } }
			public static string LoadGameComplete { get { return ScriptLocalization.Get ("Start/GooglePlay/LoadGameComplete"); } }
			/// <summary>
			/// Like every getter here it takes no arguments. Any wording that has to vary at run
			/// time must be produced by the caller after reading the string.
			/// </summary>
			public static string LoadGameOverwriteCurrent { get { return ScriptLocalization.Get ("Start/GooglePlay/LoadGameOverwriteCurrent"); } }
			public static string NoConnectionAvailable { get { return ScriptLocalization.Get ("Start/GooglePlay/NoConnectionAvailable"); } }
			public static string NotConnected { get { return ScriptLocalization.Get ("Start/GooglePlay/NotConnected"); } }
			public static string ProblemSavingGame { get { return ScriptLocalization.Get ("Start/GooglePlay/ProblemSavingGame"); } }
			/// <summary>
			/// This is the one key in the group with a space: the property Sign_Out looks up
			/// "Start/GooglePlay/Sign Out". A C# identifier cannot hold a space, so the name and
			/// the key's last segment differ here, and the key must keep the space to reach the
			/// same term.
			/// </summary>
			public static string Sign_Out { get { return ScriptLocalization.Get ("Start/GooglePlay/Sign Out"); } }
		}
		/// <summary>
		/// Keys start with "Start/iCloud/". Unlike Start_GooglePlay this class is not partial, so
		/// all of its members are the four shown.
		/// </summary>
		public static class Start_iCloud
		{
			public static string Backup { get { return ScriptLocalization.Get ("Start/iCloud/Backup"); } }
			public static string Instructions { get { return ScriptLocalization.Get ("Start/iCloud/Instructions"); } }
			public static string Restore { get { return ScriptLocalization.Get ("Start/iCloud/Restore"); } }
			/// <summary>
			/// Several groups have a Title property (Start_iCloud, Start_MoviePlayer,
			/// Start_Profiles, Start_Rating). Each uses its own full key, so here it reads
			/// "Start/iCloud/Title", and the titles are separate terms with separate translations.
			/// </summary>
			public static string Title { get { return ScriptLocalization.Get ("Start/iCloud/Title"); } }
		}
		/// <summary>
		/// Keys start with "Start/Info/". Each property maps to exactly one key with the same final
		/// segment.
		/// </summary>
		public static class Start_Info
		{
			public static string CreatedBy { get { return ScriptLocalization.Get ("Start/Info/CreatedBy"); } }
			public static string Credits { get { return ScriptLocalization.Get ("Start/Info/Credits"); } }
			public static string WithAssistanceFrom { get { return ScriptLocalization.Get ("Start/Info/WithAssistanceFrom"); } }
		}
		/// <summary>
		/// Keys start with "Start/Main/".
		/// </summary>
		public static class Start_Main
		{
			/// <summary>
			/// This Demo reads "Start/Main/Demo". WorldMap_Chapter.Demo reads
			/// "WorldMap/Chapter/Demo", a different key, so changing one does not change the other.
			/// </summary>
			public static string Demo { get { return ScriptLocalization.Get ("Start/Main/Demo"); } }
			public static string TapToBegin { get { return ScriptLocalization.Get ("Start/Main/TapToBegin"); } }
		}
		/// <summary>
		/// Keys start with "Start/MoviePlayer/". The property names match the key segments letter
		/// for letter, including their capitals.
		/// </summary>
		public static class Start_MoviePlayer
		{
			public static string ArrivalDay { get { return ScriptLocalization.Get ("Start/MoviePlayer/ArrivalDay"); } }
			public static string GhostWalk { get { return ScriptLocalization.Get ("Start/MoviePlayer/GhostWalk"); } }
			public static string NoReturn { get { return ScriptLocalization.Get ("Start/MoviePlayer/NoReturn"); } }
			public static string PeaceKeepers { get { return ScriptLocalization.Get ("Start/MoviePlayer/PeaceKeepers"); } }
			public static string Prologue { get { return ScriptLocalization.Get ("Start/MoviePlayer/Prologue"); } }
			public static string Title { get { return ScriptLocalization.Get ("Start/MoviePlayer/Title"); } }
		}
		/// <summary>
		/// Keys start with "Start/Profiles/". The Default terms are read through Get like any other
		/// term, so the value depends on what Get returns when read.
		/// </summary>
		public static class Start_Profiles
		{
			public static string CreateNew { get { return ScriptLocalization.Get ("Start/Profiles/CreateNew"); } }
			public static string DefaultEpisode { get { return ScriptLocalization.Get ("Start/Profiles/DefaultEpisode"); } }
			public static string DefaultGameName { get { return ScriptLocalization.Get ("Start/Profiles/DefaultGameName"); } }
			public static string Title { get { return ScriptLocalization.Get ("Start/Profiles/Title"); } }
		}
		/// <summary>
		/// Keys start with "Start/Rating/". UI.RateGameTitle and UI.RateGameMessage point at
		/// separate "UI/" keys and are not linked to these.
		/// </summary>
		public static class Start_Rating
		{
			public static string NotNow { get { return ScriptLocalization.Get ("Start/Rating/NotNow"); } }
			/// <summary>
			/// OK is an allowed C# identifier, so the property name and the last key segment match
			/// exactly.
			/// </summary>
			public static string OK { get { return ScriptLocalization.Get ("Start/Rating/OK"); } }
			public static string PleaseRate { get { return ScriptLocalization.Get ("Start/Rating/PleaseRate"); } }
			public static string Title { get { return ScriptLocalization.Get ("Start/Rating/Title"); } }
			public static string WouldYouLikeToLeaveAReview { get { return ScriptLocalization.Get ("Start/Rating/WouldYouLikeToLeaveAReview"); } }
		}
		/// <summary>
		/// Keys start with "Start/Settings/". This class has the most members among the Start
		/// groups, and the property names again match the key segments.
		/// </summary>
		public static class Start_Settings
		{
			/// <summary>
			/// A C# identifier cannot begin with a digit, so this property has a leading
			/// underscore. The key it looks up, "Start/Settings/30FPSPowerSave", has no underscore.
			/// </summary>
			public static string _30FPSPowerSave { get { return ScriptLocalization.Get ("Start/Settings/30FPSPowerSave"); } }
			public static string Antialiasing { get { return ScriptLocalization.Get ("Start/Settings/Antialiasing"); } }
			public static string DeleteAllSaveData { get { return ScriptLocalization.Get ("Start/Settings/DeleteAllSaveData"); } }
			public static string DeleteDone { get { return ScriptLocalization.Get ("Start/Settings/DeleteDone"); } }
			/// <summary>
			/// Difficulty, DifficultyTitle and SelectDifficultyTitle are three separate keys.
			/// Reading one never falls back to another.
			/// </summary>
			public static string Difficulty { get { return ScriptLocalization.Get ("Start/Settings/Difficulty"); } }
			public static string DifficultyTitle { get { return ScriptLocalization.Get ("Start/Settings/DifficultyTitle"); } }
			/// <summary>
			/// Easy and EasyDescription (and Normal and NormalDescription) come in pairs only by
			/// name. Each is its own lookup with no link between them in this code.
			/// </summary>
			public static string Easy { get { return ScriptLocalization.Get ("Start/Settings/Easy"); } }
			public static string EasyDescription { get { return ScriptLocalization.Get ("Start/Settings/EasyDescription"); } }
			public static string Fullscreen { get { return ScriptLocalization.Get ("Start/Settings/Fullscreen"); } }
			public static string LowDetail { get { return ScriptLocalization.Get ("Start/Settings/LowDetail"); } }
			public static string Normal { get { return ScriptLocalization.Get ("Start/Settings/Normal"); } }
			public static string NormalDescription { get { return ScriptLocalization.Get ("Start/Settings/NormalDescription"); } }
			public static string PrivacyPolicy { get { return ScriptLocalization.Get ("Start/Settings/PrivacyPolicy"); } }
			public static string Quality { get { return ScriptLocalization.Get ("Start/Settings/Quality"); } }
			public static string Resolution { get { return ScriptLocalization.Get ("Start/Settings/Resolution"); } }
			public static string RevertingMessage { get { return ScriptLocalization.Get ("Start/Settings/RevertingMessage"); } }
			public static string SelectDifficultyTitle { get { return ScriptLocalization.Get ("Start/Settings/SelectDifficultyTitle"); } }
			public static string SelectLanguage { get { return ScriptLocalization.Get ("Start/Settings/SelectLanguage"); } }
			public static string Set { get { return ScriptLocalization.Get ("Start/Settings/Set"); } }
			/// <summary>
			/// The property Settings sits inside the class Start_Settings. Because the two names
			/// differ, C# allows it, and the key is "Start/Settings/Settings".
			/// </summary>
			public static string Settings { get { return ScriptLocalization.Get ("Start/Settings/Settings"); } }
			public static string UseThisResolution { get { return ScriptLocalization.Get ("Start/Settings/UseThisResolution"); } }
			public static string WideScreen { get { return ScriptLocalization.Get ("Start/Settings/WideScreen"); } }
		}
		/// <summary>
		/// Here the key path has only one level, so keys are "Stats/" plus the property name. The
		/// class name has no underscore because there is no second path segment.
		/// </summary>
		public static class Stats
		{
			public static string Agility { get { return ScriptLocalization.Get ("Stats/Agility"); } }
			public static string AttackBonus { get { return ScriptLocalization.Get ("Stats/AttackBonus"); } }
			public static string CriticalChance { get { return ScriptLocalization.Get ("Stats/CriticalChance"); } }
			public static string CriticalMultiplier { get { return ScriptLocalization.Get ("Stats/CriticalMultiplier"); } }
			public static string MaxHealth { get { return ScriptLocalization.Get ("Stats/MaxHealth"); } }
			public static string ResistPhysical { get { return ScriptLocalization.Get ("Stats/ResistPhysical"); } }
			public static string ResistPsych { get { return ScriptLocalization.Get ("Stats/ResistPsych"); } }
			public static string Strength { get { return ScriptLocalization.Get ("Stats/Strength"); } }
			public static string Vitality { get { return ScriptLocalization.Get ("Stats/Vitality"); } }
			public static string Will { get { return ScriptLocalization.Get ("Stats/Will"); } }
		}
		/// <summary>
		/// Keys start with "Things/". Enemy and Enemies are separate keys, and this code picks no
		/// singular or plural form.
		/// </summary>
		public static class Things
		{
			public static string Enemies { get { return ScriptLocalization.Get ("Things/Enemies"); } }
			public static string Enemy { get { return ScriptLocalization.Get ("Things/Enemy"); } }
			/// <summary>
			/// This reads "Things/Nitrium". TileType.Nitrium reads "TileType/Nitrium", so the same
			/// word can have two different translations.
			/// </summary>
			public static string Nitrium { get { return ScriptLocalization.Get ("Things/Nitrium"); } }
		}
		/// <summary>
		/// Keys start with "TileType/". The five properties match the key names one for one.
		/// </summary>
		public static class TileType
		{
			public static string Eye { get { return ScriptLocalization.Get ("TileType/Eye"); } }
			public static string Hand { get { return ScriptLocalization.Get ("TileType/Hand"); } }
			public static string Heart { get { return ScriptLocalization.Get ("TileType/Heart"); } }
			public static string Mind { get { return ScriptLocalization.Get ("TileType/Mind"); } }
			public static string Nitrium { get { return ScriptLocalization.Get ("TileType/Nitrium"); } }
		}
		/// <summary>
		/// Keys start with "Tutorial/". The numbered properties are separate members and there is
		/// no indexed access, so code that steps through a series such as Melee_1 to Melee_8 has to
		/// name each one or call Get with a key it builds itself.
		/// </summary>
		public static class Tutorial
		{
			public static string Cover_1 { get { return ScriptLocalization.Get ("Tutorial/Cover_1"); } }
			public static string Cover_2 { get { return ScriptLocalization.Get ("Tutorial/Cover_2"); } }
			public static string Crafting_1 { get { return ScriptLocalization.Get ("Tutorial/Crafting_1"); } }
			public static string Crafting_2 { get { return ScriptLocalization.Get ("Tutorial/Crafting_2"); } }
			public static string EnemyStatusMobile { get { return ScriptLocalization.Get ("Tutorial/EnemyStatusMobile"); } }
			/// <summary>
			/// EnemyStatusMobile3DTouch is its own key, not a suffix added at run time to
			/// EnemyStatusMobile. The caller chooses which of the two to read.
			/// </summary>
			public static string EnemyStatusMobile3DTouch { get { return ScriptLocalization.Get ("Tutorial/EnemyStatusMobile3DTouch"); } }
			public static string LiveHelp_1 { get { return ScriptLocalization.Get ("Tutorial/LiveHelp_1"); } }
			public static string LiveHelp_2 { get { return ScriptLocalization.Get ("Tutorial/LiveHelp_2"); } }
			public static string Melee_1 { get { return ScriptLocalization.Get ("Tutorial/Melee_1"); } }
			public static string Melee_2 { get { return ScriptLocalization.Get ("Tutorial/Melee_2"); } }
			public static string Melee_3 { get { return ScriptLocalization.Get ("Tutorial/Melee_3"); } }
			public static string Melee_4 { get { return ScriptLocalization.Get ("Tutorial/Melee_4"); } }
			public static string Melee_5 { get { return ScriptLocalization.Get ("Tutorial/Melee_5"); } }
			public static string Melee_6 { get { return ScriptLocalization.Get ("Tutorial/Melee_6"); } }
			public static string Melee_7 { get { return ScriptLocalization.Get ("Tutorial/Melee_7"); } }
			public static string Melee_8 { get { return ScriptLocalization.Get ("Tutorial/Melee_8"); } }
			/// <summary>
			/// This key has no number or Title_ prefix. It reads
			/// "Tutorial/OneOfYourPowersIsCharged" by itself.
			/// </summary>
			public static string OneOfYourPowersIsCharged { get { return ScriptLocalization.Get ("Tutorial/OneOfYourPowersIsCharged"); } }
			public static string Power_1 { get { return ScriptLocalization.Get ("Tutorial/Power_1"); } }
			public static string Power_2 { get { return ScriptLocalization.Get ("Tutorial/Power_2"); } }
			public static string Power_3 { get { return ScriptLocalization.Get ("Tutorial/Power_3"); } }
			public static string Power_4 { get { return ScriptLocalization.Get ("Tutorial/Power_4"); } }
			public static string Ranged_1 { get { return ScriptLocalization.Get ("Tutorial/Ranged_1"); } }
			public static string Ranged_2 { get { return ScriptLocalization.Get ("Tutorial/Ranged_2"); } }
			public static string Ranged_3 { get { return ScriptLocalization.Get ("Tutorial/Ranged_3"); } }
			public static string Seven_1 { get { return ScriptLocalization.Get ("Tutorial/Seven_1"); } }
			public static string Seven_2 { get { return ScriptLocalization.Get ("Tutorial/Seven_2"); } }
			/// <summary>
			/// The Title_ properties keep the underscore in both name and key: Title_Actions reads
			/// "Tutorial/Title_Actions", so here the underscore is part of the key and does not
			/// stand for a slash.
			/// </summary>
			public static string Title_Actions { get { return ScriptLocalization.Get ("Tutorial/Title_Actions"); } }
			public static string Title_CombatPowers { get { return ScriptLocalization.Get ("Tutorial/Title_CombatPowers"); } }
			public static string Title_JusticePowers { get { return ScriptLocalization.Get ("Tutorial/Title_JusticePowers"); } }
			public static string Title_MeleeCombat { get { return ScriptLocalization.Get ("Tutorial/Title_MeleeCombat"); } }
			public static string Title_Movement { get { return ScriptLocalization.Get ("Tutorial/Title_Movement"); } }
			public static string Title_RangedCombat { get { return ScriptLocalization.Get ("Tutorial/Title_RangedCombat"); } }
			public static string Title_Seven { get { return ScriptLocalization.Get ("Tutorial/Title_Seven"); } }
			public static string Title_TakeCover { get { return ScriptLocalization.Get ("Tutorial/Title_TakeCover"); } }
		}
		/// <summary>
		/// Keys start with "TutorialGameTip/" as one path segment. The class name has no underscore
		/// because the key has no slash inside the group name.
		/// </summary>
		public static class TutorialGameTip
		{
			public static string FreezingColdTip { get { return ScriptLocalization.Get ("TutorialGameTip/FreezingColdTip"); } }
			public static string MaladySnipingTip { get { return ScriptLocalization.Get ("TutorialGameTip/MaladySnipingTip"); } }
			public static string OxygenDeprivationTip { get { return ScriptLocalization.Get ("TutorialGameTip/OxygenDeprivationTip"); } }
			public static string RunAwayTip { get { return ScriptLocalization.Get ("TutorialGameTip/RunAwayTip"); } }
			public static string SecondaryObjectivesTip { get { return ScriptLocalization.Get ("TutorialGameTip/SecondaryObjectivesTip"); } }
		}
		/// <summary>
		/// Keys start with "UI/". This is the largest group in the file, and its keys have one
		/// level after "UI/", unlike the UI_Help_ groups below.
		/// </summary>
		public static class UI
		{
			public static string ARHelp { get { return ScriptLocalization.Get ("UI/ARHelp"); } }
			public static string AlreadyActive { get { return ScriptLocalization.Get ("UI/AlreadyActive"); } }
			public static string Class { get { return ScriptLocalization.Get ("UI/Class"); } }
			public static string CostEye { get { return ScriptLocalization.Get ("UI/CostEye"); } }
			public static string CostHand { get { return ScriptLocalization.Get ("UI/CostHand"); } }
			public static string CostHeart { get { return ScriptLocalization.Get ("UI/CostHeart"); } }
			public static string CostJustice { get { return ScriptLocalization.Get ("UI/CostJustice"); } }
			public static string CostMind { get { return ScriptLocalization.Get ("UI/CostMind"); } }
			public static string CreditsEarned { get { return ScriptLocalization.Get ("UI/CreditsEarned"); } }
			public static string Critical { get { return ScriptLocalization.Get ("UI/Critical"); } }
			/// <summary>
			/// DISABLED and ENABLED keep capitals in the key, "UI/DISABLED" and "UI/ENABLED", so a
			/// key spelled in other case is a different string.
			/// </summary>
			public static string DISABLED { get { return ScriptLocalization.Get ("UI/DISABLED"); } }
			public static string Delay { get { return ScriptLocalization.Get ("UI/Delay"); } }
			public static string DetonateTiles { get { return ScriptLocalization.Get ("UI/DetonateTiles"); } }
			public static string ENABLED { get { return ScriptLocalization.Get ("UI/ENABLED"); } }
			public static string Equip { get { return ScriptLocalization.Get ("UI/Equip"); } }
			public static string EquipThisPower { get { return ScriptLocalization.Get ("UI/EquipThisPower"); } }
			public static string Equipped { get { return ScriptLocalization.Get ("UI/Equipped"); } }
			public static string FullHealth { get { return ScriptLocalization.Get ("UI/FullHealth"); } }
			public static string GetCoin { get { return ScriptLocalization.Get ("UI/GetCoin"); } }
			public static string GetHealth { get { return ScriptLocalization.Get ("UI/GetHealth"); } }
			public static string Harvester { get { return ScriptLocalization.Get ("UI/Harvester"); } }
			public static string Health { get { return ScriptLocalization.Get ("UI/Health"); } }
			public static string HealthPowers { get { return ScriptLocalization.Get ("UI/HealthPowers"); } }
			public static string Injured { get { return ScriptLocalization.Get ("UI/Injured"); } }
			public static string JusticeTokens { get { return ScriptLocalization.Get ("UI/JusticeTokens"); } }
			public static string Loading { get { return ScriptLocalization.Get ("UI/Loading"); } }
			public static string MeleePowers { get { return ScriptLocalization.Get ("UI/MeleePowers"); } }
			public static string MindPowers { get { return ScriptLocalization.Get ("UI/MindPowers"); } }
			public static string Missed { get { return ScriptLocalization.Get ("UI/Missed"); } }
			public static string NA { get { return ScriptLocalization.Get ("UI/NA"); } }
			public static string Need { get { return ScriptLocalization.Get ("UI/Need"); } }
			public static string NeedCredits { get { return ScriptLocalization.Get ("UI/NeedCredits"); } }
			public static string NewPowersAvailable { get { return ScriptLocalization.Get ("UI/NewPowersAvailable"); } }
			public static string NitriumShardsCollected { get { return ScriptLocalization.Get ("UI/NitriumShardsCollected"); } }
			public static string NoActions { get { return ScriptLocalization.Get ("UI/NoActions"); } }
			public static string NoGemAssigned { get { return ScriptLocalization.Get ("UI/NoGemAssigned"); } }
			public static string NoPowerSelected { get { return ScriptLocalization.Get ("UI/NoPowerSelected"); } }
			public static string NoTargets { get { return ScriptLocalization.Get ("UI/NoTargets"); } }
			public static string NotAvailable { get { return ScriptLocalization.Get ("UI/NotAvailable"); } }
			public static string Overcharge { get { return ScriptLocalization.Get ("UI/Overcharge"); } }
			public static string PowerPurchased { get { return ScriptLocalization.Get ("UI/PowerPurchased"); } }
			public static string ProTip { get { return ScriptLocalization.Get ("UI/ProTip"); } }
			public static string Purchase { get { return ScriptLocalization.Get ("UI/Purchase"); } }
			public static string PurchasePowersToAssign { get { return ScriptLocalization.Get ("UI/PurchasePowersToAssign"); } }
			public static string Purchased { get { return ScriptLocalization.Get ("UI/Purchased"); } }
			public static string RangedPowers { get { return ScriptLocalization.Get ("UI/RangedPowers"); } }
			public static string RateGameMessage { get { return ScriptLocalization.Get ("UI/RateGameMessage"); } }
			public static string RateGameTitle { get { return ScriptLocalization.Get ("UI/RateGameTitle"); } }
			public static string Revoked { get { return ScriptLocalization.Get ("UI/Revoked"); } }
			/// <summary>
			/// RoundX returns the translated string as is. The getter takes no round number, so
			/// putting a number into the text is the caller's job.
			/// </summary>
			public static string RoundX { get { return ScriptLocalization.Get ("UI/RoundX"); } }
			public static string SelectAPowerToAssign { get { return ScriptLocalization.Get ("UI/SelectAPowerToAssign"); } }
			public static string SelectAPowerToPurchase { get { return ScriptLocalization.Get ("UI/SelectAPowerToPurchase"); } }
			public static string SellWeaponRefundGems { get { return ScriptLocalization.Get ("UI/SellWeaponRefundGems"); } }
			public static string SellWeaponRefundGemsEquipDefault { get { return ScriptLocalization.Get ("UI/SellWeaponRefundGemsEquipDefault"); } }
			public static string TapClick { get { return ScriptLocalization.Get ("UI/TapClick"); } }
			public static string TapClickLowercase { get { return ScriptLocalization.Get ("UI/TapClickLowercase"); } }
			public static string TurnDelayed { get { return ScriptLocalization.Get ("UI/TurnDelayed"); } }
			public static string Unavailable { get { return ScriptLocalization.Get ("UI/Unavailable"); } }
			/// <summary>
			/// Like RoundX, this getter fills in no count. Any number shown with it comes from the
			/// caller.
			/// </summary>
			public static string XOwned { get { return ScriptLocalization.Get ("UI/XOwned"); } }
		}
		/// <summary>
		/// Each underscore in the class name stands for a slash in the key, so UI_Help_AR maps to
		/// "UI/Help/AR/". Tip1 and Tip2 are separate keys.
		/// </summary>
		public static class UI_Help_AR
		{
			public static string Tip1 { get { return ScriptLocalization.Get ("UI/Help/AR/Tip1"); } }
			public static string Tip2 { get { return ScriptLocalization.Get ("UI/Help/AR/Tip2"); } }
		}
		/// <summary>
		/// Keys start with "UI/Help/Desc/". This class and UI_Help_Title have the same three
		/// property names, so a title and its description pair up by name only.
		/// </summary>
		public static class UI_Help_Desc
		{
			public static string CameraZoom { get { return ScriptLocalization.Get ("UI/Help/Desc/CameraZoom"); } }
			public static string ConfirmMove { get { return ScriptLocalization.Get ("UI/Help/Desc/ConfirmMove"); } }
			public static string FastForward { get { return ScriptLocalization.Get ("UI/Help/Desc/FastForward"); } }
		}
		/// <summary>
		/// Keys start with "UI/Help/Title/", one per property in UI_Help_Desc. Adding a help entry
		/// means adding a property to both classes, each with its own key.
		/// </summary>
		public static class UI_Help_Title
		{
			public static string CameraZoom { get { return ScriptLocalization.Get ("UI/Help/Title/CameraZoom"); } }
			public static string ConfirmMove { get { return ScriptLocalization.Get ("UI/Help/Title/ConfirmMove"); } }
			public static string FastForward { get { return ScriptLocalization.Get ("UI/Help/Title/FastForward"); } }
		}
		/// <summary>
		/// Keys start with "Weapon/" at one level. The Desc and Name terms live in the two classes
		/// below, under deeper paths.
		/// </summary>
		public static class Weapon
		{
			public static string BaseDamage { get { return ScriptLocalization.Get ("Weapon/BaseDamage"); } }
			public static string DefensiveSlots { get { return ScriptLocalization.Get ("Weapon/DefensiveSlots"); } }
			public static string ItemSockets { get { return ScriptLocalization.Get ("Weapon/ItemSockets"); } }
			public static string MaxDamage { get { return ScriptLocalization.Get ("Weapon/MaxDamage"); } }
			public static string OffensiveSlots { get { return ScriptLocalization.Get ("Weapon/OffensiveSlots"); } }
			public static string Range { get { return ScriptLocalization.Get ("Weapon/Range"); } }
			public static string Sockets { get { return ScriptLocalization.Get ("Weapon/Sockets"); } }
		}
		/// <summary>
		/// Keys start with "Weapon/Desc/". This class and Weapon_Name list the same 21 property
		/// names, so a weapon's description and its name are found by using the same property name
		/// in each class.
		/// </summary>
		public static class Weapon_Desc
		{
			public static string ArmorGloves { get { return ScriptLocalization.Get ("Weapon/Desc/ArmorGloves"); } }
			public static string BarbedCrown { get { return ScriptLocalization.Get ("Weapon/Desc/BarbedCrown"); } }
			public static string BringerOfStorms { get { return ScriptLocalization.Get ("Weapon/Desc/BringerOfStorms"); } }
			public static string ChokeGun { get { return ScriptLocalization.Get ("Weapon/Desc/ChokeGun"); } }
			public static string CrownOfTears { get { return ScriptLocalization.Get ("Weapon/Desc/CrownOfTears"); } }
			public static string DarkFist { get { return ScriptLocalization.Get ("Weapon/Desc/DarkFist"); } }
			public static string ElectroKnux { get { return ScriptLocalization.Get ("Weapon/Desc/ElectroKnux"); } }
			public static string FactorBlackVapour { get { return ScriptLocalization.Get ("Weapon/Desc/FactorBlackVapour"); } }
			public static string GlorianasCrown { get { return ScriptLocalization.Get ("Weapon/Desc/GlorianasCrown"); } }
			public static string HarmonyBlade { get { return ScriptLocalization.Get ("Weapon/Desc/HarmonyBlade"); } }
			public static string HedgeTrimmer { get { return ScriptLocalization.Get ("Weapon/Desc/HedgeTrimmer"); } }
			public static string IronCrown { get { return ScriptLocalization.Get ("Weapon/Desc/IronCrown"); } }
			public static string LoveNHate { get { return ScriptLocalization.Get ("Weapon/Desc/LoveNHate"); } }
			public static string MovementBlade { get { return ScriptLocalization.Get ("Weapon/Desc/MovementBlade"); } }
			public static string RadiantCrown { get { return ScriptLocalization.Get ("Weapon/Desc/RadiantCrown"); } }
			public static string RavensWing { get { return ScriptLocalization.Get ("Weapon/Desc/RavensWing"); } }
			public static string RiotCannon { get { return ScriptLocalization.Get ("Weapon/Desc/RiotCannon"); } }
			public static string Scalpel { get { return ScriptLocalization.Get ("Weapon/Desc/Scalpel"); } }
			/// <summary>
			/// Smitherns is spelled the same in the property name and in both keys
			/// ("Weapon/Desc/Smitherns" and "Weapon/Name/Smitherns"). Changing the spelling in one
			/// place only would split the pair.
			/// </summary>
			public static string Smitherns { get { return ScriptLocalization.Get ("Weapon/Desc/Smitherns"); } }
			public static string TuffGloves { get { return ScriptLocalization.Get ("Weapon/Desc/TuffGloves"); } }
			public static string WattsCannon { get { return ScriptLocalization.Get ("Weapon/Desc/WattsCannon"); } }
		}
		/// <summary>
		/// Keys start with "Weapon/Name/". They mirror Weapon_Desc one for one, and each name is a
		/// separate lookup from its description.
		/// </summary>
		public static class Weapon_Name
		{
			public static string ArmorGloves { get { return ScriptLocalization.Get ("Weapon/Name/ArmorGloves"); } }
			public static string BarbedCrown { get { return ScriptLocalization.Get ("Weapon/Name/BarbedCrown"); } }
			public static string BringerOfStorms { get { return ScriptLocalization.Get ("Weapon/Name/BringerOfStorms"); } }
			public static string ChokeGun { get { return ScriptLocalization.Get ("Weapon/Name/ChokeGun"); } }
			public static string CrownOfTears { get { return ScriptLocalization.Get ("Weapon/Name/CrownOfTears"); } }
			public static string DarkFist { get { return ScriptLocalization.Get ("Weapon/Name/DarkFist"); } }
			public static string ElectroKnux { get { return ScriptLocalization.Get ("Weapon/Name/ElectroKnux"); } }
			public static string FactorBlackVapour { get { return ScriptLocalization.Get ("Weapon/Name/FactorBlackVapour"); } }
			public static string GlorianasCrown { get { return ScriptLocalization.Get ("Weapon/Name/GlorianasCrown"); } }
			public static string HarmonyBlade { get { return ScriptLocalization.Get ("Weapon/Name/HarmonyBlade"); } }
			public static string HedgeTrimmer { get { return ScriptLocalization.Get ("Weapon/Name/HedgeTrimmer"); } }
			public static string IronCrown { get { return ScriptLocalization.Get ("Weapon/Name/IronCrown"); } }
			public static string LoveNHate { get { return ScriptLocalization.Get ("Weapon/Name/LoveNHate"); } }
			public static string MovementBlade { get { return ScriptLocalization.Get ("Weapon/Name/MovementBlade"); } }
			public static string RadiantCrown { get { return ScriptLocalization.Get ("Weapon/Name/RadiantCrown"); } }
			public static string RavensWing { get { return ScriptLocalization.Get ("Weapon/Name/RavensWing"); } }
			public static string RiotCannon { get { return ScriptLocalization.Get ("Weapon/Name/RiotCannon"); } }
			public static string Scalpel { get { return ScriptLocalization.Get ("Weapon/Name/Scalpel"); } }
			public static string Smitherns { get { return ScriptLocalization.Get ("Weapon/Name/Smitherns"); } }
			public static string TuffGloves { get { return ScriptLocalization.Get ("Weapon/Name/TuffGloves"); } }
			public static string WattsCannon { get { return ScriptLocalization.Get ("Weapon/Name/WattsCannon"); } }
		}
		/// <summary>
		/// Keys start with "WorldMap/Chapter/". Each chapter title is read through Get on every
		/// access, like every other property in this file.
		/// </summary>
		public static class WorldMap_Chapter
		{
			public static string BeaconsField { get { return ScriptLocalization.Get ("WorldMap/Chapter/BeaconsField"); } }
			public static string Demo { get { return ScriptLocalization.Get ("WorldMap/Chapter/Demo"); } }
			public static string FirstLanding { get { return ScriptLocalization.Get ("WorldMap/Chapter/FirstLanding"); } }
			public static string LandsEnd { get { return ScriptLocalization.Get ("WorldMap/Chapter/LandsEnd"); } }
			public static string MartianPrincess { get { return ScriptLocalization.Get ("WorldMap/Chapter/MartianPrincess"); } }
			public static string RineheartRefinery { get { return ScriptLocalization.Get ("WorldMap/Chapter/RineheartRefinery"); } }
		}
	}
}
