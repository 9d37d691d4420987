/*
 * PlayMaker action that covers a coin shortfall with gems and then buys the item through
 * ShopManager. For each "Coins" price larger than the player's coins, it converts just enough gems
 * at conversionFactor coins per gem. It writes both new balances to DBManager, then calls Purchase
 * on the shop's IAPItem and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using SIS;
using DarkTonic.CoreGameKit;

namespace GarleLin
{
	[ActionCategory("GarleLin")]
	public class ProcessPurchase : FsmStateAction
	{
		public FsmString itemId;
		
		public FsmString purchaseTypeStr;
		
		public FsmInt conversionFactor;
		
		public override void Reset ()
		{
			
		}
		
		public override void OnEnter ()
		{
			int userCoins = DBManager.GetFunds("Coins");
			int userGems = DBManager.GetFunds("Gems");
			
			IAPObject obj = IAPManager.GetIAPObject(itemId.Value);
			
			for (int i = 0; i < obj.virtualPrice.Count; i++)
			{
				IAPCurrency val = obj.virtualPrice[i];
				
				if (val.name == "Coins")
				{
					int resultingCoins = userCoins - val.amount;

					if (resultingCoins < 0)
					{
						// Rounds up, so the coins after conversion are never below the price.
						int convGem = Mathf.CeilToInt(Mathf.Abs(resultingCoins * 1f) / (conversionFactor.Value * 1f));

						Debug.Log("conversion: " + convGem + "|" + resultingCoins + "|" + conversionFactor.Value);
						
						userGems = userGems - convGem;
						
						Debug.Log("converting gems: " + userGems);

						// Worked example: price 260, 100 coins, factor 50 converts 4 gems, and
						// coins become 300, which covers 260.
						userCoins = userCoins + convGem * conversionFactor.Value;

						DBManager.SetFunds("Coins", userCoins);
						DBManager.SetFunds("Gems", userGems);
					}
				}
			}

			IAPItem item = ShopManager.GetIAPItem(itemId.Value);
			
			item.Purchase();

			Finish ();
		}
	}
}
