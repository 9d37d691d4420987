/*
 * Starts a purchase through IAPManager and reports how it ends. Purchase() asks IAPManager to buy
 * the stored id, then at once broadcasts "ITEM_PURCHASED" with that id, before any success or
 * failure callback arrives. While enabled, the component passes IAPManager's success and failure
 * events on to inspector-wired UnityEvents. On success it also logs an analytics event through
 * FirebaseHooks.
 */
using UnityEngine;
using SIS;
using UnityEngine.Events;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;

namespace GarleLin
{
	public class ItemPurchaseAction : MonoBehaviour 
	{
		[System.Serializable]
		public class PurchasedSucceededEvent : UnityEvent<string> { }
		
		public PurchasedSucceededEvent OnPurchaseSucceeded;

		[System.Serializable]
		public class PurchasedFailedEvent : UnityEvent<string> { }

		public PurchasedFailedEvent OnPurchaseFailed;

		/// <summary>
		/// Set by SetProductId or Purchase(string). The parameterless Purchase buys whatever id was
		/// stored last.
		/// </summary>
		private string productId;

		public void SetProductId(string productId)
		{
			this.productId = productId;
		}

		/// <summary>
		/// Records the id, then buys it through Purchase().
		/// </summary>
		public void Purchase(string productId)
		{
			this.productId = productId;

			Purchase();
		}

		void OnEnable()
		{
			IAPManager.purchaseSucceededEvent += PurchaseSucceededCallback;
			IAPManager.purchaseFailedEvent += PurchaseFailedCallback;
		}

		void OnDisable()
		{
			IAPManager.purchaseSucceededEvent -= PurchaseSucceededCallback;
			IAPManager.purchaseFailedEvent -= PurchaseFailedCallback;
		}
		
		void OnDestroy()
		{
			IAPManager.purchaseSucceededEvent -= PurchaseSucceededCallback;
			IAPManager.purchaseFailedEvent -= PurchaseFailedCallback;
		}

		public void Purchase()
		{
			Debug.Log ("called purchase");

			IAPManager.PurchaseProduct(productId);
			
			MessageDispatcher.SendMessage (this, "ITEM_PURCHASED", productId, 0);
		}

		/// <summary>
		/// The IAPManager events are static, so this runs for every successful purchase while
		/// enabled, not only the ones this component started.
		/// </summary>
		private void PurchaseSucceededCallback(string productId)
		{
			if (OnPurchaseSucceeded != null)
			{
				OnPurchaseSucceeded.Invoke(productId);
			}

			// Event name drops the package prefix and swaps dots and spaces for underscores, for
			// example "com.lantevia.voiceactivated.hat.red" becomes "Buy_hat_red".
			FirebaseHooks.Instance.LogEvent("Buy_" + productId.Replace("com.lantevia.voiceactivated.", string.Empty).Replace('.', '_').Replace(' ', '_'));
		}

		/// <summary>
		/// What is passed on is IAPManager's failure message, not a product id.
		/// </summary>
		private void PurchaseFailedCallback(string errorMessage)
		{
			if (OnPurchaseFailed != null)
			{
				OnPurchaseFailed.Invoke(errorMessage);
			}
		}
	}
}
