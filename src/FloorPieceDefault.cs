using System.Collections.Generic;using System.Linq;
using UnityEngine;

/// <summary>
/// Floor piece that utilises a line renderer for showing arrow directions, and a floor material
/// for showing highlights.
/// </summary>
public class FloorPieceDefault : FloorPiece
{
    public override void ShowSelected(bool selected)
    {
        isSelected = selected;
        EvaluateMaterial();
    }

    public override void ItemOnMe(bool hasItem)
    {
        hasItemOnMe = hasItem;
        EvaluateMaterial();
    }

    /// <summary>
    /// Priority: the hide flag wins over everything while an item is present, then selection, then
    /// the item material; with no item and no selection the renderer is turned off.
    /// </summary>
    public override void EvaluateMaterial()
    {
        if (hasItemOnMe == true)
        {
            // Hiding the indicator also hides the selection highlight, because this branch is
            // checked before isSelected.
            if (hideItemOnMeIndicator == true)
            {
                // Show nothing if there is an item on top of this tile.
                floorRenderer.enabled = false;
            }
            else
            {
                if (isSelected == true)
                {
                    floorRenderer.enabled = true;
                    floorRenderer.sharedMaterial = selectedMaterial;
                }
                else
                {
                    floorRenderer.enabled = true;
                    floorRenderer.sharedMaterial = itemOnMeMaterial;
                }
            }
        }
        else
        {
            if (isSelected == true)
            {
                floorRenderer.enabled = true;
                floorRenderer.sharedMaterial = selectedMaterial;
            }
            else
            {
                floorRenderer.enabled = false;
                // The default material is assigned while the renderer is disabled, so it only
                // shows if something else re-enables the renderer.
                floorRenderer.sharedMaterial = defaultMaterial;
            }
        }
    }

    public override void CharacterTurnBegins()
    {
    }

    public override void CharacterTurnExecute()
    {
        // Executing a turn always clears the item indicator; it has to be set again afterwards if
        // an item is still on the tile.
        ItemOnMe(false);
    }

    public MeshRenderer floorRenderer;
    public Material defaultMaterial;
    public Material selectedMaterial;

    public Material itemOnMeMaterial;

    // State variables to keep track of current material indicator. 
    private bool isSelected;
    private bool hasItemOnMe;

    private TutorialPath tutorialVis;
}
