/*
 * Pushes an item's price into a list of ComplexPriceText displays. For the consumable,
 * non-consumable and subscription types, only the first display gets realPrice. For any other type
 * that has virtual prices, display j gets virtualPrice entry j.
 */
using UnityEngine;
using System.Collections.Generic;
using SIS;
using EasyEditor;

namespace GarleLin
{
	public class ItemPriceSetter : MonoBehaviour
	{
		[SerializeField]
		private List<ComplexPriceText> prices;

		/// <summary>
		/// Set by SetProductId or UpdateValue(string). The parameterless UpdateValue reads it, so
		/// an id must be set first.
		/// </summary>
		protected string productId;

		public void SetProductId(string productId)
		{
			this.productId = productId;
		}

		public void UpdateValue(string productId)
		{
			this.productId = productId;
			
			UpdateValue();
		}
		
		public void UpdateValue()
		{		
			IAPObject item = IAPManager.GetIAPObject(productId);

			for (int i = 0; i < prices.Count; i++)
			{
				IAPType productType = item.type;

				if (productType == IAPType.consumable ||
					productType == IAPType.nonConsumable ||
				    productType == IAPType.subscription)
				{
					if (prices.Count > 0)
					{
						prices[0].UpdatePriceReal(item.realPrice);
					}
				}
				else if (item.virtualPrice.Count > 0)
				{
					// Displays and virtual prices are paired by index, so virtualPrice needs an
					// entry for every non-null display.
					for (int j = 0; j < prices.Count; j++)
					{
						if (prices[j])
						{
							prices[j].UpdatePriceVirtual(item.virtualPrice[j]);
						}
					}
				}
			}
		}
	}
}
