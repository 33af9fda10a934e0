/*
 * Exposes localized text as static, read-only properties grouped into nested static classes under
 * ScriptLocalization, covering perks, pickups and powers. Each getter passes one fixed,
 * slash-separated key to Get and returns Get's result. No field backs any property, so every read
 * calls Get again and nothing is cached here. Each underscore in a nested class name stands for a
 * slash in the key prefix, and the property name supplies the last segment. For example,
 * ScriptLocalization.Pickup.Coin looks up "Pickup/Coin". The classes share no state and need no
 * call order.
 */
namespace I2.Loc
{
    public static partial class ScriptLocalization
    {
        /// <summary>
        /// Holds only the name and description keys for this perk, so Perk_OverchargeBoost.Desc
        /// reads "Perk/OverchargeBoost/Desc". Its purchase-state strings are in the two sibling
        /// classes below, because those keys carry one more path segment.
        /// </summary>
        public static class Perk_OverchargeBoost
        {
            /// <summary>
            /// Returns Get's result for the literal key. Changing the literal changes which entry
            /// is read. Renaming the property changes only the C# access path and leaves the key
            /// alone.
            /// </summary>
            public static string Desc { get { return Get("Perk/OverchargeBoost/Desc"); } }
            public static string Name { get { return Get("Perk/OverchargeBoost/Name"); } }
        }

        /// <summary>
        /// A C# identifier cannot start with a digit, so the numeric segments 0, 1 and 2 are
        /// exposed as _0, _1 and _2. The key drops the underscore: _0 reads
        /// "Perk/OverchargeBoost/NotPurchased/0".
        /// </summary>
        public static class Perk_OverchargeBoost_NotPurchased
        {
            /// <summary>
            /// Each of these three getters reads its own key, so a caller indexing into this group
            /// by number must map the number to the member name itself; nothing here selects by
            /// index.
            /// </summary>
            public static string _0 { get { return Get("Perk/OverchargeBoost/NotPurchased/0"); } }
            public static string _1 { get { return Get("Perk/OverchargeBoost/NotPurchased/1"); } }
            public static string _2 { get { return Get("Perk/OverchargeBoost/NotPurchased/2"); } }
        }

        /// <summary>
        /// This group is numbered 1 to 3, unlike the NotPurchased group's 0 to 2. So Purchased has
        /// no _0 member, and a caller reading both groups cannot use the same index range for each.
        /// </summary>
        public static class Perk_OverchargeBoost_Purchased
        {
            public static string _1 { get { return Get("Perk/OverchargeBoost/Purchased/1"); } }
            public static string _2 { get { return Get("Perk/OverchargeBoost/Purchased/2"); } }
            public static string _3 { get { return Get("Perk/OverchargeBoost/Purchased/3"); } }
        }

        /// <summary>
        /// PartB sits here, while PartA has its own class below with Purchased and NotPurchased
        /// entries. The two parts therefore come from keys of different depth:
        /// "Perk/PhysicalEndurance/PartB" against "Perk/PhysicalEndurance/PartA/Purchased".
        /// </summary>
        public static class Perk_PhysicalEndurance
        {
            public static string Desc { get { return Get("Perk/PhysicalEndurance/Desc"); } }
            public static string Name { get { return Get("Perk/PhysicalEndurance/Name"); } }
            public static string PartB { get { return Get("Perk/PhysicalEndurance/PartB"); } }
        }

        /// <summary>
        /// This is a two-state group. A caller reads either Purchased or NotPurchased, each a
        /// separate key under the DocOnly segment, so showing the other state means reading the
        /// other property.
        /// </summary>
        public static class Perk_PhysicalEndurance_DocOnly
        {
            public static string NotPurchased { get { return Get("Perk/PhysicalEndurance/DocOnly/NotPurchased"); } }
            public static string Purchased { get { return Get("Perk/PhysicalEndurance/DocOnly/Purchased"); } }
        }

        /// <summary>
        /// The property names here match those in Perk_PhysicalEndurance_DocOnly, but the class
        /// supplies a different prefix. So PartA.Purchased and DocOnly.Purchased look up different
        /// entries.
        /// </summary>
        public static class Perk_PhysicalEndurance_PartA
        {
            public static string NotPurchased { get { return Get("Perk/PhysicalEndurance/PartA/NotPurchased"); } }
            public static string Purchased { get { return Get("Perk/PhysicalEndurance/PartA/Purchased"); } }
        }

        /// <summary>
        /// Unlike the perks above, PowerMastery keeps its Purchased and NotPurchased keys directly
        /// under its own segment. All four of its strings live in this one class, for example
        /// "Perk/PowerMastery/Purchased".
        /// </summary>
        public static class Perk_PowerMastery
        {
            public static string Desc { get { return Get("Perk/PowerMastery/Desc"); } }
            public static string Name { get { return Get("Perk/PowerMastery/Name"); } }
            public static string NotPurchased { get { return Get("Perk/PowerMastery/NotPurchased"); } }
            public static string Purchased { get { return Get("Perk/PowerMastery/Purchased"); } }
        }

        /// <summary>
        /// The key segment repeats the class name's spelling letter for letter. Editing the
        /// spelling in the key literal alone points the getter at a different entry, because the
        /// lookup uses the string exactly as written.
        /// </summary>
        public static class Perk_PsychicResiliance
        {
            public static string Desc { get { return Get("Perk/PsychicResiliance/Desc"); } }
            public static string Name { get { return Get("Perk/PsychicResiliance/Name"); } }
            public static string PartB { get { return Get("Perk/PsychicResiliance/PartB"); } }
        }

        public static class Perk_PsychicResiliance_PartA
        {
            public static string NotPurchased { get { return Get("Perk/PsychicResiliance/PartA/NotPurchased"); } }
            public static string Purchased { get { return Get("Perk/PsychicResiliance/PartA/Purchased"); } }
        }

        /// <summary>
        /// This follows the same two-state pattern as PartA, under a SevenOnly segment. Its keys
        /// are separate from PartA's even though the property names match, because the class
        /// supplies the prefix.
        /// </summary>
        public static class Perk_PsychicResiliance_SevenOnly
        {
            public static string NotPurchased { get { return Get("Perk/PsychicResiliance/SevenOnly/NotPurchased"); } }
            public static string Purchased { get { return Get("Perk/PsychicResiliance/SevenOnly/Purchased"); } }
        }

        /// <summary>
        /// This uses the same four-key layout as Perk_PowerMastery: name, description and both
        /// purchase states under one perk segment, with no extra nesting.
        /// </summary>
        public static class Perk_SwiftJustice
        {
            public static string Desc { get { return Get("Perk/SwiftJustice/Desc"); } }
            public static string Name { get { return Get("Perk/SwiftJustice/Name"); } }
            public static string NotPurchased { get { return Get("Perk/SwiftJustice/NotPurchased"); } }
            public static string Purchased { get { return Get("Perk/SwiftJustice/Purchased"); } }
        }

        public static class Perk_TrickShot
        {
            public static string Desc { get { return Get("Perk/TrickShot/Desc"); } }
            public static string Name { get { return Get("Perk/TrickShot/Name"); } }
            public static string NotPurchased { get { return Get("Perk/TrickShot/NotPurchased"); } }
            public static string Purchased { get { return Get("Perk/TrickShot/Purchased"); } }
        }

        /// <summary>
        /// Pickup keys mostly come in singular and plural pairs, such as Coin and Coins or Gem and
        /// Gems. The getters do no counting, so choosing between them for an amount of 1 or 2 is
        /// left to the caller. CurseExtended and Restored have no paired form.
        /// </summary>
        public static class Pickup
        {
            public static string Coin { get { return Get("Pickup/Coin"); } }
            public static string Coins { get { return Get("Pickup/Coins"); } }
            public static string CurseExtended { get { return Get("Pickup/CurseExtended"); } }
            public static string DataShard { get { return Get("Pickup/DataShard"); } }
            public static string DataShards { get { return Get("Pickup/DataShards"); } }
            public static string Gem { get { return Get("Pickup/Gem"); } }
            public static string Gems { get { return Get("Pickup/Gems"); } }
            public static string HealthBooster { get { return Get("Pickup/HealthBooster"); } }
            public static string HealthBoosters { get { return Get("Pickup/HealthBoosters"); } }
            /// <summary>
            /// JusticeCoin, JusticeCoinCollected and JusticeCoins are three separate keys.
            /// JusticeCoinCollected is its own entry, not JusticeCoin with text added by this code.
            /// </summary>
            public static string JusticeCoin { get { return Get("Pickup/JusticeCoin"); } }
            public static string JusticeCoinCollected { get { return Get("Pickup/JusticeCoinCollected"); } }
            public static string JusticeCoins { get { return Get("Pickup/JusticeCoins"); } }
            public static string Restored { get { return Get("Pickup/Restored"); } }
        }

        /// <summary>
        /// Every key in this class has exactly two segments, such as "Power/Duration". Power.Damage
        /// reads the single key "Power/Damage", while the class Power_Damage below extends that
        /// path by a further segment, so the two are distinct entries.
        /// </summary>
        public static class Power
        {
            /// <summary>
            /// Cost and CostTitle are separate keys. The same pairing recurs for Damage, Duration
            /// and Range, so each pair yields two independent strings, and either can be edited
            /// without affecting the other.
            /// </summary>
            public static string Cost { get { return Get("Power/Cost"); } }
            public static string CostTitle { get { return Get("Power/CostTitle"); } }
            public static string Damage { get { return Get("Power/Damage"); } }
            public static string DamageTitle { get { return Get("Power/DamageTitle"); } }
            public static string Duration { get { return Get("Power/Duration"); } }
            public static string DurationTitle { get { return Get("Power/DurationTitle"); } }
            /// <summary>
            /// Eye and EyeType are distinct keys, as are Hand and HandType, Heart and HeartType,
            /// and Mind and MindType. JusticeType has no bare counterpart in this class, so there
            /// is no Power.Justice to read.
            /// </summary>
            public static string Eye { get { return Get("Power/Eye"); } }
            public static string EyeType { get { return Get("Power/EyeType"); } }
            public static string Hand { get { return Get("Power/Hand"); } }
            public static string HandType { get { return Get("Power/HandType"); } }
            public static string Heart { get { return Get("Power/Heart"); } }
            public static string HeartType { get { return Get("Power/HeartType"); } }
            /// <summary>
            /// InstantDuration and the four Next...Duration keys each read one fixed entry. Nothing
            /// in these getters chooses between NumTurnDuration and NumTurnDurationSingular; the
            /// caller decides which key to read.
            /// </summary>
            public static string InstantDuration { get { return Get("Power/InstantDuration"); } }
            public static string JusticeType { get { return Get("Power/JusticeType"); } }
            public static string Mind { get { return Get("Power/Mind"); } }
            public static string MindType { get { return Get("Power/MindType"); } }
            public static string NextAttackDuration { get { return Get("Power/NextAttackDuration"); } }
            public static string NextDamageReceivedDuration { get { return Get("Power/NextDamageReceivedDuration"); } }
            public static string NextKillDuration { get { return Get("Power/NextKillDuration"); } }
            public static string NextTurnDuration { get { return Get("Power/NextTurnDuration"); } }
            /// <summary>
            /// NotApplicable, RandomTarget and UnlimitedRange are plain two-segment keys like the
            /// rest here. Their getters take no arguments, so any choice of when to show them is
            /// made outside this class.
            /// </summary>
            public static string NotApplicable { get { return Get("Power/NotApplicable"); } }
            public static string NumHPDamage { get { return Get("Power/NumHPDamage"); } }
            public static string NumTileRadiusRange { get { return Get("Power/NumTileRadiusRange"); } }
            public static string NumTurnDuration { get { return Get("Power/NumTurnDuration"); } }
            public static string NumTurnDurationSingular { get { return Get("Power/NumTurnDurationSingular"); } }
            public static string RandomTarget { get { return Get("Power/RandomTarget"); } }
            public static string Range { get { return Get("Power/Range"); } }
            public static string RangeTitle { get { return Get("Power/RangeTitle"); } }
            public static string SelectATarget { get { return Get("Power/SelectATarget"); } }
            public static string SplashDamage { get { return Get("Power/SplashDamage"); } }
            public static string TargetDamage { get { return Get("Power/TargetDamage"); } }
            /// <summary>
            /// The digit in TileCost1AP does not start the identifier, so it needs no leading
            /// underscore. It appears unchanged in the key "Power/TileCost1AP", next to the
            /// separate key TileCostMultipleAP.
            /// </summary>
            public static string TileCost1AP { get { return Get("Power/TileCost1AP"); } }
            public static string TileCostMultipleAP { get { return Get("Power/TileCostMultipleAP"); } }
            public static string UnlimitedRange { get { return Get("Power/UnlimitedRange"); } }
            /// <summary>
            /// WeaponDamage, WeaponDamageSplash and WeaponRange are independent keys.
            /// WeaponDamageSplash is its own entry rather than WeaponDamage plus a modifier passed
            /// to Get.
            /// </summary>
            public static string WeaponDamage { get { return Get("Power/WeaponDamage"); } }
            public static string WeaponDamageSplash { get { return Get("Power/WeaponDamageSplash"); } }
            public static string WeaponRange { get { return Get("Power/WeaponRange"); } }
        }

        /// <summary>
        /// This class groups keys under "Power/Damage/", so HP reads "Power/Damage/HP". CoreStrike,
        /// LuckyShot, Ricochet, ShockPath, SevenfoldStrike, HealMyself and Heal_Full also appear in
        /// Power_Desc. The enclosing class decides the prefix, so Power_Damage.CoreStrike and
        /// Power_Desc.CoreStrike read different entries.
        /// </summary>
        public static class Power_Damage
        {
            /// <summary>
            /// The AttackPlus... keys differ by attribute name or by a Detail suffix.
            /// AttackPlusAttributeDetail and AttackPlusBonusDetail are separate entries from
            /// AttackPlusAgility, AttackPlusStrength and AttackPlusVitality.
            /// </summary>
            public static string AttackPlusAgility { get { return Get("Power/Damage/AttackPlusAgility"); } }
            public static string AttackPlusAttributeDetail { get { return Get("Power/Damage/AttackPlusAttributeDetail"); } }
            public static string AttackPlusBonusDetail { get { return Get("Power/Damage/AttackPlusBonusDetail"); } }
            public static string AttackPlusStrength { get { return Get("Power/Damage/AttackPlusStrength"); } }
            public static string AttackPlusVitality { get { return Get("Power/Damage/AttackPlusVitality"); } }
            public static string AttackPower { get { return Get("Power/Damage/AttackPower"); } }
            public static string AttributeOnlyDetail { get { return Get("Power/Damage/AttributeOnlyDetail"); } }
            public static string AttributeOnlyDetailMutant { get { return Get("Power/Damage/AttributeOnlyDetailMutant"); } }
            public static string AttributeSplashDetail { get { return Get("Power/Damage/AttributeSplashDetail"); } }
            public static string BoostedAttackPower { get { return Get("Power/Damage/BoostedAttackPower"); } }
            public static string CoreStrike { get { return Get("Power/Damage/CoreStrike"); } }
            public static string CriticalAttack { get { return Get("Power/Damage/CriticalAttack"); } }
            public static string DoubleDamage { get { return Get("Power/Damage/DoubleDamage"); } }
            public static string FatalPlusSplash { get { return Get("Power/Damage/FatalPlusSplash"); } }
            public static string FatalPlusSplashDetailed { get { return Get("Power/Damage/FatalPlusSplashDetailed"); } }
            /// <summary>
            /// HP, HPMultiple, HPMultipleDiminish and HPSplash are four separate keys. The suffix
            /// is part of the key segment, not an option passed to Get.
            /// </summary>
            public static string HP { get { return Get("Power/Damage/HP"); } }
            public static string HPMultiple { get { return Get("Power/Damage/HPMultiple"); } }
            public static string HPMultipleDiminish { get { return Get("Power/Damage/HPMultipleDiminish"); } }
            public static string HPSplash { get { return Get("Power/Damage/HPSplash"); } }
            public static string HealAllDetail { get { return Get("Power/Damage/HealAllDetail"); } }
            public static string HealMyself { get { return Get("Power/Damage/HealMyself"); } }
            public static string HealMyselfDetail { get { return Get("Power/Damage/HealMyselfDetail"); } }
            /// <summary>
            /// The underscore in Heal_Full stays in the key as "Power/Damage/Heal_Full". Only
            /// underscores in class names correspond to slashes, so this does not read a Full
            /// segment nested under Heal.
            /// </summary>
            public static string Heal_Full { get { return Get("Power/Damage/Heal_Full"); } }
            public static string LuckyShot { get { return Get("Power/Damage/LuckyShot"); } }
            public static string PerKnife { get { return Get("Power/Damage/PerKnife"); } }
            public static string RandomBetween1AndNum { get { return Get("Power/Damage/RandomBetween1AndNum"); } }
            public static string RandomBetweenMinAndMax { get { return Get("Power/Damage/RandomBetweenMinAndMax"); } }
            public static string ReflectedDamage { get { return Get("Power/Damage/ReflectedDamage"); } }
            public static string Ricochet { get { return Get("Power/Damage/Ricochet"); } }
            /// <summary>
            /// The ScalesWith... entries vary by attribute and by a Splash, Multiple or MutantsOnly
            /// suffix. Each combination is its own key, so a new combination needs both a new
            /// property and a new key literal.
            /// </summary>
            public static string ScalesWithAgility { get { return Get("Power/Damage/ScalesWithAgility"); } }
            public static string ScalesWithAgilitySplash { get { return Get("Power/Damage/ScalesWithAgilitySplash"); } }
            public static string ScalesWithStrength { get { return Get("Power/Damage/ScalesWithStrength"); } }
            public static string ScalesWithStrengthSplash { get { return Get("Power/Damage/ScalesWithStrengthSplash"); } }
            public static string ScalesWithVitality { get { return Get("Power/Damage/ScalesWithVitality"); } }
            public static string ScalesWithVitalityMultiple { get { return Get("Power/Damage/ScalesWithVitalityMultiple"); } }
            public static string ScalesWithVitalitySplash { get { return Get("Power/Damage/ScalesWithVitalitySplash"); } }
            public static string ScalesWithWill { get { return Get("Power/Damage/ScalesWithWill"); } }
            public static string ScalesWithWillMutantsOnly { get { return Get("Power/Damage/ScalesWithWillMutantsOnly"); } }
            public static string ScalesWithWillSplash { get { return Get("Power/Damage/ScalesWithWillSplash"); } }
            public static string SevenfoldStrike { get { return Get("Power/Damage/SevenfoldStrike"); } }
            public static string ShockPath { get { return Get("Power/Damage/ShockPath"); } }
            /// <summary>
            /// VitalStrike ends this class. Like every other getter here, it passes only its own
            /// literal to Get and shares nothing with its neighbours.
            /// </summary>
            public static string VitalStrike { get { return Get("Power/Damage/VitalStrike"); } }
        }

        public static partial class Power_Desc
        {
            /// <summary>
            /// Power_Desc is declared partial, so its members may be spread across several
            /// declarations of the class. Any property added in another declaration must use a name
            /// not already taken here, such as AbsorbEnergy, or the class will not compile.
            /// </summary>
            public static string AbsorbEnergy { get { return Get("Power/Desc/AbsorbEnergy"); } }
            public static string AccuracyBoost { get { return Get("Power/Desc/AccuracyBoost"); } }
            public static string AgilityRush { get { return Get("Power/Desc/AgilityRush"); } }
            public static string AssaultPath { get { return Get("Power/Desc/AssaultPath"); } }
            public static string BallisticShield { get { return Get("Power/Desc/BallisticShield"); } }
            public static string Barrier { get { return Get("Power/Desc/Barrier"); } }
            public static string BerserkCharge { get { return Get("Power/Desc/BerserkCharge"); } }
            public static string BladeFocus { get { return Get("Power/Desc/BladeFocus"); } }
            public static string BladeStorm { get { return Get("Power/Desc/BladeStorm"); } }
            public static string BladesOfJustice { get { return Get("Power/Desc/BladesOfJustice"); } }
            public static string BlazingFist { get { return Get("Power/Desc/BlazingFist"); } }
            public static string BlindingFlash { get { return Get("Power/Desc/BlindingFlash"); } }
            public static string BloodFrenzy { get { return Get("Power/Desc/BloodFrenzy"); } }
            public static string BloodLust { get { return Get("Power/Desc/BloodLust"); } }
            public static string BulletCatch { get { return Get("Power/Desc/BulletCatch"); } }
            public static string BurningSoul { get { return Get("Power/Desc/BurningSoul"); } }
            public static string CannonFist { get { return Get("Power/Desc/CannonFist"); } }
            public static string ClearMind { get { return Get("Power/Desc/ClearMind"); } }
            public static string ClearVision { get { return Get("Power/Desc/ClearVision"); } }
            public static string Combust { get { return Get("Power/Desc/Combust"); } }
            public static string CoreStrike { get { return Get("Power/Desc/CoreStrike"); } }
            public static string CriticalFocus { get { return Get("Power/Desc/CriticalFocus"); } }
            public static string DanceOfDeath { get { return Get("Power/Desc/DanceOfDeath"); } }
            public static string DeadlyAim { get { return Get("Power/Desc/DeadlyAim"); } }
            public static string DeathTouch { get { return Get("Power/Desc/DeathTouch"); } }
            public static string DetonateTiles { get { return Get("Power/Desc/DetonateTiles"); } }
            public static string Detox { get { return Get("Power/Desc/Detox"); } }
            public static string DetoxEnvironment { get { return Get("Power/Desc/DetoxEnvironment"); } }
            public static string DetoxPulse { get { return Get("Power/Desc/DetoxPulse"); } }
            public static string Dismiss { get { return Get("Power/Desc/Dismiss"); } }
            public static string Dispel { get { return Get("Power/Desc/Dispel"); } }
            public static string Dodge { get { return Get("Power/Desc/Dodge"); } }
            public static string DodgeABullet { get { return Get("Power/Desc/DodgeABullet"); } }
            /// <summary>
            /// DodgeDoc, DodgeRose, DodgeSeven and DodgeWolf are separate keys beside the plain
            /// Dodge. These getters do not fall back from a variant to the base key; each passes
            /// only its own literal.
            /// </summary>
            public static string DodgeDoc { get { return Get("Power/Desc/DodgeDoc"); } }
            public static string DodgeRose { get { return Get("Power/Desc/DodgeRose"); } }
            public static string DodgeSeven { get { return Get("Power/Desc/DodgeSeven"); } }
            public static string DodgeWolf { get { return Get("Power/Desc/DodgeWolf"); } }
            public static string Domination { get { return Get("Power/Desc/Domination"); } }
            public static string EMPShot { get { return Get("Power/Desc/EMPShot"); } }
            public static string EnergyChain { get { return Get("Power/Desc/EnergyChain"); } }
            public static string Execution { get { return Get("Power/Desc/Execution"); } }
            public static string ExplosiveDart { get { return Get("Power/Desc/ExplosiveDart"); } }
            public static string ExplosiveTouch { get { return Get("Power/Desc/ExplosiveTouch"); } }
            public static string Extinguish { get { return Get("Power/Desc/Extinguish"); } }
            public static string FireBlade { get { return Get("Power/Desc/FireBlade"); } }
            public static string FireGrenade { get { return Get("Power/Desc/FireGrenade"); } }
            public static string FistfulOfDirt { get { return Get("Power/Desc/FistfulOfDirt"); } }
            public static string FlashGrenade { get { return Get("Power/Desc/FlashGrenade"); } }
            public static string FlechetteShot { get { return Get("Power/Desc/FlechetteShot"); } }
            public static string GrenadeDart { get { return Get("Power/Desc/GrenadeDart"); } }
            public static string GroundPunch { get { return Get("Power/Desc/GroundPunch"); } }
            public static string Hack { get { return Get("Power/Desc/Hack"); } }
            public static string Haste { get { return Get("Power/Desc/Haste"); } }
            public static string Heal { get { return Get("Power/Desc/Heal"); } }
            public static string HealAll { get { return Get("Power/Desc/HealAll"); } }
            public static string HealMyself { get { return Get("Power/Desc/HealMyself"); } }
            /// <summary>
            /// HealMyselfRose, HealMyselfSeven and HealMyselfWolf follow the same pattern as the
            /// Dodge variants, each reading its own "Power/Desc/" entry apart from HealMyself.
            /// </summary>
            public static string HealMyselfRose { get { return Get("Power/Desc/HealMyselfRose"); } }
            public static string HealMyselfSeven { get { return Get("Power/Desc/HealMyselfSeven"); } }
            public static string HealMyselfWolf { get { return Get("Power/Desc/HealMyselfWolf"); } }
            /// <summary>
            /// As in Power_Damage, the underscore belongs to the key segment, giving
            /// "Power/Desc/Heal_Full" rather than a deeper path.
            /// </summary>
            public static string Heal_Full { get { return Get("Power/Desc/Heal_Full"); } }
            public static string HealingAmplifier { get { return Get("Power/Desc/HealingAmplifier"); } }
            public static string HeatSeeker { get { return Get("Power/Desc/HeatSeeker"); } }
            public static string ImposeChaos { get { return Get("Power/Desc/ImposeChaos"); } }
            /// <summary>
            /// ImposeChaos, ImposeNeutrality and ImposeOrder are three independent keys, with no
            /// shared lookup between them.
            /// </summary>
            public static string ImposeNeutrality { get { return Get("Power/Desc/ImposeNeutrality"); } }
            public static string ImposeOrder { get { return Get("Power/Desc/ImposeOrder"); } }
            public static string IronShirt { get { return Get("Power/Desc/IronShirt"); } }
            public static string KnifeHand { get { return Get("Power/Desc/KnifeHand"); } }
            public static string KnockbackBlast { get { return Get("Power/Desc/KnockbackBlast"); } }
            public static string KnockbackPunch { get { return Get("Power/Desc/KnockbackPunch"); } }
            public static string Leech { get { return Get("Power/Desc/Leech"); } }
            public static string Levitate { get { return Get("Power/Desc/Levitate"); } }
            public static string LuckyShot { get { return Get("Power/Desc/LuckyShot"); } }
            public static string MagicBullet { get { return Get("Power/Desc/MagicBullet"); } }
            public static string MeleeDodge { get { return Get("Power/Desc/MeleeDodge"); } }
            public static string MeleeFocus { get { return Get("Power/Desc/MeleeFocus"); } }
            public static string MindStorm { get { return Get("Power/Desc/MindStorm"); } }
            public static string NerveStrike { get { return Get("Power/Desc/NerveStrike"); } }
            public static string OrbitalStrike { get { return Get("Power/Desc/OrbitalStrike"); } }
            public static string Overload { get { return Get("Power/Desc/Overload"); } }
            public static string Overwatch { get { return Get("Power/Desc/Overwatch"); } }
            public static string PathOfAction { get { return Get("Power/Desc/PathOfAction"); } }
            public static string PathOfPeace { get { return Get("Power/Desc/PathOfPeace"); } }
            public static string PathOfThought { get { return Get("Power/Desc/PathOfThought"); } }
            public static string PathOfWar { get { return Get("Power/Desc/PathOfWar"); } }
            public static string PiercingGaze { get { return Get("Power/Desc/PiercingGaze"); } }
            public static string PiercingShot { get { return Get("Power/Desc/PiercingShot"); } }
            public static string PointBlankShot { get { return Get("Power/Desc/PointBlankShot"); } }
            public static string PoisonDart { get { return Get("Power/Desc/PoisonDart"); } }
            public static string PsychicScream { get { return Get("Power/Desc/PsychicScream"); } }
            public static string PsychicWard { get { return Get("Power/Desc/PsychicWard"); } }
            /// <summary>
            /// RPG keeps its capitals in the key "Power/Desc/RPG". The getter passes the segment
            /// unchanged, as it does for EMPShot.
            /// </summary>
            public static string RPG { get { return Get("Power/Desc/RPG"); } }
            public static string Rally { get { return Get("Power/Desc/Rally"); } }
            public static string Rampage { get { return Get("Power/Desc/Rampage"); } }
            public static string RazorBlade { get { return Get("Power/Desc/RazorBlade"); } }
            public static string RazorDart { get { return Get("Power/Desc/RazorDart"); } }
            public static string Reflect { get { return Get("Power/Desc/Reflect"); } }
            public static string ReflectiveBarrier { get { return Get("Power/Desc/ReflectiveBarrier"); } }
            public static string RegenPulse { get { return Get("Power/Desc/RegenPulse"); } }
            public static string Regenerate { get { return Get("Power/Desc/Regenerate"); } }
            public static string Repulsion { get { return Get("Power/Desc/Repulsion"); } }
            public static string Revive { get { return Get("Power/Desc/Revive"); } }
            public static string Ricochet { get { return Get("Power/Desc/Ricochet"); } }
            /// <summary>
            /// RicochetSuper is a key of its own beside Ricochet, not a modifier of it. Both read
            /// entries under "Power/Desc/".
            /// </summary>
            public static string RicochetSuper { get { return Get("Power/Desc/RicochetSuper"); } }
            public static string SatelliteStrike { get { return Get("Power/Desc/SatelliteStrike"); } }
            public static string ScatterShot { get { return Get("Power/Desc/ScatterShot"); } }
            public static string Sedate { get { return Get("Power/Desc/Sedate"); } }
            public static string SeismicBlast { get { return Get("Power/Desc/SeismicBlast"); } }
            public static string ServitorRepair { get { return Get("Power/Desc/ServitorRepair"); } }
            public static string SevenfoldStrike { get { return Get("Power/Desc/SevenfoldStrike"); } }
            public static string Shakedown { get { return Get("Power/Desc/Shakedown"); } }
            public static string ShockDart { get { return Get("Power/Desc/ShockDart"); } }
            public static string ShockPath { get { return Get("Power/Desc/ShockPath"); } }
            public static string ShockStrike { get { return Get("Power/Desc/ShockStrike"); } }
            public static string SonicBarrage { get { return Get("Power/Desc/SonicBarrage"); } }
            public static string Stabilise { get { return Get("Power/Desc/Stabilise"); } }
            public static string StickyBomb { get { return Get("Power/Desc/StickyBomb"); } }
            public static string StrengthBoost { get { return Get("Power/Desc/StrengthBoost"); } }
            public static string StrengthOfBody { get { return Get("Power/Desc/StrengthOfBody"); } }
            /// <summary>
            /// StrengthOfMind ends this declaration of Power_Desc. Its key follows the same pattern
            /// as the rest: "Power/Desc/StrengthOfMind".
            /// </summary>
            public static string StrengthOfMind { get { return Get("Power/Desc/StrengthOfMind"); } }
        }
    }
}
