using UnityEngine;
using SIS;
using UnityEngine.Events;
using com.ootii.Messages;

namespace GarleLin
{
	/// <summary>
	/// Relays "ITEM_FOCUSED" messages to a UnityEvent.
	/// </summary>
	public class ItemFocusListener : MonoBehaviour 
	{
		[System.Serializable]
		public class ItemFocusedEvent : UnityEvent<string> { }
		
		public ItemFocusedEvent OnItemFocused;

		[SerializeField]
		private bool isRefocus = true;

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
		/// Focusing the same product twice in a row is dropped before the isRefocus check, so both
		/// branches end up invoking only for a new id.
		/// </summary>
		private void OnItemFocusedMessageReceived(IMessage message)
		{
			string productId = (string)message.Data;

			if (lastProductId == productId)
			{
				return;
			}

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
