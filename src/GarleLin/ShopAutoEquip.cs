/*
 * On start, if the named group is in the selection table with nothing selected, it selects the
 * first purchased item of the matching IAP group, in list order, and stops.
 */
using UnityEngine;
using System.Collections.Generic;
using SIS;

namespace GarleLin
{
	public class ShopAutoEquip : MonoBehaviour 
	{
		[SerializeField]
		private string groupName;

		// Use this for initialization
		void Start () 
		{
			if (DBManager.GetAllSelected().ContainsKey(groupName) && DBManager.GetAllSelected()[groupName].Count == 0)
			{
				
				// Get group
				IAPGroup iapGroup = IAPManager.GetInstance().IAPs.Find((IAPGroup g) => g.name == groupName);
				// List.Find returns null when no IAPGroup has this name, so the group must exist
				// in IAPs.
				List<IAPObject> items = iapGroup.items;
				
				// Get all items
				foreach (IAPObject obj in items)
				{
					if (DBManager.isPurchased(obj.id))
					{
						DBManager.SetToSelected(obj.id, true);
						return;
					}
				}
			}		
		}
	}
}
