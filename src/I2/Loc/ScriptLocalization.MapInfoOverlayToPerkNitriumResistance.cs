/*
 * Exposes fixed localization keys as typed, read-only static properties, so a caller writes
 * ScriptLocalization.Perk.Tokens instead of typing the raw key string. Every getter makes one call
 * to ScriptLocalization.Get with a constant key and returns the result unchanged. No caching,
 * formatting or fallback happens in this code. The nested classes group keys by prefix: the
 * underscores in a class name become the key's leading slash-separated segments, and the property
 * name becomes the last segment. No state is held and no call order is needed, so any property can
 * be read at any time on its own.
 */
namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static partial class Map_InfoOverlay_LocationText
		{
			/// <summary>
			/// There is only a getter, so the property cannot be assigned. Each read calls Get
			/// again, so callers see whatever Get returns at that moment, not a value captured when
			/// the class was first used.
			/// </summary>
			public static string Gallery
			{
				get
				{
					// The key is a plain string literal. A typo, or a term renamed in the
					// localization data, still compiles; the mismatch only shows up at run time in
					// what Get returns. Keep the literal and the term name in step by hand.
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/Gallery");
				}
			}

			/// <summary>
			/// The same pattern repeats for every location: one literal, one call, no branching.
			/// Only the final segment differs from the Gallery getter above.
			/// </summary>
			public static string Garden
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/Garden");
				}
			}

			public static string Hydroponics
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/Hydroponics");
				}
			}

			public static string HyperRailTerminus
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/HyperRailTerminus");
				}
			}

			/// <summary>
			/// HyperRailTerminusCh3 is a separate key, not a variant derived from
			/// HyperRailTerminus. The caller picks which property to read, and nothing here chooses
			/// between them. JusticeStationCh3, ShuttlePadCh3 and TalentTerminalCh3 work the same
			/// way next to their plain counterparts.
			/// </summary>
			public static string HyperRailTerminusCh3
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/HyperRailTerminusCh3");
				}
			}

			public static string JusticeEngine
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/JusticeEngine");
				}
			}

			public static string JusticeStation
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/JusticeStation");
				}
			}

			public static string JusticeStationCh3
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/JusticeStationCh3");
				}
			}

			public static string NitriumAuthority
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/NitriumAuthority");
				}
			}

			public static string NitriumAuthorityOffices
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/NitriumAuthorityOffices");
				}
			}

			public static string OldSchool
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/OldSchool");
				}
			}

			public static string Passenger
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/Passenger");
				}
			}

			/// <summary>
			/// The property name copies the key's last segment exactly, including the capital G in
			/// "PlayGround". Renaming only the property leaves the key unchanged, and editing only
			/// the literal changes which term is fetched while every caller still compiles.
			/// </summary>
			public static string PlayGround
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/PlayGround");
				}
			}

			public static string Pods
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/Pods");
				}
			}

			public static string PrimaryProcessing
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/PrimaryProcessing");
				}
			}

			public static string Prison
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/Prison");
				}
			}

			/// <summary>
			/// Recyc stays in the short form it has in its key. The property and the literal are
			/// two separate strings that must be edited together.
			/// </summary>
			public static string Recyc
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/Recyc");
				}
			}

			public static string Replicator
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/Replicator");
				}
			}

			public static string SecondaryProcessing
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/SecondaryProcessing");
				}
			}

			public static string Shuttle
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/Shuttle");
				}
			}

			public static string ShuttleBays
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/ShuttleBays");
				}
			}

			public static string ShuttlePadCh3
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/ShuttlePadCh3");
				}
			}

			public static string TalentTerminal
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/TalentTerminal");
				}
			}

			public static string TalentTerminalCh3
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/TalentTerminalCh3");
				}
			}

			public static string TertiaryProcessing
			{
				get
				{
					return ScriptLocalization.Get ("Map/InfoOverlay/LocationText/TertiaryProcessing");
				}
			}
		}

		/// <summary>
		/// The prefix here is "Map/ItemInventory/". Unlike the location class above, this class is
		/// not partial, so all of its members must be declared in this one block.
		/// </summary>
		public static class Map_ItemInventory
		{
			/// <summary>
			/// NoGemsForged and VisitTheForge are independent keys. Whether one, both or neither is
			/// shown is decided by the caller, since the getters take no input.
			/// </summary>
			public static string NoGemsForged
			{
				get
				{
					return ScriptLocalization.Get ("Map/ItemInventory/NoGemsForged");
				}
			}

			public static string VisitTheForge
			{
				get
				{
					return ScriptLocalization.Get ("Map/ItemInventory/VisitTheForge");
				}
			}
		}

		/// <summary>
		/// A class with a single property still gets its own nested type, because the class name
		/// carries the "Map/JusticeTerminal/" prefix of the key.
		/// </summary>
		public static class Map_JusticeTerminal
		{
			public static string WelcomeToTheJusticeTerminal
			{
				get
				{
					return ScriptLocalization.Get ("Map/JusticeTerminal/WelcomeToTheJusticeTerminal");
				}
			}
		}

		/// <summary>
		/// Map_MapNavigation produces "Map/MapNavigation/...". The first Map is the group and
		/// MapNavigation the subgroup. Dropping either copy from the class name would no longer
		/// match the keys written below.
		/// </summary>
		public static class Map_MapNavigation
		{
			/// <summary>
			/// The five reminder keys share the "Reminder" suffix, but each is a fixed literal.
			/// Adding a new reminder means adding a new property; nothing builds the key from a
			/// topic name at run time.
			/// </summary>
			public static string GemsReminder
			{
				get
				{
					return ScriptLocalization.Get ("Map/MapNavigation/GemsReminder");
				}
			}

			public static string PowersReminder
			{
				get
				{
					return ScriptLocalization.Get ("Map/MapNavigation/PowersReminder");
				}
			}

			public static string ReplayReminder
			{
				get
				{
					return ScriptLocalization.Get ("Map/MapNavigation/ReplayReminder");
				}
			}

			public static string UpgradesReminder
			{
				get
				{
					return ScriptLocalization.Get ("Map/MapNavigation/UpgradesReminder");
				}
			}

			public static string WeaponsReminder
			{
				get
				{
					return ScriptLocalization.Get ("Map/MapNavigation/WeaponsReminder");
				}
			}
		}

		/// <summary>
		/// The prefix is "Map/MissionSelect/". EnemiesInArea is the only key in this group, read
		/// the same way as the rest.
		/// </summary>
		public static class Map_MissionSelect
		{
			public static string EnemiesInArea
			{
				get
				{
					return ScriptLocalization.Get ("Map/MissionSelect/EnemiesInArea");
				}
			}
		}

		/// <summary>
		/// Newsfeed and OpenDialogue share the "Map/PartyConversation/" prefix and otherwise have
		/// nothing in common in this code.
		/// </summary>
		public static class Map_PartyConversation
		{
			public static string Newsfeed
			{
				get
				{
					return ScriptLocalization.Get ("Map/PartyConversation/Newsfeed");
				}
			}

			public static string OpenDialogue
			{
				get
				{
					return ScriptLocalization.Get ("Map/PartyConversation/OpenDialogue");
				}
			}
		}

		/// <summary>
		/// Map_PerkIntro.Talents reads "Map/PerkIntro/Talents", a different key from the Perk texts
		/// further down, even though both relate to perks.
		/// </summary>
		public static class Map_PerkIntro
		{
			public static string Details
			{
				get
				{
					return ScriptLocalization.Get ("Map/PerkIntro/Details");
				}
			}

			public static string Talents
			{
				get
				{
					return ScriptLocalization.Get ("Map/PerkIntro/Talents");
				}
			}
		}

		/// <summary>
		/// The five summary labels come from five separate keys, one per getter. Their order here
		/// has no effect on how they are looked up.
		/// </summary>
		public static class Map_PerkSummary
		{
			public static string Combat
			{
				get
				{
					return ScriptLocalization.Get ("Map/PerkSummary/Combat");
				}
			}

			public static string Grid
			{
				get
				{
					return ScriptLocalization.Get ("Map/PerkSummary/Grid");
				}
			}

			public static string Health
			{
				get
				{
					return ScriptLocalization.Get ("Map/PerkSummary/Health");
				}
			}

			public static string PerkSummaryDescription
			{
				get
				{
					return ScriptLocalization.Get ("Map/PerkSummary/PerkSummaryDescription");
				}
			}

			public static string Stats
			{
				get
				{
					return ScriptLocalization.Get ("Map/PerkSummary/Stats");
				}
			}
		}

		/// <summary>
		/// The two tips under "Map/PowerSelect/" are separate terms. A caller wanting both reads
		/// both properties.
		/// </summary>
		public static class Map_PowerSelect
		{
			public static string SelectCategoryTip
			{
				get
				{
					return ScriptLocalization.Get ("Map/PowerSelect/SelectCategoryTip");
				}
			}

			public static string SelectPowerTip
			{
				get
				{
					return ScriptLocalization.Get ("Map/PowerSelect/SelectPowerTip");
				}
			}
		}

		/// <summary>
		/// ReplayMissions and TemporalAdjustment sit under "Map/Replay/". Each read performs its
		/// own lookup.
		/// </summary>
		public static class Map_Replay
		{
			public static string ReplayMissions
			{
				get
				{
					return ScriptLocalization.Get ("Map/Replay/ReplayMissions");
				}
			}

			public static string TemporalAdjustment
			{
				get
				{
					return ScriptLocalization.Get ("Map/Replay/TemporalAdjustment");
				}
			}
		}

		/// <summary>
		/// Available and MissionTeam under "Map/SelectParty/" are plain labels. Like every getter
		/// here, they return only text and hold no party data.
		/// </summary>
		public static class Map_SelectParty
		{
			public static string Available
			{
				get
				{
					return ScriptLocalization.Get ("Map/SelectParty/Available");
				}
			}

			public static string MissionTeam
			{
				get
				{
					return ScriptLocalization.Get ("Map/SelectParty/MissionTeam");
				}
			}
		}

		/// <summary>
		/// The keys in this group are all upper case; for example, AMBUSH reads
		/// "MissionObjectiveType/AMBUSH". The property names copy that casing exactly, so each
		/// property still equals its key's last segment character for character.
		/// </summary>
		public static class MissionObjectiveType
		{
			public static string AMBUSH
			{
				get
				{
					return ScriptLocalization.Get ("MissionObjectiveType/AMBUSH");
				}
			}

			public static string ASSASSINATION
			{
				get
				{
					return ScriptLocalization.Get ("MissionObjectiveType/ASSASSINATION");
				}
			}

			public static string DEFEND
			{
				get
				{
					return ScriptLocalization.Get ("MissionObjectiveType/DEFEND");
				}
			}

			public static string ELIMINATION
			{
				get
				{
					return ScriptLocalization.Get ("MissionObjectiveType/ELIMINATION");
				}
			}

			public static string ESCAPE
			{
				get
				{
					return ScriptLocalization.Get ("MissionObjectiveType/ESCAPE");
				}
			}

			public static string RECON
			{
				get
				{
					return ScriptLocalization.Get ("MissionObjectiveType/RECON");
				}
			}

			public static string SABOTAGE
			{
				get
				{
					return ScriptLocalization.Get ("MissionObjectiveType/SABOTAGE");
				}
			}

			public static string SURVIVAL
			{
				get
				{
					return ScriptLocalization.Get ("MissionObjectiveType/SURVIVAL");
				}
			}

			public static string TUTORIAL
			{
				get
				{
					return ScriptLocalization.Get ("MissionObjectiveType/TUTORIAL");
				}
			}

			/// <summary>
			/// UNDEFINED has a key of its own. The text shown for it therefore comes from the
			/// localization data like any other entry, not from a default in this code.
			/// </summary>
			public static string UNDEFINED
			{
				get
				{
					return ScriptLocalization.Get ("MissionObjectiveType/UNDEFINED");
				}
			}
		}

		/// <summary>
		/// The prefix is "ObjectiveDataFriendName/". Seven is used as it stands; the property name
		/// matches its key segment.
		/// </summary>
		public static class ObjectiveDataFriendName
		{
			public static string AllTheSupplies
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveDataFriendName/AllTheSupplies");
				}
			}

			public static string Seven
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveDataFriendName/Seven");
				}
			}
		}

		/// <summary>
		/// ObjectiveName and ObjectiveProgress both declare GetToTheExit, but the keys differ:
		/// "ObjectiveName/GetToTheExit" versus "ObjectiveProgress/GetToTheExit". The class a caller
		/// names decides which text is returned.
		/// </summary>
		public static class ObjectiveName
		{
			public static string CollectMultipleItems
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/CollectMultipleItems");
				}
			}

			public static string CollectMultipleItemsToEscape
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/CollectMultipleItemsToEscape");
				}
			}

			/// <summary>
			/// The singular and plural objective names are separate keys with no count parameter.
			/// The caller decides between CollectSingleItem and CollectMultipleItems, and between
			/// the ToEscape forms.
			/// </summary>
			public static string CollectSingleItem
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/CollectSingleItem");
				}
			}

			public static string CollectSingleItemToEscape
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/CollectSingleItemToEscape");
				}
			}

			public static string CompletePrimaryInTurns
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/CompletePrimaryInTurns");
				}
			}

			public static string DealDamageSingleHit
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DealDamageSingleHit");
				}
			}

			public static string DefeatAllEnemies
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatAllEnemies");
				}
			}

			public static string DefeatEnemyOr
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatEnemyOr");
				}
			}

			public static string DefeatMultipleEnemies
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatMultipleEnemies");
				}
			}

			/// <summary>
			/// In1Round, In1Turn, Within1Round and WithinRounds each have their own key. Any
			/// difference in meaning lives entirely in the localized text, since these getters
			/// carry no rule of their own.
			/// </summary>
			public static string DefeatMultipleEnemiesIn1Round
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatMultipleEnemiesIn1Round");
				}
			}

			public static string DefeatMultipleEnemiesIn1Turn
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatMultipleEnemiesIn1Turn");
				}
			}

			public static string DefeatMultipleEnemiesWithPowerType
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatMultipleEnemiesWithPowerType");
				}
			}

			public static string DefeatMultipleEnemiesWithin1Round
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatMultipleEnemiesWithin1Round");
				}
			}

			public static string DefeatMultipleEnemiesWithinRounds
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatMultipleEnemiesWithinRounds");
				}
			}

			public static string DefeatSingleEnemy
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatSingleEnemy");
				}
			}

			public static string DefeatSingleEnemyIn1Round
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatSingleEnemyIn1Round");
				}
			}

			public static string DefeatSingleEnemyIn1Turn
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatSingleEnemyIn1Turn");
				}
			}

			public static string DefeatSingleEnemyWithin1Round
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatSingleEnemyWithin1Round");
				}
			}

			public static string DefeatSingleEnemyWithinRounds
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DefeatSingleEnemyWithinRounds");
				}
			}

			/// <summary>
			/// DontUseAnyPowers and DontUseJusticePowers are independent entries. Neither getter
			/// checks which powers were used; each only returns text.
			/// </summary>
			public static string DontUseAnyPowers
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DontUseAnyPowers");
				}
			}

			public static string DontUseJusticePowers
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/DontUseJusticePowers");
				}
			}

			public static string Escape
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/Escape");
				}
			}

			public static string EscapeAfter1Round
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/EscapeAfter1Round");
				}
			}

			public static string EscapeAfterMultipleRounds
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/EscapeAfterMultipleRounds");
				}
			}

			public static string FinishWithFullHealth
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/FinishWithFullHealth");
				}
			}

			public static string GetToTheExit
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/GetToTheExit");
				}
			}

			public static string LearnTheBasics
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/LearnTheBasics");
				}
			}

			public static string MoveLongPath
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/MoveLongPath");
				}
			}

			public static string NoShieldsUsed
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/NoShieldsUsed");
				}
			}

			public static string PickupMultipleTiles
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/PickupMultipleTiles");
				}
			}

			/// <summary>
			/// ProtectFriendForMultipleTurns and ProtectTheGarden are fixed labels. Any turn count
			/// or target a mission needs is not part of these getters.
			/// </summary>
			public static string ProtectFriendForMultipleTurns
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/ProtectFriendForMultipleTurns");
				}
			}

			public static string ProtectTheGarden
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/ProtectTheGarden");
				}
			}

			public static string SurviveRounds
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/SurviveRounds");
				}
			}

			public static string SurviveTurns
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/SurviveTurns");
				}
			}

			public static string TakeNoDamage
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/TakeNoDamage");
				}
			}

			public static string UseAJusticePower
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/UseAJusticePower");
				}
			}

			public static string UseAllPowerColors
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/UseAllPowerColors");
				}
			}

			public static string UsePowerMultipleTimes
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/UsePowerMultipleTimes");
				}
			}

			public static string UsePowerMultipleTimesOnEnemy
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/UsePowerMultipleTimesOnEnemy");
				}
			}

			public static string UsePowerSingleTime
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/UsePowerSingleTime");
				}
			}

			public static string UsePowerSingleTimeOnEnemy
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveName/UsePowerSingleTimeOnEnemy");
				}
			}
		}

		/// <summary>
		/// The status labels Complete, Failed, InProgress and Pending are plain text lookups.
		/// Mapping an objective's real state to one of them happens outside this class.
		/// </summary>
		public static class ObjectiveProgress
		{
			public static string Complete
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/Complete");
				}
			}

			public static string DefeatEnemy
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/DefeatEnemy");
				}
			}

			public static string DefeatOneEnemy
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/DefeatOneEnemy");
				}
			}

			public static string DefeatedEnemy
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/DefeatedEnemy");
				}
			}

			/// <summary>
			/// DefeatedNumEnemies and DefeatedNumOfNumEnemies take no arguments and return Get's
			/// result unchanged. Any numbers the message needs must be filled in by the caller
			/// after the lookup.
			/// </summary>
			public static string DefeatedNumEnemies
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/DefeatedNumEnemies");
				}
			}

			public static string DefeatedNumOfNumEnemies
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/DefeatedNumOfNumEnemies");
				}
			}

			public static string DefeatedOneEnemy
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/DefeatedOneEnemy");
				}
			}

			public static string ExitUnlocked
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/ExitUnlocked");
				}
			}

			public static string ExitUnlocksInOneRound
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/ExitUnlocksInOneRound");
				}
			}

			public static string ExitUnlocksInSomeRounds
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/ExitUnlocksInSomeRounds");
				}
			}

			public static string Failed
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/Failed");
				}
			}

			public static string GetOnePlayerToExit
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/GetOnePlayerToExit");
				}
			}

			public static string GetToTheExit
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/GetToTheExit");
				}
			}

			public static string GetTwoPlayersToExit
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/GetTwoPlayersToExit");
				}
			}

			public static string InProgress
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/InProgress");
				}
			}

			public static string MultipleItemsRequired
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/MultipleItemsRequired");
				}
			}

			public static string MultipleRoundsRemain
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/MultipleRoundsRemain");
				}
			}

			public static string MultipleTurnsRemain
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/MultipleTurnsRemain");
				}
			}

			public static string NoPowersUsed
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/NoPowersUsed");
				}
			}

			public static string NumDefeated
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/NumDefeated");
				}
			}

			/// <summary>
			/// NumMoreRequired and NumTargetsRemaining behave the same way: no formatting happens
			/// here, so the counts are supplied by whatever code displays the string.
			/// </summary>
			public static string NumMoreRequired
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/NumMoreRequired");
				}
			}

			public static string NumTargetsRemaining
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/NumTargetsRemaining");
				}
			}

			public static string OneItemRequired
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/OneItemRequired");
				}
			}

			/// <summary>
			/// OneRoundRemains and MultipleRoundsRemain are separate keys because no count is
			/// passed in. The choice between singular and plural text is made outside this class;
			/// the same holds for the turn, target, item and protect/survive pairs.
			/// </summary>
			public static string OneRoundRemains
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/OneRoundRemains");
				}
			}

			public static string OneTargetRemaining
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/OneTargetRemaining");
				}
			}

			public static string OneTurnRemains
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/OneTurnRemains");
				}
			}

			public static string Pending
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/Pending");
				}
			}

			public static string ProtectFriendForNumMoreRounds
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/ProtectFriendForNumMoreRounds");
				}
			}

			public static string ProtectFriendForOneMoreRound
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/ProtectFriendForOneMoreRound");
				}
			}

			public static string SurviveNumMoreRounds
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/SurviveNumMoreRounds");
				}
			}

			public static string SurviveOneMoreRound
			{
				get
				{
					return ScriptLocalization.Get ("ObjectiveProgress/SurviveOneMoreRound");
				}
			}
		}

		/// <summary>
		/// The prefix is "Objectives/". Optional and NoOptionalObjectives are two independent
		/// lookups.
		/// </summary>
		public static class Objectives
		{
			public static string NoOptionalObjectives
			{
				get
				{
					return ScriptLocalization.Get ("Objectives/NoOptionalObjectives");
				}
			}

			public static string Optional
			{
				get
				{
					return ScriptLocalization.Get ("Objectives/Optional");
				}
			}
		}

		/// <summary>
		/// Perk.Purchased reads "Perk/Purchased", while the per-perk classes below each have their
		/// own Purchased, such as "Perk/ChannelAgility/Purchased". The same property name in
		/// different classes resolves to different keys.
		/// </summary>
		public static class Perk
		{
			public static string Locked
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Locked");
				}
			}

			public static string NeedTokens
			{
				get
				{
					return ScriptLocalization.Get ("Perk/NeedTokens");
				}
			}

			public static string NotEnoughTokens
			{
				get
				{
					return ScriptLocalization.Get ("Perk/NotEnoughTokens");
				}
			}

			public static string NotEnoughTokensMessage
			{
				get
				{
					return ScriptLocalization.Get ("Perk/NotEnoughTokensMessage");
				}
			}

			/// <summary>
			/// PlayerHasXTokens and NeedTokens return raw text. Any token count has to be inserted
			/// by the caller, since nothing here takes one.
			/// </summary>
			public static string PlayerHasXTokens
			{
				get
				{
					return ScriptLocalization.Get ("Perk/PlayerHasXTokens");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Purchased");
				}
			}

			public static string Reset
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Reset");
				}
			}

			/// <summary>
			/// ResetMessage2 is its own key under "Perk/". It is not combined with, or chosen
			/// between, the other reset messages by this code.
			/// </summary>
			public static string ResetMessage2
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ResetMessage2");
				}
			}

			/// <summary>
			/// ResetMessageFemale and ResetMessageMale are two separate terms. Nothing here selects
			/// between them, so the caller reads the one it needs.
			/// </summary>
			public static string ResetMessageFemale
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ResetMessageFemale");
				}
			}

			public static string ResetMessageMale
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ResetMessageMale");
				}
			}

			public static string ResetTalents
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ResetTalents");
				}
			}

			public static string ResetTalentsQuestion
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ResetTalentsQuestion");
				}
			}

			public static string Tokens
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Tokens");
				}
			}

			public static string Upgrade
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Upgrade");
				}
			}
		}

		public static class Perk_ChannelAgility
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelAgility/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelAgility/Name");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelAgility/Purchased");
				}
			}
		}

		/// <summary>
		/// A key path with children becomes a sibling class, not a property. For example,
		/// Perk_ChannelAgility_NotPurchased.Base reads "Perk/ChannelAgility/NotPurchased/Base",
		/// while Perk_ChannelAgility has no NotPurchased property of its own.
		/// </summary>
		public static class Perk_ChannelAgility_NotPurchased
		{
			public static string Base
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelAgility/NotPurchased/Base");
				}
			}

			public static string Improved
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelAgility/NotPurchased/Improved");
				}
			}
		}

		public static class Perk_ChannelStrength
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelStrength/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelStrength/Name");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelStrength/Purchased");
				}
			}
		}

		public static class Perk_ChannelStrength_NotPurchased
		{
			public static string Base
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelStrength/NotPurchased/Base");
				}
			}

			public static string Improved
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelStrength/NotPurchased/Improved");
				}
			}
		}

		public static class Perk_ChannelVitality
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelVitality/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelVitality/Name");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelVitality/Purchased");
				}
			}
		}

		public static class Perk_ChannelVitality_NotPurchased
		{
			public static string Base
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelVitality/NotPurchased/Base");
				}
			}

			public static string Improved
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelVitality/NotPurchased/Improved");
				}
			}
		}

		public static class Perk_ChannelWill
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelWill/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelWill/Name");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelWill/Purchased");
				}
			}
		}

		public static class Perk_ChannelWill_NotPurchased
		{
			public static string Base
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelWill/NotPurchased/Base");
				}
			}

			public static string Improved
			{
				get
				{
					return ScriptLocalization.Get ("Perk/ChannelWill/NotPurchased/Improved");
				}
			}
		}

		public static class Perk_FatalBlow
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/FatalBlow/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/FatalBlow/Name");
				}
			}

			/// <summary>
			/// For FatalBlow, NotPurchased is a leaf key, so it is a property here. Whether a
			/// segment becomes a class or a property depends only on whether the key path ends
			/// there.
			/// </summary>
			public static string NotPurchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/FatalBlow/NotPurchased");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/FatalBlow/Purchased");
				}
			}
		}

		public static class Perk_Flanking
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Flanking/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Flanking/Name");
				}
			}

			public static string NotPurchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Flanking/NotPurchased");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Flanking/Purchased");
				}
			}
		}

		public static class Perk_GridHealing
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/GridHealing/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/GridHealing/Name");
				}
			}

			public static string NotPurchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/GridHealing/NotPurchased");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/GridHealing/Purchased");
				}
			}
		}

		public static class Perk_Harvester
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Harvester/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Harvester/Name");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Harvester/Purchased");
				}
			}
		}

		public static class Perk_Harvester_NotPurchased
		{
			public static string Base
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Harvester/NotPurchased/Base");
				}
			}

			/// <summary>
			/// This key's last segment is "Improve", whereas the channel perk classes use
			/// "Improved". The property names follow each key as written, so code shared across
			/// perks must use each class's own member name.
			/// </summary>
			public static string Improve
			{
				get
				{
					return ScriptLocalization.Get ("Perk/Harvester/NotPurchased/Improve");
				}
			}
		}

		public static class Perk_HPBoost
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/HPBoost/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/HPBoost/Name");
				}
			}

			public static string NotPurchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/HPBoost/NotPurchased");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/HPBoost/Purchased");
				}
			}
		}

		public static class Perk_LifeExchange
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/LifeExchange/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/LifeExchange/Name");
				}
			}

			public static string NotPurchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/LifeExchange/NotPurchased");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/LifeExchange/Purchased");
				}
			}
		}

		public static class Perk_LightningReflexes
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/LightningReflexes/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/LightningReflexes/Name");
				}
			}

			/// <summary>
			/// PartB is a leaf key and so a property. PartA has children and therefore appears as
			/// the class Perk_LightningReflexes_PartA with NotPurchased and Purchased members.
			/// </summary>
			public static string PartB
			{
				get
				{
					return ScriptLocalization.Get ("Perk/LightningReflexes/PartB");
				}
			}
		}

		public static class Perk_LightningReflexes_PartA
		{
			public static string NotPurchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/LightningReflexes/PartA/NotPurchased");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/LightningReflexes/PartA/Purchased");
				}
			}
		}

		/// <summary>
		/// The prefix here is "Perk/LightningReflexes/WolfOnly/". Its two members mirror those of
		/// the PartA class but resolve to different keys.
		/// </summary>
		public static class Perk_LightningReflexes_WolfOnly
		{
			public static string NotPurchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/LightningReflexes/WolfOnly/NotPurchased");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/LightningReflexes/WolfOnly/Purchased");
				}
			}
		}

		public static class Perk_MuscularEnhancement
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/MuscularEnhancement/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/MuscularEnhancement/Name");
				}
			}

			/// <summary>
			/// MuscularEnhancement follows the same split as LightningReflexes: PartB is a property
			/// here, while PartA and RoseOnly are sibling classes with their own Purchased and
			/// NotPurchased keys.
			/// </summary>
			public static string PartB
			{
				get
				{
					return ScriptLocalization.Get ("Perk/MuscularEnhancement/PartB");
				}
			}
		}

		public static class Perk_MuscularEnhancement_PartA
		{
			public static string NotPurchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/MuscularEnhancement/PartA/NotPurchased");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/MuscularEnhancement/PartA/Purchased");
				}
			}
		}

		public static class Perk_MuscularEnhancement_RoseOnly
		{
			public static string NotPurchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/MuscularEnhancement/RoseOnly/NotPurchased");
				}
			}

			public static string Purchased
			{
				get
				{
					return ScriptLocalization.Get ("Perk/MuscularEnhancement/RoseOnly/Purchased");
				}
			}
		}

		/// <summary>
		/// NitriumResistance has only Desc and Name at this level. Its other texts sit one level
		/// deeper in two sibling classes.
		/// </summary>
		public static class Perk_NitriumResistance
		{
			public static string Desc
			{
				get
				{
					return ScriptLocalization.Get ("Perk/NitriumResistance/Desc");
				}
			}

			public static string Name
			{
				get
				{
					return ScriptLocalization.Get ("Perk/NitriumResistance/Name");
				}
			}
		}

		/// <summary>
		/// Perk_NitriumResistance_NotPurchased.Immune and Perk_NitriumResistance_Purchased.Immune
		/// share a property name but read different keys, ".../NotPurchased/Immune" and
		/// ".../Purchased/Immune". Which class the caller names decides the text.
		/// </summary>
		public static class Perk_NitriumResistance_NotPurchased
		{
			public static string Immune
			{
				get
				{
					return ScriptLocalization.Get ("Perk/NitriumResistance/NotPurchased/Immune");
				}
			}

			public static string TakeDamage
			{
				get
				{
					return ScriptLocalization.Get ("Perk/NitriumResistance/NotPurchased/TakeDamage");
				}
			}
		}

		public static class Perk_NitriumResistance_Purchased
		{
			public static string Immune
			{
				get
				{
					return ScriptLocalization.Get ("Perk/NitriumResistance/Purchased/Immune");
				}
			}

			public static string TakeDamage
			{
				get
				{
					// The last getter follows the same rule as all the others: one constant key,
					// one call to Get, and its result returned unchanged to the caller.
					return ScriptLocalization.Get ("Perk/NitriumResistance/Purchased/TakeDamage");
				}
			}
		}
	}
}
