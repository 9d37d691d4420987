/*
 * Marks an owned product as selected in SIS's DBManager, then broadcasts "ITEM_SELECTED" and logs
 * an analytics event. Products that are not owned are ignored.
 */
using UnityEngine;
using SIS;
using com.ootii.Messages;

namespace GarleLin
{
	public class ItemSelectAction : MonoBehaviour 
	{
		private string productId;

		[SerializeField]
		private bool isSingle;

		public void SetProductId(string productId)
		{
			this.productId = productId;
		}

		public void Select()
		{
			Select (productId);
		}

		public void Select(string productId)
		{
			if (!DBManager.isPurchased(productId))
			{
				return;
			}

			DBManager.SetToSelected(productId, isSingle);
			
			MessageDispatcher.SendMessage (this, "ITEM_SELECTED", productId, 0);

			// Dots and spaces become underscores: "hat.red" logs "Selected_hat_red".
			FirebaseHooks.Instance.LogEvent("Selected_" + productId.Replace('.', '_').Replace(' ', '_'));
		}

	}
}
