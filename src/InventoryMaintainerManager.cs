/*
 * Scene singleton that shows the shared InventoryMaintainer in the inspector. Awake fetches it,
 * which loads saved data on first access, and ReadFromPrefs loads it again from PlayerPrefs.
 */
using UnityEngine;
using Subscription.Internal;
using DarkTonic.CoreGameKit;
using EasyEditor;

public class InventoryMaintainerManager : SingletonMonoBehaviour<InventoryMaintainerManager> 
{
	[Inspector(rendererType = "InlineClassRenderer")]
	public InventoryMaintainer inventory;

	void Awake()
	{
		inventory = InventoryMaintainer.Instance;
	}

	public void Init()
	{

	}

	[Inspector(group = "Game Designer Settings", order = 1)]
	public void ReadFromPrefs()
	{
		inventory.InitializeValues();
	}
}
