/*
 * Drives the gem screens through real clicks and checks the saved totals they leave behind. It
 * covers refining shards into gems, the refinery's shard counters, socketing a gem into a weapon
 * and taking it out, and melting a gem back into shards for credits. Each test starts a fresh map
 * with Rose, seeds SaveControl directly, opens a screen through its map button, then reads both
 * the widgets and SaveControl. Rows and inventory entries are found by the gem's resource name,
 * and Held reads the crafted-item inventory, so the tests compare counts rather than widget text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GemTests
{
	// The refinery as the map's refinery button opens it.
	static void OpenRefinery()
	{
		Play.Click(UITransitionMapNavigation.instance.refineryButton, 30);
	}

	/// <summary>
	/// Finds the refinery row whose recipe makes the gem; the recipe sits in a non-public field, so
	/// it is read by reflection. Single throws unless exactly one row matches, so a missing or
	/// duplicated recipe fails the test here.
	/// </summary>
	internal static UIRecipe Row(string gem)
	{
		System.Reflection.FieldInfo recipe = typeof(UIRecipe).GetField("recipeRef", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		return Object.FindObjectsOfType<UIRecipe>().Single(r => recipe.GetValue(r) is Recipe x && x.gemResourceName == gem);
	}

	/// <summary>
	/// A gem absent from the crafted-item inventory counts as 0 rather than throwing.
	/// </summary>
	static int Held(string gem)
	{
		int n;
		return SaveControl.instance.GetCraftedItemsInInventory().TryGetValue(gem, out n) ? n : 0;
	}

	[Fact]
	public void RefiningAGemSpendsItsShardsAndShowsTheGemMade()
	{
		ShopScene.NewMap(PlayerType.Rose);
		// Seven red shards against a five-shard recipe: the refine below leaves 7 - 5 = 2, too few
		// for a second gem, so the row's button is disabled once the result closes.
		SaveControl.instance.AddGemShards(Gem.GemColour.Red, 7);
		OpenRefinery();
		Play.Click(Row("RedDamageGem").refineButton, 30);
		Assert.Equal(2, SaveControl.instance.GetGemShards(Gem.GemColour.Red));
		Assert.Equal(1, Held("RedDamageGem"));
		Assert.True(UIGemCraftingResult2.instance.isActivated);

		Play.Click(UIGemCraftingResult2.instance.okButton, 30);
		Assert.False(UIGemCraftingResult2.instance.isActivated);
		Assert.False(Row("RedDamageGem").refineButton.interactable);
	}

	// The refinery counts each colour's shards up to what the player holds; left and opened again while it counts, it
	// still ends on that number at its plain size.
	[Fact]
	public void TheRefineryLeftAndOpenedAgainWhileItCountsShowsTheShardsHeld()
	{
		ShopScene.NewMap(PlayerType.Rose);
		SaveControl.instance.AddGemShards(Gem.GemColour.Red, 7);
		// The first visit gets only a short run before Back, so the counting is cut off midway;
		// the reopen then gets a long run so the counting can finish.
		Play.Click(UITransitionMapNavigation.instance.refineryButton, 10);
		Play.Click(UITransitionCharacterSwitcher.instance.backButton, 10);
		Play.Click(UITransitionMapNavigation.instance.refineryButton, 120);
		Assert.True(UIGemCrafting2.instance.isActivated);
		UIGemCraftingQuantity red = UIGemCrafting2.instance.uiGemCraftingQuantities.Single(q => q.gemColor == Gem.GemColour.Red);
		Assert.Equal("7", red.shardQuantity.text);
		// Another colour's label gives the plain size that the red label must end at.
		Assert.Equal(UIGemCrafting2.instance.uiGemCraftingQuantities.First(q => q.gemColor != Gem.GemColour.Red).shardQuantity.transform.localScale, red.shardQuantity.transform.localScale);
	}

	// The info hub as the map's info button opens it, then its weapons tab; Rose holds a two-socket blade and a red gem.
	static UIWeaponInfo OpenWeaponsTab()
	{
		ShopScene.NewMap(PlayerType.Rose);
		SaveControl.instance.SetWeaponSocketsEnabled(true, false);
		SaveControl.instance.AddWeapon(new WeaponInfo(Resources.Load<Weapon>("Prefabs/WeaponObjects/RoseHarmonyBlade")), PlayerType.Rose);
		SaveControl.instance.SetEquippedWeapon(PlayerType.Rose, "RoseHarmonyBlade");
		SaveControl.instance.AddCraftedItem("RedDamageGem");
		Play.Click(UITransitionMapNavigation.instance.infoButton, 30);
		Play.Click(UIInfoNavBar.instance.weaponsButton, 30);
		return UIWeaponInfo.instance;
	}

	// The inventory's entry of the gem.
	internal static UIItem Item(string gem)
	{
		// activeInHierarchy skips entries hidden under closed panels, and the itemRef test skips
		// entries with no item (Unity's bool also treats a destroyed object as false); Single then
		// needs exactly one visible entry for the gem.
		return Object.FindObjectsOfType<UIItem>().Single(i => i.gameObject.activeInHierarchy && i.itemRef && i.itemRef.name == gem);
	}

	static List<string> SocketedGems()
	{
		return SaveControl.instance.GetWeaponInfoFor(PlayerType.Rose, "RoseHarmonyBlade").itemIDs;
	}

	[Fact]
	public void AGemPickedFromTheInventoryGoesIntoTheClickedSocketAndComesBackOut()
	{
		UIWeaponInfo info = OpenWeaponsTab();
		Assert.True(info.isActivated);
		// Clicking the empty socket opens the inventory to choose its gem.
		Play.Click(info.itemSockets[0], 30);
		Assert.True(UIItemInventory.instance.isActivated);
		Play.Click(Item("RedDamageGem"), 60);
		Assert.Equal(new[] { "RedDamageGem" }, SocketedGems());
		Assert.Equal("+1 damage to every attack", info.weaponGemEffects[0].text);
		// A socketed gem is no longer held: the one red gem moved from the inventory into the
		// socket.
		Assert.Equal(0, Held("RedDamageGem"));
		Assert.False(UIItemInventory.instance.isActivated);

		Play.Click(info.itemSockets[0], 30);
		Assert.Empty(SocketedGems());
		Play.Click(UITransitionCharacterSwitcher.instance.backButton, 30);
		// The held count is read after Back, once the weapons screen has closed.
		Assert.Equal(1, Held("RedDamageGem"));
	}

	static void Meltdown(string gem)
	{
		Play.Click(UIGemCrafting2.instance.gemMeltdownButton, 30);
		Play.Click(Item(gem), 30);
	}

	[Fact]
	public void MeltingAGemDownCostsCreditsAndGivesItsShardsBack()
	{
		ShopScene.NewMap(PlayerType.Rose);
		SaveControl.instance.SetGemMeltdownUnlocked(true);
		// 600 credits against a meltdown that costs 500 leaves 600 - 500 = 100, and the blue gem
		// returns 3 blue and 2 red shards.
		SaveControl.instance.SetMoney(600);
		SaveControl.instance.AddCraftedItem("BlueVitalityGem");
		OpenRefinery();
		Meltdown("BlueVitalityGem");
		Play.Click(UITransitionGemRefundConfirm.instance.buttonYes, 60);
		Play.Click(UITransitionGemRefundResult.instance.buttonOK, 60);
		Assert.Equal(100, SaveControl.instance.GetMoney());
		Assert.Equal(0, Held("BlueVitalityGem"));
		Assert.Equal(3, SaveControl.instance.GetGemShards(Gem.GemColour.Blue));
		Assert.Equal(2, SaveControl.instance.GetGemShards(Gem.GemColour.Red));
	}

	[Fact]
	public void RefiningNeedsEveryShardOfTheRecipeAndMeltdownNeedsTheCredits()
	{
		ShopScene.NewMap(PlayerType.Rose);
		SaveControl.instance.SetGemMeltdownUnlocked(true);
		// One credit short of the 500 a meltdown costs, so the refund confirm never opens and the
		// gem, credits and shards are unchanged.
		SaveControl.instance.SetMoney(499);
		// Three blue and one red shard do not meet the blue gem's recipe, so refining it changes
		// nothing and shows no result.
		SaveControl.instance.AddGemShards(Gem.GemColour.Blue, 3);
		SaveControl.instance.AddGemShards(Gem.GemColour.Red, 1);
		SaveControl.instance.AddCraftedItem("RedDamageGem");
		OpenRefinery();
		Play.Click(Row("BlueVitalityGem").refineButton, 30);
		Assert.Equal(0, Held("BlueVitalityGem"));
		Assert.Equal(3, SaveControl.instance.GetGemShards(Gem.GemColour.Blue));
		Assert.False(UIGemCraftingResult2.instance.isActivated);

		Meltdown("RedDamageGem");
		Assert.False(UITransitionGemRefundConfirm.instance.isActivated);
		Assert.Equal(1, Held("RedDamageGem"));
		Assert.Equal(499, SaveControl.instance.GetMoney());
		Assert.Equal(1, SaveControl.instance.GetGemShards(Gem.GemColour.Red));
	}
}
