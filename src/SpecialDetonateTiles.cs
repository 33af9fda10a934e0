/*
 * Implements a power where the player picks a tile type in a selection panel. Every tile of that
 * type on the grid then glows and explodes, damaging living characters near each one.
 * CharacterPowerActivated drives the sequence: it sorts the grid's tiles into five per-type lists,
 * waits for the panel's response, then runs GlowTiles and DetonateTiles on the chosen list, in
 * that order. The two coroutines share glowTriggers, which GlowTiles fills in tile order and
 * DetonateTiles reads by index. Damage per race comes from GetDamage, which scales one character
 * stat.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialDetonateTiles : SpecialPower
{
	/// <summary>
	/// Set from the panel's response during activation, to the type whose tiles are about to
	/// explode.
	/// </summary>
	public CollectibleType targetTileType;
	public bool showUI;
	
	// customizes damage amount
	public CharacterStat scaledByStat = CharacterStat.Willpower;
	
	/// <summary>
	/// Multipliers applied to the scaledByStat value by target race in GetDamage; damageScaleMutant
	/// is the one used for OUTSIDER.
	/// </summary>
	public float damageScaleOrganic = 0.25f;
	public float damageScaleCyber = 0.25f;
	public float damageScaleMutant = 0.25f;
	public float damageScaleObstacle = 0.25f;
	
	/// <summary>
	/// Delay in seconds between consecutive tiles, used both while glowing and while exploding.
	/// </summary>
	private const float TIME_BETWEEN_CHANGES = 0.15f;
	
	/// <summary>
	/// Shared between GlowTiles, which fills it in tile order, and DetonateTiles, which reads it by
	/// the same index and then clears it.
	/// </summary>
	private List<TriggerStandard> glowTriggers;
	
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.DetonateTiles;
	}
	
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.DetonateTiles;
	}
	
	public override string GetDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithAgility;
	}
	
	/// <summary>
	/// Fills the three race placeholders with live GetDamage values once a controller is attached;
	/// without one it falls back to the generic damage string.
	/// </summary>
	public override string GetDetailedDamageString()
	{
		if (characterStateController != null) {
			return I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail
				.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString())
				.Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString())
				.Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		}
		return GetDamageString();
	}
	
	public override string GetRangeString()
	{
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}
		
	public override IEnumerator CharacterPowerActivated()
	{
		yield return new WaitForSeconds(0.75f);
		
		// Marks the power as running until the end of the coroutine, on both the confirm path and
		// the cancel path.
		isActive = true;
		FieldElementTracker fieldTracker = characterStateController.GetComponent<FieldElementTracker>();
		if (fieldTracker) fieldTracker.DeactivateImmediately();
		
		// hide UI, show cancel button
		bool cancelButtonClicked = false;
		// The cancel button only sets this local flag and closes the panel; the flag is read after
		// the response loop ends to decide whether to pay and detonate.
		System.Action cancelAction = delegate() {
			cancelButtonClicked = true;
			UITransitionDetonateTilesSelect.instance.Cancel();
		};
		UITransitionSpecialCancel.instance.Activate(cancelAction);
		
		HideUI(true);
		
		// find all tiles on the field
		List<FieldElement> healthTiles = new List<FieldElement>();
		List<FieldElement> rangedTiles = new List<FieldElement>();
		List<FieldElement> willTiles = new List<FieldElement>();
		List<FieldElement> meleeTiles = new List<FieldElement>();
		List<FieldElement> nitriumTiles = new List<FieldElement>();
		
		GameField gameField = GameField.instance;
		int numCols = gameField.GameFieldCols;
		int numRows = gameField.GameFieldRows;
		FieldElement fieldElement = null;
		// Scans row by row, so each list holds its tiles in row-major order, which is also the
		// order they later glow and explode in. Empty cells, cells without a collectible and
		// collectibles of any other type are skipped.
		for (int row=0; row < numRows; row++) {
			for (int col=0; col < numCols; col++) {
				fieldElement = gameField.fieldElements[col, row];
				if (fieldElement != null) {
					Collectible collectible = fieldElement.GetCollectible();
					if (collectible) {
						if (collectible.type == CollectibleType.Health) {
							healthTiles.Add(fieldElement);
						} else if (collectible.type == CollectibleType.Melee) {
							meleeTiles.Add(fieldElement);
						} else if (collectible.type == CollectibleType.Nitrium) {
							nitriumTiles.Add(fieldElement);
						} else if (collectible.type == CollectibleType.Ranged) {
							rangedTiles.Add(fieldElement);
						} else if (collectible.type == CollectibleType.Will) {
							willTiles.Add(fieldElement);
						}
					}
				}
			}
		}
		
		// show select UI
		UITransitionDetonateTilesSelect.instance.Activate(meleeTiles.Count, rangedTiles.Count, healthTiles.Count, willTiles.Count, nitriumTiles.Count);
		
		// wait for response and cancel/select tiles
		while (UITransitionDetonateTilesSelect.instance.response == UITransitionDetonateTilesSelect.DetonateTileResponse.PENDING) {
			// Polls once per frame; the loop ends only when the panel's response is no longer
			// PENDING.
			yield return new WaitForEndOfFrame();
		}
		
		// select target tiles
		List<FieldElement> fieldElements = new List<FieldElement>();
		// A response matching none of the five types leaves fieldElements as the empty list
		// created above.
		if (UITransitionDetonateTilesSelect.instance.response == UITransitionDetonateTilesSelect.DetonateTileResponse.HEALTH) {
			
			targetTileType = CollectibleType.Health;
			fieldElements = healthTiles;
			
		} else if (UITransitionDetonateTilesSelect.instance.response == UITransitionDetonateTilesSelect.DetonateTileResponse.MELEE) {
			
			targetTileType = CollectibleType.Melee;
			fieldElements = meleeTiles;
			
		} else if (UITransitionDetonateTilesSelect.instance.response == UITransitionDetonateTilesSelect.DetonateTileResponse.RANGED) {
			
			targetTileType = CollectibleType.Ranged;
			fieldElements = rangedTiles;
			
		} else if (UITransitionDetonateTilesSelect.instance.response == UITransitionDetonateTilesSelect.DetonateTileResponse.WILL) {
			
			targetTileType = CollectibleType.Will;
			fieldElements = willTiles;
			
		} else if (UITransitionDetonateTilesSelect.instance.response == UITransitionDetonateTilesSelect.DetonateTileResponse.NITRIUM) {
			
			targetTileType = CollectibleType.Nitrium;
			fieldElements = nitriumTiles;
			
		}
		
		UITransitionSpecialCancel.instance.Deactivate();
		
		// check cancel
		if (!cancelButtonClicked) {
		
			// deduct power points
			PayCost();
			
			// initiate glow
			glowTriggers = new List<TriggerStandard>();
			// Cost is paid only on the confirm path. GlowTiles must finish before DetonateTiles,
			// because it builds the glowTriggers entries that DetonateTiles indexes per tile.
			yield return StartCoroutine(GlowTiles(fieldElements));
			
			yield return new WaitForSeconds(0.33f);
			
			yield return StartCoroutine(DetonateTiles(fieldElements));
		
		} else {
			
			Debug.Log("clicked cancel");
			UITransitionDetonateTilesSelect.instance.Deactivate();
		}
		
		ShowUI();
		
		isActive = false;
	}
	
	private IEnumerator GlowTiles(List<FieldElement> fieldElements)
	{
		List<TriggerStandard> glowFX = new List<TriggerStandard>();
		
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("DetonateTilesChargeUp", 1f);
		
		// Glows only tiles whose FX was available; glowTriggers keeps one entry per tile, null where
		// none was.
		// Each tile is staggered by TIME_BETWEEN_CHANGES.
		for (int i=0; i < fieldElements.Count; i++) {
			TriggerStandard tileFX = EnvironmentControl.instance.GetTileDetonationFX();
			
			glowTriggers.Add(tileFX);
			if(tileFX) {
				tileFX.transform.position = fieldElements[i].GetLocator().position;
				tileFX.Activate();
				glowFX.Add(tileFX);
			}
			
			yield return new WaitForSeconds(TIME_BETWEEN_CHANGES);
		}
		
		yield return null;
	}
	
	private IEnumerator DetonateTiles(List<FieldElement> fieldElements)
	{
		List<CharacterStateControl> allCharacters = MasterControl.instance.characterTurnList;
		
		for (int i=0; i < fieldElements.Count; i++) {
			// Explosion FX is chosen by the tile's current collectible type; a null result skips
			// the FX, but the damage below still applies.
			TriggerStandard tileFX = EnvironmentControl.instance.GetTileDetonationExplodeFX(fieldElements[i].GetCollectible().type);
			
			if(tileFX) {
				tileFX.transform.position = fieldElements[i].GetLocator().position;
				tileFX.Activate();
			}
			
			// glowTriggers[i] belongs to the same tile as fieldElements[i] because GlowTiles adds
			// exactly one entry per tile, in order.
			if (glowTriggers[i]) glowTriggers[i].Deactivate();
			
			// Every living character passing FieldElementInRange with 1 against this tile is hit,
			// so a character near two exploding tiles is hit once per tile. Characters immune to
			// powers only get the Immune label.
			for (int j = 0; j < allCharacters.Count; j++) {
				// find any that are in range
				if(allCharacters[j].IsAlive() && FieldElementInRange(allCharacters[j].characterFieldElement, fieldElements[i], 1)) {
					if (allCharacters[j].immuneToPowers) {
						UIPowerInfoSwipe.instance.ActivateOnCharacter(allCharacters[j].characterModelRef, I2.Loc.ScriptLocalization.Combat.Immune, false);
					} else {
						// Each hit runs as its own coroutine, so all hits for this tile start
						// without waiting on one another; the caster's model position is passed as
						// the source.
						StartCoroutine( allCharacters[j].ReceiveDamage(this, characterStateController.characterModelRef.transform.position, GetDamage(allCharacters[j].characterRace)) );
					}
				}
			}
			
			yield return new WaitForSeconds(TIME_BETWEEN_CHANGES);
		}
		
		// Emptied so the next activation starts from the fresh list built in
		// CharacterPowerActivated.
		glowTriggers.Clear();
		
		yield return null;
	}
	
	/// <summary>
	/// Reads the scaledByStat value and multiplies it by the race's scale; a race not listed keeps
	/// the full stat. Example: a stat of 41 against ORGANIC at 0.25 gives 10.25, rounded to 10.
	/// </summary>
	protected int GetDamage(CharacterRace race) {
		
		float damage = characterStateController.GetStat(scaledByStat);
		
		if (race == CharacterRace.ORGANIC) damage *= damageScaleOrganic;
		else if (race == CharacterRace.CYBER) damage *= damageScaleCyber;
		else if (race == CharacterRace.OUTSIDER) damage *= damageScaleMutant;
		else if (race == CharacterRace.OBSTACLE) damage *= damageScaleObstacle;
		
		return Mathf.RoundToInt(damage);
	}
	
}
