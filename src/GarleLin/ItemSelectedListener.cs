/*
 * Forwards "ITEM_SELECTED" messages to an inspector-wired UnityEvent with the product id. A
 * message whose id matches the last one relayed is skipped.
 */
using UnityEngine;
using SIS;
using UnityEngine.Events;
using com.ootii.Messages;

namespace GarleLin
{
	public class ItemSelectedListener : MonoBehaviour 
	{
		[System.Serializable]
		public class ItemSelectedEvent : UnityEvent<string> { }
		
		public ItemSelectedEvent OnItemSelected;

		/// <summary>
		/// Kept across disable and enable, so after re-enabling, the same id is still suppressed.
		/// It starts as null, so the first real id always passes.
		/// </summary>
		private string currentProductId;

		void OnEnable()
		{
			MessageDispatcher.AddListener ("ITEM_SELECTED", OnItemSelectedMessageReceived);
		}
		
		void OnDisable()
		{
			MessageDispatcher.RemoveListener ("ITEM_SELECTED", OnItemSelectedMessageReceived);
		}
		
		void OnDestroy()
		{
			MessageDispatcher.RemoveListener ("ITEM_SELECTED", OnItemSelectedMessageReceived);
		}
		
		private void OnItemSelectedMessageReceived(IMessage message)
		{
			Debug.Log("OnItemSelectedMessageReceived");
			
			string productId = (string)message.Data;

			if (currentProductId == productId)
			{
				return;
			}

			currentProductId = productId;

			if (OnItemSelected != null)
			{
				OnItemSelected.Invoke(productId);
			}
		}
	}
}
