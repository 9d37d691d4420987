/*
 * Runs PlayMaker actions and a NodeCanvas task directly, through OnEnter or Execute, against the
 * SceneTest catalog where hat_red costs 100 Coins and hat_blue costs 5 Gems.
 */
using GarleLin;
using HutongGames.PlayMaker;
using NodeCanvas.Framework;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopActionTests : SceneTest
{
	/// <summary>
	/// With conversion factor 10 and 75 coins, hat_red is 25 coins short, so 3 gems are needed. Two
	/// gems fail, and three pass with the price reddened. hat_blue is priced in gems, so 4 gems
	/// fail however many coins are held.
	/// </summary>
	[Theory]
	[InlineData("hat_red", 120, 0, "PurchaseOkay", "CoinsOnly", false, "Confirm purchase of Hat with 100 coin(s)?")]
	[InlineData("hat_red", 75, 3, "PurchaseOkay", "", true, "Not enough coins! Purchase Hat with additional 3 gem(s)?")]
	[InlineData("hat_red", 75, 2, "InsufficientGems", "", true, "Sorry, you do not have enough coins and gems!")]
	[InlineData("hat_blue", 0, 5, "PurchaseOkay", "", false, "Confirm purchase of Hat with 5 gem(s)?")]
	[InlineData("hat_blue", 500, 4, "InsufficientGems", "", true, "Sorry, you do not have enough gems!")]
	public void CheckInGameCurrencyFillsThePopupAndSendsTheOutcome(string id, int coins, int gems, string fsmEvent, string purchaseType, bool redden, string popup)
	{
		Catalog();
		DBManager.SetFunds("Coins", coins);
		DBManager.SetFunds("Gems", gems);
		PlayMakerFSM fsm = Add<PlayMakerFSM>();
		// The ShopLink on the same object points at this FSM, so the action's event is recorded in
		// SentEvents.
		fsm.gameObject.AddComponent<ShopLink>().shopFsm = fsm;
		CheckInGameCurrency check = new CheckInGameCurrency
		{
			itemId = new FsmString { Value = id },
			itemName = new FsmString { Value = "Hat" },
			purchaseTypeStr = new FsmString(),
			popupMessageStr = new FsmString(),
			conversionFactor = new FsmInt { Value = 10 },
			shouldReddenPrice = new FsmBool(),
			shopLinkObj = new FsmGameObject { Value = fsm.gameObject },
		};

		check.OnEnter();

		Assert.Equal(new[] { fsmEvent }, fsm.SentEvents);
		Assert.Equal(purchaseType, check.purchaseTypeStr.Value);
		Assert.Equal(redden, check.shouldReddenPrice.Value);
		Assert.Equal(popup, check.popupMessageStr.Value);
		Assert.True(check.Finished);
	}

	[Fact]
	public void ProcessPurchaseConvertsGemsRoundedUpWhenCoinsAreShort()
	{
		Catalog();
		DBManager.SetFunds("Coins", 75);
		DBManager.SetFunds("Gems", 3);

		// 75 coins are 25 short, which rounds up to 3 gems at 10 coins each. Those 3 gems become
		// 30 coins, and 75 + 30 - 100 leaves 5 coins and 0 gems.
		new ProcessPurchase { itemId = new FsmString { Value = "hat_red" }, conversionFactor = new FsmInt { Value = 10 } }.OnEnter();

		Assert.True(DBManager.isPurchased("hat_red"));
		Assert.Equal(5, DBManager.GetFunds("Coins"));
		Assert.Equal(0, DBManager.GetFunds("Gems"));
	}

	[Fact]
	public void SetFundsActionTaskCopiesAWorldVariableIntoACurrency()
	{
		Variable("Coins", 40);
		SetFundsActionTask task = new SetFundsActionTask { worldVariableName = new BBParameter<string> { value = "Coins" }, currency = new BBParameter<string> { value = "Coins" } };

		// Execute must return true and copy the variable's 40 into the currency, and the log must
		// mention it.
		string log = Logged(() => Assert.True(task.Execute()));

		Assert.Equal(40, DBManager.GetFunds("Coins"));
		Assert.Contains("40 coins", log);
	}

	[Fact]
	public void ToggleGraphicRaycasterDisablesAndEnables()
	{
		GraphicRaycaster raycaster = Add<GraphicRaycaster>();
		ToggleGraphicRaycaster toggle = new ToggleGraphicRaycaster { uiObject = new FsmGameObject { Value = raycaster.gameObject }, shouldDisable = new FsmBool { Value = true } };

		// The same action disables the raycaster when shouldDisable is true and enables it again
		// when it is false.
		toggle.OnEnter();
		Assert.False(raycaster.enabled);
		toggle.shouldDisable.Value = false;
		toggle.OnEnter();
		Assert.True(raycaster.enabled);
	}
}
