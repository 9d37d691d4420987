/*
 * Shows exactly one of three DoozyUI elements for a product. The "selected" element appears when
 * the product is owned and selected, "select" when it is owned only, and "purchase" when it is not
 * owned. The element shown before is hidden first.
 */
using UnityEngine;
using DoozyUI;
using SIS;

namespace GarleLin
{
	public class ItemSelectionActionButtons : MonoBehaviour 
	{
		[SerializeField]
		private UIElement selectedElement;

		[SerializeField]
		private UIElement purchaseElement;

		[SerializeField]
		private UIElement selectElement;

		protected UIElement currentShown;

		public void UpdateAction(string productId)
		{
			UIElement finalElement = null;

			if (DBManager.isPurchased(productId))
			{
				if (DBManager.isSelected(productId))
				{
					finalElement = selectedElement;
				}
				else
				{
					finalElement = selectElement;
				}
			}
			else
			{
				finalElement = purchaseElement;
			}

			// If the chosen element is the one already shown, it is hidden and then shown again.
			HideCurrentShown();

			finalElement.Show (true);

			currentShown = finalElement;
		}

		protected void HideCurrentShown()
		{
			if (currentShown == null)
			{
				return;
			}

			currentShown.Hide (true);
		}
	}
}
