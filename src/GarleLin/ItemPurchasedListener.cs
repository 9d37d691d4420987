/*
 * Forwards "ITEM_PURCHASED" messages to an inspector-wired UnityEvent with the product id.
 * ItemPurchaseAction sends these right after it requests a purchase. The component only listens
 * while it is enabled.
 */
using UnityEngine;
using SIS;
using UnityEngine.Events;
using com.ootii.Messages;

namespace GarleLin
{
	public class ItemPurchasedListener : MonoBehaviour 
	{
		[System.Serializable]
		public class ItemPurchasedEvent : UnityEvent<string> { }
		
		public ItemPurchasedEvent OnItemPurchased;

		void OnEnable()
		{
			MessageDispatcher.AddListener ("ITEM_PURCHASED", OnItemPurchasedMessageReceived);
		}

		void OnDisable()
		{
			MessageDispatcher.RemoveListener ("ITEM_PURCHASED", OnItemPurchasedMessageReceived);
		}

		void OnDestroy()
		{
			MessageDispatcher.RemoveListener ("ITEM_PURCHASED", OnItemPurchasedMessageReceived);
		}

		private void OnItemPurchasedMessageReceived(IMessage message)
		{
			Debug.Log("OnItemPurchasedMessageReceived");

			// The message data must be a string, because the cast fails on any other type.
			string productId = (string)message.Data;

			if (OnItemPurchased != null)
			{
				OnItemPurchased.Invoke(productId);
			}
		}
	}
}
