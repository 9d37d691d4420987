/*
 * Checks whether the player can afford an item's virtual price and steers a PlayMaker shop state
 * machine to match. On entry it reads the coin and gem funds from DBManager and looks up the item.
 * For each coin or gem price above zero, it writes a prompt, a purchase type and a redden-price
 * flag into FSM variables, then sends "PurchaseOkay" or "InsufficientGems" to the shop FSM reached
 * through shopLinkObj's ShopLink. If an item lists both currencies, both events are sent and the
 * later entry's text and flags are the ones left. The action finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using SIS;
using DarkTonic.CoreGameKit;

namespace GarleLin
{
	[ActionCategory("GarleLin")]
	public class CheckInGameCurrency : FsmStateAction
	{
		public FsmString itemId;

		public FsmString itemName;

		public FsmString purchaseTypeStr;

		public FsmString popupMessageStr;

		/// <summary>
		/// Number of coins one gem is worth, used to decide whether gems can cover a coin
		/// shortfall.
		/// </summary>
		public FsmInt conversionFactor;

		public FsmBool shouldReddenPrice;

		[CheckForComponent(typeof(ShopLink))]
		public FsmGameObject shopLinkObj;

		private ShopLink ownShopLink;

		public override void Reset ()
		{
			
		}

		public override void OnEnter ()
		{
			ownShopLink = shopLinkObj.Value.GetComponent<ShopLink>();

			int userCoins = DBManager.GetFunds("Coins");
			int userGems = DBManager.GetFunds("Gems");

			IAPObject obj = IAPManager.GetIAPObject(itemId.Value);
			
			for (int i = 0; i < obj.virtualPrice.Count; i++)
			{
				IAPCurrency val = obj.virtualPrice[i];
				
				if (val.name == "Coins")
				{
					if (val.amount > 0)
					{
						if (val.amount <= userCoins)
						{
							popupMessageStr.Value = "Confirm purchase of " + itemName.Value + " with " + val.amount + " coin(s)?";
							// The coins-only path is the only one in this action that sets a
							// non-empty purchase type; every other path clears it.
							purchaseTypeStr.Value = "CoinsOnly";
							ownShopLink.shopFsm.SendEvent("PurchaseOkay");
							shouldReddenPrice.Value = false;
						}
						else
						{
							//display gem purchase

							if (val.amount <= userCoins + userGems * conversionFactor.Value)
							{
								// Worked example: price 260, 100 coins, factor 50 gives
								// resultingCoins -160.
								int resultingCoins = userCoins - val.amount;

								int convGem = 0;

								if (resultingCoins < 0)
								{
									// Partial gems round up: 160 / 50 = 3.2 becomes 4 gems, so the
									// converted coins always reach the price.
									convGem = Mathf.CeilToInt(Mathf.Abs(resultingCoins * 1f) / (conversionFactor.Value * 1f));
								}
								
								popupMessageStr.Value = "Not enough coins! Purchase " + itemName.Value + " with additional " + convGem + " gem(s)?";
								purchaseTypeStr.Value = "";
								ownShopLink.shopFsm.SendEvent("PurchaseOkay");
								shouldReddenPrice.Value = true;
							}
							else
							{
								popupMessageStr.Value = "Sorry, you do not have enough coins and gems!";
								purchaseTypeStr.Value = "";
								ownShopLink.shopFsm.SendEvent("InsufficientGems");
								shouldReddenPrice.Value = true;
							}
						}					
					}
				}
				else if (val.name == "Gems")
				{
					if (val.amount > 0)
					{
						if (val.amount <= userGems)
						{
							popupMessageStr.Value = "Confirm purchase of " + itemName.Value + " with " + val.amount + " gem(s)?";
							purchaseTypeStr.Value = "";
							ownShopLink.shopFsm.SendEvent("PurchaseOkay");
							shouldReddenPrice.Value = false;
						}
						else
						{
							popupMessageStr.Value = "Sorry, you do not have enough gems!";
							purchaseTypeStr.Value = "";
							ownShopLink.shopFsm.SendEvent("InsufficientGems");
							shouldReddenPrice.Value = true;
						}
					}
				}
			}

			Finish ();
		}
	}
}
