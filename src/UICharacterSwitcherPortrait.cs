/*
 * Shows the portrait matching a player type, swaps in the unknown-character material when the
 * character isn't known, and triggers the base tween with a delay only on first setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharacterSwitcherPortrait : UITransitionTween
{
    //------------------------------------------------
    // Public Members
    //------------------------------------------------
    public Image portraitRose;
    public Image portraitWolf;
    public Image portraitDoc;
    public Image portraitSeven;
    public Material characterUnknownMaterial;
    public float firstTimeDelay = 0.1f;

    //------------------------------------------------
    // Public Functions
    //------------------------------------------------
    public void SetNewCharacter(PlayerType playerType, bool firstTimeSetup, bool characterIsKnown)
    {
        // Exactly one portrait is enabled for the four known types; any other player type hides
        // all of them.
        portraitRose.gameObject.SetActive(playerType == PlayerType.Rose);
        portraitWolf.gameObject.SetActive(playerType == PlayerType.Wolf);
        portraitDoc.gameObject.SetActive(playerType == PlayerType.Doc);
        portraitSeven.gameObject.SetActive(playerType == PlayerType.Seven);

        // The material is set on all four portraits, hidden ones included, so a later switch shows
        // the correct state. Assigning null returns an Image to its default material.
        portraitRose.material = characterIsKnown ? null : characterUnknownMaterial;
        portraitWolf.material = characterIsKnown ? null : characterUnknownMaterial;
        portraitDoc.material = characterIsKnown ? null : characterUnknownMaterial;
        portraitSeven.material = characterIsKnown ? null : characterUnknownMaterial;

        if (firstTimeSetup)
        {
            activateDelay = firstTimeDelay;
        }
        else
        {
            activateDelay = 0f;
        }
        Activate();
    }

} // class
