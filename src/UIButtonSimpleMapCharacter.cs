/*
 * Map marker button whose icon is picked from an activity icon type. SetupFromActivityType maps
 * each listed type to one inspector-assigned sprite and puts it on iconImage, while hover, press
 * and click behaviour come unchanged from UIButtonSimpleAnim. Any type the switch does not list
 * hides the button instead.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Rich button class detecting when a pointer enters or exits a specific assigned area
/// </summary>
public class UIButtonSimpleMapCharacter  : UIButtonSimpleAnim {

    /// <summary>
    /// Image whose sprite is replaced; it must be assigned before SetupFromActivityType is called
    /// with any listed type.
    /// </summary>
    public Image iconImage;

    /// <summary>
    /// Single-name sprites; spriteGeneric serves MissionGeneric.
    /// </summary>
    public Sprite spriteGeneric;
    public Sprite spriteRose;
    public Sprite spriteWolf;
    public Sprite spriteDoc;
    public Sprite spriteSeven;
    public Sprite spriteServitor;

    /// <summary>
    /// Two-name combinations, each used by the MissionXY type of the same names.
    /// </summary>
    public Sprite spriteRoseWolf;
    public Sprite spriteRoseDoc;
    public Sprite spriteRoseSeven;
    public Sprite spriteWolfDoc;
    public Sprite spriteWolfSeven;
    public Sprite spriteDocSeven;

    public Sprite spriteRoseWolfDoc;
    public Sprite spriteRoseWolfSeven;
    public Sprite spriteRoseDocSeven;
    public Sprite spriteWolfDocSeven;
    public Sprite spriteServitorRoseWolf;

    /// <summary>
    /// spriteRoseWolfDocSeven is used for MissionGroup, since this switch has no case named after
    /// all four.
    /// </summary>
    public Sprite spriteRoseWolfDocSeven;
    public Sprite spriteServitorRoseWolfDoc;


    /// <summary>
    /// Calling again replaces the sprite, but a button hidden by the default case stays hidden
    /// because no case reactivates the gameObject.
    /// </summary>
    public void SetupFromActivityType( MapActivityLocation.ActivityIconType activityType ){

        // Each listed case only assigns a sprite; a slot left empty in the inspector sets
        // iconImage.sprite to null rather than falling back to spriteGeneric.
        switch( activityType ){
            case MapActivityLocation.ActivityIconType.MissionRose:
                iconImage.sprite = spriteRose;
            break;
            case MapActivityLocation.ActivityIconType.MissionWolf:
                iconImage.sprite = spriteWolf;
                break;
            case MapActivityLocation.ActivityIconType.MissionDoc:
                iconImage.sprite = spriteDoc;
                break;
            case MapActivityLocation.ActivityIconType.MissionSeven:
                iconImage.sprite = spriteSeven;
                break;
            case MapActivityLocation.ActivityIconType.MissionRoseWolf:
                iconImage.sprite = spriteRoseWolf;
                break;
            case MapActivityLocation.ActivityIconType.MissionRoseDoc:
                iconImage.sprite = spriteRoseDoc;
                break;
            case MapActivityLocation.ActivityIconType.MissionRoseSeven:
                iconImage.sprite = spriteRoseSeven;
                break;
            case MapActivityLocation.ActivityIconType.MissionWolfDoc:
                iconImage.sprite = spriteWolfDoc;
                break;
            case MapActivityLocation.ActivityIconType.MissionWolfSeven:
                iconImage.sprite = spriteWolfSeven;
                break;
            case MapActivityLocation.ActivityIconType.MissionDocSeven:
                iconImage.sprite = spriteDocSeven;
                break;
            case MapActivityLocation.ActivityIconType.MissionRoseWolfDoc:
                iconImage.sprite = spriteRoseWolfDoc;
                break;
            case MapActivityLocation.ActivityIconType.MissionRoseWolfSeven:
                iconImage.sprite = spriteRoseWolfSeven;
                break;
            case MapActivityLocation.ActivityIconType.MissionRoseDocSeven:
                iconImage.sprite = spriteRoseDocSeven;
                break;
            case MapActivityLocation.ActivityIconType.MissionWolfDocSeven:
                iconImage.sprite = spriteWolfDocSeven;
                break;
            case MapActivityLocation.ActivityIconType.MissionGroup:
                iconImage.sprite = spriteRoseWolfDocSeven;
                break;
            case MapActivityLocation.ActivityIconType.MissionGeneric:
                iconImage.sprite = spriteGeneric;
                break;
            case MapActivityLocation.ActivityIconType.MissionServitorRoseWolf:
                iconImage.sprite = spriteServitorRoseWolf;
                break;
            case MapActivityLocation.ActivityIconType.MissionServitor:
                iconImage.sprite = spriteServitor;
                break;
            case MapActivityLocation.ActivityIconType.MissionServitorRoseWolfDoc:
                iconImage.sprite = spriteServitorRoseWolfDoc;
                break;
            // Any unlisted type, including a value cast from an out-of-range integer, deactivates
            // the whole gameObject rather than leaving the previous sprite showing.
            default:
                this.gameObject.SetActive(false);
                break;
        }

    }
}
