/*
 * Gives game code typed names for localized strings: each static property stands for one
 * translation term, and reading it returns that term's text. Nested static classes group the terms
 * by the segment before the slash, so CharacterName.Bandit reads the term "CharacterName/Bandit".
 * Every property getter goes through the one-argument Get, which fills in default settings and
 * hands off to LocalizationManager.GetTermTranslation, while the longer Get overloads let callers
 * choose those settings themselves. Nothing is stored in this class, so no call order is required
 * and each read performs a fresh lookup.
 */
namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		/// <summary>
		/// Entry point used by all the properties below. It reads LocalizationManager.IsRight2Left
		/// at the moment of each call and passes it as the right-to-left fix flag, so the flag
		/// reflects what that manager reports at lookup time, not a value chosen by the caller. The
		/// line-length argument is 0 and ignoreNumbers is false, the same values the two- and
		/// three-argument overloads pass for whatever they do not take.
		/// </summary>
		public static string Get( string Term )
		{
			return LocalizationManager.GetTermTranslation(Term, LocalizationManager.IsRight2Left, 0, false);
		}
		/// <summary>
		/// Same lookup as Get(Term), except the caller supplies the right-to-left flag instead of
		/// it being taken from LocalizationManager.IsRight2Left. Passing false therefore sends
		/// false even when the manager reports a right-to-left language, which Get(Term) would not
		/// do. maxLineLengthForRTL stays 0 and ignoreNumbers stays false.
		/// </summary>
		public static string Get ( string Term, bool FixForRTL )
		{
			return LocalizationManager.GetTermTranslation(Term, FixForRTL, 0, false);
		}
		/// <summary>
		/// Adds the line-length value that goes with the right-to-left fix. It is passed through
		/// untouched with no range check here, so 0 or a negative number reaches GetTermTranslation
		/// exactly as given; ignoreNumbers is still fixed at false.
		/// </summary>
		public static string Get ( string Term, bool FixForRTL, int maxLineLengthForRTL )
		{
			return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, false);
		}
		/// <summary>
		/// The only overload that forwards all four arguments unchanged. Each shorter overload
		/// makes the same GetTermTranslation call with some of these values fixed; for example
		/// Get("Button/OK", true) makes the same call as Get("Button/OK", true, 0, false).
		/// </summary>
		public static string Get ( string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreNumbers )
		{
			return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreNumbers);
		}

		
		/// <summary>
		/// Terms under the "Button/" prefix. Each getter is a plain pass-through to Get(Term). To
		/// add a button label, add a property whose string literal matches the term exactly: the
		/// lookup sees only the literal, not the property name, and a misspelled literal still
		/// compiles.
		/// </summary>
		public static class Button
		{
			public static string Back
			{
				// Reading ScriptLocalization.Button.Back runs Get("Button/Back"), which becomes
				// GetTermTranslation("Button/Back", LocalizationManager.IsRight2Left, 0, false).
				// Because this is a getter and not a cached field, copying the result into a field
				// keeps only the text of that moment; read the property again to get a fresh
				// lookup.
				get { return ScriptLocalization.Get("Button/Back"); }
			}
			public static string Begin
			{
				get { return ScriptLocalization.Get("Button/Begin"); }
			}
			public static string Buy
			{
				get { return ScriptLocalization.Get("Button/Buy"); }
			}
			public static string Cancel
			{
				get { return ScriptLocalization.Get("Button/Cancel"); }
			}
			public static string Clear
			{
				get { return ScriptLocalization.Get("Button/Clear"); }
			}
			public static string Close
			{
				get { return ScriptLocalization.Get("Button/Close"); }
			}
			public static string Confirm
			{
				get { return ScriptLocalization.Get("Button/Confirm"); }
			}
			public static string Done
			{
				get { return ScriptLocalization.Get("Button/Done"); }
			}
			public static string Equip
			{
				get { return ScriptLocalization.Get("Button/Equip"); }
			}
			/// <summary>
			/// Multi-word terms use the same capitalised, run-together form in both the property
			/// name and the literal, so this reads "Button/ModifyGems".
			/// </summary>
			public static string ModifyGems
			{
				get { return ScriptLocalization.Get("Button/ModifyGems"); }
			}
			public static string No
			{
				get { return ScriptLocalization.Get("Button/No"); }
			}
			public static string NotYet
			{
				get { return ScriptLocalization.Get("Button/NotYet"); }
			}
			/// <summary>
			/// OK is written in capitals in both the property name and the term "Button/OK", unlike
			/// the other button names here.
			/// </summary>
			public static string OK
			{
				get { return ScriptLocalization.Get("Button/OK"); }
			}
			public static string Purchase
			{
				get { return ScriptLocalization.Get("Button/Purchase"); }
			}
			public static string QuitMission
			{
				get { return ScriptLocalization.Get("Button/QuitMission"); }
			}
			public static string Refine
			{
				get { return ScriptLocalization.Get("Button/Refine"); }
			}
			public static string Restart
			{
				get { return ScriptLocalization.Get("Button/Restart"); }
			}
			public static string Revert
			{
				get { return ScriptLocalization.Get("Button/Revert"); }
			}
			public static string Sell
			{
				get { return ScriptLocalization.Get("Button/Sell"); }
			}
			public static string Shop
			{
				get { return ScriptLocalization.Get("Button/Shop"); }
			}
			public static string Skip
			{
				get { return ScriptLocalization.Get("Button/Skip"); }
			}
			public static string Weapons
			{
				get { return ScriptLocalization.Get("Button/Weapons"); }
			}
			public static string Yes
			{
				get { return ScriptLocalization.Get("Button/Yes"); }
			}
		}

		
		/// <summary>
		/// Terms under "Chapter/". Chapters and episodes are separate, flat, numbered terms. No
		/// getter builds a term from a number, so each new chapter or episode needs its own
		/// property.
		/// </summary>
		public static class Chapter
		{
			public static string Chapter1
			{
				get { return ScriptLocalization.Get("Chapter/Chapter1"); }
			}
			public static string Chapter2
			{
				get { return ScriptLocalization.Get("Chapter/Chapter2"); }
			}
			public static string Chapter3
			{
				get { return ScriptLocalization.Get("Chapter/Chapter3"); }
			}
			/// <summary>
			/// Episode numbering is independent of chapter numbering in this class: Episode4 exists
			/// with no Chapter4 beside it, and nothing here links an episode to a chapter.
			/// </summary>
			public static string Episode1
			{
				get { return ScriptLocalization.Get("Chapter/Episode1"); }
			}
			public static string Episode2
			{
				get { return ScriptLocalization.Get("Chapter/Episode2"); }
			}
			public static string Episode3
			{
				get { return ScriptLocalization.Get("Chapter/Episode3"); }
			}
			public static string Episode4
			{
				get { return ScriptLocalization.Get("Chapter/Episode4"); }
			}
		}

		
		/// <summary>
		/// Terms under "CharacterName/", the largest group. Most names come in pairs where the
		/// plural term is the singular with "Plural" appended; for example, Bandit reads
		/// "CharacterName/Bandit" and BanditPlural reads "CharacterName/BanditPlural". No getter
		/// takes a count, so the caller decides which of the pair to read.
		/// </summary>
		public static class CharacterName
		{
			public static string Alison
			{
				get { return ScriptLocalization.Get("CharacterName/Alison"); }
			}
			public static string ArenaChampion
			{
				get { return ScriptLocalization.Get("CharacterName/ArenaChampion"); }
			}
			public static string Avatar
			{
				get { return ScriptLocalization.Get("CharacterName/Avatar"); }
			}
			/// <summary>
			/// AvatarPlural is a separate term with its own translation, not a suffix added at
			/// runtime to Avatar's text. A language can therefore give the plural a wholly
			/// different word.
			/// </summary>
			public static string AvatarPlural
			{
				get { return ScriptLocalization.Get("CharacterName/AvatarPlural"); }
			}
			public static string Bandit
			{
				get { return ScriptLocalization.Get("CharacterName/Bandit"); }
			}
			public static string BanditPlural
			{
				get { return ScriptLocalization.Get("CharacterName/BanditPlural"); }
			}
			public static string BarrelOfNitrium
			{
				get { return ScriptLocalization.Get("CharacterName/BarrelOfNitrium"); }
			}
			public static string BarrelOfNitriumPlural
			{
				get { return ScriptLocalization.Get("CharacterName/BarrelOfNitriumPlural"); }
			}
			public static string Barrier
			{
				get { return ScriptLocalization.Get("CharacterName/Barrier"); }
			}
			public static string BarrierPlural
			{
				get { return ScriptLocalization.Get("CharacterName/BarrierPlural"); }
			}
			public static string BombBot
			{
				get { return ScriptLocalization.Get("CharacterName/BombBot"); }
			}
			public static string BombBotPlural
			{
				get { return ScriptLocalization.Get("CharacterName/BombBotPlural"); }
			}
			public static string ClawBot
			{
				get { return ScriptLocalization.Get("CharacterName/ClawBot"); }
			}
			public static string ClawBotPlural
			{
				get { return ScriptLocalization.Get("CharacterName/ClawBotPlural"); }
			}
			public static string Crystal
			{
				get { return ScriptLocalization.Get("CharacterName/Crystal"); }
			}
			public static string DirtyBombot
			{
				get { return ScriptLocalization.Get("CharacterName/DirtyBombot"); }
			}
			public static string DirtyBombotPlural
			{
				get { return ScriptLocalization.Get("CharacterName/DirtyBombotPlural"); }
			}
			/// <summary>
			/// Doc breaks the "Plural" pattern: its plural is the term "CharacterName/Docs" (the
			/// next property). Code that built a plural by appending "Plural" to the name would ask
			/// for "CharacterName/DocPlural", which no property here names.
			/// </summary>
			public static string Doc
			{
				get { return ScriptLocalization.Get("CharacterName/Doc"); }
			}
			public static string Docs
			{
				get { return ScriptLocalization.Get("CharacterName/Docs"); }
			}
			public static string Elevated
			{
				get { return ScriptLocalization.Get("CharacterName/Elevated"); }
			}
			public static string ElevatedPlural
			{
				get { return ScriptLocalization.Get("CharacterName/ElevatedPlural"); }
			}
			public static string Enemy
			{
				get { return ScriptLocalization.Get("CharacterName/Enemy"); }
			}
			public static string EnemyPlural
			{
				get { return ScriptLocalization.Get("CharacterName/EnemyPlural"); }
			}
			public static string ExplosiveBarrelZero
			{
				get { return ScriptLocalization.Get("CharacterName/ExplosiveBarrelZero"); }
			}
			public static string ExplosiveBarrelZeroPlural
			{
				get { return ScriptLocalization.Get("CharacterName/ExplosiveBarrelZeroPlural"); }
			}
			public static string FirstAidUnit
			{
				get { return ScriptLocalization.Get("CharacterName/FirstAidUnit"); }
			}
			public static string FirstAidUnitPlural
			{
				get { return ScriptLocalization.Get("CharacterName/FirstAidUnitPlural"); }
			}
			/// <summary>
			/// Some names, such as FlamingBarrel, FloatyFreak, Crystal and Governor, have only a
			/// singular property in this class. A caller needing a plural for them has no getter
			/// here to use.
			/// </summary>
			public static string FlamingBarrel
			{
				get { return ScriptLocalization.Get("CharacterName/FlamingBarrel"); }
			}
			public static string FloatyFreak
			{
				get { return ScriptLocalization.Get("CharacterName/FloatyFreak"); }
			}
			public static string Generator
			{
				get { return ScriptLocalization.Get("CharacterName/Generator"); }
			}
			public static string GeneratorPlural
			{
				get { return ScriptLocalization.Get("CharacterName/GeneratorPlural"); }
			}
			public static string GhostFlamer
			{
				get { return ScriptLocalization.Get("CharacterName/GhostFlamer"); }
			}
			public static string GhostFlamerPlural
			{
				get { return ScriptLocalization.Get("CharacterName/GhostFlamerPlural"); }
			}
			public static string GhostGunner
			{
				get { return ScriptLocalization.Get("CharacterName/GhostGunner"); }
			}
			public static string GhostGunnerPlural
			{
				get { return ScriptLocalization.Get("CharacterName/GhostGunnerPlural"); }
			}
			public static string GhostHammer
			{
				get { return ScriptLocalization.Get("CharacterName/GhostHammer"); }
			}
			public static string GhostHammerPlural
			{
				get { return ScriptLocalization.Get("CharacterName/GhostHammerPlural"); }
			}
			public static string GhostLieutenant
			{
				get { return ScriptLocalization.Get("CharacterName/GhostLieutenant"); }
			}
			public static string GhostLieutenantPlural
			{
				get { return ScriptLocalization.Get("CharacterName/GhostLieutenantPlural"); }
			}
			public static string GhostSniper
			{
				get { return ScriptLocalization.Get("CharacterName/GhostSniper"); }
			}
			public static string GhostSniperPlural
			{
				get { return ScriptLocalization.Get("CharacterName/GhostSniperPlural"); }
			}
			public static string GhostThug
			{
				get { return ScriptLocalization.Get("CharacterName/GhostThug"); }
			}
			public static string GhostThugPlural
			{
				get { return ScriptLocalization.Get("CharacterName/GhostThugPlural"); }
			}
			public static string GodsAngel
			{
				get { return ScriptLocalization.Get("CharacterName/GodsAngel"); }
			}
			public static string GodsAngelPlural
			{
				get { return ScriptLocalization.Get("CharacterName/GodsAngelPlural"); }
			}
			public static string GodsBlade
			{
				get { return ScriptLocalization.Get("CharacterName/GodsBlade"); }
			}
			public static string GodsBladePlural
			{
				get { return ScriptLocalization.Get("CharacterName/GodsBladePlural"); }
			}
			public static string GodsFist
			{
				get { return ScriptLocalization.Get("CharacterName/GodsFist"); }
			}
			public static string GodsFistPlural
			{
				get { return ScriptLocalization.Get("CharacterName/GodsFistPlural"); }
			}
			public static string GodsScythe
			{
				get { return ScriptLocalization.Get("CharacterName/GodsScythe"); }
			}
			public static string GodsScythePlural
			{
				get { return ScriptLocalization.Get("CharacterName/GodsScythePlural"); }
			}
			public static string Governor
			{
				get { return ScriptLocalization.Get("CharacterName/Governor"); }
			}
			public static string HoverMine
			{
				get { return ScriptLocalization.Get("CharacterName/HoverMine"); }
			}
			public static string HoverMinePlural
			{
				get { return ScriptLocalization.Get("CharacterName/HoverMinePlural"); }
			}
			public static string Jackal
			{
				get { return ScriptLocalization.Get("CharacterName/Jackal"); }
			}
			public static string JackalBomber
			{
				get { return ScriptLocalization.Get("CharacterName/JackalBomber"); }
			}
			/// <summary>
			/// JackalBomber2 is its own term, not a variant chosen by a parameter, and its plural
			/// is JackalBomber2Plural. The entries follow character order of the term, which is why
			/// both sit between JackalBomber and JackalBomberPlural.
			/// </summary>
			public static string JackalBomber2
			{
				get { return ScriptLocalization.Get("CharacterName/JackalBomber2"); }
			}
			public static string JackalBomber2Plural
			{
				get { return ScriptLocalization.Get("CharacterName/JackalBomber2Plural"); }
			}
			public static string JackalBomberPlural
			{
				get { return ScriptLocalization.Get("CharacterName/JackalBomberPlural"); }
			}
			public static string JackalBrutal
			{
				get { return ScriptLocalization.Get("CharacterName/JackalBrutal"); }
			}
			public static string JackalBrutalPlural
			{
				get { return ScriptLocalization.Get("CharacterName/JackalBrutalPlural"); }
			}
			public static string JackalCollector
			{
				get { return ScriptLocalization.Get("CharacterName/JackalCollector"); }
			}
			public static string JackalCollectorPlural
			{
				get { return ScriptLocalization.Get("CharacterName/JackalCollectorPlural"); }
			}
			public static string JackalElite
			{
				get { return ScriptLocalization.Get("CharacterName/JackalElite"); }
			}
			public static string JackalElitePlural
			{
				get { return ScriptLocalization.Get("CharacterName/JackalElitePlural"); }
			}
			public static string JackalEnforcer
			{
				get { return ScriptLocalization.Get("CharacterName/JackalEnforcer"); }
			}
			public static string JackalEnforcerPlural
			{
				get { return ScriptLocalization.Get("CharacterName/JackalEnforcerPlural"); }
			}
			public static string JackalLieutenant
			{
				get { return ScriptLocalization.Get("CharacterName/JackalLieutenant"); }
			}
			public static string JackalLieutenantPlural
			{
				get { return ScriptLocalization.Get("CharacterName/JackalLieutenantPlural"); }
			}
			/// <summary>
			/// JackalPlural sits here rather than next to Jackal for the same character-order
			/// reason: "JackalP" sorts after "JackalL" and before "JackalS".
			/// </summary>
			public static string JackalPlural
			{
				get { return ScriptLocalization.Get("CharacterName/JackalPlural"); }
			}
			public static string JackalShocker
			{
				get { return ScriptLocalization.Get("CharacterName/JackalShocker"); }
			}
			public static string JackalShockerPlural
			{
				get { return ScriptLocalization.Get("CharacterName/JackalShockerPlural"); }
			}
			public static string JackalThug
			{
				get { return ScriptLocalization.Get("CharacterName/JackalThug"); }
			}
			public static string JackalThugPlural
			{
				get { return ScriptLocalization.Get("CharacterName/JackalThugPlural"); }
			}
			public static string JusticeGenerator
			{
				get { return ScriptLocalization.Get("CharacterName/JusticeGenerator"); }
			}
			public static string JusticeGeneratorPlural
			{
				get { return ScriptLocalization.Get("CharacterName/JusticeGeneratorPlural"); }
			}
			public static string JusticeServitor
			{
				get { return ScriptLocalization.Get("CharacterName/JusticeServitor"); }
			}
			public static string JusticeServitorPlural
			{
				get { return ScriptLocalization.Get("CharacterName/JusticeServitorPlural"); }
			}
			public static string JusticeUnit
			{
				get { return ScriptLocalization.Get("CharacterName/JusticeUnit"); }
			}
			public static string JusticeUnitPlural
			{
				get { return ScriptLocalization.Get("CharacterName/JusticeUnitPlural"); }
			}
			public static string Kurtz
			{
				get { return ScriptLocalization.Get("CharacterName/Kurtz"); }
			}
			public static string LifeSupport
			{
				get { return ScriptLocalization.Get("CharacterName/LifeSupport"); }
			}
			public static string LogicGate
			{
				get { return ScriptLocalization.Get("CharacterName/LogicGate"); }
			}
			public static string LogicGatePlural
			{
				get { return ScriptLocalization.Get("CharacterName/LogicGatePlural"); }
			}
			public static string MadDog
			{
				get { return ScriptLocalization.Get("CharacterName/MadDog"); }
			}
			/// <summary>
			/// The underscore is part of the term itself, so this reads
			/// "CharacterName/MadDog_Easy". It is a separate term from MadDog with its own
			/// translation, and it has no plural property.
			/// </summary>
			public static string MadDog_Easy
			{
				get { return ScriptLocalization.Get("CharacterName/MadDog_Easy"); }
			}
			public static string Malady
			{
				get { return ScriptLocalization.Get("CharacterName/Malady"); }
			}
			public static string MalwareSpike
			{
				get { return ScriptLocalization.Get("CharacterName/MalwareSpike"); }
			}
			public static string MalwareSpikePlural
			{
				get { return ScriptLocalization.Get("CharacterName/MalwareSpikePlural"); }
			}
			public static string MooringPost
			{
				get { return ScriptLocalization.Get("CharacterName/MooringPost"); }
			}
			public static string MortarBot
			{
				get { return ScriptLocalization.Get("CharacterName/MortarBot"); }
			}
			public static string MortarBotPlural
			{
				get { return ScriptLocalization.Get("CharacterName/MortarBotPlural"); }
			}
			public static string MortarBotShielded
			{
				get { return ScriptLocalization.Get("CharacterName/MortarBotShielded"); }
			}
			public static string MortarBotShieldedPlural
			{
				get { return ScriptLocalization.Get("CharacterName/MortarBotShieldedPlural"); }
			}
			public static string Mutant
			{
				get { return ScriptLocalization.Get("CharacterName/Mutant"); }
			}
			public static string MutantBomber
			{
				get { return ScriptLocalization.Get("CharacterName/MutantBomber"); }
			}
			public static string MutantBomberPlural
			{
				get { return ScriptLocalization.Get("CharacterName/MutantBomberPlural"); }
			}
			public static string MutantLeech
			{
				get { return ScriptLocalization.Get("CharacterName/MutantLeech"); }
			}
			public static string MutantLeechPlural
			{
				get { return ScriptLocalization.Get("CharacterName/MutantLeechPlural"); }
			}
			public static string MutantPlural
			{
				get { return ScriptLocalization.Get("CharacterName/MutantPlural"); }
			}
			public static string MutantSlicer
			{
				get { return ScriptLocalization.Get("CharacterName/MutantSlicer"); }
			}
			public static string MutantSlicerPlural
			{
				get { return ScriptLocalization.Get("CharacterName/MutantSlicerPlural"); }
			}
			public static string MutantSlimer
			{
				get { return ScriptLocalization.Get("CharacterName/MutantSlimer"); }
			}
			public static string MutantSlimerPlural
			{
				get { return ScriptLocalization.Get("CharacterName/MutantSlimerPlural"); }
			}
			public static string MutantSpewer
			{
				get { return ScriptLocalization.Get("CharacterName/MutantSpewer"); }
			}
			public static string MutantSpewerPlural
			{
				get { return ScriptLocalization.Get("CharacterName/MutantSpewerPlural"); }
			}
			public static string NitriumBox
			{
				get { return ScriptLocalization.Get("CharacterName/NitriumBox"); }
			}
			public static string NitriumBoxPlural
			{
				get { return ScriptLocalization.Get("CharacterName/NitriumBoxPlural"); }
			}
			public static string NitriumRoach
			{
				get { return ScriptLocalization.Get("CharacterName/NitriumRoach"); }
			}
			public static string NitriumRoachBiter
			{
				get { return ScriptLocalization.Get("CharacterName/NitriumRoachBiter"); }
			}
			public static string NitriumRoachBiterPlural
			{
				get { return ScriptLocalization.Get("CharacterName/NitriumRoachBiterPlural"); }
			}
			public static string NitriumRoachGobbler
			{
				get { return ScriptLocalization.Get("CharacterName/NitriumRoachGobbler"); }
			}
			public static string NitriumRoachGobblerPlural
			{
				get { return ScriptLocalization.Get("CharacterName/NitriumRoachGobblerPlural"); }
			}
			public static string NitriumRoachPlural
			{
				get { return ScriptLocalization.Get("CharacterName/NitriumRoachPlural"); }
			}
			public static string NitriumRoachSpitter
			{
				get { return ScriptLocalization.Get("CharacterName/NitriumRoachSpitter"); }
			}
			public static string NitriumRoachSpitterPlural
			{
				get { return ScriptLocalization.Get("CharacterName/NitriumRoachSpitterPlural"); }
			}
			public static string NitriumRoachToxic
			{
				get { return ScriptLocalization.Get("CharacterName/NitriumRoachToxic"); }
			}
			public static string NitriumRoachToxicPlural
			{
				get { return ScriptLocalization.Get("CharacterName/NitriumRoachToxicPlural"); }
			}
			public static string Orderly
			{
				get { return ScriptLocalization.Get("CharacterName/Orderly"); }
			}
			public static string PlayerServitor
			{
				get { return ScriptLocalization.Get("CharacterName/PlayerServitor"); }
			}
			public static string PlayerServitorPlural
			{
				get { return ScriptLocalization.Get("CharacterName/PlayerServitorPlural"); }
			}
			public static string PowerCore
			{
				get { return ScriptLocalization.Get("CharacterName/PowerCore"); }
			}
			public static string PowerCorePlural
			{
				get { return ScriptLocalization.Get("CharacterName/PowerCorePlural"); }
			}
			public static string PowerCoreWeakPoint
			{
				get { return ScriptLocalization.Get("CharacterName/PowerCoreWeakPoint"); }
			}
			public static string PowerCoreWeakPointPlural
			{
				get { return ScriptLocalization.Get("CharacterName/PowerCoreWeakPointPlural"); }
			}
			public static string Prime
			{
				get { return ScriptLocalization.Get("CharacterName/Prime"); }
			}
			public static string PsychicWard
			{
				get { return ScriptLocalization.Get("CharacterName/PsychicWard"); }
			}
			public static string PsychicWardPlural
			{
				get { return ScriptLocalization.Get("CharacterName/PsychicWardPlural"); }
			}
			public static string Roach
			{
				get { return ScriptLocalization.Get("CharacterName/Roach"); }
			}
			public static string RoachLure
			{
				get { return ScriptLocalization.Get("CharacterName/RoachLure"); }
			}
			public static string RoachLurePlural
			{
				get { return ScriptLocalization.Get("CharacterName/RoachLurePlural"); }
			}
			public static string RoachPlural
			{
				get { return ScriptLocalization.Get("CharacterName/RoachPlural"); }
			}
			public static string Rose
			{
				get { return ScriptLocalization.Get("CharacterName/Rose"); }
			}
			/// <summary>
			/// Rose's plural is the term "CharacterName/Roses". As with Docs, appending "Plural" to
			/// the name would produce a term that no property here names.
			/// </summary>
			public static string Roses
			{
				get { return ScriptLocalization.Get("CharacterName/Roses"); }
			}
			public static string SeedlingBed
			{
				get { return ScriptLocalization.Get("CharacterName/SeedlingBed"); }
			}
			public static string SeedlingBedPlural
			{
				get { return ScriptLocalization.Get("CharacterName/SeedlingBedPlural"); }
			}
			public static string Servitor
			{
				get { return ScriptLocalization.Get("CharacterName/Servitor"); }
			}
			public static string ServitorPlural
			{
				get { return ScriptLocalization.Get("CharacterName/ServitorPlural"); }
			}
			public static string Seven
			{
				get { return ScriptLocalization.Get("CharacterName/Seven"); }
			}
			/// <summary>
			/// Like MadDog_Easy, this keeps its underscore in the term. The plural of Seven is
			/// "CharacterName/Sevens", two properties down, not "SevenPlural"; character order puts
			/// the underscore entry between them.
			/// </summary>
			public static string Seven_Hostile
			{
				get { return ScriptLocalization.Get("CharacterName/Seven_Hostile"); }
			}
			public static string Sevens
			{
				get { return ScriptLocalization.Get("CharacterName/Sevens"); }
			}
			public static string ShardContainer
			{
				get { return ScriptLocalization.Get("CharacterName/ShardContainer"); }
			}
			public static string ShardContainerPlural
			{
				get { return ScriptLocalization.Get("CharacterName/ShardContainerPlural"); }
			}
			public static string Six
			{
				get { return ScriptLocalization.Get("CharacterName/Six"); }
			}
			public static string SpiderBot
			{
				get { return ScriptLocalization.Get("CharacterName/SpiderBot"); }
			}
			public static string SpiderBotPlural
			{
				get { return ScriptLocalization.Get("CharacterName/SpiderBotPlural"); }
			}
			/// <summary>
			/// Spike reads "CharacterName/Spike", a different term from MalwareSpike, and unlike
			/// MalwareSpike it has no plural property.
			/// </summary>
			public static string Spike
			{
				get { return ScriptLocalization.Get("CharacterName/Spike"); }
			}
			public static string Target
			{
				get { return ScriptLocalization.Get("CharacterName/Target"); }
			}
			public static string TargetPlural
			{
				get { return ScriptLocalization.Get("CharacterName/TargetPlural"); }
			}
			public static string TestSubject
			{
				get { return ScriptLocalization.Get("CharacterName/TestSubject"); }
			}
			public static string TestSubjectPlural
			{
				get { return ScriptLocalization.Get("CharacterName/TestSubjectPlural"); }
			}
			public static string Thug
			{
				get { return ScriptLocalization.Get("CharacterName/Thug"); }
			}
			public static string ThugPlural
			{
				get { return ScriptLocalization.Get("CharacterName/ThugPlural"); }
			}
			public static string ToxicZombot
			{
				get { return ScriptLocalization.Get("CharacterName/ToxicZombot"); }
			}
			public static string ToxicZombotPlural
			{
				get { return ScriptLocalization.Get("CharacterName/ToxicZombotPlural"); }
			}
			public static string TrainControl
			{
				get { return ScriptLocalization.Get("CharacterName/TrainControl"); }
			}
			public static string TrainControlPlural
			{
				get { return ScriptLocalization.Get("CharacterName/TrainControlPlural"); }
			}
			public static string Turret
			{
				get { return ScriptLocalization.Get("CharacterName/Turret"); }
			}
			public static string TurretFlamer
			{
				get { return ScriptLocalization.Get("CharacterName/TurretFlamer"); }
			}
			public static string TurretFlamerPlural
			{
				get { return ScriptLocalization.Get("CharacterName/TurretFlamerPlural"); }
			}
			public static string TurretPlural
			{
				get { return ScriptLocalization.Get("CharacterName/TurretPlural"); }
			}
			public static string WhiskeyVat
			{
				get { return ScriptLocalization.Get("CharacterName/WhiskeyVat"); }
			}
			public static string WhiskeyVatPlural
			{
				get { return ScriptLocalization.Get("CharacterName/WhiskeyVatPlural"); }
			}
			public static string Wolf
			{
				get { return ScriptLocalization.Get("CharacterName/Wolf"); }
			}
			/// <summary>
			/// Wolf's plural term is "CharacterName/Wolfs", with a trailing s, following the Docs,
			/// Roses and Sevens form rather than the "Plural" suffix.
			/// </summary>
			public static string Wolfs
			{
				get { return ScriptLocalization.Get("CharacterName/Wolfs"); }
			}
			public static string Xen
			{
				get { return ScriptLocalization.Get("CharacterName/Xen"); }
			}
			public static string Xenia
			{
				get { return ScriptLocalization.Get("CharacterName/Xenia"); }
			}
			public static string Zero
			{
				get { return ScriptLocalization.Get("CharacterName/Zero"); }
			}
			public static string Zombot
			{
				get { return ScriptLocalization.Get("CharacterName/Zombot"); }
			}
			public static string ZombotAdv
			{
				get { return ScriptLocalization.Get("CharacterName/ZombotAdv"); }
			}
			public static string ZombotDriller
			{
				get { return ScriptLocalization.Get("CharacterName/ZombotDriller"); }
			}
			/// <summary>
			/// Mk2 variants follow the same scheme. ZombotDrillerMk2 and ZombotDrillerMk2Plural are
			/// distinct terms from ZombotDriller and ZombotDrillerPlural, and they sort before the
			/// latter because "M" precedes "P".
			/// </summary>
			public static string ZombotDrillerMk2
			{
				get { return ScriptLocalization.Get("CharacterName/ZombotDrillerMk2"); }
			}
			public static string ZombotDrillerMk2Plural
			{
				get { return ScriptLocalization.Get("CharacterName/ZombotDrillerMk2Plural"); }
			}
			public static string ZombotDrillerPlural
			{
				get { return ScriptLocalization.Get("CharacterName/ZombotDrillerPlural"); }
			}
			/// <summary>
			/// ZombotPlural ends the group because character order puts "ZombotP" after "ZombotAdv"
			/// and "ZombotDriller…".
			/// </summary>
			public static string ZombotPlural
			{
				get { return ScriptLocalization.Get("CharacterName/ZombotPlural"); }
			}
		}

		/// <summary>
		/// Terms under "CharacterRace/". Property names can repeat across nested classes without
		/// clashing. CharacterRace.Mutant reads "CharacterRace/Mutant" while CharacterName.Mutant
		/// reads "CharacterName/Mutant", and the two can translate differently, so the class
		/// written before the dot decides which term is fetched.
		/// </summary>
		public static class CharacterRace
		{
			public static string Human
			{
				get { return ScriptLocalization.Get("CharacterRace/Human"); }
			}
			public static string Mutant
			{
				get { return ScriptLocalization.Get("CharacterRace/Mutant"); }
			}
			public static string Obstacle
			{
				get { return ScriptLocalization.Get("CharacterRace/Obstacle"); }
			}
			public static string Robot
			{
				get { return ScriptLocalization.Get("CharacterRace/Robot"); }
			}
		}

		/// <summary>
		/// Terms under "Combat/". Some names here also appear in CharacterName, such as
		/// PsychicWard, yet each still reads its own "Combat/" term.
		/// </summary>
		public static class Combat
		{
			public static string Alerted
			{
				get { return ScriptLocalization.Get("Combat/Alerted"); }
			}
			public static string AnomalyDetected
			{
				get { return ScriptLocalization.Get("Combat/AnomalyDetected"); }
			}
			public static string BlindSight
			{
				get { return ScriptLocalization.Get("Combat/BlindSight"); }
			}
			public static string BloodPact
			{
				get { return ScriptLocalization.Get("Combat/BloodPact"); }
			}
			public static string ConcentrateFire
			{
				get { return ScriptLocalization.Get("Combat/ConcentrateFire"); }
			}
			public static string Critical
			{
				get { return ScriptLocalization.Get("Combat/Critical"); }
			}
			public static string DamageIncreased
			{
				get { return ScriptLocalization.Get("Combat/DamageIncreased"); }
			}
			public static string ElectroKnux
			{
				get { return ScriptLocalization.Get("Combat/ElectroKnux"); }
			}
			public static string EyesOfJustice
			{
				get { return ScriptLocalization.Get("Combat/EyesOfJustice"); }
			}
			public static string FatalBlow
			{
				get { return ScriptLocalization.Get("Combat/FatalBlow"); }
			}
			public static string Flanking
			{
				get { return ScriptLocalization.Get("Combat/Flanking"); }
			}
			/// <summary>
			/// The term contains a space, "Combat/Forced Mutation", which a C# identifier cannot
			/// hold, so the property name uses an underscore instead. The literal must keep the
			/// space: a lookup for "Combat/Forced_Mutation" would name a different term.
			/// </summary>
			public static string Forced_Mutation
			{
				get { return ScriptLocalization.Get("Combat/Forced Mutation"); }
			}
			public static string FreeAction
			{
				get { return ScriptLocalization.Get("Combat/FreeAction"); }
			}
			public static string HealingSerum
			{
				get { return ScriptLocalization.Get("Combat/HealingSerum"); }
			}
			public static string Immune
			{
				get { return ScriptLocalization.Get("Combat/Immune"); }
			}
			public static string Leech
			{
				get { return ScriptLocalization.Get("Combat/Leech"); }
			}
			public static string LethalInjection
			{
				get { return ScriptLocalization.Get("Combat/LethalInjection"); }
			}
			public static string NerveStrike
			{
				get { return ScriptLocalization.Get("Combat/NerveStrike"); }
			}
			public static string Nope
			{
				get { return ScriptLocalization.Get("Combat/Nope"); }
			}
			public static string Overwatch
			{
				get { return ScriptLocalization.Get("Combat/Overwatch"); }
			}
			public static string PacificationPulse
			{
				get { return ScriptLocalization.Get("Combat/PacificationPulse"); }
			}
			public static string PathOfDarkness
			{
				get { return ScriptLocalization.Get("Combat/PathOfDarkness"); }
			}
			/// <summary>
			/// The PowerDrain terms are five separate entries, one per suffix (All, Health, Melee,
			/// Ranged, Will). Nothing here combines them, so a caller choosing one by stat must map
			/// the stat to the property itself.
			/// </summary>
			public static string PowerDrainAll
			{
				get { return ScriptLocalization.Get("Combat/PowerDrainAll"); }
			}
			public static string PowerDrainHealth
			{
				get { return ScriptLocalization.Get("Combat/PowerDrainHealth"); }
			}
			public static string PowerDrainMelee
			{
				get { return ScriptLocalization.Get("Combat/PowerDrainMelee"); }
			}
			public static string PowerDrainRanged
			{
				get { return ScriptLocalization.Get("Combat/PowerDrainRanged"); }
			}
			public static string PowerDrainWill
			{
				get { return ScriptLocalization.Get("Combat/PowerDrainWill"); }
			}
			public static string PsychicBlast
			{
				get { return ScriptLocalization.Get("Combat/PsychicBlast"); }
			}
			/// <summary>
			/// Combat.PsychicWard reads "Combat/PsychicWard", which is distinct from
			/// CharacterName.PsychicWard reading "CharacterName/PsychicWard", even though both
			/// properties share a name.
			/// </summary>
			public static string PsychicWard
			{
				get { return ScriptLocalization.Get("Combat/PsychicWard"); }
			}
			public static string Purify
			{
				get { return ScriptLocalization.Get("Combat/Purify"); }
			}
			public static string Reflect
			{
				get { return ScriptLocalization.Get("Combat/Reflect"); }
			}
			public static string RepairProtocol
			{
				get { return ScriptLocalization.Get("Combat/RepairProtocol"); }
			}
			public static string TargetingNodes
			{
				get { return ScriptLocalization.Get("Combat/TargetingNodes"); }
			}
			public static string TrickShot
			{
				get { return ScriptLocalization.Get("Combat/TrickShot"); }
			}
			public static string VitalityDrain
			{
				get { return ScriptLocalization.Get("Combat/VitalityDrain"); }
			}
			public static string WarCry
			{
				get { return ScriptLocalization.Get("Combat/WarCry"); }
			}
		}

		public static partial class Credits
		{
			/// <summary>
			/// Credits, declared partial, holds terms under "Credits/". Each getter here is the
			/// same pass-through, so reading Credits.AudioDesign runs Get("Credits/AudioDesign")
			/// with the right-to-left flag taken from LocalizationManager at that moment.
			/// </summary>
			public static string AudioDesign
			{
				get { return ScriptLocalization.Get("Credits/AudioDesign"); }
			}
			public static string DevelopedBy
			{
				get { return ScriptLocalization.Get("Credits/DevelopedBy"); }
			}
			public static string LegendaryPlaytestTeam
			{
				get { return ScriptLocalization.Get("Credits/LegendaryPlaytestTeam"); }
			}
			/// <summary>
			/// Like the rest, this returns whatever GetTermTranslation yields for
			/// "Credits/MarketingSupport" at the time of the read, with no fallback or caching
			/// added in this class.
			/// </summary>
			public static string MarketingSupport
			{
				get { return ScriptLocalization.Get("Credits/MarketingSupport"); }
			}
		}
	} 
}
