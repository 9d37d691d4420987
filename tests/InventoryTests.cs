/*
 * Exercises the shared InventoryMaintainer singleton and the WorldVariableLink through objects
 * laid out by SceneTest, whose constructor empties the host, the shop database and the saved
 * inventory before each test. The inventory tests cover counts, equipment, saving to PlayerPrefs,
 * export and import, and pushing counts to world variables and count texts. The link tests check
 * that world variable changes, messages and "name|value" strings reach funds, consumables and
 * texts.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using SIS;
using UnityEngine;
using Xunit;

public class InventoryTests : SceneTest
{
	/// <summary>
	/// C# runs this initializer before the SceneTest constructor, but the singleton is the same
	/// object that constructor then resets, so the field still sees the cleared inventory.
	/// </summary>
	InventoryMaintainer inventory = InventoryMaintainer.Instance;

	[Fact]
	public void ConsumablesMatchIdsIgnoringCaseReadNegativeAsZeroAndSaveEachChange()
	{
		// The id is matched across cases: 3 added as "Bomb", 1 used as "BOMB", so "bomb" reads 3 -
		// 1 = 2, and the saved JSON already holds that count.
		inventory.UpdateConsumables("Bomb", 3);
		inventory.UseConsumable("BOMB", 1);
		Assert.Equal(2, inventory.GetConsumableCount("bomb"));
		Assert.True(inventory.HasConsumable("bOMb"));
		Assert.Contains("\"itCnt\":2", PlayerPrefs.GetString("PrefsAllItems"));

		// Using 5 of the remaining 2 and adding -4 to a new id both read back as 0, and an id
		// never added reads 0 and is not held.
		inventory.UseConsumable("bomb", 5);
		inventory.UpdateConsumables("shield", -4);
		Assert.Equal(0, inventory.GetConsumableCount("bomb"));
		Assert.Equal(0, inventory.GetConsumableCount("shield"));
		Assert.Equal(0, inventory.GetConsumableCount("unknown"));
		Assert.False(inventory.HasConsumable("unknown"));
	}

	[Fact]
	public void EquipmentIsAddedOnceAndOneIsCurrentPerAttachPoint()
	{
		// Adding the same id twice leaves one entry, and a second id set on the same attach point
		// replaces the first, even though hat_blue was never added.
		inventory.AddEquipment("hat_red");
		inventory.AddEquipment("hat_red");
		inventory.SetCurrentEquipment("head", "hat_red");
		inventory.SetCurrentEquipment("head", "hat_blue");

		Assert.Single(inventory.equippableItems);
		Assert.True(inventory.HasEquipment("hat_red"));
		// Unlike consumables, equipment ids are matched case-sensitively.
		Assert.False(inventory.HasEquipment("HAT_RED"));
		Assert.Equal("hat_blue", Assert.Single(inventory.currentEquipped).equipmentId);
	}

	[Fact]
	public void ManagerReloadsTheSavedInventoryAndResetClearsIt()
	{
		InventoryMaintainerManager manager = Add<InventoryMaintainerManager>();
		inventory.UpdateConsumables("bomb", 2);
		// Only the in-memory list is emptied, so the count of 2 must come back from PlayerPrefs.
		inventory.consumableItems.Clear();

		manager.ReadFromPrefs();
		Assert.Equal(2, manager.inventory.GetConsumableCount("bomb"));

		inventory.ResetData();
		Assert.Empty(inventory.consumableItems);
		Assert.False(PlayerPrefs.HasKey("PrefsAllItems"));
	}

	[Fact]
	public void ImportRestoresTheListsAndRebuysOwnedEquipmentLeavingTheWorldVariablesFunds()
	{
		Catalog();
		inventory.UpdateConsumables("bomb", 2);
		inventory.AddEquipment("hat_red");
		// hat_unknown is not in the catalog, yet Export still lists it after hat_red, in the order
		// added.
		inventory.AddEquipment("hat_unknown");
		string exported = inventory.Export();
		Assert.Contains("\"e\":[\"hat_red\",\"hat_unknown\"]", exported);
		inventory.ResetData();
		// Funds are set to 999 directly, while the world variables hold 40 coins and 2 gems. After
		// the import, funds must equal the world variables. hat_red (100 coins) counts as
		// purchased, and the id missing from the catalog does not.
		Variable("Coins", 40);
		Variable("Gems", 2);
		DBManager.SetFunds("Coins", 999);

		inventory.Import(exported);

		Assert.Equal(2, inventory.GetConsumableCount("bomb"));
		Assert.True(DBManager.isPurchased("hat_red"));
		Assert.False(DBManager.isPurchased("hat_unknown"));
		Assert.Equal(40, DBManager.GetFunds("Coins"));
		Assert.Equal(2, DBManager.GetFunds("Gems"));
	}

	[Fact]
	public void SetInventoryValuesSendsEachCountToItsWorldVariableAndCountText()
	{
		InGameWorldVariable bomb = Variable("bomb", 0);
		var text = Tmp();
		var updates = new List<(int, int)>();
		// The count text follows the "bomb" variable, and its listener records each (change,
		// count) pair it is sent.
		var countText = Add<InventoryCountText>("textMesh", text, "variableName", "bomb", "onUpdated", new InventoryCountText.UpdateInventoryEvent());
		countText.onUpdated.AddListener((change, count) => updates.Add((change, count)));
		inventory.UpdateConsumables("bomb", 4);

		// The stored 4 must reach the world variable and the text, and reach the listener exactly
		// once as change 0 with count 4.
		inventory.SetInventoryValues();

		Assert.Equal(4, bomb.CurrentIntValue);
		Assert.Equal("4", text.text);
		Assert.Equal((0, 4), Assert.Single(updates));
	}
}

public class WorldVariableTests : SceneTest
{
	[Fact]
	public void AvailableItemsAreTheConsumableVirtualIdPrefixes()
	{
		Catalog();

		// Only bomb_5 and bomb_10 are consumable virtual items, and their shared prefix yields
		// "bomb" once.
		Assert.Equal(new[] { "bomb" }, Add<WorldVariableLink>().GetAvailableItems());
	}

	[Fact]
	public void WorldVariableChangesReachFundsAndConsumablesAfterOneFrame()
	{
		Catalog();
		InGameWorldVariable coins = Variable("Coins", 0);
		InGameWorldVariable gems = Variable("Gems", 0);
		InGameWorldVariable bomb = Variable("bomb", 0);
		Add<WorldVariableLink>();
		object sent = null;
		MessageDispatcher.AddListener("SHOP_DB_COINS_UPDATED", m => sent = m.Data);

		// Before any frame has run, the change does not reach funds. After one 0.02 s step, later
		// changes do, and the coin change also sends SHOP_DB_COINS_UPDATED with the new value.
		coins.SetIntValueIfAllowed(10);
		Assert.Equal(0, DBManager.GetFunds("Coins"));
		Host.Step(0.02f);
		coins.SetIntValueIfAllowed(70);
		gems.SetIntValueIfAllowed(4);
		bomb.SetIntValueIfAllowed(7);

		Assert.Equal(70, DBManager.GetFunds("Coins"));
		Assert.Equal(70, sent);
		Assert.Equal(4, DBManager.GetFunds("Gems"));
		Assert.Equal(7, InventoryMaintainer.Instance.GetConsumableCount("bomb"));
	}

	[Fact]
	public void UpdateItemMessageAddsTheChangeToAConsumable()
	{
		Add<WorldVariableLink>();
		// One step lets the link start listening before the message is sent.
		Host.Step(0.02f);
		InventoryMaintainer.Instance.UpdateConsumables("bomb", 7);

		// The change of 2 is added to the existing 7, giving 9.
		MessageDispatcher.SendMessage(this, "UpdateItem", new WorldVariableLink.UpdateItemData { itemId = "bomb", changedValue = 2 }, 0);

		Assert.Equal(9, InventoryMaintainer.Instance.GetConsumableCount("bomb"));
	}

	[Fact]
	public void UpdateWorldVariableSetsOrAdds()
	{
		InGameWorldVariable coins = Variable("Coins", 10);
		WorldVariableLink link = Add<WorldVariableLink>();

		// With false, 50 is added to 10, giving 60. With true, the value is set to 5. An unknown
		// name must only not throw.
		link.UpdateWorldVariable("Coins|50", false);
		Assert.Equal(60, coins.CurrentIntValue);
		link.UpdateWorldVariable("Coins|5", true);
		Assert.Equal(5, coins.CurrentIntValue);
		link.UpdateWorldVariable("Unknown|5", true);
	}

	[Fact]
	public void UpdateInventoryShowsTheCountOnItsText()
	{
		var text = Tmp();
		Add<InventoryCountText>("textMesh", text, "variableName", "bomb");

		// The "bomb|3" string puts 3 on the text that follows the bomb variable.
		Add<WorldVariableLink>().UpdateInventory("bomb|3");

		Assert.Equal("3", text.text);
	}
}
