/*
 * A pickup on the field grid, addressed by column and row. Init stores the cell, and every visual
 * change (spawning, selection highlight, pickup) goes to the shared collectibleStaticMesh for that
 * cell, so Init must run before Spawn, SetSelected or PickedUp. Spawn sets the type, which then
 * drives both the collect sound and the label text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class Collectible : FieldElementObject
{
    public TriggerStandard triggerActivate;
    TriggerStandard tileSelectedFX;

    public int col { get; protected set; }
    public int row { get; protected set; }

    public CollectibleType type { get; private set; }

    internal void Init(int col, int row)
    {
        this.col = col;
        this.row = row;
    }

    internal void PlayCollectSFX()
    {
        // Each type has its own sound cue; a type not listed here plays nothing.
        switch (this.type)
        {
            case CollectibleType.Health:
                MasterAudio.PlaySound("HealthCollected");
                break;
            case CollectibleType.Melee:
                MasterAudio.PlaySound("MeleeCollected");
                break;
            case CollectibleType.Ranged:
                MasterAudio.PlaySound("RangeCollected");
                break;
            case CollectibleType.Will:
                MasterAudio.PlaySound("BrainCollected");
                break;
            case CollectibleType.Nitrium:
                MasterAudio.PlaySound("NitriumCollected");
                break;
        }
    }

    internal void PickedUp()
    {
        EnvironmentControl.instance.collectibleStaticMesh.PickupCollectible(col, row);
    }

    /// <summary>
    /// Hands this collectible to CollectibleControl for despawning; the Easer argument is not read.
    /// </summary>
    void PickedUpComplete(Easer easer)
    {
        CollectibleControl.instance.DespawnCollectible(this);
    }

    public override void SetSelected(bool setToSelected)
    {
        // Nothing happens unless the selection state changes, so repeated calls with the same
        // value play no sound and spawn no extra effect.
        if (setToSelected != this.isSelected)
        {
            if (setToSelected)
			{
                MasterAudio.PlaySound("TileSelect");
				// Selecting takes a tile-selected effect from EnvironmentControl and places it on
				// this collectible.
				tileSelectedFX = EnvironmentControl.instance.GetTileSelectedFX();
				tileSelectedFX.transform.position = transform.position;
				tileSelectedFX.Activate();
			}
			else
			{
				MasterAudio.PlaySound("TileDeselect");
			}
            EnvironmentControl.instance.collectibleStaticMesh.PickupSelected(col, row, setToSelected);

            this.isSelected = setToSelected;            
        }
    }

    internal void Spawn(CollectibleType collectibleType, float delay=0f)
    {
        // The type is recorded immediately, before the delayed mesh spawn, so calls that depend on
        // the type work during the delay.
        type = collectibleType;
        StartCoroutine(SpawnRoutine(collectibleType, delay));
    }

    IEnumerator SpawnRoutine(CollectibleType collectibleType, float delay)
    {
        yield return new WaitForSeconds(delay);
        EnvironmentControl.instance.collectibleStaticMesh.SpawnCollectible(col, row, collectibleType);

        triggerActivate.Activate();
    }

	public static string GetCollectibleTypeText(CollectibleType collectibleType)
	{
		switch (collectibleType)
		{
		    case CollectibleType.Melee:
		        // Each label wraps the localized tile name in a rich-text color tag, using the
		        // type's hex color from TTEColors.
		        return "<color=#" + TTEColors.instance.GetCollectibleColorHex(collectibleType) + ">" + I2.Loc.ScriptLocalization.TileType.Hand + "</color>";
		    case CollectibleType.Ranged:
                return "<color=#" + TTEColors.instance.GetCollectibleColorHex(collectibleType) + ">" + I2.Loc.ScriptLocalization.TileType.Eye + "</color>";
		    case CollectibleType.Health:
                return "<color=#" + TTEColors.instance.GetCollectibleColorHex(collectibleType) + ">" + I2.Loc.ScriptLocalization.TileType.Heart + "</color>";
		    case CollectibleType.Will:
                return "<color=#" + TTEColors.instance.GetCollectibleColorHex(collectibleType) + ">" + I2.Loc.ScriptLocalization.TileType.Mind + "</color>";
		    case CollectibleType.Nitrium:
                return "<color=#" + TTEColors.instance.GetCollectibleColorHex(collectibleType) + ">" + I2.Loc.ScriptLocalization.TileType.Nitrium + "</color>";
		    // An unhandled type logs an error and returns a placeholder label instead of throwing.
		    default:
		        Debug.LogError("Unhandled collectible type! Investigate this, did a new value get added to the enum?");
		        return "UNKNOWN!";
		}
	}
}
