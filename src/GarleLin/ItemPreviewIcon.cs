/*
 * Swaps a preview image to the given product's icon. It hides a DoozyUI element before the swap
 * and shows it again after. A repeat call with the id already shown returns early, so the element
 * is not hidden again.
 */
using UnityEngine;
using UnityEngine.UI;
using SIS;
using DoozyUI;

namespace GarleLin
{
	public class ItemPreviewIcon : MonoBehaviour 
	{
		[SerializeField]
		private Image image;

		[SerializeField]
		private UIElement element;

		private string currentProductId;

		public void UpdateIcon(string productId)
		{
			if (currentProductId == productId)
			{
				return;
			}

			currentProductId = productId;

			element.Hide (true);
			
			image.sprite = IAPManager.GetInstance().IAPObjects[productId].icon;
			
			element.Show (false);
		}
	}
}
