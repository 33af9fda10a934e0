/*
 * Exposes a fixed set of localization terms as read-only static string properties, grouped into
 * nested static classes for credits, objective names, cutscene dialogue and titles, and status
 * effects. Every getter hands one hard-coded key to ScriptLocalization.Get and returns that result
 * unchanged. Nothing is cached or stored, so there is no shared state and no required call order,
 * and each read performs a fresh lookup. Keys are paths built from the group and the term:
 * underscores in a group's class name become slashes, so
 * ScriptLocalization.CutScene_Dialogue_03.NoCureExists reads "CutScene/Dialogue/03/NoCureExists".
 */
using UnityEngine;

namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static partial class Credits
		{
			/// <summary>
			/// The key literal, not the property name, decides which term is fetched. Renaming
			/// MassiveThanksTo changes only the C# call sites, while editing the string changes the
			/// lookup. A misspelled key still compiles, because the compiler has no view of the
			/// term list, so each added or edited key has to be checked against the localization
			/// data by hand.
			/// </summary>
			public static string MassiveThanksTo { get { return ScriptLocalization.Get ("Credits/MassiveThanksTo"); } }
			public static string ProudlyMadeMelbourne { get { return ScriptLocalization.Get ("Credits/ProudlyMadeMelbourne"); } }
			/// <summary>
			/// Members in every group here are sorted by the ordinal order of their key text, which
			/// is why ThanksToIntro sits before ThanksToWelcome. Two properties may carry the same
			/// key without any compile error; only a repeated property name inside one class is
			/// rejected. Keeping that order makes a duplicate key easy to spot.
			/// </summary>
			public static string ThanksToIntro { get { return ScriptLocalization.Get ("Credits/ThanksToIntro"); } }
			public static string ThanksToWelcome { get { return ScriptLocalization.Get ("Credits/ThanksToWelcome"); } }
			public static string WouldNotHaveBeenMade { get { return ScriptLocalization.Get ("Credits/WouldNotHaveBeenMade"); } }
		}

		/// <summary>
		/// Objective names form their own "CustomObjectiveName/" branch. Each property is a
		/// separate term even when names overlap: DefeatKansa and DefeatKansaTimed read different
		/// keys, so changing the text for one leaves the other untouched.
		/// </summary>
		public static class CustomObjectiveName
		{
			/// <summary>
			/// A C# identifier cannot begin with a digit, so a term whose key starts with one gets
			/// a leading underscore on the property only. The key itself keeps the digit, so
			/// _50OrMoreDamageInASingleBlow reads
			/// "CustomObjectiveName/50OrMoreDamageInASingleBlow". The same rule explains every
			/// underscore-prefixed member below.
			/// </summary>
			public static string _50OrMoreDamageInASingleBlow { get { return ScriptLocalization.Get ("CustomObjectiveName/50OrMoreDamageInASingleBlow"); } }
			public static string Collect3Gems { get { return ScriptLocalization.Get ("CustomObjectiveName/Collect3Gems"); } }
			public static string Collect5Gems { get { return ScriptLocalization.Get ("CustomObjectiveName/Collect5Gems"); } }
			public static string CrossTheBridge { get { return ScriptLocalization.Get ("CustomObjectiveName/CrossTheBridge"); } }
			public static string Defeat5FistsIn5Turns { get { return ScriptLocalization.Get ("CustomObjectiveName/Defeat5FistsIn5Turns"); } }
			public static string DefeatAllEnemies { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatAllEnemies"); } }
			public static string DefeatAllEnemiesAndLures { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatAllEnemiesAndLures"); } }
			public static string DefeatAllEnemiesIn7Rounds { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatAllEnemiesIn7Rounds"); } }
			public static string DefeatBothServitors { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatBothServitors"); } }
			public static string DefeatKansa { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatKansa"); } }
			public static string DefeatKansaTimed { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatKansaTimed"); } }
			public static string DefeatKurtz { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatKurtz"); } }
			public static string DefeatMalady { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatMalady"); } }
			/// <summary>
			/// DefeatMaladyAndZero and DefeatZeroAndMalady, further down, are two separate keys
			/// with their words in opposite order. Each returns only its own term, so a caller must
			/// pick the one whose key matches the text it needs.
			/// </summary>
			public static string DefeatMaladyAndZero { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatMaladyAndZero"); } }
			public static string DefeatSeven { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatSeven"); } }
			public static string DefeatSixWithin3Turns { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatSixWithin3Turns"); } }
			public static string DefeatSpike { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatSpike"); } }
			public static string DefeatTestSubjectSix { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatTestSubjectSix"); } }
			public static string DefeatTheBandits { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatTheBandits"); } }
			public static string DefeatTheButcher { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatTheButcher"); } }
			public static string DefeatTheJackals { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatTheJackals"); } }
			public static string DefeatTheMutants { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatTheMutants"); } }
			public static string DefeatTheThugs { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatTheThugs"); } }
			public static string DefeatZeroAndMalady { get { return ScriptLocalization.Get ("CustomObjectiveName/DefeatZeroAndMalady"); } }
			public static string DestroyAPsychicWard { get { return ScriptLocalization.Get ("CustomObjectiveName/DestroyAPsychicWard"); } }
			public static string DestroyASpewerIn3Rounds { get { return ScriptLocalization.Get ("CustomObjectiveName/DestroyASpewerIn3Rounds"); } }
			public static string DestroyAllThePsychicWards { get { return ScriptLocalization.Get ("CustomObjectiveName/DestroyAllThePsychicWards"); } }
			public static string DestroyRemainingEnemies { get { return ScriptLocalization.Get ("CustomObjectiveName/DestroyRemainingEnemies"); } }
			public static string DestroyTheMooringPost { get { return ScriptLocalization.Get ("CustomObjectiveName/DestroyTheMooringPost"); } }
			public static string DestroyTheRoachLure { get { return ScriptLocalization.Get ("CustomObjectiveName/DestroyTheRoachLure"); } }
			public static string EliminateAllThreats { get { return ScriptLocalization.Get ("CustomObjectiveName/EliminateAllThreats"); } }
			public static string GetToTheExit { get { return ScriptLocalization.Get ("CustomObjectiveName/GetToTheExit"); } }
			public static string InfiltrateJusticeEngine { get { return ScriptLocalization.Get ("CustomObjectiveName/InfiltrateJusticeEngine"); } }
			public static string KillTheRemainingRoaches { get { return ScriptLocalization.Get ("CustomObjectiveName/KillTheRemainingRoaches"); } }
			public static string KillZero { get { return ScriptLocalization.Get ("CustomObjectiveName/KillZero"); } }
			public static string LifeSupport { get { return ScriptLocalization.Get ("CustomObjectiveName/LifeSupport"); } }
			public static string ProtectTheExplosives { get { return ScriptLocalization.Get ("CustomObjectiveName/ProtectTheExplosives"); } }
			public static string StopTheBreakout { get { return ScriptLocalization.Get ("CustomObjectiveName/StopTheBreakout"); } }
			public static string TeleportToShip { get { return ScriptLocalization.Get ("CustomObjectiveName/TeleportToShip"); } }
			public static string UseDetoxPulse { get { return ScriptLocalization.Get ("CustomObjectiveName/UseDetoxPulse"); } }
			public static string UseDocsHealingPower { get { return ScriptLocalization.Get ("CustomObjectiveName/UseDocsHealingPower"); } }
			/// <summary>
			/// The digit in UseWardingBarrier4Times sits inside the name rather than at its start,
			/// so no underscore is needed and the key matches the property name exactly.
			/// </summary>
			public static string UseWardingBarrier4Times { get { return ScriptLocalization.Get ("CustomObjectiveName/UseWardingBarrier4Times"); } }
		}

		/// <summary>
		/// CutScene holds one term at the top of the "CutScene/" branch. The more specific
		/// CutScene_ classes extend that same prefix with further path segments instead of nesting
		/// inside this class. As a result, CutScene.TapToContinue and the CutScene_Dialogue_00
		/// members are siblings in C# but parent and child in the key path.
		/// </summary>
		public static class CutScene
		{
			public static string TapToContinue { get { return ScriptLocalization.Get ("CutScene/TapToContinue"); } }
		}

		/// <summary>
		/// Each CutScene_Dialogue_NN class maps to the key prefix "CutScene/Dialogue/NN/", with the
		/// two-digit suffix kept exactly as written. The leading zero in 00 is therefore part of
		/// every key in this group.
		/// </summary>
		public static class CutScene_Dialogue_00
		{
			public static string CrowdsAreGathering { get { return ScriptLocalization.Get ("CutScene/Dialogue/00/CrowdsAreGathering"); } }
			public static string GovernorMatelyMade { get { return ScriptLocalization.Get ("CutScene/Dialogue/00/GovernorMatelyMade"); } }
			public static string HelloImAlisonFairlight { get { return ScriptLocalization.Get ("CutScene/Dialogue/00/HelloImAlisonFairlight"); } }
			public static string ICanPersonallyAssure { get { return ScriptLocalization.Get ("CutScene/Dialogue/00/ICanPersonallyAssure"); } }
			public static string LawEnforcementHasBeen { get { return ScriptLocalization.Get ("CutScene/Dialogue/00/LawEnforcementHasBeen"); } }
			public static string MassProtestsHaveBroken { get { return ScriptLocalization.Get ("CutScene/Dialogue/00/MassProtestsHaveBroken"); } }
			public static string TheStarlinerMartianPrincess { get { return ScriptLocalization.Get ("CutScene/Dialogue/00/TheStarlinerMartianPrincess"); } }
			public static string WeurgeAllCitizens { get { return ScriptLocalization.Get ("CutScene/Dialogue/00/WeurgeAllCitizens"); } }
		}

		/// <summary>
		/// Like the other dialogue groups, this one is independent of its neighbours. A key typed
		/// with the wrong NN segment would still compile and would fetch a term from another
		/// scene's branch.
		/// </summary>
		public static class CutScene_Dialogue_01
		{
			public static string DarlinMostOThoseBots { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/DarlinMostOThoseBots"); } }
			public static string HoldTightXen { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/HoldTightXen"); } }
			public static string IJustFeelLike { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/IJustFeelLike"); } }
			public static string IllBeThere { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/IllBeThere"); } }
			public static string JustAsSoon { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/JustAsSoon"); } }
			public static string JustHurryRose { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/JustHurryRose"); } }
			public static string LikeTheyreGettingA { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/LikeTheyreGettingA"); } }
			public static string MaybeTheyveComeToWatch { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/MaybeTheyveComeToWatch"); } }
			public static string MorningRosie { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/MorningRosie"); } }
			public static string NoListenAllTheHelp { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/NoListenAllTheHelp"); } }
			public static string PfftRobots { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/PfftRobots"); } }
			public static string TheresMoreBunchOf { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/TheresMoreBunchOf"); } }
			public static string ThisIsntSomeRandom { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/ThisIsntSomeRandom"); } }
			public static string WellHurry { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/WellHurry"); } }
			public static string WhatsUpMaciej { get { return ScriptLocalization.Get ("CutScene/Dialogue/01/WhatsUpMaciej"); } }
		}

		/// <summary>
		/// Class names mirror the segments of the key path, but the key string is the only binding.
		/// Moving a property between CutScene_Dialogue classes without also editing its literal
		/// would leave it reading the old path.
		/// </summary>
		public static class CutScene_Dialogue_02
		{
			public static string Aim { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/Aim"); } }
			/// <summary>
			/// Fire here reads "CutScene/Dialogue/02/Fire", a different term from
			/// Effect_Flavour.Fire and Effect_Name.Fire. Identical property names are legal because
			/// each nested class has its own member scope, and callers choose among them by
			/// qualifying the class.
			/// </summary>
			public static string Fire { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/Fire"); } }
			/// <summary>
			/// Fleck recurs in CutScene_Dialogue_04 with the key "CutScene/Dialogue/04/Fleck". The
			/// two properties are unrelated lookups, so editing one term does not affect the other.
			/// </summary>
			public static string Fleck { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/Fleck"); } }
			public static string GoMyJackals { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/GoMyJackals"); } }
			public static string ImGonnaEarn { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/ImGonnaEarn"); } }
			public static string ItsAJailbreak { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/ItsAJailbreak"); } }
			public static string ItsAMassacre { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/ItsAMassacre"); } }
			public static string JusticeIsDead { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/JusticeIsDead"); } }
			public static string LandsEndFleckHole { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/LandsEndFleckHole"); } }
			public static string LetsSeeAboutThis { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/LetsSeeAboutThis"); } }
			public static string ManIfIDontDie { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/ManIfIDontDie"); } }
			public static string OhNoNotHer { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/OhNoNotHer"); } }
			public static string Ready { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/Ready"); } }
			public static string WhatThe { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/WhatThe"); } }
			public static string WhoHackedTheseRobots { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/WhoHackedTheseRobots"); } }
			public static string WhyDontIEverGet { get { return ScriptLocalization.Get ("CutScene/Dialogue/02/WhyDontIEverGet"); } }
		}

		/// <summary>
		/// Entries in this largest dialogue group follow ordinal key order, where uppercase letters
		/// sort before lowercase. That rule places TheMutantsWillNever and TheSurvivorsOf ahead of
		/// TheirMindsAreGone and TheresMoreOutHere.
		/// </summary>
		public static class CutScene_Dialogue_03
		{
			public static string AbandonedFieldHospital { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/AbandonedFieldHospital"); } }
			public static string ArmedBandits { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/ArmedBandits"); } }
			public static string BeaconsFieldDisasterArea { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/BeaconsFieldDisasterArea"); } }
			public static string BrainActivityPersists { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/BrainActivityPersists"); } }
			public static string CantBelieveIUsed { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/CantBelieveIUsed"); } }
			public static string CrystalCanYouHear { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/CrystalCanYouHear"); } }
			public static string DeathIsTheirOnly { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/DeathIsTheirOnly"); } }
			public static string DecontaminantsCause { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/DecontaminantsCause"); } }
			public static string DoTheseMutantsPose { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/DoTheseMutantsPose"); } }
			public static string IAmWithYou { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/IAmWithYou"); } }
			public static string ImOnTheGround { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/ImOnTheGround"); } }
			public static string ItsOpenWarOutHere { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/ItsOpenWarOutHere"); } }
			public static string IveNeverEncountered { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/IveNeverEncountered"); } }
			public static string KansaWereApproaching { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/KansaWereApproaching"); } }
			public static string LookDownThere { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/LookDownThere"); } }
			public static string NoCureExists { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/NoCureExists"); } }
			public static string PeaceKeepersAreChasing { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/PeaceKeepersAreChasing"); } }
			public static string TheMutantsWillNever { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/TheMutantsWillNever"); } }
			public static string TheSurvivorsOf { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/TheSurvivorsOf"); } }
			public static string TheirMindsAreGone { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/TheirMindsAreGone"); } }
			public static string TheirMutationsAreMonstrous { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/TheirMutationsAreMonstrous"); } }
			public static string TheresMoreOutHere { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/TheresMoreOutHere"); } }
			public static string TheyreHeadingStraight { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/TheyreHeadingStraight"); } }
			public static string WeHaveAMorePressing { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/WeHaveAMorePressing"); } }
			public static string WhatTheWhichChild { get { return ScriptLocalization.Get ("CutScene/Dialogue/03/WhatTheWhichChild"); } }
		}

		/// <summary>
		/// Fleck and FleckingLaserEyes in this group are separate keys that only share a prefix,
		/// and one is not derived from the other. Ordinal ordering puts the shorter key first.
		/// </summary>
		public static class CutScene_Dialogue_04
		{
			public static string BeholdTheInstrument { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/BeholdTheInstrument"); } }
			public static string Fleck { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/Fleck"); } }
			public static string FleckingLaserEyes { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/FleckingLaserEyes"); } }
			public static string IDontHaveEnoughAmmo { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/IDontHaveEnoughAmmo"); } }
			public static string No { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/No"); } }
			public static string NotLikeThis { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/NotLikeThis"); } }
			public static string QuickTheShuttles { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/QuickTheShuttles"); } }
			/// <summary>
			/// QuickTheShuttles and QuickTotheCanals differ in the letter case of their keys as
			/// well as in their words. Keys are passed exactly as written, so any change to the
			/// casing of a literal changes the key string that Get receives.
			/// </summary>
			public static string QuickTotheCanals { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/QuickTotheCanals"); } }
			public static string SetUpTheWards { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/SetUpTheWards"); } }
			public static string TheGhostsAreHeading { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/TheGhostsAreHeading"); } }
			public static string ThereIsAPath { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/ThereIsAPath"); } }
			public static string Ungggh { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/Ungggh"); } }
			public static string WereTrapped { get { return ScriptLocalization.Get ("CutScene/Dialogue/04/WereTrapped"); } }
		}

		/// <summary>
		/// CutScene_Image has a single term under "CutScene/Image/". Its getter is built the same
		/// way as the text terms, so it returns whatever string Get yields for that key and does no
		/// loading of its own.
		/// </summary>
		public static class CutScene_Image
		{
			public static string NewsLogo { get { return ScriptLocalization.Get ("CutScene/Image/NewsLogo"); } }
		}

		/// <summary>
		/// SceneArt terms sit under "CutScene/SceneArt/02/", so scene 02 is the only scene with
		/// entries in this branch. The "02" segment comes from the class-name suffix and keeps its
		/// leading zero.
		/// </summary>
		public static class CutScene_SceneArt_02
		{
			public static string LandsEndSpaced { get { return ScriptLocalization.Get ("CutScene/SceneArt/02/LandsEndSpaced"); } }
			public static string Time { get { return ScriptLocalization.Get ("CutScene/SceneArt/02/Time"); } }
		}

		/// <summary>
		/// Title terms mix numeric and word keys. Numeric keys keep their digits exactly, including
		/// any leading zero, and they sort as text rather than by value.
		/// </summary>
		public static class CutScene_Title
		{
			/// <summary>
			/// _0945 reads "CutScene/Title/0945": the underscore is dropped and the leading zero
			/// kept. Because the zero lives in the literal, renaming the property to _945 would not
			/// alter the key, while editing the literal would.
			/// </summary>
			public static string _0945 { get { return ScriptLocalization.Get ("CutScene/Title/0945"); } }
			public static string _1920 { get { return ScriptLocalization.Get ("CutScene/Title/1920"); } }
			public static string _2130 { get { return ScriptLocalization.Get ("CutScene/Title/2130"); } }
			/// <summary>
			/// _846 follows _2130 because keys compare as text: "846" starts with '8', which comes
			/// after '2', even though 846 is the smaller number.
			/// </summary>
			public static string _846 { get { return ScriptLocalization.Get ("CutScene/Title/846"); } }
			public static string ArrivalDay { get { return ScriptLocalization.Get ("CutScene/Title/ArrivalDay"); } }
			public static string BeaconsField { get { return ScriptLocalization.Get ("CutScene/Title/BeaconsField"); } }
			public static string Chapter1 { get { return ScriptLocalization.Get ("CutScene/Title/Chapter1"); } }
			public static string Chapter2 { get { return ScriptLocalization.Get ("CutScene/Title/Chapter2"); } }
			public static string Chapter3 { get { return ScriptLocalization.Get ("CutScene/Title/Chapter3"); } }
			public static string Chapter4 { get { return ScriptLocalization.Get ("CutScene/Title/Chapter4"); } }
			public static string CoreExplosion { get { return ScriptLocalization.Get ("CutScene/Title/CoreExplosion"); } }
			public static string Departure { get { return ScriptLocalization.Get ("CutScene/Title/Departure"); } }
			public static string Endgame { get { return ScriptLocalization.Get ("CutScene/Title/Endgame"); } }
			public static string FreezerBurn { get { return ScriptLocalization.Get ("CutScene/Title/FreezerBurn"); } }
			public static string GhostWalk { get { return ScriptLocalization.Get ("CutScene/Title/GhostWalk"); } }
			public static string Justice { get { return ScriptLocalization.Get ("CutScene/Title/Justice"); } }
			public static string LandsEnd { get { return ScriptLocalization.Get ("CutScene/Title/LandsEnd"); } }
			public static string NewProvidence { get { return ScriptLocalization.Get ("CutScene/Title/NewProvidence"); } }
			public static string NoReturn { get { return ScriptLocalization.Get ("CutScene/Title/NoReturn"); } }
			public static string Peacekeepers { get { return ScriptLocalization.Get ("CutScene/Title/Peacekeepers"); } }
			public static string Revelation { get { return ScriptLocalization.Get ("CutScene/Title/Revelation"); } }
			public static string Revolution { get { return ScriptLocalization.Get ("CutScene/Title/Revolution"); } }
			public static string Subway { get { return ScriptLocalization.Get ("CutScene/Title/Subway"); } }
		}

		/// <summary>
		/// Effect collects general status-effect labels under the bare "Effect/" prefix. The
		/// Flavour, Name and Text groups below each add one more segment, so Effect.Immune reads
		/// "Effect/Immune" and no sub-group shares that path.
		/// </summary>
		public static class Effect
		{
			/// <summary>
			/// _1RoundRemaining and XRoundsRemaining are separate terms. These getters take no
			/// arguments and do no formatting, so nothing here inserts a round count. Choosing
			/// between the single-round term and the X-rounds term is left to the code that reads
			/// them.
			/// </summary>
			public static string _1RoundRemaining { get { return ScriptLocalization.Get ("Effect/1RoundRemaining"); } }
			public static string EffectImmunity { get { return ScriptLocalization.Get ("Effect/EffectImmunity"); } }
			public static string Immune { get { return ScriptLocalization.Get ("Effect/Immune"); } }
			public static string NoStatusEffects { get { return ScriptLocalization.Get ("Effect/NoStatusEffects"); } }
			public static string Resist { get { return ScriptLocalization.Get ("Effect/Resist"); } }
			public static string StatusEffects { get { return ScriptLocalization.Get ("Effect/StatusEffects"); } }
			public static string TemporaryImmunity { get { return ScriptLocalization.Get ("Effect/TemporaryImmunity"); } }
			public static string XRoundsRemaining { get { return ScriptLocalization.Get ("Effect/XRoundsRemaining"); } }
		}

		/// <summary>
		/// Effect_Flavour and Effect_Name share many property names, but their member lists are not
		/// one-to-one. Flavour has Invulnerable, Reflect, Stunned, Weakened, Gobbled_Justice and
		/// Poison_Strong. Name has Invulnerability, ReflectDamage, Stun, Weaken and GobbledJustice,
		/// and no Poison_Strong. Code that pairs an effect across both groups therefore cannot
		/// reuse one property name.
		/// </summary>
		public static class Effect_Flavour
		{
			public static string Action_Drained { get { return ScriptLocalization.Get ("Effect/Flavour/Action_Drained"); } }
			public static string AutoCrit { get { return ScriptLocalization.Get ("Effect/Flavour/AutoCrit"); } }
			public static string Bleed { get { return ScriptLocalization.Get ("Effect/Flavour/Bleed"); } }
			public static string Blind { get { return ScriptLocalization.Get ("Effect/Flavour/Blind"); } }
			public static string Cursed { get { return ScriptLocalization.Get ("Effect/Flavour/Cursed"); } }
			public static string Explode { get { return ScriptLocalization.Get ("Effect/Flavour/Explode"); } }
			public static string Fire { get { return ScriptLocalization.Get ("Effect/Flavour/Fire"); } }
			public static string Focus { get { return ScriptLocalization.Get ("Effect/Flavour/Focus"); } }
			/// <summary>
			/// Gobbled_Gem and Gobbled_Justice keep their underscores in the key. An underscore
			/// inside a property name is copied into the key as-is, unlike underscores in class
			/// names, which correspond to slashes.
			/// </summary>
			public static string Gobbled_Gem { get { return ScriptLocalization.Get ("Effect/Flavour/Gobbled_Gem"); } }
			public static string Gobbled_Justice { get { return ScriptLocalization.Get ("Effect/Flavour/Gobbled_Justice"); } }
			public static string Invulnerable { get { return ScriptLocalization.Get ("Effect/Flavour/Invulnerable"); } }
			public static string NitriumPoison { get { return ScriptLocalization.Get ("Effect/Flavour/NitriumPoison"); } }
			public static string NitriumPoisonImmune { get { return ScriptLocalization.Get ("Effect/Flavour/NitriumPoisonImmune"); } }
			public static string Poison { get { return ScriptLocalization.Get ("Effect/Flavour/Poison"); } }
			public static string Poison_Strong { get { return ScriptLocalization.Get ("Effect/Flavour/Poison_Strong"); } }
			public static string Reflect { get { return ScriptLocalization.Get ("Effect/Flavour/Reflect"); } }
			public static string Regen { get { return ScriptLocalization.Get ("Effect/Flavour/Regen"); } }
			public static string Shaken { get { return ScriptLocalization.Get ("Effect/Flavour/Shaken"); } }
			public static string Sleep { get { return ScriptLocalization.Get ("Effect/Flavour/Sleep"); } }
			public static string Strengthened { get { return ScriptLocalization.Get ("Effect/Flavour/Strengthened"); } }
			public static string Stunned { get { return ScriptLocalization.Get ("Effect/Flavour/Stunned"); } }
			public static string Terror { get { return ScriptLocalization.Get ("Effect/Flavour/Terror"); } }
			public static string TimeBomb { get { return ScriptLocalization.Get ("Effect/Flavour/TimeBomb"); } }
			public static string Virus { get { return ScriptLocalization.Get ("Effect/Flavour/Virus"); } }
			public static string Weakened { get { return ScriptLocalization.Get ("Effect/Flavour/Weakened"); } }
		}

		public static class Effect_Name
		{
			public static string Action_Drained { get { return ScriptLocalization.Get ("Effect/Name/Action_Drained"); } }
			public static string AutoCrit { get { return ScriptLocalization.Get ("Effect/Name/AutoCrit"); } }
			public static string Bleed { get { return ScriptLocalization.Get ("Effect/Name/Bleed"); } }
			public static string Blind { get { return ScriptLocalization.Get ("Effect/Name/Blind"); } }
			public static string Cursed { get { return ScriptLocalization.Get ("Effect/Name/Cursed"); } }
			public static string Explode { get { return ScriptLocalization.Get ("Effect/Name/Explode"); } }
			public static string Fire { get { return ScriptLocalization.Get ("Effect/Name/Fire"); } }
			public static string Focus { get { return ScriptLocalization.Get ("Effect/Name/Focus"); } }
			/// <summary>
			/// GobbledJustice here has no underscore, while Effect_Flavour uses Gobbled_Justice.
			/// Keys are ordinal-sorted and 'J' comes before '_', so GobbledJustice precedes
			/// Gobbled_Gem in this group and again in Effect_Text.
			/// </summary>
			public static string GobbledJustice { get { return ScriptLocalization.Get ("Effect/Name/GobbledJustice"); } }
			public static string Gobbled_Gem { get { return ScriptLocalization.Get ("Effect/Name/Gobbled_Gem"); } }
			public static string Invulnerability { get { return ScriptLocalization.Get ("Effect/Name/Invulnerability"); } }
			public static string NitriumPoison { get { return ScriptLocalization.Get ("Effect/Name/NitriumPoison"); } }
			public static string NitriumPoisonImmune { get { return ScriptLocalization.Get ("Effect/Name/NitriumPoisonImmune"); } }
			public static string Poison { get { return ScriptLocalization.Get ("Effect/Name/Poison"); } }
			public static string ReflectDamage { get { return ScriptLocalization.Get ("Effect/Name/ReflectDamage"); } }
			public static string Regen { get { return ScriptLocalization.Get ("Effect/Name/Regen"); } }
			public static string Shaken { get { return ScriptLocalization.Get ("Effect/Name/Shaken"); } }
			public static string Sleep { get { return ScriptLocalization.Get ("Effect/Name/Sleep"); } }
			public static string Strengthened { get { return ScriptLocalization.Get ("Effect/Name/Strengthened"); } }
			public static string Stun { get { return ScriptLocalization.Get ("Effect/Name/Stun"); } }
			public static string Terror { get { return ScriptLocalization.Get ("Effect/Name/Terror"); } }
			public static string TimeBomb { get { return ScriptLocalization.Get ("Effect/Name/TimeBomb"); } }
			public static string Virus { get { return ScriptLocalization.Get ("Effect/Name/Virus"); } }
			public static string Weaken { get { return ScriptLocalization.Get ("Effect/Name/Weaken"); } }
		}

		public static partial class Effect_Text
		{
			/// <summary>
			/// Effect_Text keys that begin with a digit follow the same underscore rule, so
			/// _20pcOfMaxHealthEachRound reads "Effect/Text/20pcOfMaxHealthEachRound". The digits
			/// exist only inside the key, and no value is calculated here.
			/// </summary>
			public static string _20pcOfMaxHealthEachRound { get { return ScriptLocalization.Get ("Effect/Text/20pcOfMaxHealthEachRound"); } }
			public static string _50pcChanceToMiss { get { return ScriptLocalization.Get ("Effect/Text/50pcChanceToMiss"); } }
			public static string Action_Drained { get { return ScriptLocalization.Get ("Effect/Text/Action_Drained"); } }
			public static string Blind { get { return ScriptLocalization.Get ("Effect/Text/Blind"); } }
			public static string CriticalChanceIncreased { get { return ScriptLocalization.Get ("Effect/Text/CriticalChanceIncreased"); } }
			public static string DamageEachRound { get { return ScriptLocalization.Get ("Effect/Text/DamageEachRound"); } }
			public static string DamageImmunity { get { return ScriptLocalization.Get ("Effect/Text/DamageImmunity"); } }
			public static string GobbledJustice { get { return ScriptLocalization.Get ("Effect/Text/GobbledJustice"); } }
			public static string Gobbled_Gem { get { return ScriptLocalization.Get ("Effect/Text/Gobbled_Gem"); } }
			public static string IncreasedDamage { get { return ScriptLocalization.Get ("Effect/Text/IncreasedDamage"); } }
			public static string Invulnerable { get { return ScriptLocalization.Get ("Effect/Text/Invulnerable"); } }
			public static string MissATurn { get { return ScriptLocalization.Get ("Effect/Text/MissATurn"); } }
			public static string NotDefinedEnemiesOnly { get { return ScriptLocalization.Get ("Effect/Text/NotDefinedEnemiesOnly"); } }
			public static string ReducedDamage { get { return ScriptLocalization.Get ("Effect/Text/ReducedDamage"); } }
			/// <summary>
			/// Reflected, the last Effect_Text term, is a different key from Effect_Flavour.Reflect
			/// and Effect_Name.ReflectDamage. The three keys are independent, so a wording change
			/// must be made to each term that should change.
			/// </summary>
			public static string Reflected { get { return ScriptLocalization.Get ("Effect/Text/Reflected"); } }
		}
	}
}
