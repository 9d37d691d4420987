using System;
using System.Collections.Generic;
using System.IO;
using DarkTonic.CoreGameKit;
using GarleLin;
using SIS;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an unloaded scene, an empty shop database and no saved inventory, and lays
/// out its objects as a loaded scene would: fields set, then enabled.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Host.Clear();
		DBManager.ClearAll();
		InventoryMaintainer.Instance.ResetData();
	}

	protected static T Add<T>(params object[] fields) where T : Component, new()
	{
		GameObject gameObject = new GameObject(typeof(T).Name);
		gameObject.SetActive(false);
		T component = gameObject.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2)
		{
			Host.Set(component, (string)fields[i], fields[i + 1]);
		}
		gameObject.SetActive(true);
		return component;
	}

	protected static TextMeshProUGUI Tmp()
	{
		return new GameObject().AddComponent<TextMeshProUGUI>();
	}

	/// <summary>
	/// hats: hat_red (100 Coins), hat_blue (5 Gems); items: bomb_5, bomb_10; coins: coins_1000 (real money).
	/// </summary>
	protected static IAPManager Catalog()
	{
		IAPObject coinPack = Item("coins_1000", IAPType.consumableReal, null, 0);
		coinPack.description = "1000 coins";
		coinPack.realPrice = "$0.99";
		return Add<IAPManager>("IAPs", new List<IAPGroup>
		{
			new IAPGroup { name = "hats", items = { Item("hat_red", IAPType.nonConsumableVirtual, "Coins", 100), Item("hat_blue", IAPType.nonConsumableVirtual, "Gems", 5) } },
			new IAPGroup { name = "items", items = { Item("bomb_5", IAPType.consumableVirtual, "Coins", 50), Item("bomb_10", IAPType.consumableVirtual, "Coins", 90) } },
			new IAPGroup { name = "coins", items = { coinPack } },
		});
	}

	static IAPObject Item(string id, IAPType type, string currency, int amount)
	{
		IAPObject item = new IAPObject { id = id, type = type, title = id + " title", description = id + " text" };
		if (currency != null)
		{
			item.virtualPrice.Add(new IAPCurrency { name = currency, amount = amount });
		}
		return item;
	}

	/// <summary>
	/// A world variable with its change sender, as the scene sets them up.
	/// </summary>
	protected static InGameWorldVariable Variable(string name, int value)
	{
		Add<WorldVariableChangeSender>("variableName", name);
		return WorldVariableTracker.AddWorldVariable(name, value);
	}

	protected static string Logged(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}
}
