/*
 * Displays one crafting recipe as a row. Populate stores the recipe, fills the title, description
 * and icon, refreshes the ingredient bars and owned count, and clears the selection highlight.
 * Refresh gives each scroll bar one ingredient in order and blanks any extra bars, enables the
 * refine button only when the recipe is affordable, and writes the owned count into a localized
 * label. Pressing refine calls CraftMe, which crafts and saves. Populate must run before Refresh,
 * RefreshButtonInteraction or CraftMe, because they use the stored recipe.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIRecipe : MonoBehaviour {

	public Text recipeTitle;
	public Text recipeDescription;
	public Image icon;
	public UIButtonSimpleTintSwap refineButton;
	public UIRecipeScrollBar[] scrollBars;
	public Text ownedLabel;
	public GameObject selectedGraphic;
	public Transform top;
	public Transform bottom;

	private Recipe recipeRef;

	void Awake()
	{
		refineButton.clickEvents += CraftMe;
	}

	public void CraftMe()
	{
		// Crafting is blocked while the tutorial flag is off. Otherwise the result screen gets the
		// recipe before Craft runs, and then the session counter rises and the game is saved.
		if( UIGemCrafting2.instance.tutorialRefineEnabled == false ) return;
		UIGemCraftingResult2.instance.ShowCraftingResult(recipeRef);
		recipeRef.Craft();
		UIGemCrafting2.instance.numItemsCraftedThisSession ++;
		SaveControl.instance.Save();
	}

	public void Refresh(Dictionary<string, int> gemsOwned)
	{
		int i = 0;

		for( i = 0; i < scrollBars.Length; i ++ )
		{
			if( i < recipeRef.ingredients.Length )
			{
				// The bar uses the shard count from save data, not from gemsOwned; for example, 3
				// shards against an amount of 5 shows "3/5".
				int numShards = ( SaveControl.instance.GetGemShards(recipeRef.ingredients[i].color) );

				scrollBars[i].SetContent(recipeRef.ingredients[i].color, numShards, recipeRef.ingredients[i].amount);

			}
			else
			{
				scrollBars[i].SetContentEmpty();
			}
		}


		if( recipeRef.CanAfford() )
		{
			refineButton.interactable = true;
		}
		else
		{
			refineButton.interactable = false;
		}


		string ownedDesc = I2.Loc.ScriptLocalization.UI.XOwned;
		// The "#" in the localized text becomes this recipe's gem count, or 0 when gemsOwned has
		// no entry for it.
		if( gemsOwned.ContainsKey(recipeRef.gemResourceName))
		{
			int n = gemsOwned[recipeRef.gemResourceName];
			ownedDesc = ownedDesc.Replace("#", n.ToString() );
			ownedLabel.text = ownedDesc;
		}
		else
		{
			ownedDesc = ownedDesc.Replace("#", "0" );
			ownedLabel.text = ownedDesc;
		}

	}

	public void RefreshButtonInteraction()
	{
		if( recipeRef.CanAfford() )
		{
			refineButton.interactable = true;
		}
		else
		{
			refineButton.interactable = false;
		}
	}

	public void Populate(Recipe r, Dictionary<string, int> gemsOwned)
	{
		recipeRef = r;

		recipeTitle.text = r.recipeName;
		recipeDescription.text = r.recipeDescription;
		icon.sprite = r.icon;
		Refresh(gemsOwned);

		Deselect();
	}

	/// <summary>
	/// Unlike RefreshButtonInteraction, this returns false when no recipe has been set yet.
	/// </summary>
	public bool CanAfford()
	{
		if( recipeRef == null ) return false;
		return recipeRef.CanAfford();
	}

	public void Select()
	{
        if(selectedGraphic)
            selectedGraphic.SetActive(true);
	}

	public void Deselect()
	{
        if (selectedGraphic)
            selectedGraphic.SetActive(false);
	}
}
