/*
 * Shows one node of a character's perk tree as a Unity UI button, and holds the shared rules for
 * every perk type: cost by current level, English and localized names, tooltip text, category and
 * stat changes. Init stores the PerkControl, routes button clicks to PerkControl.PerkClicked and
 * builds connector lines to the prerequisite perks. The public locked and purchased flags are set
 * from outside, and SetSprite and EvaluateLinkColors read them to redraw the node. Progress is not
 * kept on the node itself: levels live in a CharacterInfo from SaveControl, which the cost, level
 * and description helpers read and ApplyPerkEffects increments and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System;

/// <summary>
/// A MonoBehaviour placed on each perk button. Its inspector fields give the perk type, the
/// prerequisite nodes and the sprites and colours to use, while its static helpers work from a
/// PerkType and a CharacterInfo alone and need no scene object.
/// </summary>
public class Perk : MonoBehaviour
{
    /// <summary>
    /// Unity serializes an enum field by its integer value, so inserting or reordering members here
    /// changes which type every scene-assigned perkType resolves to. Every switch in this class
    /// lists these members, so a new type needs a case in each of them, or it falls to a default:
    /// cost 4 with an error log, an empty name, level 0, category Stats.
    /// </summary>
    public enum PerkType
    {
        HP,             //Increases Player max HP by HPGainedPerPerk per level
        Regen,          //Increases Heal amount by 1/2/3/4/5

        BoostStrength,   //Adds +3 per level to Strength stat
        BoostAgility,    //Adds +3 per level to Agility stat
        BoostVitality,   //Adds +3 per level to Vitality stat
        BoostWill,       //Adds +3 per level to Will stat

        ChannelVitality,//increase the amount you gain at the start of your turn by tiles by 1/2/3/4/5
        ChannelWill,
        ChannelAgility,
        ChannelStrength,

        OverchargeBoost,//Increase damage dealt to other players from Overcharge by 1,2,3
        PowerMastery,   //Increases power tile effects 1/2/3/4/5
        SwiftJustice,   //Starting with move number 12, other players are struck by bolts from the sky. Starts at spot 11 (unlocked) then improves by 1 /2/3

        NitriumResistance,  //Reduces damage from nitrium spikes and bolts from -5 to -3/-2/-1/immunity
        Harvester,      //Adds Harvester Icon to Tile Overview, which summarizes Tile Harvest Points for the character

        SpecialRose,    //Sacrifice resources for bonus damage. 10/25/50 percent bonus damage. 
        SpecialWolf,    //Heavy damage from ranged (greatGun is exempted). Total damage boost of 10/20/30 percent.
        SpecialDoc,     //Small temporary max health boost from healing others. 2/4/7 percent max heal value.
        SpecialSeven,   //Sacrifice max health for bonus damage (max of 30%) 10/20/30 percent bonus.
    }

    /// <summary>
    /// This is added to the base 10 HP only on Easy difficulty. It is a public static and can be
    /// changed at runtime, and the next read of HPGainedPerPerk picks up the change.
    /// </summary>
    public static int HPGainedPerPerkEasyBonus = 20;

    /// <summary>
    /// This is evaluated on every read and not cached, so it follows the current difficulty. On
    /// Easy it gives 10 + 20 = 30 HP per level; on any other difficulty it gives 10.
    /// ApplyPerkEffects and the HP tooltip both read it, so the preview and the applied gain agree.
    /// </summary>
    public static int HPGainedPerPerk { get { return SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy ? 10 + HPGainedPerPerkEasyBonus : 10; } }

    /// <summary>
    /// Returned by GetPurchaseCost only when the perk type has no case of its own.
    /// </summary>
    int defaultPerkTokenCost = 4;

    /// <summary>
    /// Picks the behaviour of this node in every instance method: the icon, the cost table, the
    /// CharacterInfo level field and the stat that is raised.
    /// </summary>
    public PerkType perkType;

    /// <summary>
    /// This caches the first name produced. Changing perkType or perkLevel after the first read of
    /// PerkName does not update it.
    /// </summary>
    string perkName = "";
    /// <summary>
    /// The English name with a roman numeral for perkLevel, such as "HP BOOST II", built on first
    /// access.
    /// </summary>
    public string PerkName { get { if (string.IsNullOrEmpty(perkName)) { perkName = GetPerkName(perkType, perkLevel); } return perkName; } }

    /// <summary>
    /// This is the tier this node stands for in the tree, used only for names. The character's real
    /// progress is read from CharacterInfo through GetPerkLevel.
    /// </summary>
    [Range(1, 5)]
    public int perkLevel = 1;

    /// <summary>
    /// When true, SetSprite greys the node and EvaluateLinkColors draws its lines in the locked
    /// colour. In both methods locked wins over purchased.
    /// </summary>
    public bool locked = false;
    /// <summary>
    /// Selects between the full-colour look and the "current value" tooltip text when true, and the
    /// dimmed look and the "after purchase" preview when false.
    /// </summary>
    public bool purchased = false;
    /// <summary>
    /// These are the prerequisite nodes. Init creates one line per entry, and the line at index i
    /// belongs to dependencies[i], a pairing that EvaluateLinkColors and
    /// GetDependentPathAsTransforms rely on.
    /// </summary>
    public Perk[] dependencies;

    /// <summary>
    /// Init fills this only when it is empty, so lines placed by hand in the inspector are kept and
    /// none are generated.
    /// </summary>
    public UILineRendererTransforms[] dependantConnections;   //multiple connections allows arbitrary pathing, technically deprecated however
    /// <summary>
    /// This line is optional. When set, it is coloured only by this perk's own locked flag and is
    /// returned by GetIndependentPathAsTransforms.
    /// </summary>
    public UILineRendererTransforms independentConnection;    //for pure unblocked pathing

    /// <summary>
    /// The icon sprites chosen by SetSprite. Several types share one sprite, for example all four
    /// stat boosts use iconStatsGeneric.
    /// </summary>
    public Sprite iconHarvestor;
    public Sprite iconHitPoints;
    public Sprite iconPowerMastery;
    public Sprite iconRegen;
    public Sprite iconStatsGeneric;
    public Sprite iconTileChannel;
    public Sprite iconJustice;
    public Sprite iconSpecial;

    /// <summary>
    /// The three images that SetSprite and the selection methods write to. The selected background
    /// is hidden by Init and toggled by ActivatedInUI and DeactivatedInUI.
    /// </summary>
    public Image imageIcon;
    public Image imageBackground;
    public Image imageBackgroundSelected;

    /// <summary>
    /// These are the background tints for each type. colorLocked is both the background of a locked
    /// node and the fallback tint when a type has no case in SetSprite. The four special types
    /// share colorSpecial.
    /// </summary>
    public Color colorLocked;
    public Color colorHP;
    public Color colorRegen;
    public Color colorBoostStrength;
    public Color colorBoostAgility;
    public Color colorBoostVitality;
    public Color colorBoostWill;
    public Color colorChannelVitality;
    public Color colorChannelWill;
    public Color colorChannelAgility;
    public Color colorChannelStrength;
    public Color colorOverchargeBoost;
    public Color colorPowerMastery;
    public Color colorSwiftJustice;
    public Color colorNitriumResistance;
    public Color colorHarvester;
    public Color colorSpecial;

    /// <summary>
    /// Its clickEvents delegate is wired to Clicked in Init, and its interactable flag is set by
    /// SetButtonInteractable.
    /// </summary>
    public UIButtonSimpleAnim buttonSimpleAnim;

	/// <summary>
	/// This is null until Init runs. Clicked and EvaluateLinkColors read it without a check, so
	/// they must not run before Init.
	/// </summary>
	public PerkControl perkControl { get; protected set; }

    /// <summary>
    /// A rich-text colour tag put in front of the numbers that the tooltip text highlights.
    /// </summary>
    const string perkHighlightColorString = "<color=#FFD95FFF>";

    /// <summary>
    /// Returns the token cost of the next level of this perk for the given character. The
    /// character's current level for this type picks an entry from a fixed table.
    /// </summary>
    public int GetPurchaseCost(CharacterInfo characterInfo)
    {
        int[] costArray;
        // Each case clamps the level into its table, so levels past the end keep paying the last
        // price and a negative level pays the first. For BoostAgility, level 0 costs 4, level 2
        // costs 5, and level 7 is clamped to index 3 and costs 6.
        switch (perkType)
        {
            case (PerkType.BoostAgility):
                costArray = new int[] { 4, 5, 5, 6 };
                return costArray[Mathf.Clamp(characterInfo.agilityBoostLevel, 0, costArray.Length - 1)];
            case (PerkType.BoostStrength):
                costArray = new int[] { 4, 5, 5, 6 };
                return costArray[Mathf.Clamp(characterInfo.strengthBoostLevel, 0, costArray.Length - 1)];
            case (PerkType.BoostVitality):
                costArray = new int[] { 4, 5, 5, 6 };
                return costArray[Mathf.Clamp(characterInfo.vitalityBoostLevel, 0, costArray.Length - 1)];
            case (PerkType.BoostWill):
                costArray = new int[] { 4, 5, 5, 6 };
                return costArray[Mathf.Clamp(characterInfo.willBoostLevel, 0, costArray.Length - 1)];

            case (PerkType.ChannelAgility):
                costArray = new int[] { 4, 4, 5, 5, 5 };
                return costArray[Mathf.Clamp(characterInfo.agilityAffinityLevel, 0, costArray.Length - 1)];
            case (PerkType.ChannelStrength):
                costArray = new int[] { 4, 4, 5, 5, 5 };
                return costArray[Mathf.Clamp(characterInfo.strengthAffinityLevel, 0, costArray.Length - 1)];
            case (PerkType.ChannelVitality):
                costArray = new int[] { 4, 4, 5, 5, 5 };
                return costArray[Mathf.Clamp(characterInfo.vitalityAffinityLevel, 0, costArray.Length - 1)];
            case (PerkType.ChannelWill):
                costArray = new int[] { 4, 4, 5, 5, 5 };
                return costArray[Mathf.Clamp(characterInfo.willAffinityLevel, 0, costArray.Length - 1)];

            case (PerkType.Harvester):
                costArray = new int[] { 3, 4, 5 };
                return costArray[Mathf.Clamp(characterInfo.harverstorLevel, 0, costArray.Length - 1)];

            case (PerkType.HP):
                costArray = new int[] { 3, 4, 4, 5, 5 };
                return costArray[Mathf.Clamp(characterInfo.hpBoostLevel, 0, costArray.Length - 1)];

            case (PerkType.NitriumResistance):
                costArray = new int[] { 3, 4, 5, 6 };
                return costArray[Mathf.Clamp(characterInfo.nitriumResistanceLevel, 0, costArray.Length - 1)];

            case (PerkType.OverchargeBoost):
                costArray = new int[] { 4, 5, 6 };
                return costArray[Mathf.Clamp(characterInfo.overchargeLevel, 0, costArray.Length - 1)];

            case (PerkType.PowerMastery):
                costArray = new int[] { 3, 4, 5 };
                return costArray[Mathf.Clamp(characterInfo.powerMasteryLevel, 0, costArray.Length - 1)];

            case (PerkType.Regen):
                costArray = new int[] { 3, 4, 4, 5, 5 };
                return costArray[Mathf.Clamp(characterInfo.regenLevel, 0, costArray.Length - 1)];

            case (PerkType.SwiftJustice):
                costArray = new int[] { 4, 5, 6 };
                return costArray[Mathf.Clamp(characterInfo.swiftJusticeLevel, 0, costArray.Length - 1)];

            // All four special perks index by the shared specialAbilityLevel and cost 8 at every
            // level.
            case (PerkType.SpecialRose):
                costArray = new int[] { 8, 8, 8 };
                return costArray[Mathf.Clamp(characterInfo.specialAbilityLevel, 0, costArray.Length - 1)];
            case (PerkType.SpecialWolf):
                costArray = new int[] { 8, 8, 8 };
                return costArray[Mathf.Clamp(characterInfo.specialAbilityLevel, 0, costArray.Length - 1)];
            case (PerkType.SpecialDoc):
                costArray = new int[] { 8, 8, 8 };
                return costArray[Mathf.Clamp(characterInfo.specialAbilityLevel, 0, costArray.Length - 1)];
            case (PerkType.SpecialSeven):
                costArray = new int[] { 8, 8, 8 };
                return costArray[Mathf.Clamp(characterInfo.specialAbilityLevel, 0, costArray.Length - 1)];
            // Reached only by a PerkType missing from the cases above. It logs the type and still
            // returns a usable cost.
            default:
                Debug.LogError("Fell back to default perk-cost for perk: " + perkType);
                return defaultPerkTokenCost;
        }
    }

    /// <summary>
    /// Editor-only drawing. It draws a yellow line in the Scene view from this node to each
    /// prerequisite, skipping empty slots in the array.
    /// </summary>
    protected void OnDrawGizmos()
    {
        // The checks on the array and on each entry let nodes with no prerequisites or with
        // unassigned slots draw without errors.
        if (dependencies != null)
        {
            Gizmos.color = Color.yellow;
            for (int i = 0; i < dependencies.Length; i++)
            {
                if (dependencies[i] != null)
                {
                    Gizmos.DrawLine(this.transform.position, dependencies[i].transform.position);
                }
            }
        }
    }

    /// <summary>
    /// Run before any use, and again when the tree is rebuilt (talent reset); Clicked stays
    /// subscribed once.
    /// </summary>
    public virtual void Init(PerkControl perkControl)
	{
		// Stored first, because the line creation below and the later Clicked and
		// EvaluateLinkColors calls all read perkControl.
		this.perkControl = perkControl;
		// Removing a delegate that is not subscribed does nothing in C#, so this remove-then-add
		// pair leaves exactly one Clicked handler however many times Init runs.
		buttonSimpleAnim.clickEvents -= this.Clicked;
		buttonSimpleAnim.clickEvents += this.Clicked;
        // Every node starts unselected. PerkControl marks one later through ActivatedInUI.
        imageBackgroundSelected.enabled = false;

        // The sprite is drawn from the locked and purchased values in place at the time of the
        // call. It must be called again after those flags change.
        SetSprite();

        // Lines are generated only on the first Init. On later calls the array is already filled,
        // so a rebuild reuses the existing lines and does not make duplicates.
        if (dependantConnections.Length == 0)
        {
            dependantConnections = new UILineRendererTransforms[dependencies.Length];
            for (int i = 0; i < dependencies.Length; i++)
            {
                // The new line is cloned from the PerkControl template and placed under the
                // template's parent at the local origin. SetAsFirstSibling makes the canvas draw
                // it before, and so beneath, the later siblings.
                UILineRendererTransforms newLine = GameObject.Instantiate(perkControl.uiLineRendererTemplate);
                newLine.transform.SetParent(perkControl.uiLineRendererTemplate.transform.parent);
                newLine.transform.localPosition = Vector3.zero;
                newLine.transform.SetAsFirstSibling();
                // The line runs from this node to prerequisite i, and it is stored at the same
                // index i.
                newLine.SetupSimpleLine(transform, dependencies[i].transform);
                dependantConnections[i] = newLine;
            }
        }
	}

    /// <summary>
    /// The button's click handler. It hands this node to PerkControl, which must have been set by
    /// Init.
    /// </summary>
    public void Clicked()
    {
        perkControl.PerkClicked(this);
    }

    /// <summary>
    /// Shows the highlight background. The only other change to it in this class is DeactivatedInUI
    /// or a fresh Init.
    /// </summary>
    public void ActivatedInUI()
    {
        imageBackgroundSelected.enabled = true;
    }

    public void DeactivatedInUI()
    {
        imageBackgroundSelected.enabled = false;
    }

    /// <summary>
    /// Recolours the prerequisite lines and the independent line from the locked flags of this node
    /// and its prerequisites. Call it after any locked flag changes, because nothing here reacts on
    /// its own.
    /// </summary>
    public void EvaluateLinkColors()
    {
        for (int i = 0; i < dependantConnections.Length; i++)
        {
            dependantConnections[i].color = perkControl.lineColorLocked;
            // A locked node keeps every prerequisite line in the locked colour, whatever the state
            // of its prerequisites.
            if (!locked)
            {
                for (int j = 0; j < dependencies.Length; j++)
                {
                    if (!dependencies[j].locked)
                    {
                        dependantConnections[j].color = perkControl.lineColorUnlocked;
                    }
                }
            }
        }


        // This line follows only this node's own locked flag and ignores the prerequisites.
        if (independentConnection != null)
        {
            if (locked)
            {
                independentConnection.color = perkControl.lineColorLocked;
            }
            else
            {
                independentConnection.color = perkControl.lineColorUnlocked;
            }
        }
    }

    /// <summary>
    /// Sets whether the button responds to clicks, separate from the locked and purchased visuals.
    /// </summary>
    public void SetButtonInteractable(bool isInteractable)
    {
        buttonSimpleAnim.interactable = isInteractable;
    }

    /// <summary>
    /// Chooses the icon and tint from perkType, then applies one of three looks: locked, available
    /// but not bought, or purchased. Call it again whenever locked or purchased changes.
    /// </summary>
    public void SetSprite()
    {
        // Starts as the locked colour, so a type with no case below gets the locked tint and keeps
        // the sprite it already had.
        Color iconColor = colorLocked;

        switch(perkType)
        {
            case (PerkType.BoostAgility):
                imageIcon.sprite = iconStatsGeneric;
                iconColor = colorBoostAgility;
                break;
            case (PerkType.BoostStrength):
                imageIcon.sprite = iconStatsGeneric;
                iconColor = colorBoostStrength;
                break;
            case (PerkType.BoostVitality):
                imageIcon.sprite = iconStatsGeneric;
                iconColor = colorBoostVitality;
                break;
            case (PerkType.BoostWill):
                imageIcon.sprite = iconStatsGeneric;
                iconColor = colorBoostWill;
                break;
            case (PerkType.ChannelAgility):
                imageIcon.sprite = iconTileChannel;
                iconColor = colorChannelAgility;
                break;
            case (PerkType.ChannelStrength):
                imageIcon.sprite = iconTileChannel;
                iconColor = colorChannelStrength;
                break;
            case (PerkType.ChannelVitality):
                imageIcon.sprite = iconTileChannel;
                iconColor = colorChannelVitality;
                break;
            case (PerkType.ChannelWill):
                imageIcon.sprite = iconTileChannel;
                iconColor = colorChannelWill;
                break;
            case (PerkType.Harvester):
                imageIcon.sprite = iconHarvestor;
                iconColor = colorHarvester;
                break;
            case (PerkType.HP):
                imageIcon.sprite = iconHitPoints;
                iconColor = colorHP;
                break;
            // NitriumResistance and OverchargeBoost use the tile-channel sprite, told apart only
            // by their tint.
            case (PerkType.NitriumResistance):
                imageIcon.sprite = iconTileChannel;
                iconColor = colorNitriumResistance;
                break;
            case (PerkType.OverchargeBoost):
                imageIcon.sprite = iconTileChannel;
                iconColor = colorOverchargeBoost;
                break;
            case (PerkType.PowerMastery):
                imageIcon.sprite = iconPowerMastery;
                iconColor = colorPowerMastery;
                break;
            case (PerkType.Regen):
                imageIcon.sprite = iconRegen;
                iconColor = colorRegen;
                break;
            case (PerkType.SwiftJustice):
                imageIcon.sprite = iconJustice;
                iconColor = colorSwiftJustice;
                break;

            case (PerkType.SpecialRose):
                imageIcon.sprite = iconSpecial;
                iconColor = colorSpecial;
                break;
            case (PerkType.SpecialWolf):
                imageIcon.sprite = iconSpecial;
                iconColor = colorSpecial;
                break;
            case (PerkType.SpecialDoc):
                imageIcon.sprite = iconSpecial;
                iconColor = colorSpecial;
                break;
            case (PerkType.SpecialSeven):
                imageIcon.sprite = iconSpecial;
                iconColor = colorSpecial;
                break;
        }

        // Multiplying a Unity Color by a Color multiplies each channel. This value therefore
        // halves red, green and blue and keeps the alpha.
        Color goldAlpha = new Color(0.5f,0.5f,0.5f,1);
        Color iconWhite = new Color(1,1,1,0.15f);

        // Locked is checked first, so a node that is both locked and purchased still shows as
        // locked.
        if (locked)
        {
            // A locked node shows the shared locked background and a faint white icon at 0.15
            // alpha.
            imageBackground.color = colorLocked;
            imageIcon.color = iconWhite;
        }
        else if (!purchased)
        {
            // An available node that is not bought shows its type tint at half brightness, for
            // example (1, 0.8, 0.2, 1) becomes (0.5, 0.4, 0.1, 1), with the same faint icon.
            imageBackground.color = iconColor * goldAlpha;
            imageIcon.color = iconWhite;
        }
        else
        {
            // A purchased node shows the full tint and an opaque white icon.
            imageBackground.color = iconColor;
            imageIcon.color = Color.white;
        }
        
    }

    /// <summary>
    /// Renames the GameObject to the English name and this node's own perkLevel, such as "CHANNEL
    /// WILL III". This makes nodes easy to tell apart in the hierarchy.
    /// </summary>
    public void SetGameobjectNameFromType()
    {
        gameObject.name = GetPerkName(perkType, perkLevel);
    }

    /// <summary>
    /// Gives the localized counterpart of GetPerkName, read from the I2 Localization generated
    /// terms. With nameOnly it returns the bare term; otherwise it adds a space and
    /// FormatPerkLevel, so HP at level 2 gives the HP term followed by " II".
    /// </summary>
    public static string GetPerkLocalisedName(PerkType perkType, int perkLevel, bool nameOnly = false)
    {
        string name = "";
        switch (perkType)
        {
            case PerkType.BoostAgility:             name = I2.Loc.ScriptLocalization.Perk_LightningReflexes.Name;          break;
            case PerkType.BoostStrength:            name = I2.Loc.ScriptLocalization.Perk_MuscularEnhancement.Name;        break;
            case PerkType.BoostVitality:            name = I2.Loc.ScriptLocalization.Perk_PhysicalEndurance.Name;                 break;
            case PerkType.BoostWill:                name = I2.Loc.ScriptLocalization.Perk_PsychicResiliance.Name;                 break;
            case PerkType.ChannelAgility:           name = I2.Loc.ScriptLocalization.Perk_ChannelAgility.Name;           break;
            case PerkType.ChannelStrength:          name = I2.Loc.ScriptLocalization.Perk_ChannelStrength.Name;          break;
            case PerkType.ChannelVitality:          name = I2.Loc.ScriptLocalization.Perk_ChannelVitality.Name;          break;
            case PerkType.ChannelWill:              name = I2.Loc.ScriptLocalization.Perk_ChannelWill.Name;          break;
            case PerkType.Harvester:                name = I2.Loc.ScriptLocalization.Perk_Harvester.Name;                  break;
            case PerkType.HP:                       name = I2.Loc.ScriptLocalization.Perk_HPBoost.Name;                  break;
            case PerkType.NitriumResistance:        name = I2.Loc.ScriptLocalization.Perk_NitriumResistance.Name;        break;
            case PerkType.OverchargeBoost:          name = I2.Loc.ScriptLocalization.Perk_OverchargeBoost.Name;            break;
            case PerkType.PowerMastery:             name = I2.Loc.ScriptLocalization.Perk_PowerMastery.Name;           break;
            case PerkType.Regen:                    name = I2.Loc.ScriptLocalization.Perk_GridHealing.Name;                     break;
            case PerkType.SwiftJustice:             name = I2.Loc.ScriptLocalization.Perk_SwiftJustice.Name;             break;
            case PerkType.SpecialRose:              name = I2.Loc.ScriptLocalization.Perk_Flanking.Name;                    break;
            case PerkType.SpecialWolf:              name = I2.Loc.ScriptLocalization.Perk_TrickShot.Name;                   break;
            case PerkType.SpecialDoc:               name = I2.Loc.ScriptLocalization.Perk_FatalBlow.Name;                     break;
            case PerkType.SpecialSeven:             name = I2.Loc.ScriptLocalization.Perk_LifeExchange.Name;                   break;
            default:                                name = ""; break;
        }

        // An empty result means either an unhandled type or a localization term that came back
        // empty. Both log the same error and return "".
        if (!string.IsNullOrEmpty(name))
        {
            if (nameOnly)
            {
                return name;
            }
            else
            {
                return name + " " + FormatPerkLevel(perkLevel);
            }
        }
        else
        {
            Debug.LogError("Unhandled PerkType when attempting to retrieve perk name!");
            return "";
        }
    }

    /// <summary>
    /// Holds the fixed English names, which feed PerkName, SetGameobjectNameFromType and the
    /// localization check. BoostWill at level 3 gives "PSYCHIC RESILIANCE III"; with nameOnly it
    /// gives just "PSYCHIC RESILIANCE".
    /// </summary>
    public static string GetPerkName(PerkType perkType, int perkLevel, bool nameOnly = false)
    {
        string name = "";
        switch (perkType)
        {
            case PerkType.BoostAgility:             name = "LIGHTNING REFLEXES";      break;
            case PerkType.BoostStrength:            name = "MUSCULAR ENHANCEMENT";    break;
            case PerkType.BoostVitality:            name = "PHYSICAL ENDURANCE";      break;
            case PerkType.BoostWill:                name = "PSYCHIC RESILIANCE";      break;
            case PerkType.ChannelAgility:           name = "CHANNEL AGILITY";         break;
            case PerkType.ChannelStrength:          name = "CHANNEL STRENGTH";        break;
            case PerkType.ChannelVitality:          name = "CHANNEL VITALITY";        break;
            case PerkType.ChannelWill:              name = "CHANNEL WILL";            break;
            case PerkType.Harvester:                name = "HARVESTER";               break;
            case PerkType.HP:                       name = "HP BOOST";                break;
            case PerkType.NitriumResistance:        name = "NITRIUM RESISTANCE";      break;
            case PerkType.OverchargeBoost:          name = "OVERCHARGE BOOST";        break;
            case PerkType.PowerMastery:             name = "POWER MASTERY";           break;
            case PerkType.Regen:                    name = "GRID HEALING";            break;
            case PerkType.SwiftJustice:             name = "SWIFT JUSTICE";           break;
            case PerkType.SpecialRose:              name = "FLANKING";                break;
            case PerkType.SpecialWolf:              name = "TRICK SHOT";              break;
            case PerkType.SpecialDoc:               name = "FATAL BLOW";              break;
            case PerkType.SpecialSeven:             name = "LIFE EXCHANGE";           break;
            default:                                name = ""; break;
        }

        // Any type without a case here produces an empty name, which is logged and returned as ""
        // and never gets a numeral added.
        if (!string.IsNullOrEmpty(name))
        {
            if (nameOnly)
            {
                return name;
            }
            else
            {
                return name + " " + FormatPerkLevel(perkLevel);
            }
        }
        else
        {
            Debug.LogError("Unhandled PerkType when attempting to retrieve perk name!");
            return "";
        }
    }

    /// <summary>
    /// A diagnostic that walks every PerkType and compares the English constant with the localized
    /// term, both without a level. The comparison is exact and ordinal, so any difference in case,
    /// spelling or language is reported as a mismatch.
    /// </summary>
    public static void DebugComparePerkNamestoLocalized()
    {
        // Enum.GetValues yields every member, so a newly added type with no name case shows up
        // here as a logged error from both lookups.
        foreach(PerkType type in Enum.GetValues(typeof(PerkType)))
        {
            string baseString = Perk.GetPerkName(type, 1, true);
            string locString = Perk.GetPerkLocalisedName(type, 1, true);
            Debug.Log("testing " + type.ToString());
            if (baseString != locString)
            {
                Debug.LogError("!!! mismatch in perk name/localized name:");
                Debug.Log("base " + baseString);
                Debug.Log("loc " + locString);
            }
        }
    }

    /// <summary>
    /// Returns the character's saved progress for the perk's type. This is distinct from
    /// perk.perkLevel, which only labels the node. It gives 0 for a type with no case.
    /// </summary>
    public static int GetPerkLevel(Perk perk, CharacterInfo characterInfo)
    {
        switch (perk.perkType)
        {
            case (PerkType.BoostAgility):               return characterInfo.agilityBoostLevel;
            case (PerkType.BoostStrength):              return characterInfo.strengthBoostLevel;
            case (PerkType.BoostVitality):              return characterInfo.vitalityBoostLevel;
            case (PerkType.BoostWill):                  return characterInfo.willBoostLevel;

            case (PerkType.ChannelAgility):             return characterInfo.agilityAffinityLevel;
            case (PerkType.ChannelStrength):            return characterInfo.strengthAffinityLevel;
            case (PerkType.ChannelVitality):            return characterInfo.vitalityAffinityLevel;
            case (PerkType.ChannelWill):                return characterInfo.willAffinityLevel;

            case (PerkType.Harvester):                  return characterInfo.harverstorLevel;
            case (PerkType.HP):                         return characterInfo.hpBoostLevel;
            case (PerkType.NitriumResistance):          return characterInfo.nitriumResistanceLevel;
            case (PerkType.OverchargeBoost):            return characterInfo.overchargeLevel;
            case (PerkType.PowerMastery):               return characterInfo.powerMasteryLevel;
            case (PerkType.Regen):                      return characterInfo.regenLevel;
            case (PerkType.SwiftJustice):               return characterInfo.swiftJusticeLevel;

            // The four special perks share one counter, so buying any of them raises the level
            // that all four report.
            case (PerkType.SpecialRose):                return characterInfo.specialAbilityLevel;
            case (PerkType.SpecialWolf):                return characterInfo.specialAbilityLevel;
            case (PerkType.SpecialDoc):                 return characterInfo.specialAbilityLevel;
            case (PerkType.SpecialSeven):               return characterInfo.specialAbilityLevel;
            default:
                return 0;
        }
    }

    /// <summary>
    /// The +3 that ApplyPerkEffects adds to a stat. The stat-boost tooltips read this same
    /// constant, so their preview numbers match the applied gain.
    /// </summary>
    const int perkStatBoostAmount = 3;
    /// <summary>
    /// The +1 that ApplyPerkEffects adds to a tile affinity. The channel tooltips preview the next
    /// value with a literal + 1 and do not read this constant.
    /// </summary>
    const int channelStatBoostAmount = 1;
    /// <summary>
    /// Builds the three tooltip strings for a perk as it applies to one character. The title is the
    /// localized name without a numeral. When perk.purchased is true the strings show the
    /// character's current value; otherwise they preview the value after one more level. The levels
    /// come from characterInfo, not from perk.perkLevel.
    /// </summary>
    public static void GetPerkDescription(Perk perk, CharacterInfo characterInfo, out string titleString, out string descriptionString, out string detailsString)
    {
        PerkType type = perk.perkType;
        int level = perk.perkLevel;
        PlayerType playerType = characterInfo.playerType;

        // The title is always the bare localized name. The description and details start empty, so
        // a type or level with no matching branch below returns empty text.
        titleString = GetPerkLocalisedName(type, level, true);
        descriptionString = "";
        detailsString = "";
        string firstPart = "";
        string secondPart = "";

        switch (type)
        {
            case (PerkType.BoostAgility):
                // The <NUM> token in the short description becomes the fixed +3 per level.
                descriptionString = I2.Loc.ScriptLocalization.Perk_LightningReflexes.Desc.Replace("<NUM>", perkStatBoostAmount.ToString());
                if (perk.purchased)
                {
                    firstPart = I2.Loc.ScriptLocalization.Perk_LightningReflexes_PartA.Purchased.Replace("<NUM>", perkHighlightColorString + characterInfo.agi.ToString());
                    // The extra bonus line is added only for the character class tied to this
                    // stat: Wolf for agility here, then Rose for strength, Doc for vitality and
                    // Seven for will. The bonus is worked out by
                    // CharacterStateControl.StatToBonus.
                    if (playerType == PlayerType.Wolf)
                    {
                        int bonus = CharacterStateControl.StatToBonus(characterInfo.agi);
                        firstPart += " " + I2.Loc.ScriptLocalization.Perk_LightningReflexes_WolfOnly.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>+" + bonus);
                    }
                }
                else
                {
                    // This is the preview before purchase. With agi 12, <OLD> becomes 12 and <NEW>
                    // becomes the highlighted 15, and a Wolf's bonus is computed from 15 rather
                    // than from 12.
                    firstPart = I2.Loc.ScriptLocalization.Perk_LightningReflexes_PartA.NotPurchased.Replace("<OLD>", characterInfo.agi.ToString()).Replace("<NEW>", perkHighlightColorString + (characterInfo.agi + perkStatBoostAmount));
                    if (playerType == PlayerType.Wolf)
                    {
                        int bonus = CharacterStateControl.StatToBonus(characterInfo.agi + perkStatBoostAmount);
                        firstPart += " " + I2.Loc.ScriptLocalization.Perk_LightningReflexes_WolfOnly.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>+" + bonus);
                    }
                }
                secondPart = I2.Loc.ScriptLocalization.Perk_LightningReflexes.PartB;
                // Stat boosts join part A and part B with a blank line between them. The other
                // types fill detailsString from a single term.
                detailsString = firstPart + "\n\n" + secondPart;
                break;
            case (PerkType.BoostStrength):
                descriptionString = I2.Loc.ScriptLocalization.Perk_MuscularEnhancement.Desc.Replace("<NUM>", perkStatBoostAmount.ToString());
                if (perk.purchased)
                {
                    firstPart = I2.Loc.ScriptLocalization.Perk_MuscularEnhancement_PartA.Purchased.Replace("<NUM>", perkHighlightColorString + characterInfo.str.ToString());
                    if (playerType == PlayerType.Rose)
                    {
                        int bonus = CharacterStateControl.StatToBonus(characterInfo.str);
                        firstPart += " " + I2.Loc.ScriptLocalization.Perk_MuscularEnhancement_RoseOnly.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>+" + bonus);
                    }
                }
                else
                {
                    firstPart = I2.Loc.ScriptLocalization.Perk_MuscularEnhancement_PartA.NotPurchased.Replace("<OLD>", characterInfo.str.ToString()).Replace("<NEW>", perkHighlightColorString + (characterInfo.str + perkStatBoostAmount));
                    if (playerType == PlayerType.Rose)
                    {
                        int bonus = CharacterStateControl.StatToBonus(characterInfo.str + perkStatBoostAmount);
                        firstPart += " " + I2.Loc.ScriptLocalization.Perk_MuscularEnhancement_RoseOnly.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>+" + bonus);
                    }
                }
                secondPart = I2.Loc.ScriptLocalization.Perk_MuscularEnhancement.PartB;
                detailsString = firstPart + "\n\n" + secondPart;
                break;
            case (PerkType.BoostVitality):
                descriptionString = I2.Loc.ScriptLocalization.Perk_PhysicalEndurance.Desc.Replace("<NUM>", perkStatBoostAmount.ToString());
                if (perk.purchased)
                {
                    firstPart = I2.Loc.ScriptLocalization.Perk_PhysicalEndurance_PartA.Purchased.Replace("<NUM>", perkHighlightColorString + characterInfo.vit.ToString());
                    if (playerType == PlayerType.Doc)
                    {
                        int bonus = CharacterStateControl.StatToBonus(characterInfo.vit);
                        firstPart += " " + I2.Loc.ScriptLocalization.Perk_PhysicalEndurance_DocOnly.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>+" + bonus);
                    }
                }
                else
                {
                    firstPart = I2.Loc.ScriptLocalization.Perk_PhysicalEndurance_PartA.NotPurchased.Replace("<OLD>", characterInfo.vit.ToString()).Replace("<NEW>", perkHighlightColorString + (characterInfo.vit + perkStatBoostAmount));
                    if (playerType == PlayerType.Doc)
                    {
                        int bonus = CharacterStateControl.StatToBonus(characterInfo.vit + perkStatBoostAmount);
                        firstPart += " " + I2.Loc.ScriptLocalization.Perk_PhysicalEndurance_DocOnly.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>+" + bonus);
                    }
                }
                secondPart = I2.Loc.ScriptLocalization.Perk_PhysicalEndurance.PartB;
                detailsString = firstPart + "\n\n" + secondPart;
                break;
            case (PerkType.BoostWill):
                descriptionString = I2.Loc.ScriptLocalization.Perk_PsychicResiliance.Desc.Replace("<NUM>", perkStatBoostAmount.ToString());
                if (perk.purchased)
                {
                    firstPart = I2.Loc.ScriptLocalization.Perk_PsychicResiliance_PartA.Purchased.Replace("<NUM>", perkHighlightColorString + characterInfo.wil.ToString());
                    if (playerType == PlayerType.Seven)
                    {
                        int bonus = CharacterStateControl.StatToBonus(characterInfo.wil);
                        firstPart += " " + I2.Loc.ScriptLocalization.Perk_PsychicResiliance_SevenOnly.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>+" + bonus);
                    }
                }
                else
                {
                    firstPart = I2.Loc.ScriptLocalization.Perk_PsychicResiliance_PartA.NotPurchased.Replace("<OLD>", characterInfo.wil.ToString()).Replace("<NEW>", perkHighlightColorString + (characterInfo.wil + perkStatBoostAmount));
                    if (playerType == PlayerType.Seven)
                    {
                        int bonus = CharacterStateControl.StatToBonus(characterInfo.wil + perkStatBoostAmount);
                        firstPart += " " + I2.Loc.ScriptLocalization.Perk_PsychicResiliance_SevenOnly.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>+" + bonus);
                    }
                }
                secondPart = I2.Loc.ScriptLocalization.Perk_PsychicResiliance.PartB;
                detailsString = firstPart + "\n\n" + secondPart;
                break;
            case (PerkType.ChannelAgility):
                descriptionString = I2.Loc.ScriptLocalization.Perk_ChannelAgility.Desc;
                if (perk.purchased)
                {
                    // Once purchased, the details show the current ranged tile affinity, for
                    // example +2.
                    detailsString = I2.Loc.ScriptLocalization.Perk_ChannelAgility.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>+" + characterInfo.rangedTileAffinity);
                }
                else
                {
                    // Before purchase, the details preview the affinity plus one. The wording is
                    // the Improved text when at least one level is already owned, and the Base
                    // text when none is.
                    if (characterInfo.agilityAffinityLevel > 0)
                    {
                        detailsString = I2.Loc.ScriptLocalization.Perk_ChannelAgility_NotPurchased.Improved.Replace("<BONUS>", "<color=#FFD95FFF>+" + (characterInfo.rangedTileAffinity + 1));
                    }
                    else
                    {
                        detailsString = I2.Loc.ScriptLocalization.Perk_ChannelAgility_NotPurchased.Base.Replace("<BONUS>", "<color=#FFD95FFF>+" + (characterInfo.rangedTileAffinity + 1));
                    }
                }
                break;
            case (PerkType.ChannelStrength):
                descriptionString = I2.Loc.ScriptLocalization.Perk_ChannelStrength.Desc;
                if (perk.purchased)
                {
                    detailsString = I2.Loc.ScriptLocalization.Perk_ChannelStrength.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>+" + characterInfo.meleeTileAffinity);
                }
                else
                {
                    if (characterInfo.strengthAffinityLevel > 0)
                    {
                        detailsString = I2.Loc.ScriptLocalization.Perk_ChannelStrength_NotPurchased.Improved.Replace("<BONUS>", "<color=#FFD95FFF>+" + (characterInfo.meleeTileAffinity + 1));
                    }
                    else
                    {
                        detailsString = I2.Loc.ScriptLocalization.Perk_ChannelStrength_NotPurchased.Base.Replace("<BONUS>", "<color=#FFD95FFF>+" + (characterInfo.meleeTileAffinity + 1));
                    }
                }
                break;
            case (PerkType.ChannelVitality):
                descriptionString = I2.Loc.ScriptLocalization.Perk_ChannelVitality.Desc;
                if (perk.purchased)
                {
                    detailsString = I2.Loc.ScriptLocalization.Perk_ChannelVitality.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>+" + characterInfo.heartTileAffinity);
                }
                else
                {
                    if (characterInfo.vitalityAffinityLevel > 0)
                    {
                        detailsString = I2.Loc.ScriptLocalization.Perk_ChannelVitality_NotPurchased.Improved.Replace("<BONUS>", "<color=#FFD95FFF>+" + (characterInfo.heartTileAffinity + 1));
                    }
                    else
                    {
                        detailsString = I2.Loc.ScriptLocalization.Perk_ChannelVitality_NotPurchased.Base.Replace("<BONUS>", "<color=#FFD95FFF>+" + (characterInfo.heartTileAffinity + 1));
                    }
                }
                break;
            case (PerkType.ChannelWill):
                descriptionString = I2.Loc.ScriptLocalization.Perk_ChannelWill.Desc;
                if (perk.purchased)
                {
                    detailsString = I2.Loc.ScriptLocalization.Perk_ChannelWill.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>+" + characterInfo.willTileAffinity);
                }
                else
                {
                    if (characterInfo.willAffinityLevel > 0)
                    {
                        detailsString = I2.Loc.ScriptLocalization.Perk_ChannelWill_NotPurchased.Improved.Replace("<BONUS>", "<color=#FFD95FFF>+" + (characterInfo.willTileAffinity + 1));
                    }
                    else
                    {
                        detailsString = I2.Loc.ScriptLocalization.Perk_ChannelWill_NotPurchased.Base.Replace("<BONUS>", "<color=#FFD95FFF>+" + (characterInfo.willTileAffinity + 1));
                    }
                }
                break;
            case (PerkType.Harvester):
                descriptionString = I2.Loc.ScriptLocalization.Perk_Harvester.Desc;
                // The Harvester number shown is 10, 9 or 8, taken straight from the character's
                // level.
                string num = "";
                if (perk.purchased)
                {
                    // Purchased: level 1 shows 10, level 2 shows 9, and any other level, including
                    // 3 and above, shows 8.
                    if (characterInfo.harverstorLevel == 1)
                        num = "10";
                    else if (characterInfo.harverstorLevel == 2)
                        num = "9";
                    else
                        num = "8";

                    detailsString = I2.Loc.ScriptLocalization.Perk_Harvester.Purchased.Replace("<NUM>", perkHighlightColorString + num);
                }
                else
                {
                    // Before purchase, level 0 previews 10 with the Base text, and levels 1 and 2
                    // preview 9 and 8 with the Improve text. At level 3 or above no branch matches
                    // and the details stay empty.
                    if (characterInfo.harverstorLevel == 0)
                    {
                        num = "10";
                        detailsString = I2.Loc.ScriptLocalization.Perk_Harvester_NotPurchased.Base.Replace("<NUM>", perkHighlightColorString + num);
                    }
                    else if (characterInfo.harverstorLevel == 1)
                    {
                        num = "9";
                        detailsString = I2.Loc.ScriptLocalization.Perk_Harvester_NotPurchased.Improve.Replace("<NUM>", perkHighlightColorString + num);
                    }
                    else if (characterInfo.harverstorLevel == 2)
                    {
                        num = "8";
                        detailsString = I2.Loc.ScriptLocalization.Perk_Harvester_NotPurchased.Improve.Replace("<NUM>", perkHighlightColorString + num);
                    }
                }
                break;
            case (PerkType.HP):
                // The description states the current per-level HP gain, so on Easy it reads 30 and
                // on other difficulties 10.
                descriptionString = I2.Loc.ScriptLocalization.Perk_HPBoost.Desc.Replace("<NUM>", HPGainedPerPerk.ToString());
                if (perk.purchased)
                {
                    detailsString = I2.Loc.ScriptLocalization.Perk_HPBoost.Purchased.Replace("<NUM>", perkHighlightColorString + characterInfo.maxHealth);
                }
                else
                {
                    // The preview shows current max health and the value after one purchase. For
                    // example, 100 becomes a highlighted 110 on Normal, or 130 on Easy.
                    detailsString = I2.Loc.ScriptLocalization.Perk_HPBoost.NotPurchased.Replace("<OLD>", characterInfo.maxHealth.ToString()).Replace("<NEW>", perkHighlightColorString + (characterInfo.maxHealth + HPGainedPerPerk));
                }
                break;
            case (PerkType.NitriumResistance):
                descriptionString = I2.Loc.ScriptLocalization.Perk_NitriumResistance.Desc;
                // Purchased levels 1 to 3 show damage of -3, -2 and -1, and level 4 shows the
                // immune text. Any other level leaves the details empty.
                if(perk.purchased)
                {
                    if (characterInfo.nitriumResistanceLevel == 1)
                        detailsString = I2.Loc.ScriptLocalization.Perk_NitriumResistance_Purchased.TakeDamage.Replace("<NUM>", "<color=#FFD95FFF>-3");
                    else if (characterInfo.nitriumResistanceLevel == 2)
                        detailsString = I2.Loc.ScriptLocalization.Perk_NitriumResistance_Purchased.TakeDamage.Replace("<NUM>", "<color=#FFD95FFF>-2");
                    else if (characterInfo.nitriumResistanceLevel == 3)
                        detailsString = I2.Loc.ScriptLocalization.Perk_NitriumResistance_Purchased.TakeDamage.Replace("<NUM>", "<color=#FFD95FFF>-1");
                    else if (characterInfo.nitriumResistanceLevel == 4)
                        detailsString = I2.Loc.ScriptLocalization.Perk_NitriumResistance_Purchased.Immune.Replace("<COL>", perkHighlightColorString);
                }
                else
                {
                    // Before purchase, each level previews the next step: level 0 shows -5 to -3,
                    // level 1 shows -3 to -2, level 2 shows -2 to -1, and level 3 shows the immune
                    // text. At levels of 4 or more the details stay empty.
                    if(characterInfo.nitriumResistanceLevel == 0)
                        detailsString = I2.Loc.ScriptLocalization.Perk_NitriumResistance_NotPurchased.TakeDamage.Replace("<OLD>", "<color=#FFD95FFF>-5").Replace("<NEW>", "-3");
                    else if (characterInfo.nitriumResistanceLevel == 1)
                        detailsString = I2.Loc.ScriptLocalization.Perk_NitriumResistance_NotPurchased.TakeDamage.Replace("<OLD>", "<color=#FFD95FFF>-3").Replace("<NEW>", "-2");
                    else if (characterInfo.nitriumResistanceLevel == 2)
                        detailsString = I2.Loc.ScriptLocalization.Perk_NitriumResistance_NotPurchased.TakeDamage.Replace("<OLD>", "<color=#FFD95FFF>-2").Replace("<NEW>", "-1");
                    else if (characterInfo.nitriumResistanceLevel == 3)
                        detailsString = I2.Loc.ScriptLocalization.Perk_NitriumResistance_NotPurchased.Immune.Replace("<COL>", perkHighlightColorString);
                }
                break;
            case (PerkType.OverchargeBoost):
                descriptionString = I2.Loc.ScriptLocalization.Perk_OverchargeBoost.Desc;
                // Purchased levels 1 and 2 use their own terms, and any other level, 3 or above,
                // uses the third term.
                if (perk.purchased)
                {
                    if (characterInfo.overchargeLevel == 1)
                        detailsString = I2.Loc.ScriptLocalization.Perk_OverchargeBoost_Purchased._1.Replace("<COL>", perkHighlightColorString);
                    else if (characterInfo.overchargeLevel == 2)
                        detailsString = I2.Loc.ScriptLocalization.Perk_OverchargeBoost_Purchased._2.Replace("<COL>", perkHighlightColorString);
                    else
                        detailsString = I2.Loc.ScriptLocalization.Perk_OverchargeBoost_Purchased._3.Replace("<COL>", perkHighlightColorString);
                }
                else
                {
                    // Before purchase, levels 0 to 2 pick the preview term for the next step.
                    // Level 3 or above leaves the details empty.
                    if (characterInfo.overchargeLevel == 0)
                        detailsString = I2.Loc.ScriptLocalization.Perk_OverchargeBoost_NotPurchased._0.Replace("<COL>", perkHighlightColorString);
                    else if (characterInfo.overchargeLevel == 1)
                        detailsString = I2.Loc.ScriptLocalization.Perk_OverchargeBoost_NotPurchased._1.Replace("<COL>", perkHighlightColorString);
                    else if (characterInfo.overchargeLevel == 2)
                        detailsString = I2.Loc.ScriptLocalization.Perk_OverchargeBoost_NotPurchased._2.Replace("<COL>", perkHighlightColorString);
                }
                break;
            case (PerkType.PowerMastery):
                descriptionString = I2.Loc.ScriptLocalization.Perk_PowerMastery.Desc;
                if (perk.purchased)
                {
                    // The number shown is the level itself: the current level once purchased, or
                    // the level plus one before purchase.
                    detailsString = I2.Loc.ScriptLocalization.Perk_PowerMastery.Purchased.Replace("<NUM>", "<color=#FFD95FFF>+" + characterInfo.powerMasteryLevel);
                }
                else
                {
                    detailsString = I2.Loc.ScriptLocalization.Perk_PowerMastery.NotPurchased.Replace("<NUM>", "<color=#FFD95FFF>+" + (characterInfo.powerMasteryLevel + 1));
                }
                break;
            case (PerkType.Regen):
                descriptionString = I2.Loc.ScriptLocalization.Perk_GridHealing.Desc;
                if (perk.purchased)
                {
                    // The purchased text shows the current regenLevel, and the preview shows
                    // regenLevel + 1.
                    detailsString = I2.Loc.ScriptLocalization.Perk_GridHealing.Purchased.Replace("<NUM>", perkHighlightColorString + characterInfo.regenLevel);
                }
                else
                {
                    detailsString = I2.Loc.ScriptLocalization.Perk_GridHealing.NotPurchased.Replace("<NUM>", perkHighlightColorString + (characterInfo.regenLevel + 1));
                }
                break;
            case (PerkType.SwiftJustice):
                descriptionString = I2.Loc.ScriptLocalization.Perk_SwiftJustice.Desc;
                if (perk.purchased)
                {
                    // The number falls by one per level: at swiftJusticeLevel 1 the purchased text
                    // shows 9, and before buying level 2 the preview shows 10 - 1 - 1 = 8.
                    detailsString = I2.Loc.ScriptLocalization.Perk_SwiftJustice.Purchased.Replace("<NUM>", perkHighlightColorString + (10 - characterInfo.swiftJusticeLevel));
                }
                else
                {
                    detailsString = I2.Loc.ScriptLocalization.Perk_SwiftJustice.NotPurchased.Replace("<NUM>", perkHighlightColorString + (10 - characterInfo.swiftJusticeLevel - 1));
                }
                break;

            case (PerkType.SpecialRose):
                descriptionString = I2.Loc.ScriptLocalization.Perk_Flanking.Desc;
                if (perk.purchased)
                {
                    // Flanking shows +10%, +25% and +50% for levels 1, 2 and 3 or more when
                    // purchased. Before purchase, levels 0, 1 and 2 or more preview the same three
                    // values.
                    if (characterInfo.specialAbilityLevel == 1)
                        detailsString = I2.Loc.ScriptLocalization.Perk_Flanking.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>+10%");
                    else if (characterInfo.specialAbilityLevel == 2)
                        detailsString = I2.Loc.ScriptLocalization.Perk_Flanking.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>+25%");
                    else
                        detailsString = I2.Loc.ScriptLocalization.Perk_Flanking.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>+50%");
                }
                else
                {
                    if (characterInfo.specialAbilityLevel == 0)
                        detailsString = I2.Loc.ScriptLocalization.Perk_Flanking.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>+10%");
                    else if (characterInfo.specialAbilityLevel == 1)
                        detailsString = I2.Loc.ScriptLocalization.Perk_Flanking.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>+25%");
                    else
                        detailsString = I2.Loc.ScriptLocalization.Perk_Flanking.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>+50%");
                }
                break;
            case (PerkType.SpecialWolf):
                descriptionString = I2.Loc.ScriptLocalization.Perk_TrickShot.Desc;
                if (perk.purchased)
                {
                    // Trick Shot follows the same pattern with 10%, 20% and 30%, written without a
                    // plus sign.
                    if (characterInfo.specialAbilityLevel == 1)
                        detailsString = I2.Loc.ScriptLocalization.Perk_TrickShot.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>10%");
                    else if (characterInfo.specialAbilityLevel == 2)
                        detailsString = I2.Loc.ScriptLocalization.Perk_TrickShot.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>20%");
                    else
                        detailsString = I2.Loc.ScriptLocalization.Perk_TrickShot.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>30%");
                }
                else
                {
                    if (characterInfo.specialAbilityLevel == 0)
                        detailsString = I2.Loc.ScriptLocalization.Perk_TrickShot.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>10%");
                    else if (characterInfo.specialAbilityLevel == 1)
                        detailsString = I2.Loc.ScriptLocalization.Perk_TrickShot.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>20%");
                    else
                        detailsString = I2.Loc.ScriptLocalization.Perk_TrickShot.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>30%");
                }
                break;
            case (PerkType.SpecialDoc):
                descriptionString = I2.Loc.ScriptLocalization.Perk_FatalBlow.Desc;
                if (perk.purchased)
                {
                    // Fatal Blow follows the same pattern with 2%, 4% and 7%.
                    if (characterInfo.specialAbilityLevel == 1)
                        detailsString = I2.Loc.ScriptLocalization.Perk_FatalBlow.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>2%");
                    else if (characterInfo.specialAbilityLevel == 2)
                        detailsString = I2.Loc.ScriptLocalization.Perk_FatalBlow.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>4%");
                    else
                        detailsString = I2.Loc.ScriptLocalization.Perk_FatalBlow.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>7%");
                }
                else
                {
                    if (characterInfo.specialAbilityLevel == 0)
                        detailsString = I2.Loc.ScriptLocalization.Perk_FatalBlow.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>2%");
                    else if (characterInfo.specialAbilityLevel == 1)
                        detailsString = I2.Loc.ScriptLocalization.Perk_FatalBlow.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>4%");
                    else
                        detailsString = I2.Loc.ScriptLocalization.Perk_FatalBlow.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>7%");
                }
                break;
            case (PerkType.SpecialSeven):
                descriptionString = I2.Loc.ScriptLocalization.Perk_LifeExchange.Desc;
                if (perk.purchased)
                {
                    // Life Exchange follows the same pattern with 10%, 20% and 30%.
                    if (characterInfo.specialAbilityLevel == 1)
                        detailsString = I2.Loc.ScriptLocalization.Perk_LifeExchange.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>10%");
                    else if (characterInfo.specialAbilityLevel == 2)
                        detailsString = I2.Loc.ScriptLocalization.Perk_LifeExchange.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>20%");
                    else
                        detailsString = I2.Loc.ScriptLocalization.Perk_LifeExchange.Purchased.Replace("<BONUS>", "<color=#FFD95FFF>30%");
                }
                else
                {
                    if (characterInfo.specialAbilityLevel == 0)
                        detailsString = I2.Loc.ScriptLocalization.Perk_LifeExchange.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>10%");
                    else if (characterInfo.specialAbilityLevel == 1)
                        detailsString = I2.Loc.ScriptLocalization.Perk_LifeExchange.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>20%");
                    else
                        detailsString = I2.Loc.ScriptLocalization.Perk_LifeExchange.NotPurchased.Replace("<BONUS>", "<color=#FFD95FFF>30%");
                }
                break;
        }

        // Placeholders are replaced after the switch, so text from any branch can name the
        // character. "<PLAYER>" cannot match inside "<PLAYERS>" because the closing bracket
        // differs, so the two replacements do not interfere.
        string playerTypeString = PlayerTypeText.GetPlayerName(playerType);
        descriptionString = descriptionString.Replace("<PLAYER>", playerTypeString);
        detailsString = detailsString.Replace("<PLAYER>", playerTypeString);
        // <PLAYERS> takes the possessive form of the character name from PlayerTypeText.
        descriptionString = descriptionString.Replace("<PLAYERS>", PlayerTypeText.GetPlayerNamePossessive(playerType));
        detailsString = detailsString.Replace("<PLAYERS>", PlayerTypeText.GetPlayerNamePossessive(playerType));
    }

    /// <summary>
    /// Groups each type for the tree: the stat boosts under Stats, the channel and special perks
    /// under Combat, Harvester, Overcharge, Power Mastery and Swift Justice under Grid, and HP,
    /// Nitrium Resistance and Regen under Health.
    /// </summary>
    public static PerkCategory GetCategory(PerkType perkType)
    {
        switch (perkType)
        {
            case PerkType.BoostAgility:         return PerkCategory.Stats;
            case PerkType.BoostStrength:        return PerkCategory.Stats;
            case PerkType.BoostVitality:        return PerkCategory.Stats;
            case PerkType.BoostWill:            return PerkCategory.Stats;

            case PerkType.ChannelAgility:       return PerkCategory.Combat;
            case PerkType.ChannelStrength:      return PerkCategory.Combat;
            case PerkType.ChannelVitality:      return PerkCategory.Combat;
            case PerkType.ChannelWill:          return PerkCategory.Combat;

            case PerkType.Harvester:            return PerkCategory.Grid;
            case PerkType.OverchargeBoost:      return PerkCategory.Grid;
            case PerkType.PowerMastery:         return PerkCategory.Grid;
            case PerkType.SwiftJustice:         return PerkCategory.Grid;

            case PerkType.HP:                   return PerkCategory.Health;
            case PerkType.NitriumResistance:    return PerkCategory.Health;
            case PerkType.Regen:                return PerkCategory.Health;

            case PerkType.SpecialRose:          return PerkCategory.Combat;
            case PerkType.SpecialWolf:          return PerkCategory.Combat;
            case PerkType.SpecialDoc:           return PerkCategory.Combat;
            case PerkType.SpecialSeven:         return PerkCategory.Combat;
        }

        // Any type without a case, including a value cast from an integer outside the enum, falls
        // back to Stats.
        return PerkCategory.Stats;//catch-all
    }

    /// <summary>
    /// Turns levels 1 to 5 into roman numerals. Any other value is written in decimal, so 6 gives
    /// "6" and 0 gives "0".
    /// </summary>
    static string FormatPerkLevel(int level)
    {
        if (level == 1) { return "I"; }
        else if (level == 2) { return "II"; }
        else if (level == 3) { return "III"; }
        else if (level == 4) { return "IV"; }
        else if (level == 5) { return "V"; }

        return level.ToString();
    }

	/// <summary>
	/// Returns the path points of the line to one prerequisite. An empty array gives a new empty
	/// list.
	/// </summary>
	public List<Transform> GetDependentPathAsTransforms (int index)
	{
		if (dependantConnections.Length == 0)
		{
			return new List<Transform>();
		}

		index = Mathf.Clamp(index, 0, dependantConnections.Length - 1);
		return dependantConnections[index].transforms;
	}

	/// <summary>
	/// Returns the independent line's path points, or a new empty list when no line is assigned.
	/// </summary>
	public List<Transform> GetIndependentPathAsTransforms ()
	{
		// A UnityEngine.Object tests false when it is null or destroyed, so a destroyed line also
		// gives the empty list.
		if (independentConnection)
		{	return independentConnection.transforms; }
		return new List<Transform>();
	}

	/// <summary>
	/// Public, so Unity still serializes it, but hidden from the inspector. This class never reads
	/// or writes it.
	/// </summary>
	[HideInInspector]
	public int debugDepth;

    /// <summary>
    /// Adds one level of this node's perk type to the saved stats of the given character and writes
    /// them back through SaveControl. It does not check cost, cap or prerequisites, so each call
    /// adds another level. It also changes only saved data: it does not set purchased or locked or
    /// redraw the node.
    /// </summary>
    public void ApplyPerkEffects(PlayerType character, bool save = true)
    {
        // An undefined character returns before anything is loaded or saved.
        if(character == PlayerType.Undefined)
        {
            return;
        }

        // Default stats are set up before loading, so LoadPlayerStats has a record to return even
        // for a character never saved before.
        SaveControl.instance.SetupDefaultCharacterStatsIfNecessary();
        // The stats are loaded fresh from SaveControl rather than taken as a CharacterInfo
        // argument, so the change applies to whatever is saved for this character at call time.
        CharacterInfo info = SaveControl.instance.LoadPlayerStats(character);

        // Each case raises the stat or affinity it affects, if any, and the matching level counter
        // that GetPurchaseCost, GetPerkLevel and the tooltips read. A type with no case saves the
        // stats unchanged.
        switch (perkType)
        {
            case (PerkType.BoostAgility):
                {
                    info.agi += perkStatBoostAmount;
                    info.agilityBoostLevel += 1;
                    break;
                }
            case (PerkType.BoostStrength):
                {
                    info.str += perkStatBoostAmount;
                    info.strengthBoostLevel += 1;
                    break;
                }
            case (PerkType.BoostVitality):
                {
                    info.vit += perkStatBoostAmount;
                    info.vitalityBoostLevel += 1;
                    break;
                }
            case (PerkType.BoostWill):
                {
                    info.wil += perkStatBoostAmount;
                    info.willBoostLevel += 1;
                    break;
                }
            case (PerkType.ChannelAgility):
                {
                    info.rangedTileAffinity += channelStatBoostAmount;
                    info.agilityAffinityLevel += 1;
                    break;
                }
            case (PerkType.ChannelStrength):
                {
                    info.meleeTileAffinity += channelStatBoostAmount;
                    info.strengthAffinityLevel += 1;
                    break;
                }
            case (PerkType.ChannelVitality):
                {
                    info.heartTileAffinity += channelStatBoostAmount;
                    info.vitalityAffinityLevel += 1;
                    break;
                }
            case (PerkType.ChannelWill):
                {
                    info.willTileAffinity += channelStatBoostAmount;
                    info.willAffinityLevel += 1;
                    break;
                }
            case (PerkType.Harvester):
                {
                    // Harvesting is switched on only on the first purchase, while the level is
                    // still 0. Later levels only raise the counter.
                    if (info.harverstorLevel == 0)
                    {
                        SaveControl.instance.SetPlayerHarvestEnabled(character, true);
                    }

                    info.harverstorLevel += 1;
                    break;
                }
            case (PerkType.HP):
                {
                    // The gain is read at purchase time, so a level bought on Easy adds 30 and is
                    // not adjusted if the difficulty changes later. For example, 100 max health
                    // becomes 130.
                    info.maxHealth += HPGainedPerPerk;
                    info.hpBoostLevel += 1;
                    break;
                }
            case (PerkType.NitriumResistance):
                {
                    info.nitriumResistanceLevel += 1;
                    break;
                }
            case (PerkType.OverchargeBoost):
                {
                    info.overchargeLevel += 1;
                    break;
                }
            case (PerkType.PowerMastery):
                {
                    info.powerMasteryLevel += 1;
                    break;
                }
            case (PerkType.Regen):
                {
                    info.regenLevel += 1;
                    break;
                }
            case (PerkType.SwiftJustice):
                {
                    info.swiftJusticeLevel += 1;
                    break;
                }
            // The four special types all raise the shared specialAbilityLevel.
            case (PerkType.SpecialRose):
                {
                    info.specialAbilityLevel += 1;
                    break;
                }
            case (PerkType.SpecialWolf):
                {
                    info.specialAbilityLevel += 1;
                    break;
                }
            case (PerkType.SpecialDoc):
                {
                    info.specialAbilityLevel += 1;
                    break;
                }
            case (PerkType.SpecialSeven):
                {
                    info.specialAbilityLevel += 1;
                    break;
                }
        }

        // The changed stats go back to SaveControl, and the save flag passed in is forwarded
        // unchanged.
        SaveControl.instance.SavePlayerStats(info, save);
    }
}
