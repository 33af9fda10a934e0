/*
 * Turns fixed localization keys into typed, read-only string properties, so callers write
 * ScriptLocalization.Shop.Cost instead of passing a raw key. Each nested static class stands for
 * one key prefix, and each property getter passes a single hard-coded key to
 * ScriptLocalization.Get and returns its result unchanged. The getters store nothing, so every
 * read runs a new lookup and the properties share no state and need no call order. The key path
 * matches the class name with underscores read as slashes, followed by the property name, and the
 * key literal is what decides which text comes back.
 */
using System;
using UnityEngine;

namespace I2.Loc {
	public static partial class ScriptLocalization
	{
		public static partial class Power_Desc
		{
			/// <summary>
			/// Every getter in this class, like this one, builds no key at run time; the whole key
			/// is one literal under the "Power/Desc/" prefix, matching the Power_Desc class.
			/// Renaming the property changes only how callers reach it, while editing the literal
			/// changes which entry is looked up, so the two can drift apart without a compile
			/// error.
			/// </summary>
			public static string StrengthRush { get { return ScriptLocalization.Get("Power/Desc/StrengthRush"); } }
			/// <summary>
			/// Same shape as the getter above: one fixed key, no caching, and whatever
			/// ScriptLocalization.Get returns for it is passed back to the caller as is.
			/// </summary>
			public static string StunGrenade { get { return ScriptLocalization.Get("Power/Desc/StunGrenade"); } }
			public static string StunningBlow { get { return ScriptLocalization.Get("Power/Desc/StunningBlow"); } }
			public static string SuicidePact { get { return ScriptLocalization.Get("Power/Desc/SuicidePact"); } }
			public static string Surge { get { return ScriptLocalization.Get("Power/Desc/Surge"); } }
			/// <summary>
			/// The property name and the last key segment use the same spelling, Telekenesis, so
			/// code that reads it and the key text stay in step; changing the spelling in only one
			/// of the two breaks that link.
			/// </summary>
			public static string Telekenesis { get { return ScriptLocalization.Get("Power/Desc/Telekenesis"); } }
			public static string Teleport { get { return ScriptLocalization.Get("Power/Desc/Teleport"); } }
			public static string Terrorise { get { return ScriptLocalization.Get("Power/Desc/Terrorise"); } }
			public static string TouchOfDarkness { get { return ScriptLocalization.Get("Power/Desc/TouchOfDarkness"); } }
			public static string TouchOfFear { get { return ScriptLocalization.Get("Power/Desc/TouchOfFear"); } }
			public static string ToxinGrenade { get { return ScriptLocalization.Get("Power/Desc/ToxinGrenade"); } }
			public static string TranquiliserDart { get { return ScriptLocalization.Get("Power/Desc/TranquiliserDart"); } }
			/// <summary>
			/// Power_Name has a property with the same name; only the middle key segment, Desc here
			/// and Name there, separates the two lookups.
			/// </summary>
			public static string TransferEnergy { get { return ScriptLocalization.Get("Power/Desc/TransferEnergy"); } }
			public static string Transfusion { get { return ScriptLocalization.Get("Power/Desc/Transfusion"); } }
			public static string VenomBlade { get { return ScriptLocalization.Get("Power/Desc/VenomBlade"); } }
			public static string VitalStrike { get { return ScriptLocalization.Get("Power/Desc/VitalStrike"); } }
			public static string VitalityRush { get { return ScriptLocalization.Get("Power/Desc/VitalityRush"); } }
			public static string VoidRift { get { return ScriptLocalization.Get("Power/Desc/VoidRift"); } }
			public static string WaveBlade { get { return ScriptLocalization.Get("Power/Desc/WaveBlade"); } }
			/// <summary>
			/// Differs from WaveBlade only by the Omega suffix, which is part of the key, so each
			/// resolves on its own and neither falls back to the other inside this getter.
			/// </summary>
			public static string WaveBladeOmega { get { return ScriptLocalization.Get("Power/Desc/WaveBladeOmega"); } }
			public static string WillRush { get { return ScriptLocalization.Get("Power/Desc/WillRush"); } }
			public static string Wormhole { get { return ScriptLocalization.Get("Power/Desc/Wormhole"); } }
			/// <summary>
			/// The underscore in this name stays an underscore in the key ("Wormhole_FirstTime");
			/// only the class names map underscores to slashes, so this is one key segment, not a
			/// nested "FirstTime" path.
			/// </summary>
			public static string Wormhole_FirstTime { get { return ScriptLocalization.Get("Power/Desc/Wormhole_FirstTime"); } }
		}

		/// <summary>
		/// Keys under "Power/Duration/"; unlike Power_Desc this class is not partial, so all its
		/// members must be declared in this one class body.
		/// </summary>
		public static class Power_Duration
		{
			public static string NextGridTraversal { get { return ScriptLocalization.Get("Power/Duration/NextGridTraversal"); } }
			/// <summary>
			/// The text is returned exactly as looked up; none of these getters format, count or
			/// fill in values, so any number shown with this text has to be added by the caller.
			/// </summary>
			public static string NumRounds { get { return ScriptLocalization.Get("Power/Duration/NumRounds"); } }
			public static string OneRound { get { return ScriptLocalization.Get("Power/Duration/OneRound"); } }
			/// <summary>
			/// OneTurn and OneRound are separate keys, so they can carry different text even though
			/// both name a single unit of time.
			/// </summary>
			public static string OneTurn { get { return ScriptLocalization.Get("Power/Duration/OneTurn"); } }
		}

		/// <summary>
		/// Keys under "Power/Instruction/"; each getter returns only the text and takes no part in
		/// any selection step that follows.
		/// </summary>
		public static class Power_Instruction
		{
			/// <summary>
			/// Reading this property has no side effect beyond the lookup, so it can be read as
			/// often as needed, for example once per frame, at the cost of one
			/// ScriptLocalization.Get call each time.
			/// </summary>
			public static string ChooseDirection { get { return ScriptLocalization.Get("Power/Instruction/ChooseDirection"); } }
			public static string ChooseTileOrientation { get { return ScriptLocalization.Get("Power/Instruction/ChooseTileOrientation"); } }
			public static string PickNextTarget { get { return ScriptLocalization.Get("Power/Instruction/PickNextTarget"); } }
			public static string SelectALocation { get { return ScriptLocalization.Get("Power/Instruction/SelectALocation"); } }
		}

		/// <summary>
		/// Keys under "Power/Name/"; most names here also appear in Power_Desc, and a caller that
		/// reads both for one power pairs them by property name, since nothing in this code links
		/// the two classes.
		/// </summary>
		public static class Power_Name
		{
			/// <summary>
			/// Same pattern as every getter in this class: the fixed literal
			/// "Power/Name/AbsorbEnergy" goes to ScriptLocalization.Get, and its result is returned
			/// with no change.
			/// </summary>
			public static string AbsorbEnergy { get { return ScriptLocalization.Get("Power/Name/AbsorbEnergy"); } }
			public static string AccuracyBoost { get { return ScriptLocalization.Get("Power/Name/AccuracyBoost"); } }
			public static string ActionDrain { get { return ScriptLocalization.Get("Power/Name/ActionDrain"); } }
			public static string AgilityRush { get { return ScriptLocalization.Get("Power/Name/AgilityRush"); } }
			public static string AssaultPath { get { return ScriptLocalization.Get("Power/Name/AssaultPath"); } }
			public static string BallisticShield { get { return ScriptLocalization.Get("Power/Name/BallisticShield"); } }
			public static string Barrier { get { return ScriptLocalization.Get("Power/Name/Barrier"); } }
			public static string BerserkCharge { get { return ScriptLocalization.Get("Power/Name/BerserkCharge"); } }
			public static string BladeFocus { get { return ScriptLocalization.Get("Power/Name/BladeFocus"); } }
			public static string BladeStorm { get { return ScriptLocalization.Get("Power/Name/BladeStorm"); } }
			public static string BladesOfJustice { get { return ScriptLocalization.Get("Power/Name/BladesOfJustice"); } }
			public static string BlazingFist { get { return ScriptLocalization.Get("Power/Name/BlazingFist"); } }
			public static string BlindingFlash { get { return ScriptLocalization.Get("Power/Name/BlindingFlash"); } }
			public static string BloodFrenzy { get { return ScriptLocalization.Get("Power/Name/BloodFrenzy"); } }
			public static string BloodLust { get { return ScriptLocalization.Get("Power/Name/BloodLust"); } }
			public static string BulletCatch { get { return ScriptLocalization.Get("Power/Name/BulletCatch"); } }
			public static string BurningSoul { get { return ScriptLocalization.Get("Power/Name/BurningSoul"); } }
			public static string CannonFist { get { return ScriptLocalization.Get("Power/Name/CannonFist"); } }
			public static string ChaosShield { get { return ScriptLocalization.Get("Power/Name/ChaosShield"); } }
			public static string ClearMind { get { return ScriptLocalization.Get("Power/Name/ClearMind"); } }
			public static string ClearVision { get { return ScriptLocalization.Get("Power/Name/ClearVision"); } }
			public static string Combust { get { return ScriptLocalization.Get("Power/Name/Combust"); } }
			public static string ConcentrateFire { get { return ScriptLocalization.Get("Power/Name/ConcentrateFire"); } }
			public static string CoreStrike { get { return ScriptLocalization.Get("Power/Name/CoreStrike"); } }
			public static string CriticalFocus { get { return ScriptLocalization.Get("Power/Name/CriticalFocus"); } }
			public static string DanceOfDeath { get { return ScriptLocalization.Get("Power/Name/DanceOfDeath"); } }
			public static string DeadlyAim { get { return ScriptLocalization.Get("Power/Name/DeadlyAim"); } }
			public static string DeathTouch { get { return ScriptLocalization.Get("Power/Name/DeathTouch"); } }
			public static string DetonateTiles { get { return ScriptLocalization.Get("Power/Name/DetonateTiles"); } }
			public static string Detox { get { return ScriptLocalization.Get("Power/Name/Detox"); } }
			public static string DetoxEnvironment { get { return ScriptLocalization.Get("Power/Name/DetoxEnvironment"); } }
			public static string DetoxPulse { get { return ScriptLocalization.Get("Power/Name/DetoxPulse"); } }
			public static string Dismiss { get { return ScriptLocalization.Get("Power/Name/Dismiss"); } }
			public static string Dispel { get { return ScriptLocalization.Get("Power/Name/Dispel"); } }
			public static string Dodge { get { return ScriptLocalization.Get("Power/Name/Dodge"); } }
			public static string DodgeABullet { get { return ScriptLocalization.Get("Power/Name/DodgeABullet"); } }
			public static string Domination { get { return ScriptLocalization.Get("Power/Name/Domination"); } }
			/// <summary>
			/// Capital letters in the property name are kept in the key, so "EMPShot" here and in
			/// the literal must agree character for character for the name to keep matching its
			/// key.
			/// </summary>
			public static string EMPShot { get { return ScriptLocalization.Get("Power/Name/EMPShot"); } }
			public static string EnergyChain { get { return ScriptLocalization.Get("Power/Name/EnergyChain"); } }
			public static string Execution { get { return ScriptLocalization.Get("Power/Name/Execution"); } }
			public static string ExplosiveDart { get { return ScriptLocalization.Get("Power/Name/ExplosiveDart"); } }
			public static string ExplosiveTouch { get { return ScriptLocalization.Get("Power/Name/ExplosiveTouch"); } }
			public static string Extinguish { get { return ScriptLocalization.Get("Power/Name/Extinguish"); } }
			public static string FireBlade { get { return ScriptLocalization.Get("Power/Name/FireBlade"); } }
			public static string FireGrenade { get { return ScriptLocalization.Get("Power/Name/FireGrenade"); } }
			public static string FistfulOfDirt { get { return ScriptLocalization.Get("Power/Name/FistfulOfDirt"); } }
			public static string FlashGrenade { get { return ScriptLocalization.Get("Power/Name/FlashGrenade"); } }
			public static string FlechetteShot { get { return ScriptLocalization.Get("Power/Name/FlechetteShot"); } }
			public static string GrenadeDart { get { return ScriptLocalization.Get("Power/Name/GrenadeDart"); } }
			public static string GroundPunch { get { return ScriptLocalization.Get("Power/Name/GroundPunch"); } }
			public static string Hack { get { return ScriptLocalization.Get("Power/Name/Hack"); } }
			public static string Haste { get { return ScriptLocalization.Get("Power/Name/Haste"); } }
			public static string Heal { get { return ScriptLocalization.Get("Power/Name/Heal"); } }
			public static string HealAll { get { return ScriptLocalization.Get("Power/Name/HealAll"); } }
			public static string HealBeta { get { return ScriptLocalization.Get("Power/Name/HealBeta"); } }
			public static string HealMyself { get { return ScriptLocalization.Get("Power/Name/HealMyself"); } }
			/// <summary>
			/// As with Wormhole_FirstTime, the underscore belongs to the last key segment, giving
			/// "Power/Name/Heal_Full", a key distinct from "Power/Name/Heal" above.
			/// </summary>
			public static string Heal_Full { get { return ScriptLocalization.Get("Power/Name/Heal_Full"); } }
			public static string HealingAmplifier { get { return ScriptLocalization.Get("Power/Name/HealingAmplifier"); } }
			public static string HeatSeeker { get { return ScriptLocalization.Get("Power/Name/HeatSeeker"); } }
			public static string ImposeChaos { get { return ScriptLocalization.Get("Power/Name/ImposeChaos"); } }
			public static string ImposeNeutrality { get { return ScriptLocalization.Get("Power/Name/ImposeNeutrality"); } }
			public static string ImposeOrder { get { return ScriptLocalization.Get("Power/Name/ImposeOrder"); } }
			public static string IronShirt { get { return ScriptLocalization.Get("Power/Name/IronShirt"); } }
			public static string KnifeHand { get { return ScriptLocalization.Get("Power/Name/KnifeHand"); } }
			public static string KnockbackBlast { get { return ScriptLocalization.Get("Power/Name/KnockbackBlast"); } }
			public static string KnockbackPunch { get { return ScriptLocalization.Get("Power/Name/KnockbackPunch"); } }
			public static string Leech { get { return ScriptLocalization.Get("Power/Name/Leech"); } }
			public static string Levitate { get { return ScriptLocalization.Get("Power/Name/Levitate"); } }
			public static string LifeDrain { get { return ScriptLocalization.Get("Power/Name/LifeDrain"); } }
			public static string LuckyShot { get { return ScriptLocalization.Get("Power/Name/LuckyShot"); } }
			public static string MagicBullet { get { return ScriptLocalization.Get("Power/Name/MagicBullet"); } }
			public static string MeleeDodge { get { return ScriptLocalization.Get("Power/Name/MeleeDodge"); } }
			public static string MeleeFocus { get { return ScriptLocalization.Get("Power/Name/MeleeFocus"); } }
			public static string MimicField { get { return ScriptLocalization.Get("Power/Name/MimicField"); } }
			/// <summary>
			/// The trailing digit is part of the key, so MimicField and MimicField2 are two
			/// separate entries, not one entry with a number.
			/// </summary>
			public static string MimicField2 { get { return ScriptLocalization.Get("Power/Name/MimicField2"); } }
			public static string MindStorm { get { return ScriptLocalization.Get("Power/Name/MindStorm"); } }
			public static string Minefield { get { return ScriptLocalization.Get("Power/Name/Minefield"); } }
			public static string NerveStrike { get { return ScriptLocalization.Get("Power/Name/NerveStrike"); } }
			public static string NitriumVomit { get { return ScriptLocalization.Get("Power/Name/NitriumVomit"); } }
			public static string OrbitalStrike { get { return ScriptLocalization.Get("Power/Name/OrbitalStrike"); } }
			public static string Overload { get { return ScriptLocalization.Get("Power/Name/Overload"); } }
			public static string Overwatch { get { return ScriptLocalization.Get("Power/Name/Overwatch"); } }
			public static string PathOfAction { get { return ScriptLocalization.Get("Power/Name/PathOfAction"); } }
			public static string PathOfPeace { get { return ScriptLocalization.Get("Power/Name/PathOfPeace"); } }
			public static string PathOfThought { get { return ScriptLocalization.Get("Power/Name/PathOfThought"); } }
			public static string PathOfWar { get { return ScriptLocalization.Get("Power/Name/PathOfWar"); } }
			public static string PiercingGaze { get { return ScriptLocalization.Get("Power/Name/PiercingGaze"); } }
			public static string PiercingShot { get { return ScriptLocalization.Get("Power/Name/PiercingShot"); } }
			public static string PointBlankShot { get { return ScriptLocalization.Get("Power/Name/PointBlankShot"); } }
			public static string PoisonDart { get { return ScriptLocalization.Get("Power/Name/PoisonDart"); } }
			public static string PsychicScream { get { return ScriptLocalization.Get("Power/Name/PsychicScream"); } }
			public static string PsychicWard { get { return ScriptLocalization.Get("Power/Name/PsychicWard"); } }
			/// <summary>
			/// An all-capital name maps to the all-capital segment "RPG"; the case of the key
			/// literal is kept exactly as written.
			/// </summary>
			public static string RPG { get { return ScriptLocalization.Get("Power/Name/RPG"); } }
			public static string Rage { get { return ScriptLocalization.Get("Power/Name/Rage"); } }
			public static string Rally { get { return ScriptLocalization.Get("Power/Name/Rally"); } }
			public static string Rampage { get { return ScriptLocalization.Get("Power/Name/Rampage"); } }
			public static string RazorBlade { get { return ScriptLocalization.Get("Power/Name/RazorBlade"); } }
			public static string RazorDart { get { return ScriptLocalization.Get("Power/Name/RazorDart"); } }
			public static string Reflect { get { return ScriptLocalization.Get("Power/Name/Reflect"); } }
			public static string ReflectiveBarrier { get { return ScriptLocalization.Get("Power/Name/ReflectiveBarrier"); } }
			public static string RegenPulse { get { return ScriptLocalization.Get("Power/Name/RegenPulse"); } }
			public static string Regenerate { get { return ScriptLocalization.Get("Power/Name/Regenerate"); } }
			public static string Repulsion { get { return ScriptLocalization.Get("Power/Name/Repulsion"); } }
			public static string Revive { get { return ScriptLocalization.Get("Power/Name/Revive"); } }
			public static string Ricochet { get { return ScriptLocalization.Get("Power/Name/Ricochet"); } }
			/// <summary>
			/// RicochetSuper adds a suffix to Ricochet in both the name and the key, the same way
			/// WaveBladeOmega extends WaveBlade, so each variant reads its own entry.
			/// </summary>
			public static string RicochetSuper { get { return ScriptLocalization.Get("Power/Name/RicochetSuper"); } }
			public static string SatelliteStrike { get { return ScriptLocalization.Get("Power/Name/SatelliteStrike"); } }
			public static string ScatterShot { get { return ScriptLocalization.Get("Power/Name/ScatterShot"); } }
			public static string Sedate { get { return ScriptLocalization.Get("Power/Name/Sedate"); } }
			public static string SeismicBlast { get { return ScriptLocalization.Get("Power/Name/SeismicBlast"); } }
			public static string ServitorRepair { get { return ScriptLocalization.Get("Power/Name/ServitorRepair"); } }
			public static string SevenfoldStrike { get { return ScriptLocalization.Get("Power/Name/SevenfoldStrike"); } }
			public static string Shakedown { get { return ScriptLocalization.Get("Power/Name/Shakedown"); } }
			public static string ShockDart { get { return ScriptLocalization.Get("Power/Name/ShockDart"); } }
			public static string ShockPath { get { return ScriptLocalization.Get("Power/Name/ShockPath"); } }
			public static string ShockStrike { get { return ScriptLocalization.Get("Power/Name/ShockStrike"); } }
			public static string SkullGun { get { return ScriptLocalization.Get("Power/Name/SkullGun"); } }
			public static string SonicBarrage { get { return ScriptLocalization.Get("Power/Name/SonicBarrage"); } }
			public static string SpinAttack { get { return ScriptLocalization.Get("Power/Name/SpinAttack"); } }
			public static string Stabilise { get { return ScriptLocalization.Get("Power/Name/Stabilise"); } }
			public static string StickyBomb { get { return ScriptLocalization.Get("Power/Name/StickyBomb"); } }
			public static string StrengthBoost { get { return ScriptLocalization.Get("Power/Name/StrengthBoost"); } }
			public static string StrengthOfBody { get { return ScriptLocalization.Get("Power/Name/StrengthOfBody"); } }
			public static string StrengthOfMind { get { return ScriptLocalization.Get("Power/Name/StrengthOfMind"); } }
			/// <summary>
			/// Shares the name StrengthRush with Power_Desc; inside ScriptLocalization a bare
			/// StrengthRush is ambiguous, so callers name it through its class,
			/// Power_Name.StrengthRush, which keeps the two keys apart.
			/// </summary>
			public static string StrengthRush { get { return ScriptLocalization.Get("Power/Name/StrengthRush"); } }
			public static string StunGrenade { get { return ScriptLocalization.Get("Power/Name/StunGrenade"); } }
			public static string StunningBlow { get { return ScriptLocalization.Get("Power/Name/StunningBlow"); } }
			public static string SuicidePact { get { return ScriptLocalization.Get("Power/Name/SuicidePact"); } }
			public static string Surge { get { return ScriptLocalization.Get("Power/Name/Surge"); } }
			public static string Telekenesis { get { return ScriptLocalization.Get("Power/Name/Telekenesis"); } }
			public static string Teleport { get { return ScriptLocalization.Get("Power/Name/Teleport"); } }
			public static string Terrorise { get { return ScriptLocalization.Get("Power/Name/Terrorise"); } }
			public static string TouchOfDarkness { get { return ScriptLocalization.Get("Power/Name/TouchOfDarkness"); } }
			public static string TouchOfFear { get { return ScriptLocalization.Get("Power/Name/TouchOfFear"); } }
			public static string ToxinGrenade { get { return ScriptLocalization.Get("Power/Name/ToxinGrenade"); } }
			public static string TranquiliserDart { get { return ScriptLocalization.Get("Power/Name/TranquiliserDart"); } }
			public static string TransferEnergy { get { return ScriptLocalization.Get("Power/Name/TransferEnergy"); } }
			public static string Transfusion { get { return ScriptLocalization.Get("Power/Name/Transfusion"); } }
			public static string VenomBlade { get { return ScriptLocalization.Get("Power/Name/VenomBlade"); } }
			public static string VitalStrike { get { return ScriptLocalization.Get("Power/Name/VitalStrike"); } }
			public static string VitalityRush { get { return ScriptLocalization.Get("Power/Name/VitalityRush"); } }
			public static string VoidRift { get { return ScriptLocalization.Get("Power/Name/VoidRift"); } }
			public static string WaveBlade { get { return ScriptLocalization.Get("Power/Name/WaveBlade"); } }
			public static string WaveBladeOmega { get { return ScriptLocalization.Get("Power/Name/WaveBladeOmega"); } }
			public static string WillRush { get { return ScriptLocalization.Get("Power/Name/WillRush"); } }
			public static string Wormhole { get { return ScriptLocalization.Get("Power/Name/Wormhole"); } }
			/// <summary>
			/// Mirrors Power_Desc.Wormhole_FirstTime with the Name segment; an entry that exists
			/// under only one of the two prefixes makes only that getter find text.
			/// </summary>
			public static string Wormhole_FirstTime { get { return ScriptLocalization.Get("Power/Name/Wormhole_FirstTime"); } }
		}

		/// <summary>
		/// Keys under "Power/Range/"; like every class here it holds only getters, with no fields,
		/// so nothing about range is computed in this code.
		/// </summary>
		public static class Power_Range
		{
			public static string MovementRange { get { return ScriptLocalization.Get("Power/Range/MovementRange"); } }
			/// <summary>
			/// OneRowColumnOrDiagonal and OneRowOrColumn are separate keys, so their texts can
			/// differ even though one name extends the other.
			/// </summary>
			public static string OneRowColumnOrDiagonal { get { return ScriptLocalization.Get("Power/Range/OneRowColumnOrDiagonal"); } }
			public static string OneRowOrColumn { get { return ScriptLocalization.Get("Power/Range/OneRowOrColumn"); } }
		}

		/// <summary>
		/// A class with no underscore maps to one key segment, giving two-part keys such as
		/// "Puzzle/NewPrimaryObjective".
		/// </summary>
		public static class Puzzle
		{
			/// <summary>
			/// This key sits directly under "Puzzle/", beside the deeper prefixes of the Puzzle_*
			/// classes that follow.
			/// </summary>
			public static string NewPrimaryObjective { get { return ScriptLocalization.Get("Puzzle/NewPrimaryObjective"); } }
		}

		public static class Puzzle_GameComplete
		{
			/// <summary>
			/// DarkVictory and Victory are two keys under "Puzzle/GameComplete/"; which one a
			/// caller reads decides which text it gets.
			/// </summary>
			public static string DarkVictory { get { return ScriptLocalization.Get("Puzzle/GameComplete/DarkVictory"); } }
			public static string Victory { get { return ScriptLocalization.Get("Puzzle/GameComplete/Victory"); } }
		}

		public static class Puzzle_GameFailed
		{
			/// <summary>
			/// The only member of Puzzle_GameFailed; "Puzzle/GameFailed/MissionFailed" is a
			/// three-segment key made from the class path and the property name.
			/// </summary>
			public static string MissionFailed { get { return ScriptLocalization.Get("Puzzle/GameFailed/MissionFailed"); } }
		}

		public static class Puzzle_HUD
		{
			/// <summary>
			/// Keys under "Puzzle/HUD/"; each getter runs a lookup on every read, so code that
			/// keeps the returned string keeps the text from the moment of that read.
			/// </summary>
			public static string Actions { get { return ScriptLocalization.Get("Puzzle/HUD/Actions"); } }
			public static string Attack { get { return ScriptLocalization.Get("Puzzle/HUD/Attack"); } }
			/// <summary>
			/// AttackPower and Attack are separate keys, so one getter's text does not depend on
			/// the other.
			/// </summary>
			public static string AttackPower { get { return ScriptLocalization.Get("Puzzle/HUD/AttackPower"); } }
			public static string EndTurn { get { return ScriptLocalization.Get("Puzzle/HUD/EndTurn"); } }
			public static string Health { get { return ScriptLocalization.Get("Puzzle/HUD/Health"); } }
			public static string Status { get { return ScriptLocalization.Get("Puzzle/HUD/Status"); } }
			public static string WeaponMaxDamage { get { return ScriptLocalization.Get("Puzzle/HUD/WeaponMaxDamage"); } }
		}

		public static class Puzzle_Info
		{
			/// <summary>
			/// Pairs in name with Puzzle.NewPrimaryObjective, but the two keys share no segment
			/// after "Puzzle/", so they are looked up on their own.
			/// </summary>
			public static string PrimaryObjective { get { return ScriptLocalization.Get("Puzzle/Info/PrimaryObjective"); } }
		}

		public static class Puzzle_MissionSelect
		{
			public static string Information { get { return ScriptLocalization.Get("Puzzle/MissionSelect/Information"); } }
			/// <summary>
			/// Returns only the label text; any count of coins shown with it has to be joined on by
			/// the caller, as these getters take no arguments.
			/// </summary>
			public static string JusticeCoinsAvailable { get { return ScriptLocalization.Get("Puzzle/MissionSelect/JusticeCoinsAvailable"); } }
		}

		public static class Puzzle_Power
		{
			/// <summary>
			/// Activate and NotAvailable are separate keys; choosing which to show is left to the
			/// caller, since these getters hold no state.
			/// </summary>
			public static string Activate { get { return ScriptLocalization.Get("Puzzle/Power/Activate"); } }
			public static string NotAvailable { get { return ScriptLocalization.Get("Puzzle/Power/NotAvailable"); } }
		}

		public static class Puzzle_Reward
		{
			/// <summary>
			/// Single-member class; its class name gives the "Puzzle/Reward/" prefix, which is a
			/// different prefix from "Puzzle/RewardPower/" below.
			/// </summary>
			public static string CompletionReward { get { return ScriptLocalization.Get("Puzzle/Reward/CompletionReward"); } }
		}

		public static class Puzzle_RewardPower
		{
			/// <summary>
			/// Single-member class under "Puzzle/RewardPower/"; it adds one key segment on top of
			/// the Puzzle prefix.
			/// </summary>
			public static string PowerUnlocked { get { return ScriptLocalization.Get("Puzzle/RewardPower/PowerUnlocked"); } }
		}

		public static class Settings
		{
			/// <summary>
			/// Keys directly under "Settings/"; these return labels only and neither read nor
			/// change any setting value.
			/// </summary>
			public static string Audio { get { return ScriptLocalization.Get("Settings/Audio"); } }
			public static string CameraZoom { get { return ScriptLocalization.Get("Settings/CameraZoom"); } }
			public static string ConfirmMove { get { return ScriptLocalization.Get("Settings/ConfirmMove"); } }
			public static string FastForward { get { return ScriptLocalization.Get("Settings/FastForward"); } }
			public static string Music { get { return ScriptLocalization.Get("Settings/Music"); } }
		}

		public static class Shop
		{
			/// <summary>
			/// Keys directly under "Shop/"; Cost and Owned are text lookups only and hold no price
			/// or ownership data.
			/// </summary>
			public static string Cost { get { return ScriptLocalization.Get("Shop/Cost"); } }
			public static string Owned { get { return ScriptLocalization.Get("Shop/Owned"); } }
		}

		public static class SlotMachine
		{
			/// <summary>
			/// Keys directly under "SlotMachine/", two segments each; every getter in this class
			/// follows the one-literal, one-lookup pattern.
			/// </summary>
			public static string BeatingHeart { get { return ScriptLocalization.Get("SlotMachine/BeatingHeart"); } }
			public static string EyesOfTheAbyss { get { return ScriptLocalization.Get("SlotMachine/EyesOfTheAbyss"); } }
			public static string EyesOfVictory { get { return ScriptLocalization.Get("SlotMachine/EyesOfVictory"); } }
			public static string GripOfFate { get { return ScriptLocalization.Get("SlotMachine/GripOfFate"); } }
			public static string GripOfIron { get { return ScriptLocalization.Get("SlotMachine/GripOfIron"); } }
			public static string GripOfShadow { get { return ScriptLocalization.Get("SlotMachine/GripOfShadow"); } }
			public static string HeartQuake { get { return ScriptLocalization.Get("SlotMachine/HeartQuake"); } }
			public static string Jackpot { get { return ScriptLocalization.Get("SlotMachine/Jackpot"); } }
			public static string LuckOut { get { return ScriptLocalization.Get("SlotMachine/LuckOut"); } }
			/// <summary>
			/// LuckyShotDamage and MagicBulletDamage reuse power names with a Damage suffix, but
			/// they live under "SlotMachine/", so they do not touch the "Power/Name/" entries.
			/// </summary>
			public static string LuckyShotDamage { get { return ScriptLocalization.Get("SlotMachine/LuckyShotDamage"); } }
			public static string MagicBulletDamage { get { return ScriptLocalization.Get("SlotMachine/MagicBulletDamage"); } }
			public static string ManifestJustice { get { return ScriptLocalization.Get("SlotMachine/ManifestJustice"); } }
			public static string PairedFate { get { return ScriptLocalization.Get("SlotMachine/PairedFate"); } }
			public static string PathOfJustice { get { return ScriptLocalization.Get("SlotMachine/PathOfJustice"); } }
			public static string RadiantHeart { get { return ScriptLocalization.Get("SlotMachine/RadiantHeart"); } }
			public static string SoulJunction { get { return ScriptLocalization.Get("SlotMachine/SoulJunction"); } }
			public static string SoulMirror { get { return ScriptLocalization.Get("SlotMachine/SoulMirror"); } }
			public static string SoulShield { get { return ScriptLocalization.Get("SlotMachine/SoulShield"); } }
			/// <summary>
			/// A full prompt kept as a single key, just like a short label; the getter treats long
			/// and short texts the same.
			/// </summary>
			public static string TapToStopTheSpinners { get { return ScriptLocalization.Get("SlotMachine/TapToStopTheSpinners"); } }
			public static string TriLobedEye { get { return ScriptLocalization.Get("SlotMachine/TriLobedEye"); } }
		}

		public static class Start
		{
			/// <summary>
			/// The class named Start gives keys directly under "Start/", while the Start_* classes
			/// below go one segment deeper, so "Start/Quit" and "Start/Cheats/..." never share a
			/// key.
			/// </summary>
			public static string PiracyMessage { get { return ScriptLocalization.Get("Start/PiracyMessage"); } }
			public static string PleaseWait { get { return ScriptLocalization.Get("Start/PleaseWait"); } }
			public static string Quit { get { return ScriptLocalization.Get("Start/Quit"); } }
			/// <summary>
			/// Quit and QuitMessage are separate keys; the extra word in the name is part of the
			/// key, so each has its own entry.
			/// </summary>
			public static string QuitMessage { get { return ScriptLocalization.Get("Start/QuitMessage"); } }
		}

		public static class Start_Achievements
		{
			/// <summary>
			/// The segment "Achievements" appears twice in this key, once from the class path and
			/// once from the property name, which is why the key reads
			/// "Start/Achievements/Achievements".
			/// </summary>
			public static string Achievements { get { return ScriptLocalization.Get("Start/Achievements/Achievements"); } }
			public static string PleaseCheckBackSoon { get { return ScriptLocalization.Get("Start/Achievements/PleaseCheckBackSoon"); } }
		}

		public static class Start_Cheats
		{
			/// <summary>
			/// The digits in this name are only part of the key text; nothing in this getter links
			/// them to an actual amount.
			/// </summary>
			public static string Add10000Coins { get { return ScriptLocalization.Get("Start/Cheats/Add10000Coins"); } }
			public static string Add50Tokens { get { return ScriptLocalization.Get("Start/Cheats/Add50Tokens"); } }
			/// <summary>
			/// Each Result key is separate from the action key it goes with; the pairing rests only
			/// on the names, since no code here ties them together.
			/// </summary>
			public static string Add50TokensResult { get { return ScriptLocalization.Get("Start/Cheats/Add50TokensResult"); } }
			public static string AddCoinsResult { get { return ScriptLocalization.Get("Start/Cheats/AddCoinsResult"); } }
			/// <summary>
			/// Repeats its class segment in the same way Start_Achievements.Achievements does,
			/// giving "Start/Cheats/Cheats".
			/// </summary>
			public static string Cheats { get { return ScriptLocalization.Get("Start/Cheats/Cheats"); } }
			public static string DoIt { get { return ScriptLocalization.Get("Start/Cheats/DoIt"); } }
			public static string UnlockAllLevels { get { return ScriptLocalization.Get("Start/Cheats/UnlockAllLevels"); } }
			public static string UnlockAllLevelsConfirmResult { get { return ScriptLocalization.Get("Start/Cheats/UnlockAllLevelsConfirmResult"); } }
			public static string UnlockChapterOnly { get { return ScriptLocalization.Get("Start/Cheats/UnlockChapterOnly"); } }
			/// <summary>
			/// Last of the cheat keys; like the others it only returns text and performs no
			/// unlocking.
			/// </summary>
			public static string UnlockChapterOnlyResult { get { return ScriptLocalization.Get("Start/Cheats/UnlockChapterOnlyResult"); } }
		}

		public static class Start_DeleteConfirm
		{
			/// <summary>
			/// Single key under "Start/DeleteConfirm/"; reading it returns text only and deletes
			/// nothing.
			/// </summary>
			public static string DeleteAllSaveData { get { return ScriptLocalization.Get("Start/DeleteConfirm/DeleteAllSaveData"); } }
		}

		public static partial class Start_GooglePlay
		{
			/// <summary>
			/// Like Power_Desc, this class is declared partial, so the compiler merges any other
			/// declarations of Start_GooglePlay with these members into one class; a member name
			/// may appear only once across them.
			/// </summary>
			public static string AchievementsNotConnected { get { return ScriptLocalization.Get("Start/GooglePlay/AchievementsNotConnected"); } }
			public static string CloudSaveNotConnected { get { return ScriptLocalization.Get("Start/GooglePlay/CloudSaveNotConnected"); } }
			public static string CloudSavesModifiedAt { get { return ScriptLocalization.Get("Start/GooglePlay/CloudSavesModifiedAt"); } }
			/// <summary>
			/// Keys under "Start/GooglePlay/"; CloudSavesModifiedAt is returned as looked up, with
			/// no time or date filled in by this getter.
			/// </summary>
			public static string CloudSavesTitle { get { return ScriptLocalization.Get("Start/GooglePlay/CloudSavesTitle"); } }
		}
	}
}
