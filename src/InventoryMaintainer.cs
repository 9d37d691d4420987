/*
 * Lazily created singleton that holds the player's inventory: consumable counts, owned equippable
 * ids, the equipment on each attach point, and coin and gem fields. The whole object is written as
 * JSON with JsonFx under a single PlayerPrefs key, and each method that changes the inventory
 * saves at once. InitializeValues loads from that key and replaces any missing list with an empty
 * one, so all three lists are non-null afterwards. Import replaces the stored data and rebuilds
 * DBManager's purchases from the owned equipment. Export returns the same JSON that Save writes.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.CoreGameKit;
using SIS;
using System;
using Subscription.Serialization.JsonFx;
using com.ootii.Messages;

[Serializable]
public class InventoryMaintainer
{
	/// <summary>
	/// The short JsonName keys are the stored format; renaming them changes which saved fields are
	/// read back.
	/// </summary>
	[SerializeField][JsonName("c")]
	public List<ConsumableContainer> consumableItems;

	[SerializeField][JsonName("e")]
	public List<string> equippableItems;

	[SerializeField][JsonName("r")]
	public List<CurrentEquipmentContainer> currentEquipped;

	/// <summary>
	/// Saved and loaded with the rest, but no method here changes coins or gems.
	/// </summary>
	public int coins = 0;
	public int gems = 0;

	static InventoryMaintainer instance;

	/// <summary>
	/// ResetData is the only user of the first four keys; loading and saving use PREFS_ALL_ITEMS
	/// alone.
	/// </summary>
	string PREFS_CONSUMABLE_LIST = "PrefsConsumableList";
	string PREFS_CONSUMABLE_COUNT = "PrefsConsumableCount";
	string PREFS_EQUIPPABLE_LIST = "PrefsEquippableList";
	string PREFS_CURRENT_EQUIPPED = "PrefsCurrentEquipped";

	string PREFS_ALL_ITEMS = "PrefsAllItems";

	public InventoryMaintainer()
	{
	}

	public static InventoryMaintainer Instance
	{
		get
		{
			if (instance == null)
			{
				// First access builds the object and loads saved data into it.
				instance = new InventoryMaintainer();
				instance.InitializeValues();
			}

			return instance;
		}
	}

	public void InitializeValues()
	{
		if (PlayerPrefs.HasKey(PREFS_ALL_ITEMS))
		{
			// Deserializing makes a new object whose fields are then copied here. The constructor
			// is empty, so this does not touch Instance or PlayerPrefs again.
			InventoryMaintainer im = JsonReader.Deserialize<InventoryMaintainer>(PlayerPrefs.GetString (PREFS_ALL_ITEMS));

			this.coins = im.coins;
			this.consumableItems = im.consumableItems;
			this.currentEquipped = im.currentEquipped;
			this.equippableItems = im.equippableItems;
			this.gems = im.gems;
		}
		else
		{
			consumableItems = new List<ConsumableContainer>();

			equippableItems = new List<string>();

			currentEquipped = new List<CurrentEquipmentContainer>();
		}

		// Saved JSON that lacks a list leaves it null, so each list is replaced with an empty one
		// here.
		if (consumableItems == null)
		{
			consumableItems = new List<ConsumableContainer>();
		}

		if (equippableItems == null)
		{
			equippableItems = new List<string>();
		}
		
		if (currentEquipped == null)
		{
			currentEquipped = new List<CurrentEquipmentContainer>();
		}

		foreach (ConsumableContainer cc in consumableItems)
		{
		}
	}

	public void SetInventoryValues()
	{
		foreach (ConsumableContainer cc in consumableItems)
		{
			// The world variable string is "id|count", for example "potion|3".
			WorldVariableLink.Instance.UpdateWorldVariable(cc.itemId + "|" + cc.itemCount, true);

			string vals = cc.itemId.ToUpper() + "|" + 0 + "|" + cc.itemCount;

			// For example, id "potion" with count 3 sends "UPDATE_INVENTORY_POTION" with data
			// "POTION|0|3".
			MessageDispatcher.SendMessage(this, "UPDATE_INVENTORY_" + cc.itemId.ToUpper(), vals, 0);
		}
	}

	public int GetConsumableCount(string id)
	{
		int c = 0;

		// Ids match without regard to case through ToUpper, and the first match wins.
		ConsumableContainer cc = consumableItems.Find((x) => x.itemId.ToUpper() == id.ToUpper());

		if (cc != null)
		{
			c = consumableItems[consumableItems.IndexOf(cc)].itemCount;
		}

		// Stored counts can go below zero through UseConsumable, and they are reported as 0 here;
		// a stored -2 returns 0.
		if (c < 0)
		{
			c = 0;
		}

		return c;
	}

	/// <summary>
	/// Adds amt to an existing entry without a floor. A new entry takes the id as given, and a
	/// negative amt is raised to 0: an absent id with -5 is stored as 0.
	/// </summary>
	public void UpdateConsumables(string id, int amt)
	{
		ConsumableContainer cc = consumableItems.Find((x) => x.itemId.ToUpper() == id.ToUpper());

		if (cc != null)
		{
			Debug.Log("cc not null");

			consumableItems[consumableItems.IndexOf(cc)].itemCount += amt;
		}
		else
		{
			Debug.Log("cc IS null");

			if (amt < 0)
			{
				amt = 0;
			}

			cc = new ConsumableContainer();
				
			cc.itemId = id;
			cc.itemCount = amt;

			consumableItems.Add(cc);
		}

		Save();
	}

	/// <summary>
	/// Subtracts without a floor, so counts can go negative. An unknown id changes nothing but
	/// still saves.
	/// </summary>
	public void UseConsumable(string id, int amt)
	{
		ConsumableContainer cc = consumableItems.Find((x) => x.itemId.ToUpper() == id.ToUpper());

		if (cc != null)
		{
			consumableItems[consumableItems.IndexOf(cc)].itemCount -= amt;
		}

		Save();
	}

	/// <summary>
	/// Keeps one entry per attach point, matched exactly with case, and overwrites its equipment
	/// id.
	/// </summary>
	public void SetCurrentEquipment(string attachPoint, string equipmentId)
	{
		CurrentEquipmentContainer ce = currentEquipped.Find((x) => x.attachPoint == attachPoint);

		if (ce != null)
		{
			currentEquipped[currentEquipped.IndexOf(ce)].equipmentId = equipmentId;
		}
		else
		{
			ce = new CurrentEquipmentContainer();
				
			ce.attachPoint = attachPoint;
			ce.equipmentId = equipmentId;

			currentEquipped.Add(ce);
		}

		Save();
	}

	/// <summary>
	/// A duplicate id is not added again, but Save still runs.
	/// </summary>
	public void AddEquipment(string id)
	{
		if (!equippableItems.Contains(id))
		{
			equippableItems.Add(id);
			
			TrackUnlockedItems();
		}

		Save();
	}

	public bool HasEquipment(string id)
	{
		return equippableItems.Contains(id);
	}

	/// <summary>
	/// True for any matching entry, even when its count is zero or negative.
	/// </summary>
	public bool HasConsumable(string id)
	{
		for (int i = 0; i < consumableItems.Count; i++)
		{
			if (consumableItems[i].itemId.ToUpper() == id.ToUpper())
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Serializes this whole object, coins and gems included. PlayerPrefs.SetString alone does not
	/// force a write to disk.
	/// </summary>
	void Save()
	{
		string data = JsonWriter.Serialize(this);
		
		PlayerPrefs.SetString(PREFS_ALL_ITEMS, data);
	}

	/// <summary>
	/// InitializeValues then finds no saved data and gives all three lists fresh empty values.
	/// Coins and gems keep their current values, because that path does not reset them.
	/// </summary>
	public void ResetData()
	{
		PlayerPrefs.DeleteKey (PREFS_CONSUMABLE_LIST);
		PlayerPrefs.DeleteKey (PREFS_CONSUMABLE_COUNT);
		PlayerPrefs.DeleteKey (PREFS_EQUIPPABLE_LIST);
		PlayerPrefs.DeleteKey (PREFS_CURRENT_EQUIPPED);

		PlayerPrefs.DeleteKey (PREFS_ALL_ITEMS);

		InitializeValues();
	}

	public void Import(string jsonString)
	{
		Debug.Log("import data: " + jsonString);
		
		InventoryMaintainer im = JsonReader.Deserialize<InventoryMaintainer>(jsonString);
		
		// Order matters: the imported data is saved to PlayerPrefs first, and InitializeValues
		// then reads it back into this instance.
		im.Save ();
		
		InitializeValues();

		DBManager.ClearAll();

		DBManager.GetInstance().Init();

		// Each owned equippable that has a shop item is credited with its coin and gem prices
		// before its Purchase call, so DBManager's purchase records are rebuilt.
		foreach (string str in this.equippableItems)
		{
			IAPItem shopItem = ShopManager.GetIAPItem(str);

			IAPObject iapItem = IAPManager.GetIAPObject(str);

			if (shopItem != null)
			{
				// iapItem is only read when shopItem is non-null.
				foreach (IAPCurrency currency in iapItem.virtualPrice)
				{
					if (currency.name == "Coins")
					{
						DBManager.IncreaseFunds("Coins", currency.amount);
					}
					if (currency.name == "Gems")
					{
						DBManager.IncreaseFunds("Gems", currency.amount);
					}
				}

				shopItem.Purchase();
			}
		}


		// When the "Gems" and "Coins" world variables exist, their values replace the fund totals
		// left by the repurchases.
		InGameWorldVariable gemsVariable = WorldVariableTracker.GetWorldVariable("Gems");
		if (gemsVariable != null)
		{
			DBManager.SetFunds("Gems", gemsVariable.CurrentIntValue);
		}
		
		InGameWorldVariable coinsVariable = WorldVariableTracker.GetWorldVariable("Coins");
		if (coinsVariable != null)
		{
			DBManager.SetFunds("Coins", coinsVariable.CurrentIntValue);
		}
	}

	/// <summary>
	/// The output has the same format that Import reads.
	/// </summary>
	public string Export()
	{
		string data = JsonWriter.Serialize(this);

		Debug.Log ("export: " + data);

		return data;
	}

	public void Refresh()
	{

	}

	void TrackUnlockedItems()
	{
		if (equippableItems.Count >= 30)
		{
		}
	}
}

/// <summary>
/// One consumable id with its count, stored under the JSON keys "itId" and "itCnt".
/// </summary>
[Serializable]
public class ConsumableContainer
{
	[SerializeField][JsonName("itId")]
	public string itemId;

	[SerializeField][JsonName("itCnt")]
	public int itemCount;
}

/// <summary>
/// Links one attach point to one equipment id; InventoryMaintainer keeps at most one per attach
/// point.
/// </summary>
[Serializable]
public class CurrentEquipmentContainer
{
	[SerializeField][JsonName("atPt")]
	public string attachPoint;

	[SerializeField][JsonName("eqId")]
	public string equipmentId;
}
