/*
 * Adds one to a per-product counter in SIS player data each time IAPManager reports a successful
 * purchase. It only listens while the component is enabled, and OnDestroy repeats the unsubscribe.
 */
using UnityEngine;
using SIS;

namespace GarleLin
{
	public class ItemConsumableSave : MonoBehaviour 
	{
		public void HandleSuccessfulPurchase(string productId)
		{
			int currAmt = DBManager.GetPlayerData(productId).AsInt;

			DBManager.SetPlayerData (productId, new SimpleJSON.JSONData(currAmt + 1));
		}

		void OnEnable()
		{
			IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
		}
		
		void OnDisable()
		{
			IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
		}
		
		void OnDestroy()
		{
			IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
		}
	}
}
