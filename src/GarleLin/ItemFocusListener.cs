/*
 * Relays "ITEM_FOCUSED" messages from the ootii MessageDispatcher to an inspector-wired UnityEvent
 * that carries the product id. The component only listens while it is enabled. The isRefocus field
 * decides whether a repeat of the same id is passed on.
 */
using UnityEngine;
using SIS;
using UnityEngine.Events;
using com.ootii.Messages;

namespace GarleLin
{
	public class ItemFocusListener : MonoBehaviour 
	{
		[System.Serializable]
		public class ItemFocusedEvent : UnityEvent<string> { }
		
		public ItemFocusedEvent OnItemFocused;

		[SerializeField]
		private bool isRefocus = true;

		/// <summary>
		/// Updated after every message in either mode, so turning isRefocus off compares against
		/// the most recent id, even one that was not relayed.
		/// </summary>
		protected string lastProductId = null;

		void OnEnable()
		{
			MessageDispatcher.AddListener ("ITEM_FOCUSED", OnItemFocusedMessageReceived);
		}
		
		void OnDisable()
		{
			MessageDispatcher.RemoveListener ("ITEM_FOCUSED", OnItemFocusedMessageReceived);
		}
		
		void OnDestroy()
		{
			MessageDispatcher.RemoveListener ("ITEM_FOCUSED", OnItemFocusedMessageReceived);
		}
		
		/// <summary>
		/// With isRefocus, focusing the same product again is relayed again; without it, only a
		/// new id is relayed.
		/// </summary>
		private void OnItemFocusedMessageReceived(IMessage message)
		{
			// The message data must be a string, because the cast fails on any other type.
			string productId = (string)message.Data;

			if (isRefocus)
			{
				if (OnItemFocused != null)
				{
					OnItemFocused.Invoke(productId);
				}
			}
			else
			{
				if (lastProductId != productId)
				{
					if (OnItemFocused != null)
					{
						OnItemFocused.Invoke(productId);
					}
				}
			}

			lastProductId = productId;
		}

	}
}
