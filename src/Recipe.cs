using UnityEngine;

/// <summary>
/// A refinery recipe: the shards it costs (colour and amount) and the crafted gem it makes (gemResourceName, a prefab
/// under Prefabs/Gems). Shards and crafted gems are kept by SaveControl.
/// </summary>
[System.Serializable]
public class Recipe
{
	[System.Serializable]
	public class Ingredient
	{
		public Gem.GemColour color;
		public int amount;
	}

	public string gemResourceName;
	public Ingredient[] ingredients = new Ingredient[0];
	public string recipeName;
	public string recipeDescription;
	public Sprite icon;

	// Name, description and icon come from the gem the recipe makes.
	public void Init()
	{
		CraftedGem gem = CraftedGem.LoadCraftedGem(gemResourceName);
		if (gem)
		{
			recipeName = gem.GetLocalizedName();
			recipeDescription = gem.GetLocalizedDescription();
			icon = gem.icon;
		}
	}

	public bool CanAfford()
	{
		for (int i = 0; i < ingredients.Length; i++)
		{
			if (SaveControl.instance.GetGemShards(ingredients[i].color) < ingredients[i].amount)
			{
				return false;
			}
		}
		return true;
	}

	// Spends the shards and adds the gem; without enough shards nothing changes.
	public void Craft()
	{
		if (!CanAfford())
		{
			return;
		}
		for (int i = 0; i < ingredients.Length; i++)
		{
			SaveControl.instance.AddGemShards(ingredients[i].color, -ingredients[i].amount);
		}
		SaveControl.instance.AddCraftedItem(gemResourceName, false);
	}
}
