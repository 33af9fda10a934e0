/*
 * Maps fixed translation term paths to C# properties, so game code can write
 * ScriptLocalization.Gem_Name.Burn instead of typing the string "Gem/Name/Burn". Every property
 * follows one pattern: its getter passes a hard-coded term path to ScriptLocalization.Get and
 * returns whatever string comes back. No field holds a result, so each read makes a new Get call.
 * Each nested class stands for one term category: the slashes of the path become underscores in
 * the class name, and hyphens in a term become underscores in the property name. The classes share
 * no state, and calls can come in any order.
 */
using UnityEngine;

namespace I2.Loc
{
    public static partial class ScriptLocalization
    {
        public static partial class Effect_Text
        {
            /// <summary>
            /// The literal string is the real lookup key, and the property name is only the C#
            /// handle for it. Renaming Terrified changes nothing at runtime. Editing the literal
            /// changes which term is fetched, so it must match the term name exactly, including
            /// case and slashes. Because the getter keeps nothing, two reads mean two Get calls.
            /// </summary>
            public static string Terrified { get { return ScriptLocalization.Get("Effect/Text/Terrified"); } }
            public static string TimeBomb { get { return ScriptLocalization.Get("Effect/Text/TimeBomb"); } }
            /// <summary>
            /// The single-round and X-round wordings are separate terms, not one term with a
            /// switch. These properties never look at a count, so the caller has to choose
            /// WillDieIn1Round or WillDieInXRounds and fill in anything the chosen text needs.
            /// </summary>
            public static string WillDieIn1Round { get { return ScriptLocalization.Get("Effect/Text/WillDieIn1Round"); } }
            public static string WillDieInXRounds { get { return ScriptLocalization.Get("Effect/Text/WillDieInXRounds"); } }
            /// <summary>
            /// These are the same pair split as the WillDie terms above, but for exploding. Both
            /// keys stay under the "Effect/Text/" prefix, which matches the class name Effect_Text
            /// with its underscore turned back into a slash.
            /// </summary>
            public static string WillExplodeIn1Round { get { return ScriptLocalization.Get("Effect/Text/WillExplodeIn1Round"); } }
            public static string WillExplodeInXRounds { get { return ScriptLocalization.Get("Effect/Text/WillExplodeInXRounds"); } }
        }
        /// <summary>
        /// Every key in this class is "EnemyTip/" followed by the exact property name. For example,
        /// BiterTip reads "EnemyTip/BiterTip". A new tip added here keeps that rule only if the
        /// literal and the property name are typed the same.
        /// </summary>
        public static class EnemyTip
        {
            public static string ArenaChampionTip { get { return ScriptLocalization.Get("EnemyTip/ArenaChampionTip"); } }
            public static string AvatarTip { get { return ScriptLocalization.Get("EnemyTip/AvatarTip"); } }
            public static string BiterTip { get { return ScriptLocalization.Get("EnemyTip/BiterTip"); } }
            public static string BombBotTip { get { return ScriptLocalization.Get("EnemyTip/BombBotTip"); } }
            public static string ClawBotTip { get { return ScriptLocalization.Get("EnemyTip/ClawBotTip"); } }
            /// <summary>
            /// The Destructible entries are seven separate terms that share a name prefix. The
            /// prefix is only part of each term name and does not group them in code. A caller
            /// still picks one property per object type.
            /// </summary>
            public static string DestructibleBarrierTip { get { return ScriptLocalization.Get("EnemyTip/DestructibleBarrierTip"); } }
            public static string DestructibleBoozeTip { get { return ScriptLocalization.Get("EnemyTip/DestructibleBoozeTip"); } }
            public static string DestructibleFirstAidTip { get { return ScriptLocalization.Get("EnemyTip/DestructibleFirstAidTip"); } }
            public static string DestructibleJusticeTip { get { return ScriptLocalization.Get("EnemyTip/DestructibleJusticeTip"); } }
            public static string DestructibleNitriumTip { get { return ScriptLocalization.Get("EnemyTip/DestructibleNitriumTip"); } }
            public static string DestructibleShardTip { get { return ScriptLocalization.Get("EnemyTip/DestructibleShardTip"); } }
            public static string DestructibleZeroBombTip { get { return ScriptLocalization.Get("EnemyTip/DestructibleZeroBombTip"); } }
            public static string DocTip { get { return ScriptLocalization.Get("EnemyTip/DocTip"); } }
            public static string ElevatedTip { get { return ScriptLocalization.Get("EnemyTip/ElevatedTip"); } }
            public static string FlamingBarrelTip { get { return ScriptLocalization.Get("EnemyTip/FlamingBarrelTip"); } }
            public static string FloatyFreakTip { get { return ScriptLocalization.Get("EnemyTip/FloatyFreakTip"); } }
            public static string GeneratorTip { get { return ScriptLocalization.Get("EnemyTip/GeneratorTip"); } }
            public static string GhostFlamerTip { get { return ScriptLocalization.Get("EnemyTip/GhostFlamerTip"); } }
            public static string GhostGunnerTip { get { return ScriptLocalization.Get("EnemyTip/GhostGunnerTip"); } }
            public static string GhostHammerTip { get { return ScriptLocalization.Get("EnemyTip/GhostHammerTip"); } }
            public static string GhostLieutenantTip { get { return ScriptLocalization.Get("EnemyTip/GhostLieutenantTip"); } }
            public static string GhostSniperTip { get { return ScriptLocalization.Get("EnemyTip/GhostSniperTip"); } }
            public static string GhostThugTip { get { return ScriptLocalization.Get("EnemyTip/GhostThugTip"); } }
            public static string GobblerTip { get { return ScriptLocalization.Get("EnemyTip/GobblerTip"); } }
            public static string JackalBomberTip { get { return ScriptLocalization.Get("EnemyTip/JackalBomberTip"); } }
            public static string JackalBrutalTip { get { return ScriptLocalization.Get("EnemyTip/JackalBrutalTip"); } }
            public static string JackalCollectorTip { get { return ScriptLocalization.Get("EnemyTip/JackalCollectorTip"); } }
            public static string JackalEliteTip { get { return ScriptLocalization.Get("EnemyTip/JackalEliteTip"); } }
            public static string JackalEnforcerTip { get { return ScriptLocalization.Get("EnemyTip/JackalEnforcerTip"); } }
            public static string JackalThugTip { get { return ScriptLocalization.Get("EnemyTip/JackalThugTip"); } }
            public static string JusticeGeneratorTip { get { return ScriptLocalization.Get("EnemyTip/JusticeGeneratorTip"); } }
            public static string JusticeServitorTip { get { return ScriptLocalization.Get("EnemyTip/JusticeServitorTip"); } }
            public static string KurtzTip { get { return ScriptLocalization.Get("EnemyTip/KurtzTip"); } }
            public static string LifeSupportTip { get { return ScriptLocalization.Get("EnemyTip/LifeSupportTip"); } }
            public static string LogicGateTip { get { return ScriptLocalization.Get("EnemyTip/LogicGateTip"); } }
            public static string MadDogTip { get { return ScriptLocalization.Get("EnemyTip/MadDogTip"); } }
            public static string MaladyTip { get { return ScriptLocalization.Get("EnemyTip/MaladyTip"); } }
            public static string MalwareSpikeTip { get { return ScriptLocalization.Get("EnemyTip/MalwareSpikeTip"); } }
            public static string MiningLuresTip { get { return ScriptLocalization.Get("EnemyTip/MiningLuresTip"); } }
            public static string MooringPostTip { get { return ScriptLocalization.Get("EnemyTip/MooringPostTip"); } }
            public static string MortarBotTip { get { return ScriptLocalization.Get("EnemyTip/MortarBotTip"); } }
            public static string MutantBomberTip { get { return ScriptLocalization.Get("EnemyTip/MutantBomberTip"); } }
            public static string MutantLeechTip { get { return ScriptLocalization.Get("EnemyTip/MutantLeechTip"); } }
            public static string MutantSlicerTip { get { return ScriptLocalization.Get("EnemyTip/MutantSlicerTip"); } }
            public static string MutantSlimerTip { get { return ScriptLocalization.Get("EnemyTip/MutantSlimerTip"); } }
            public static string MutantSpewerTip { get { return ScriptLocalization.Get("EnemyTip/MutantSpewerTip"); } }
            public static string NitriumRoachToxicTip { get { return ScriptLocalization.Get("EnemyTip/NitriumRoachToxicTip"); } }
            /// <summary>
            /// NoTip is an ordinary term fetched like the rest. Its getter makes the same Get call,
            /// with "EnemyTip/NoTip", and returns that result rather than a built-in null or empty
            /// value.
            /// </summary>
            public static string NoTip { get { return ScriptLocalization.Get("EnemyTip/NoTip"); } }
            public static string OrderlyTip { get { return ScriptLocalization.Get("EnemyTip/OrderlyTip"); } }
            public static string PlayerServitorTip { get { return ScriptLocalization.Get("EnemyTip/PlayerServitorTip"); } }
            public static string PowerCoreTip { get { return ScriptLocalization.Get("EnemyTip/PowerCoreTip"); } }
            public static string PowerCoreWeakPointTip { get { return ScriptLocalization.Get("EnemyTip/PowerCoreWeakPointTip"); } }
            public static string PrimeTip { get { return ScriptLocalization.Get("EnemyTip/PrimeTip"); } }
            public static string PsychicWardTip { get { return ScriptLocalization.Get("EnemyTip/PsychicWardTip"); } }
            public static string RoseTip { get { return ScriptLocalization.Get("EnemyTip/RoseTip"); } }
            public static string SeedlingBedTip { get { return ScriptLocalization.Get("EnemyTip/SeedlingBedTip"); } }
            /// <summary>
            /// SevenEnemyTip and SevenTip are two distinct keys, "EnemyTip/SevenEnemyTip" and
            /// "EnemyTip/SevenTip". They are not aliases, so a change made to one term leaves the
            /// other as it was.
            /// </summary>
            public static string SevenEnemyTip { get { return ScriptLocalization.Get("EnemyTip/SevenEnemyTip"); } }
            public static string SevenTip { get { return ScriptLocalization.Get("EnemyTip/SevenTip"); } }
            public static string SixTip { get { return ScriptLocalization.Get("EnemyTip/SixTip"); } }
            public static string SpiderBotTip { get { return ScriptLocalization.Get("EnemyTip/SpiderBotTip"); } }
            public static string SpitterTip { get { return ScriptLocalization.Get("EnemyTip/SpitterTip"); } }
            public static string TorchaTip { get { return ScriptLocalization.Get("EnemyTip/TorchaTip"); } }
            public static string ToxicZombotTip { get { return ScriptLocalization.Get("EnemyTip/ToxicZombotTip"); } }
            public static string TrainControlsTip { get { return ScriptLocalization.Get("EnemyTip/TrainControlsTip"); } }
            public static string TurretFlamerTip { get { return ScriptLocalization.Get("EnemyTip/TurretFlamerTip"); } }
            public static string TurretTip { get { return ScriptLocalization.Get("EnemyTip/TurretTip"); } }
            public static string WolfTip { get { return ScriptLocalization.Get("EnemyTip/WolfTip"); } }
            public static string ZealotAngelTip { get { return ScriptLocalization.Get("EnemyTip/ZealotAngelTip"); } }
            public static string ZealotBladeTip { get { return ScriptLocalization.Get("EnemyTip/ZealotBladeTip"); } }
            public static string ZealotFistTip { get { return ScriptLocalization.Get("EnemyTip/ZealotFistTip"); } }
            public static string ZealotScytheTip { get { return ScriptLocalization.Get("EnemyTip/ZealotScytheTip"); } }
            public static string ZombotAdvTip { get { return ScriptLocalization.Get("EnemyTip/ZombotAdvTip"); } }
            public static string ZombotRangedMk2Tip { get { return ScriptLocalization.Get("EnemyTip/ZombotRangedMk2Tip"); } }
            public static string ZombotRangedTip { get { return ScriptLocalization.Get("EnemyTip/ZombotRangedTip"); } }
            public static string ZombotTip { get { return ScriptLocalization.Get("EnemyTip/ZombotTip"); } }
        }
        /// <summary>
        /// This class holds only the single term found directly under "FailTips/". Deeper groups
        /// such as "FailTips/Basic/..." are sibling classes named FailTips_Basic and so on, not
        /// types nested inside FailTips. Adding a subgroup therefore means a new top-level nested
        /// class inside ScriptLocalization.
        /// </summary>
        public static class FailTips
        {
            public static string Tip { get { return ScriptLocalization.Get("FailTips/Tip"); } }
        }
        /// <summary>
        /// The class name turns back into the key prefix by swapping each underscore for a slash:
        /// FailTips_Basic gives "FailTips/Basic/". Tracing one member, BetterWeapon reads
        /// "FailTips/Basic/BetterWeapon".
        /// </summary>
        public static class FailTips_Basic
        {
            public static string BetterWeapon { get { return ScriptLocalization.Get("FailTips/Basic/BetterWeapon"); } }
            public static string ChargeAttacks { get { return ScriptLocalization.Get("FailTips/Basic/ChargeAttacks"); } }
            public static string CheckOptions { get { return ScriptLocalization.Get("FailTips/Basic/CheckOptions"); } }
            public static string EnemyInfo { get { return ScriptLocalization.Get("FailTips/Basic/EnemyInfo"); } }
            public static string HeartPickups { get { return ScriptLocalization.Get("FailTips/Basic/HeartPickups"); } }
            public static string RememberToUpgrade { get { return ScriptLocalization.Get("FailTips/Basic/RememberToUpgrade"); } }
        }
        public static class FailTips_Bespoke
        {
            /// <summary>
            /// This is a one-member group. RoachBeater reads "FailTips/Bespoke/RoachBeater" and
            /// nothing else in the file uses the Bespoke segment.
            /// </summary>
            public static string RoachBeater { get { return ScriptLocalization.Get("FailTips/Bespoke/RoachBeater"); } }
        }
        public static class FailTips_Effects
        {
            /// <summary>
            /// Bleed and Poison here are "FailTips/Effects/..." keys. They are separate from
            /// Gem_Desc.Bleed and Gem_Desc.Poison further down, which read "Gem/Desc/...", so the
            /// same property name in two classes fetches two unrelated terms.
            /// </summary>
            public static string Bleed { get { return ScriptLocalization.Get("FailTips/Effects/Bleed"); } }
            public static string Fire { get { return ScriptLocalization.Get("FailTips/Effects/Fire"); } }
            public static string Poison { get { return ScriptLocalization.Get("FailTips/Effects/Poison"); } }
        }
        /// <summary>
        /// Three underscores in FailTips_Enemy_Human give a path three segments deep before the
        /// term: GhostGunner reads "FailTips/Enemy/Human/GhostGunner". It is a different term from
        /// EnemyTip.GhostGunnerTip, which reads "EnemyTip/GhostGunnerTip".
        /// </summary>
        public static class FailTips_Enemy_Human
        {
            public static string GhostGunner { get { return ScriptLocalization.Get("FailTips/Enemy/Human/GhostGunner"); } }
            public static string Shocker { get { return ScriptLocalization.Get("FailTips/Enemy/Human/Shocker"); } }
            /// <summary>
            /// The Vulnerable, VulnerableFire and Resistant entries sit in three enemy groups, and
            /// each one resolves under its own group path. Vulnerable here is
            /// "FailTips/Enemy/Human/Vulnerable", with no Mutant or Robot counterpart of the same
            /// name.
            /// </summary>
            public static string Vulnerable { get { return ScriptLocalization.Get("FailTips/Enemy/Human/Vulnerable"); } }
        }
        public static class FailTips_Enemy_Mutant
        {
            /// <summary>
            /// The mutant group follows the same flattening: "FailTips/Enemy/Mutant/" plus the
            /// property name. Leech, Slicer, Slimer and Spitter are distinct from the EnemyTip
            /// entries with similar names.
            /// </summary>
            public static string Leech { get { return ScriptLocalization.Get("FailTips/Enemy/Mutant/Leech"); } }
            public static string Slicer { get { return ScriptLocalization.Get("FailTips/Enemy/Mutant/Slicer"); } }
            public static string Slimer { get { return ScriptLocalization.Get("FailTips/Enemy/Mutant/Slimer"); } }
            public static string Spitter { get { return ScriptLocalization.Get("FailTips/Enemy/Mutant/Spitter"); } }
            public static string VulnerableFire { get { return ScriptLocalization.Get("FailTips/Enemy/Mutant/VulnerableFire"); } }
        }
        public static class FailTips_Enemy_Robot
        {
            /// <summary>
            /// The upper-case names are kept exactly as in the term path.
            /// "FailTips/Enemy/Robot/CLAW" has to be looked up with that casing, so changing the
            /// literal to mixed case would point at a different term name.
            /// </summary>
            public static string CLAW { get { return ScriptLocalization.Get("FailTips/Enemy/Robot/CLAW"); } }
            public static string DRLL { get { return ScriptLocalization.Get("FailTips/Enemy/Robot/DRLL"); } }
            public static string HELP { get { return ScriptLocalization.Get("FailTips/Enemy/Robot/HELP"); } }
            public static string Resistant { get { return ScriptLocalization.Get("FailTips/Enemy/Robot/Resistant"); } }
            public static string Turret { get { return ScriptLocalization.Get("FailTips/Enemy/Robot/Turret"); } }
        }
        public static class FailTips_MissionTypes_Assassination
        {
            /// <summary>
            /// PowerCombos and Stun both appear in more than one mission-type class.
            /// Assassination.PowerCombos reads "FailTips/MissionTypes/Assassination/PowerCombos",
            /// while Elimination.PowerCombos reads "FailTips/MissionTypes/Elimination/PowerCombos",
            /// so each mission type can carry its own wording.
            /// </summary>
            public static string FocusTarget { get { return ScriptLocalization.Get("FailTips/MissionTypes/Assassination/FocusTarget"); } }
            public static string PowerCombos { get { return ScriptLocalization.Get("FailTips/MissionTypes/Assassination/PowerCombos"); } }
            public static string StrongAttacks { get { return ScriptLocalization.Get("FailTips/MissionTypes/Assassination/StrongAttacks"); } }
            /// <summary>
            /// This Stun getter differs from FailTips_MissionTypes_Defend.Stun only in the
            /// Assassination segment of its key. The two property names match, but the calls fetch
            /// two separate terms.
            /// </summary>
            public static string Stun { get { return ScriptLocalization.Get("FailTips/MissionTypes/Assassination/Stun"); } }
        }
        public static class FailTips_MissionTypes_Defend
        {
            /// <summary>
            /// The Defend group has two terms, and both keys begin "FailTips/MissionTypes/Defend/".
            /// The class name FailTips_MissionTypes_Defend yields that prefix once its three
            /// underscores are read as slashes.
            /// </summary>
            public static string PlaceYourself { get { return ScriptLocalization.Get("FailTips/MissionTypes/Defend/PlaceYourself"); } }
            public static string Stun { get { return ScriptLocalization.Get("FailTips/MissionTypes/Defend/Stun"); } }
        }
        public static class FailTips_MissionTypes_Elimination
        {
            /// <summary>
            /// Elimination has three terms. Its PowerCombos repeats a name from Assassination, but
            /// as shown above the key path keeps the two apart.
            /// </summary>
            public static string AOEDamage { get { return ScriptLocalization.Get("FailTips/MissionTypes/Elimination/AOEDamage"); } }
            public static string EnemyTypes { get { return ScriptLocalization.Get("FailTips/MissionTypes/Elimination/EnemyTypes"); } }
            public static string PowerCombos { get { return ScriptLocalization.Get("FailTips/MissionTypes/Elimination/PowerCombos"); } }
        }
        public static class FailTips_MissionTypes_Escape
        {
            /// <summary>
            /// Escape terms follow the same rule: ExtractAll reads
            /// "FailTips/MissionTypes/Escape/ExtractAll". Nothing here picks among the tips, so the
            /// selection logic lives with whoever calls these getters.
            /// </summary>
            public static string ExtractAll { get { return ScriptLocalization.Get("FailTips/MissionTypes/Escape/ExtractAll"); } }
            public static string GridPowers { get { return ScriptLocalization.Get("FailTips/MissionTypes/Escape/GridPowers"); } }
            public static string PlanAhead { get { return ScriptLocalization.Get("FailTips/MissionTypes/Escape/PlanAhead"); } }
        }
        public static class FailTips_MissionTypes_Sabotage
        {
            /// <summary>
            /// Sabotage holds two terms, Focus and SplashDamage, each under
            /// "FailTips/MissionTypes/Sabotage/".
            /// </summary>
            public static string Focus { get { return ScriptLocalization.Get("FailTips/MissionTypes/Sabotage/Focus"); } }
            public static string SplashDamage { get { return ScriptLocalization.Get("FailTips/MissionTypes/Sabotage/SplashDamage"); } }
        }
        public static class FailTips_MissionTypes_Survival
        {
            /// <summary>
            /// Survival holds four terms. UseJusticePowers reads
            /// "FailTips/MissionTypes/Survival/UseJusticePowers", which is a different term from
            /// any EnemyTip or LevelName entry that has Justice in its name.
            /// </summary>
            public static string Avoid { get { return ScriptLocalization.Get("FailTips/MissionTypes/Survival/Avoid"); } }
            public static string GoForKills { get { return ScriptLocalization.Get("FailTips/MissionTypes/Survival/GoForKills"); } }
            public static string UseGems { get { return ScriptLocalization.Get("FailTips/MissionTypes/Survival/UseGems"); } }
            public static string UseJusticePowers { get { return ScriptLocalization.Get("FailTips/MissionTypes/Survival/UseJusticePowers"); } }
        }
        public static class FailTips_PlayersKilled
        {
            /// <summary>
            /// These six terms sit under "FailTips/PlayersKilled/", a sibling of the MissionTypes
            /// and Enemy groups rather than a child of them. As with every getter here, the
            /// returned text is whatever Get yields for that exact path.
            /// </summary>
            public static string DontGetCornered { get { return ScriptLocalization.Get("FailTips/PlayersKilled/DontGetCornered"); } }
            public static string KeepDistance { get { return ScriptLocalization.Get("FailTips/PlayersKilled/KeepDistance"); } }
            public static string KillEnemies { get { return ScriptLocalization.Get("FailTips/PlayersKilled/KillEnemies"); } }
            public static string PriorityTarget { get { return ScriptLocalization.Get("FailTips/PlayersKilled/PriorityTarget"); } }
            public static string PurchasePowersAndWeapons { get { return ScriptLocalization.Get("FailTips/PlayersKilled/PurchasePowersAndWeapons"); } }
            public static string UseCover { get { return ScriptLocalization.Get("FailTips/PlayersKilled/UseCover"); } }
        }
        public static class Font
        {
            /// <summary>
            /// This is the one place where the term name has an underscore of its own:
            /// "Font/CHEESEPIZZA_TC" keeps its underscore, and the property name matches it
            /// directly.
            /// </summary>
            public static string CHEESEPIZZA_TC { get { return ScriptLocalization.Get("Font/CHEESEPIZZA_TC"); } }
            /// <summary>
            /// The term "Font/CHEESEPIZZA_TC-Large" has a hyphen, which C# identifiers cannot
            /// contain, so the property spells it as an underscore. As a result, a term literally
            /// named CHEESEPIZZA_TC_Large would need this same identifier, and the two could not
            /// both be declared in this class.
            /// </summary>
            public static string CHEESEPIZZA_TC_Large { get { return ScriptLocalization.Get("Font/CHEESEPIZZA_TC-Large"); } }
        }
        public static class Gem
        {
            /// <summary>
            /// These four keys sit directly under "Gem/". The colour, description and name groups
            /// are sibling classes Gem_Colour, Gem_Desc and Gem_Name, not members nested in Gem.
            /// </summary>
            public static string Defensive { get { return ScriptLocalization.Get("Gem/Defensive"); } }
            public static string Gems { get { return ScriptLocalization.Get("Gem/Gems"); } }
            public static string NitriumProperties { get { return ScriptLocalization.Get("Gem/NitriumProperties"); } }
            public static string Offensive { get { return ScriptLocalization.Get("Gem/Offensive"); } }
        }
        public static class Gem_Colour
        {
            /// <summary>
            /// There are eight colour terms, each "Gem/Colour/" plus the colour name, for example
            /// Red reads "Gem/Colour/Red".
            /// </summary>
            public static string Black { get { return ScriptLocalization.Get("Gem/Colour/Black"); } }
            public static string Blue { get { return ScriptLocalization.Get("Gem/Colour/Blue"); } }
            public static string Green { get { return ScriptLocalization.Get("Gem/Colour/Green"); } }
            public static string Orange { get { return ScriptLocalization.Get("Gem/Colour/Orange"); } }
            public static string Purple { get { return ScriptLocalization.Get("Gem/Colour/Purple"); } }
            public static string Red { get { return ScriptLocalization.Get("Gem/Colour/Red"); } }
            public static string White { get { return ScriptLocalization.Get("Gem/Colour/White"); } }
            public static string Yellow { get { return ScriptLocalization.Get("Gem/Colour/Yellow"); } }
        }
        public static class Gem_Desc
        {
            /// <summary>
            /// Each numbered tier is its own term. AntiCombustion1, AntiCombustion2 and
            /// AntiCombustion3 fetch three separate description strings, and no getter builds a key
            /// from a tier number at runtime. Code holding a numeric level must map it to the right
            /// property itself.
            /// </summary>
            public static string AntiCombustion1 { get { return ScriptLocalization.Get("Gem/Desc/AntiCombustion1"); } }
            public static string AntiCombustion2 { get { return ScriptLocalization.Get("Gem/Desc/AntiCombustion2"); } }
            public static string AntiCombustion3 { get { return ScriptLocalization.Get("Gem/Desc/AntiCombustion3"); } }
            public static string AntidoteBoost1 { get { return ScriptLocalization.Get("Gem/Desc/AntidoteBoost1"); } }
            public static string AntidoteBoost2 { get { return ScriptLocalization.Get("Gem/Desc/AntidoteBoost2"); } }
            public static string AntidoteBoost3 { get { return ScriptLocalization.Get("Gem/Desc/AntidoteBoost3"); } }
            public static string Bleed { get { return ScriptLocalization.Get("Gem/Desc/Bleed"); } }
            public static string Burn { get { return ScriptLocalization.Get("Gem/Desc/Burn"); } }
            public static string CoagulantBoost1 { get { return ScriptLocalization.Get("Gem/Desc/CoagulantBoost1"); } }
            public static string CoagulantBoost2 { get { return ScriptLocalization.Get("Gem/Desc/CoagulantBoost2"); } }
            public static string CoagulantBoost3 { get { return ScriptLocalization.Get("Gem/Desc/CoagulantBoost3"); } }
            public static string KineticBoost1 { get { return ScriptLocalization.Get("Gem/Desc/KineticBoost1"); } }
            public static string KineticBoost2 { get { return ScriptLocalization.Get("Gem/Desc/KineticBoost2"); } }
            public static string KineticBoost3 { get { return ScriptLocalization.Get("Gem/Desc/KineticBoost3"); } }
            public static string KineticDampening1 { get { return ScriptLocalization.Get("Gem/Desc/KineticDampening1"); } }
            public static string KineticDampening2 { get { return ScriptLocalization.Get("Gem/Desc/KineticDampening2"); } }
            public static string KineticDampening3 { get { return ScriptLocalization.Get("Gem/Desc/KineticDampening3"); } }
            /// <summary>
            /// LifeBoost and LifeLeech stop at tier 2, while AntiCombustion, AntidoteBoost,
            /// CoagulantBoost, KineticBoost and KineticDampening go to tier 3. Asking for a
            /// LifeBoost3 would need a new property and a matching term.
            /// </summary>
            public static string LifeBoost1 { get { return ScriptLocalization.Get("Gem/Desc/LifeBoost1"); } }
            public static string LifeBoost2 { get { return ScriptLocalization.Get("Gem/Desc/LifeBoost2"); } }
            public static string LifeLeech1 { get { return ScriptLocalization.Get("Gem/Desc/LifeLeech1"); } }
            public static string LifeLeech2 { get { return ScriptLocalization.Get("Gem/Desc/LifeLeech2"); } }
            /// <summary>
            /// The untiered entries close the list: MentalFortitude, PhysicalFortitude and Poison,
            /// together with Bleed and Burn above. Counting tiers, Gem_Desc has 24 properties, the
            /// same 24 suffixes as Gem_Name.
            /// </summary>
            public static string MentalFortitude { get { return ScriptLocalization.Get("Gem/Desc/MentalFortitude"); } }
            public static string PhysicalFortitude { get { return ScriptLocalization.Get("Gem/Desc/PhysicalFortitude"); } }
            public static string Poison { get { return ScriptLocalization.Get("Gem/Desc/Poison"); } }
        }
        public static class Gem_Name
        {
            /// <summary>
            /// Gem_Name mirrors Gem_Desc member for member, and only the middle key segment
            /// differs: Gem_Name.LifeBoost2 reads "Gem/Name/LifeBoost2", and Gem_Desc.LifeBoost2
            /// reads "Gem/Desc/LifeBoost2". A gem added to one class needs a matching entry in the
            /// other if both a name and a description are shown.
            /// </summary>
            public static string AntiCombustion1 { get { return ScriptLocalization.Get("Gem/Name/AntiCombustion1"); } }
            public static string AntiCombustion2 { get { return ScriptLocalization.Get("Gem/Name/AntiCombustion2"); } }
            public static string AntiCombustion3 { get { return ScriptLocalization.Get("Gem/Name/AntiCombustion3"); } }
            public static string AntidoteBoost1 { get { return ScriptLocalization.Get("Gem/Name/AntidoteBoost1"); } }
            public static string AntidoteBoost2 { get { return ScriptLocalization.Get("Gem/Name/AntidoteBoost2"); } }
            public static string AntidoteBoost3 { get { return ScriptLocalization.Get("Gem/Name/AntidoteBoost3"); } }
            public static string Bleed { get { return ScriptLocalization.Get("Gem/Name/Bleed"); } }
            public static string Burn { get { return ScriptLocalization.Get("Gem/Name/Burn"); } }
            public static string CoagulantBoost1 { get { return ScriptLocalization.Get("Gem/Name/CoagulantBoost1"); } }
            public static string CoagulantBoost2 { get { return ScriptLocalization.Get("Gem/Name/CoagulantBoost2"); } }
            public static string CoagulantBoost3 { get { return ScriptLocalization.Get("Gem/Name/CoagulantBoost3"); } }
            public static string KineticBoost1 { get { return ScriptLocalization.Get("Gem/Name/KineticBoost1"); } }
            public static string KineticBoost2 { get { return ScriptLocalization.Get("Gem/Name/KineticBoost2"); } }
            public static string KineticBoost3 { get { return ScriptLocalization.Get("Gem/Name/KineticBoost3"); } }
            public static string KineticDampening1 { get { return ScriptLocalization.Get("Gem/Name/KineticDampening1"); } }
            public static string KineticDampening2 { get { return ScriptLocalization.Get("Gem/Name/KineticDampening2"); } }
            public static string KineticDampening3 { get { return ScriptLocalization.Get("Gem/Name/KineticDampening3"); } }
            public static string LifeBoost1 { get { return ScriptLocalization.Get("Gem/Name/LifeBoost1"); } }
            public static string LifeBoost2 { get { return ScriptLocalization.Get("Gem/Name/LifeBoost2"); } }
            public static string LifeLeech1 { get { return ScriptLocalization.Get("Gem/Name/LifeLeech1"); } }
            public static string LifeLeech2 { get { return ScriptLocalization.Get("Gem/Name/LifeLeech2"); } }
            public static string MentalFortitude { get { return ScriptLocalization.Get("Gem/Name/MentalFortitude"); } }
            public static string PhysicalFortitude { get { return ScriptLocalization.Get("Gem/Name/PhysicalFortitude"); } }
            public static string Poison { get { return ScriptLocalization.Get("Gem/Name/Poison"); } }
        }
        public static partial class LevelName
        {
            /// <summary>
            /// C# identifiers cannot start with a digit or contain hyphens. So the term
            /// "1-00-NewArrivals" becomes _1_00_NewArrivals: a leading underscore is added and each
            /// hyphen becomes an underscore. The literal keeps the original hyphens, and that
            /// literal is what Get receives.
            /// </summary>
            public static string _1_00_NewArrivals { get { return ScriptLocalization.Get("LevelName/1-00-NewArrivals"); } }
            public static string _1_01_Swarm { get { return ScriptLocalization.Get("LevelName/1-01-Swarm"); } }
            public static string _1_02_Lured { get { return ScriptLocalization.Get("LevelName/1-02-Lured"); } }
            public static string _1_03_NoJustice { get { return ScriptLocalization.Get("LevelName/1-03-NoJustice"); } }
            public static string _1_04_PeaceKeeper { get { return ScriptLocalization.Get("LevelName/1-04-PeaceKeeper"); } }
            public static string _1_05_FightBack { get { return ScriptLocalization.Get("LevelName/1-05-FightBack"); } }
            public static string _1_06_Reunion { get { return ScriptLocalization.Get("LevelName/1-06-Reunion"); } }
            public static string _1_07_Massacre { get { return ScriptLocalization.Get("LevelName/1-07-Massacre"); } }
            public static string _1_08_Movement { get { return ScriptLocalization.Get("LevelName/1-08-Movement"); } }
            public static string _1_09_Jailbreak { get { return ScriptLocalization.Get("LevelName/1-09-Jailbreak"); } }
            public static string _1_10_KillingTime { get { return ScriptLocalization.Get("LevelName/1-10-KillingTime"); } }
            public static string _1_11_Armory { get { return ScriptLocalization.Get("LevelName/1-11-Armory"); } }
            public static string _1_12_Datacast { get { return ScriptLocalization.Get("LevelName/1-12-Datacast"); } }
            public static string _1_13_Cornered { get { return ScriptLocalization.Get("LevelName/1-13-Cornered"); } }
            public static string _1_14_TeamWork { get { return ScriptLocalization.Get("LevelName/1-14-TeamWork"); } }
            public static string _1_15_TheMessenger { get { return ScriptLocalization.Get("LevelName/1-15-TheMessenger"); } }
            public static string _1_16_Departure { get { return ScriptLocalization.Get("LevelName/1-16-Departure"); } }
            public static string _1_17_Burned { get { return ScriptLocalization.Get("LevelName/1-17-Burned"); } }
            /// <summary>
            /// The Justice entries are in character order, not numeric order, so J1 is followed by
            /// J10 through J17 and only then by J2. The order has no effect on lookups, since each
            /// getter carries its own full key.
            /// </summary>
            public static string _1_J1_Justice1 { get { return ScriptLocalization.Get("LevelName/1-J1-Justice1"); } }
            /// <summary>
            /// For example, _1_J10_Justice10 reads "LevelName/1-J10-Justice10". The key holds both
            /// the J-number and the trailing number, so the two must be edited together to name the
            /// same term.
            /// </summary>
            public static string _1_J10_Justice10 { get { return ScriptLocalization.Get("LevelName/1-J10-Justice10"); } }
            public static string _1_J11_Justice11 { get { return ScriptLocalization.Get("LevelName/1-J11-Justice11"); } }
            public static string _1_J12_Justice12 { get { return ScriptLocalization.Get("LevelName/1-J12-Justice12"); } }
            public static string _1_J13_Justice13 { get { return ScriptLocalization.Get("LevelName/1-J13-Justice13"); } }
            public static string _1_J14_Justice14 { get { return ScriptLocalization.Get("LevelName/1-J14-Justice14"); } }
            public static string _1_J15_Justice15 { get { return ScriptLocalization.Get("LevelName/1-J15-Justice15"); } }
            public static string _1_J16_Justice16 { get { return ScriptLocalization.Get("LevelName/1-J16-Justice16"); } }
            public static string _1_J17_Justice17 { get { return ScriptLocalization.Get("LevelName/1-J17-Justice17"); } }
            public static string _1_J2_Justice2 { get { return ScriptLocalization.Get("LevelName/1-J2-Justice2"); } }
            public static string _1_J3_Justice3 { get { return ScriptLocalization.Get("LevelName/1-J3-Justice3"); } }
            public static string _1_J4_Justice4 { get { return ScriptLocalization.Get("LevelName/1-J4-Justice4"); } }
            public static string _1_J5_Justice5 { get { return ScriptLocalization.Get("LevelName/1-J5-Justice5"); } }
            public static string _1_J6_Justice6 { get { return ScriptLocalization.Get("LevelName/1-J6-Justice6"); } }
            public static string _1_J7_Justice7 { get { return ScriptLocalization.Get("LevelName/1-J7-Justice7"); } }
            public static string _1_J8_Justice8 { get { return ScriptLocalization.Get("LevelName/1-J8-Justice8"); } }
            public static string _1_J9_Justice9 { get { return ScriptLocalization.Get("LevelName/1-J9-Justice9"); } }
            /// <summary>
            /// The term name, "1-Solecism-OLD" with its suffix, is fetched as written. Like the
            /// other two entries that close the class, it has no two-digit level number segment.
            /// </summary>
            public static string _1_Solecism_OLD { get { return ScriptLocalization.Get("LevelName/1-Solecism-OLD"); } }
            /// <summary>
            /// _1_Transit and _1_WolfTrap read "LevelName/1-Transit" and "LevelName/1-WolfTrap",
            /// with only the leading "1-" before the name.
            /// </summary>
            public static string _1_Transit { get { return ScriptLocalization.Get("LevelName/1-Transit"); } }
            public static string _1_WolfTrap { get { return ScriptLocalization.Get("LevelName/1-WolfTrap"); } }
        }
    }
}
