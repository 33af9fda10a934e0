/*
 * Scatters up to numMines hover mines onto random empty field elements. A placement test rejects
 * tiles with a justice token or within 2 units of any character in the turn list. Each chosen tile
 * is cleared of its collectible and object before a mine is loaded from mineResourcePath and
 * initialised there, starting from the caster's position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialMineField : SpecialPower
{
	public override string GetPowerName()
	{
		return "Minefield";
	}

	public override string GetDescription()
	{
		return "PLACEHOLDER DESCRIPTION";
	}

	public override IEnumerator CharacterPowerActivated()
	{
		this.PayCost();
		GameField.IsValidFieldElement mineTest = delegate(FieldElement fieldElement)
		{
			// The distance check uses 3D positions, so a tile counts as too close when it lies
			// within 2 units of any character's model, friend or foe.
			foreach (CharacterStateControl characterStateControl in MasterControl.instance.characterTurnList)
			{
				if (Vector3.Distance(characterStateControl.characterModelRef.transform.position, fieldElement.transform.position) <= 2f)
				{
					return false;
				}
			}
			return !fieldElement.HasJusticeToken();
		};
		yield return new WaitForSeconds(0.1f);
		for (int i = 0; i < this.numMines; i++)
		{
			FieldElement randomEmptyFieldElement = GameField.instance.GetRandomEmptyFieldElement(mineTest);
			// When no tile passes the test a null comes back and that mine is skipped, so fewer
			// than numMines may be placed.
			if (!(randomEmptyFieldElement == null))
			{
				// A collectible on the tile is picked up before the tile's object is removed, so
				// it is collected rather than just lost with the object.
				Collectible collectible = randomEmptyFieldElement.GetCollectible();
				if (collectible)
				{
					collectible.PickedUp();
				}
				randomEmptyFieldElement.RemoveObject();
				HoverMineStateControl hoverMineStateControl = this.InstantiateHoverMine();
				if (hoverMineStateControl)
				{
					// initPosition must be set before Init, which receives the destination
					// element.
					hoverMineStateControl.initPosition = this.characterStateController.characterModelRef.transform.position;
					hoverMineStateControl.Init(randomEmptyFieldElement);
				}
				yield return new WaitForEndOfFrame();
			}
		}
		yield return new WaitForSeconds(1f);
		yield break;
	}

	/// <summary>
	/// Loads the prefab from Resources and returns its HoverMineStateControl, or null if nothing
	/// could be instantiated. splashDamage is overridden only when setMineDamageValue is positive,
	/// so the default of -1 keeps the prefab's own value.
	/// </summary>
	public HoverMineStateControl InstantiateHoverMine()
	{
		GameObject gameObject = null;
		gameObject = (UnityEngine.Object.Instantiate(Resources.Load(this.mineResourcePath)) as GameObject);
		if (gameObject)
		{
			HoverMineStateControl component = gameObject.GetComponent<HoverMineStateControl>();
			if (this.setMineDamageValue > 0)
			{
				component.splashDamage = this.setMineDamageValue;
			}
			return component;
		}
		return null;
	}

	protected virtual IEnumerator PowerAction()
	{
		yield break;
	}

	[Header("Set to positive value to override default damage of mines")]
	public int setMineDamageValue = -1;

	public SpecialMineField.MineDeployBehaviour deployBehaviour;

	public int numMines = 4;

	public string mineResourcePath;

	[Serializable]
	public enum MineDeployBehaviour
	{
		DIFFERENT_COLOURS,
		SAME_COLOURS
	}
}
