/*
 * Links Core GameKit world variables, the SIS shop database and InventoryMaintainer through ootii
 * messages. Init collects item prefixes from consumableVirtual IAP ids, and one change listener is
 * registered per prefix next to the fixed Coins, Gems, high-score and UpdateItem listeners. Coins
 * and Gems changes are written to DBManager funds and re-broadcast as SHOP_DB messages. Item
 * changes become deltas applied to InventoryMaintainer. Instance finds an existing component or
 * creates one on demand.
 */
using DarkTonic.CoreGameKit;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.ootii.Messages;
using GarleLin;

public class WorldVariableLink : MonoBehaviour
{
	[System.Serializable]
	public class UpdateItemData
	{
		public string itemId;
		public int changedValue;
	}

	private UpdateItemData localItemData;

	#region Singleton
	private static WorldVariableLink instance;

	public static WorldVariableLink Instance
	{
		get
		{
			// Looks for a component in the scene first and creates a new GameObject only when none
			// exists. AddComponent runs Awake, which already calls Init, so the explicit Init
			// rebuilds the same list.
			if (instance == null)
			{
				instance = FindObjectOfType<WorldVariableLink>();

				if (instance == null)
				{
					GameObject manager = new GameObject();
					instance = manager.AddComponent<WorldVariableLink>();
					instance.Init();
				}
			}

			return instance;
		}
	}

	#endregion

	#region dynamic creation of variables
	private List<string> availableItems;

	public void Init()
	{
		availableItems = new List<string>();
		// Without an IAPManager the list stays empty and only the fixed listeners are registered.
		if (SIS.IAPManager.GetInstance() != null)
		{
			foreach (SIS.IAPGroup iapGroup in SIS.IAPManager.GetInstance().IAPs)
			{
				foreach (SIS.IAPObject iap in iapGroup.items)
				{
					if (iap.type == SIS.IAPType.consumableVirtual)
					{

						// The prefix is the text before the first '_', so "gem_100" gives "gem",
						// and an id without '_' is used whole. Each prefix is added once.
						string[] itemIdCost = iap.id.Split('_');
						if (!availableItems.Contains(itemIdCost[0]))
						{
							availableItems.Add(itemIdCost[0]);
						}
					}
				}
			}
		}
	}

	public List<string> GetAvailableItems()
	{
		return availableItems;
	}

	#endregion

	private void Awake()
	{
		Init();
	}

	public bool shouldIgnoreInitValueAssignment;

	[HideInInspector]
	public bool hasReadFromDB;

	private void OnEnable()
	{
		StartCoroutine(WaitThenAddListeners());
	}

	private IEnumerator WaitThenAddListeners()
	{
		// Registration is deferred by a zero-second wait instead of happening inside OnEnable.
		yield return new WaitForSeconds(0);
		AddListeners();
	}

	public void AddListeners()
	{
		MessageDispatcher.AddListener("UpdateItem", OnUpdateItem);
		MessageDispatcher.AddListener("WORLD_VARIABLE_CHANGED_COINS", OnUpdateCoins, true);
		MessageDispatcher.AddListener("WORLD_VARIABLE_CHANGED_GEMS", OnUpdateGems, true);
		MessageDispatcher.AddListener("WORLD_VARIABLE_CHANGED_HIGHSCORE", OnUpdateHighScore, true);

		// The message name uses the upper-cased prefix: "gem" listens for
		// "WORLD_VARIABLE_CHANGED_GEM".
		foreach (string item in availableItems)
		{
			MessageDispatcher.AddListener("WORLD_VARIABLE_CHANGED_" + item.ToUpper(), OnUpdateVarItem, true);
		}
	}

	private void OnDisable()
	{
		MessageDispatcher.RemoveListener("UpdateItem", OnUpdateItem);
		MessageDispatcher.RemoveListener("WORLD_VARIABLE_CHANGED_COINS", OnUpdateCoins);
		MessageDispatcher.RemoveListener("WORLD_VARIABLE_CHANGED_GEMS", OnUpdateGems);
		MessageDispatcher.RemoveListener("WORLD_VARIABLE_CHANGED_HIGHSCORE", OnUpdateHighScore, true);

		foreach (string item in availableItems)
		{
			MessageDispatcher.RemoveListener("WORLD_VARIABLE_CHANGED_" + item.ToUpper(), OnUpdateVarItem, true);
		}
	}

	#region update listeners for dynamic creation of variables
	private void OnUpdateVarItem(IMessage message)
	{
		// The id recovered from the message type is upper-case, for example "GEM".
		string itemId = message.Type.Replace("WORLD_VARIABLE_CHANGED_", string.Empty);
		Debug.Log("parsing for: " + itemId);
		WorldVariableData<int> changedValues = (WorldVariableData<int>)message.Data;
		int currentInventoryCount = InventoryMaintainer.Instance.GetConsumableCount(itemId);
		// Only the difference is passed on. With a new value of 7 and an inventory of 5,
		// UpdateConsumables receives +2, bringing the inventory up to the variable's value.
		InventoryMaintainer.Instance.UpdateConsumables(itemId, changedValues.newValue - currentInventoryCount);
	}
	#endregion

	private void OnUpdateItem(IMessage message)
	{
		Debug.Log("OnUpdateItem called");
		// The data must be an UpdateItemData, or the cast throws.
		UpdateItemData itemData = (UpdateItemData)message.Data;
		InventoryMaintainer.Instance.UpdateConsumables(itemData.itemId, itemData.changedValue);
	}

	private void OnUpdateCoins(IMessage message)
	{
		// The value is read from the tracker, not from the message data.
		InGameWorldVariable listedIntVar = WorldVariableTracker.GetWorldVariable("Coins");

		if (listedIntVar != null)
		{
			SIS.DBManager.SetFunds("Coins", listedIntVar.CurrentIntValue);

			// update instantly
			MessageDispatcher.SendMessage(this, "SHOP_DB_COINS_UPDATED", listedIntVar.CurrentIntValue, 0);
		}
	}

	private void OnUpdateHighScore(IMessage message)
	{
		WorldVariableData<int> changedValues = message.Data as WorldVariableData<int>;
	}

	private void OnUpdateGems(IMessage message)
	{
		InGameWorldVariable listedIntVar = WorldVariableTracker.GetWorldVariable("Gems");

		if (listedIntVar != null)
		{
			SIS.DBManager.SetFunds("Gems", listedIntVar.CurrentIntValue);

			// update instantly
			MessageDispatcher.SendMessage(this, "SHOP_DB_GEMS_UPDATED", listedIntVar.CurrentIntValue, 0);
		}
	}

	#region external: update worldvariables
	public void UpdateWorldVariable(string itemIdAndValue, bool isDirect)
	{
		Debug.Log("Updating : " + itemIdAndValue);
		// The input is "name|value". A direct call sets the value; otherwise the value is added,
		// so "Coins|50" on 100 requests 150. An unknown variable name is ignored.
		string[] itemValue = itemIdAndValue.Split('|');
		InGameWorldVariable listedIntVar = WorldVariableTracker.GetWorldVariable(itemValue[0]);
		if (listedIntVar != null)
		{
			if (isDirect)
			{
				listedIntVar.SetIntValueIfAllowed(int.Parse(itemValue[1]));
			}
			else
			{
				listedIntVar.SetIntValueIfAllowed(listedIntVar.CurrentIntValue + int.Parse(itemValue[1]));
			}
		}
	}
	#endregion

	#region update inventory
	public void UpdateInventory(string itemIdAndValue)
	{
		string[] itemValue = itemIdAndValue.Split('|');
		Debug.Log(itemValue[0] + ":" + itemValue[1]);
		// "gem|5" sends "UPDATE_INVENTORY_GEM" with the data "gem|0|5", the format
		// InventoryCountText.UpdateValues parses, with a changed value of 0.
		MessageDispatcher.SendMessage(this, "UPDATE_INVENTORY_" + itemValue[0].ToUpper(), itemValue[0] + "|0|" + itemValue[1], 0);
	}
	#endregion
}
