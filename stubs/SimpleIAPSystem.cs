// Stand-in for Simple IAP System (SIS) and its SimpleJSON: the catalog, the shop database and
// purchases. A virtual purchase spends its virtual price; billing is not rebuilt, so a real-money
// purchase always answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SimpleJSON
{
	public class JSONNode
	{
		protected string value;

		public int AsInt { get { return int.TryParse(value, out int result) ? result : 0; } }
	}

	public class JSONData : JSONNode
	{
		public JSONData(int value)
		{
			this.value = value.ToString();
		}
	}
}

namespace SIS
{
	using SimpleJSON;

	public enum IAPType
	{
		consumable,
		nonConsumable,
		subscription,
		consumableVirtual,
		nonConsumableVirtual,
		consumableReal = consumable
	}

	public class IAPCurrency
	{
		public string name;
		public int amount;
	}

	public class IAPObject
	{
		public string id;
		public IAPType type;
		public string title;
		public string description;
		public Sprite icon;
		public string realPrice;
		public List<IAPCurrency> virtualPrice = new List<IAPCurrency>();
	}

	public class IAPGroup
	{
		public string name;
		public List<IAPObject> items = new List<IAPObject>();
	}

	/// <summary>
	/// The scene's catalog: groups of products, indexed by id when the object awakes.
	/// </summary>
	public class IAPManager : MonoBehaviour
	{
		static IAPManager instance;

		public static bool isDebug;
		public static event Action<string> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<string> inventoryRequestFailedEvent;

		public List<IAPGroup> IAPs = new List<IAPGroup>();
		public Dictionary<string, IAPObject> IAPObjects = new Dictionary<string, IAPObject>();

		void Awake()
		{
			instance = this;
			IAPObjects = IAPs.SelectMany(g => g.items).ToDictionary(i => i.id);
			DBManager.GetInstance().Init();
		}

		public static IAPManager GetInstance()
		{
			return instance;
		}

		public static IAPObject GetIAPObject(string id)
		{
			return instance.IAPObjects.TryGetValue(id, out IAPObject obj) ? obj : null;
		}

		internal static IAPGroup GetGroup(string id)
		{
			return instance.IAPs.Find(g => g.items.Exists(i => i.id == id));
		}

		/// <summary>
		/// Real-money products fail as unpaid; virtual ones take their price from the funds, or
		/// fail when any currency is short.
		/// </summary>
		public static void PurchaseProduct(string productId)
		{
			IAPObject obj = GetIAPObject(productId);
			if (obj.type != IAPType.consumableVirtual && obj.type != IAPType.nonConsumableVirtual)
			{
				purchaseFailedEvent?.Invoke("Billing is not available: " + productId + " was not paid.");
				return;
			}
			if (obj.virtualPrice.Exists(p => DBManager.GetFunds(p.name) < p.amount))
			{
				purchaseFailedEvent?.Invoke("Insufficient funds for " + productId + ".");
				return;
			}
			obj.virtualPrice.ForEach(p => DBManager.IncreaseFunds(p.name, -p.amount));
			DBManager.SetPurchase(productId);
			purchaseSucceededEvent?.Invoke(productId);
		}
	}

	/// <summary>
	/// A product as the shop shows it.
	/// </summary>
	public class IAPItem
	{
		readonly string productId;

		internal IAPItem(string productId)
		{
			this.productId = productId;
		}

		public void Purchase()
		{
			IAPManager.PurchaseProduct(productId);
		}
	}

	public static class ShopManager
	{
		/// <summary>
		/// Null for a product the catalog does not hold.
		/// </summary>
		public static IAPItem GetIAPItem(string id)
		{
			return IAPManager.GetIAPObject(id) == null ? null : new IAPItem(id);
		}
	}

	/// <summary>
	/// The shop's stored data: funds, purchased products, the selection of each group and player data.
	/// </summary>
	public class DBManager
	{
		static readonly DBManager instance = new DBManager();
		static readonly Dictionary<string, int> funds = new Dictionary<string, int>();
		static readonly HashSet<string> purchased = new HashSet<string>();
		static readonly Dictionary<string, List<string>> selected = new Dictionary<string, List<string>>();
		static readonly Dictionary<string, JSONNode> playerData = new Dictionary<string, JSONNode>();

		public static event Action updatedDataEvent;

		public static DBManager GetInstance()
		{
			return instance;
		}

		/// <summary>
		/// Gives each group of the catalog its selection list.
		/// </summary>
		public void Init()
		{
			foreach (IAPGroup group in IAPManager.GetInstance().IAPs)
			{
				if (!selected.ContainsKey(group.name))
				{
					selected[group.name] = new List<string>();
				}
			}
		}

		public static void ClearAll()
		{
			funds.Clear();
			purchased.Clear();
			selected.Clear();
			playerData.Clear();
			updatedDataEvent?.Invoke();
		}

		public static int GetFunds(string currency)
		{
			return funds.TryGetValue(currency, out int amount) ? amount : 0;
		}

		public static void SetFunds(string currency, int amount)
		{
			funds[currency] = amount;
			updatedDataEvent?.Invoke();
		}

		public static void IncreaseFunds(string currency, int amount)
		{
			SetFunds(currency, GetFunds(currency) + amount);
		}

		internal static void SetPurchase(string id)
		{
			purchased.Add(id);
			updatedDataEvent?.Invoke();
		}

		public static bool isPurchased(string id)
		{
			return purchased.Contains(id);
		}

		public static bool isSelected(string id)
		{
			return selected.Values.Any(ids => ids.Contains(id));
		}

		/// <summary>
		/// With single, the product replaces the group's earlier selection.
		/// </summary>
		public static void SetToSelected(string id, bool single)
		{
			List<string> ids = selected[IAPManager.GetGroup(id).name];
			if (single)
			{
				ids.Clear();
			}
			if (!ids.Contains(id))
			{
				ids.Add(id);
			}
			updatedDataEvent?.Invoke();
		}

		public static Dictionary<string, List<string>> GetAllSelected()
		{
			return selected;
		}

		public static JSONNode GetPlayerData(string id)
		{
			return playerData.TryGetValue(id, out JSONNode node) ? node : new JSONNode();
		}

		public static void SetPlayerData(string id, JSONNode data)
		{
			playerData[id] = data;
			updatedDataEvent?.Invoke();
		}
	}
}
