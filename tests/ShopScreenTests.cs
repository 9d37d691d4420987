/*
 * Checks the shop screen components against the catalog that SceneTest builds and this class's
 * constructor loads before every test. Purchases go through IAPManager.PurchaseProduct with funds
 * set directly, so each outcome follows from the catalog prices: hat_red costs 100 Coins, hat_blue
 * 5 Gems and bomb_5 50 Coins. Results are read back from DBManager, UIElement visibility, text
 * fields and the listeners added to each component's events.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using DoozyUI;
using GarleLin;
using HutongGames.PlayMaker;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopScreenTests : SceneTest
{
	static readonly Color White = new Color(1, 1, 1), Red = new Color(1, 0, 0);

	public ShopScreenTests()
	{
		Catalog();
	}

	[Fact]
	public void IconSetterShowsTheFsmIconAndPriceReddenedOnlyWhileShort()
	{
		PlayMakerFSM fsm = Add<PlayMakerFSM>();
		fsm.gameObject.AddComponent<ShopLink>().shopFsm = fsm;
		fsm.GetComponent<ShopLink>().insuffFundsColor = Red;
		Sprite sprite = new Sprite();
		fsm.FsmVariables.FindFsmObject("icon").Value = sprite;
		fsm.FsmVariables.FindFsmString("price").Value = "100";
		fsm.FsmVariables.FindFsmBool("short").Value = true;
		var price = Tmp();
		price.color = White;
		// The setter reads the sprite, price and redden flag from the FSM variables it is given by
		// name.
		IconSetter setter = Add<IconSetter>("icon", Add<Image>(), "priceText", price, "spriteFsmString", "icon", "priceFsmString", "price", "reddenFsmBool", "short");

		setter.ChangeIcon();
		setter.ChangePrice();
		Assert.Same(sprite, setter.icon.sprite);
		// While the flag is true the price turns red, and when the flag is cleared it returns to
		// its white colour.
		Assert.Equal(("100", Red), (price.text, price.color));

		fsm.FsmVariables.FindFsmBool("short").Value = false;
		setter.ChangePrice();
		Assert.Equal(White, price.color);
	}

	[Fact]
	public void PricesShowRealAsGivenAndVirtualColouredAndRefreshed()
	{
		var realText = Tmp();
		var virtualText = Tmp();
		var real = Add<ItemPriceSetter>("prices", new List<ComplexPriceText> { Add<ComplexPriceText>("textMesh", realText) });
		var price = Add<ItemPriceSetter>("prices", new List<ComplexPriceText> { Add<ComplexPriceText>("textMesh", virtualText, "spriteName", "coin", "normalColor", White, "insufficientColor", Red) });
		DBManager.SetFunds("Coins", 50);

		// The real-money pack shows its price string as given. hat_red's 100 is reddened because
		// 50 coins fall short.
		real.UpdateValue("coins_1000");
		price.UpdateValue("hat_red");
		Assert.Equal("$0.99", realText.text);
		Assert.Equal("<color=#FF0000>100</color> <sprite name=\"coin\">", virtualText.text);

		// Raising funds to 100 rewrites the text in the normal colour without another UpdateValue
		// call.
		DBManager.SetFunds("Coins", 100);
		Assert.Equal("<color=#FFFFFF>100</color> <sprite name=\"coin\">", virtualText.text);
	}

	[Fact]
	public void PreviewsShowNameDescriptionIconAndConsumableAmount()
	{
		var name = Tmp();
		var description = Tmp();
		var amount = Tmp();
		UIElement element = Add<UIElement>();
		Image image = Add<Image>();
		IAPManager.GetIAPObject("hat_red").icon = new Sprite();
		ItemPreviewIcon icon = Add<ItemPreviewIcon>("image", image, "element", element);
		// The stored count of 2 is shown through the format "x{0}" as "x2".
		DBManager.SetPlayerData("bomb_5", new SimpleJSON.JSONData(2));

		Add<ItemPreviewName>("textMesh", name).UpdateText("hat_red");
		Add<ItemPreviewDescription>("textMesh", description).UpdateText("hat_red");
		Add<ItemPreviewConsumableAmount>("textMesh", amount, "formatText", "x{0}").UpdateText("bomb_5");
		icon.UpdateIcon("hat_red");
		Assert.Equal(("hat_red title", "hat_red text", "x2"), (name.text, description.text, amount.text));
		Assert.Same(IAPManager.GetIAPObject("hat_red").icon, image.sprite);
		Assert.True(element.isVisible);

		// Once hidden, the element stays hidden on hat_red, which has an icon. For hat_blue, whose
		// icon was never set, the element is shown again with a null sprite.
		element.Hide(true);
		icon.UpdateIcon("hat_red");
		Assert.False(element.isVisible);
		icon.UpdateIcon("hat_blue");
		Assert.True(element.isVisible);
		Assert.Null(image.sprite);
	}

	[Fact]
	public void ConsumableSaveCountsEachSuccessfulPurchase()
	{
		Add<ItemConsumableSave>();
		DBManager.SetFunds("Coins", 120);

		// 120 coins pay for two bomb_5 at 50 each, leaving 20, so the third purchase fails and the
		// count stays 2. bomb_10 was never bought and reads 0.
		IAPManager.PurchaseProduct("bomb_5");
		IAPManager.PurchaseProduct("bomb_5");
		IAPManager.PurchaseProduct("bomb_5");

		Assert.Equal(2, DBManager.GetPlayerData("bomb_5").AsInt);
		Assert.Equal(0, DBManager.GetPlayerData("bomb_10").AsInt);
	}

	[Fact]
	public void PurchaseActionBuysRelaysTheOutcomeAndLogsTheEvent()
	{
		var events = new List<string>();
		var action = Add<ItemPurchaseAction>("OnPurchaseSucceeded", new ItemPurchaseAction.PurchasedSucceededEvent(), "OnPurchaseFailed", new ItemPurchaseAction.PurchasedFailedEvent());
		var listener = Add<ItemPurchasedListener>("OnItemPurchased", new ItemPurchasedListener.ItemPurchasedEvent());
		action.OnPurchaseSucceeded.AddListener(id => events.Add("succeeded " + id));
		action.OnPurchaseFailed.AddListener(error => events.Add("failed"));
		listener.OnItemPurchased.AddListener(id => events.Add("purchased " + id));
		DBManager.SetFunds("Coins", 100);

		// 100 coins buy hat_red, which succeeds before the purchased listener fires. hat_blue
		// needs 5 gems with none held, so the purchase fails, yet the listener still records
		// hat_blue.
		string log = Logged(() => action.Purchase("hat_red"));
		action.Purchase("hat_blue");

		Assert.True(DBManager.isPurchased("hat_red"));
		Assert.Equal(new[] { "succeeded hat_red", "purchased hat_red", "failed", "purchased hat_blue" }, events);
		Assert.Contains("Buy_hat_red", log);
	}

	[Fact]
	public void SelectActionSelectsOnlyPurchasedProductsAndRelaysANewId()
	{
		var selected = new List<string>();
		var select = Add<ItemSelectAction>("isSingle", true);
		Add<ItemSelectedListener>("OnItemSelected", new ItemSelectedListener.ItemSelectedEvent()).OnItemSelected.AddListener(selected.Add);
		DBManager.SetFunds("Coins", 100);
		DBManager.SetFunds("Gems", 5);

		// Selecting hat_red before it is purchased has no effect.
		select.Select("hat_red");
		Assert.False(DBManager.isSelected("hat_red"));
		IAPManager.PurchaseProduct("hat_red");
		IAPManager.PurchaseProduct("hat_blue");
		string log = Logged(() => select.Select("hat_red"));
		// Selecting the same id again relays nothing new. Switching to hat_blue relays it, and
		// with isSingle only hat_blue stays selected in the hats group.
		select.Select("hat_red");
		select.SetProductId("hat_blue");
		select.Select();

		Assert.Equal(new[] { "hat_red", "hat_blue" }, selected);
		Assert.Contains("Selected_hat_red", log);
		Assert.Equal(new[] { "hat_blue" }, DBManager.GetAllSelected()["hats"]);
	}

	[Fact]
	public void FocusListenerRelaysARepeatedIdOnlyWithRefocus()
	{
		var focused = new List<string>();
		Add<ItemFocusListener>("OnItemFocused", new ItemFocusListener.ItemFocusedEvent()).OnItemFocused.AddListener(id => focused.Add("refocus " + id));
		Add<ItemFocusListener>("OnItemFocused", new ItemFocusListener.ItemFocusedEvent(), "isRefocus", false).OnItemFocused.AddListener(id => focused.Add("once " + id));

		// The default listener relays both sends of the same id, and the one with isRefocus false
		// relays only the first.
		MessageDispatcher.SendMessage(this, "ITEM_FOCUSED", "hat_red", 0);
		MessageDispatcher.SendMessage(this, "ITEM_FOCUSED", "hat_red", 0);

		Assert.Equal(new[] { "refocus hat_red", "once hat_red", "refocus hat_red" }, focused);
	}

	[Fact]
	public void ActionButtonsShowSelectedSelectOrPurchase()
	{
		UIElement selected = Add<UIElement>(), select = Add<UIElement>(), purchase = Add<UIElement>();
		var buttons = Add<ItemSelectionActionButtons>("selectedElement", selected, "selectElement", select, "purchaseElement", purchase);
		DBManager.SetFunds("Coins", 100);

		// The purchase button shows for an item not owned, the select button for an owned one, and
		// the selected marker once it is selected.
		buttons.UpdateAction("hat_red");
		Assert.Equal((false, false, true), (selected.isVisible, select.isVisible, purchase.isVisible));
		IAPManager.PurchaseProduct("hat_red");
		buttons.UpdateAction("hat_red");
		Assert.Equal((false, true, false), (selected.isVisible, select.isVisible, purchase.isVisible));
		DBManager.SetToSelected("hat_red", true);
		buttons.UpdateAction("hat_red");
		Assert.Equal((true, false, false), (selected.isVisible, select.isVisible, purchase.isVisible));
	}

	[Fact]
	public void AutoEquipSelectsTheFirstPurchasedItemOfAnEmptyGroupAtStart()
	{
		DBManager.SetFunds("Gems", 5);
		DBManager.SetFunds("Coins", 100);
		IAPManager.PurchaseProduct("hat_blue");
		IAPManager.PurchaseProduct("bomb_5");
		DBManager.SetToSelected("bomb_5", true);
		Add<ShopAutoEquip>("groupName", "hats");
		Add<ShopAutoEquip>("groupName", "items");
		Add<ShopAutoEquip>("groupName", "missing");
		// Nothing is selected until a frame runs. Then the hats group, which has no selection,
		// gets its first purchased item. The items group keeps bomb_5, and a group missing from
		// the catalog is skipped.
		Assert.False(DBManager.isSelected("hat_blue"));

		Host.Step(0.02f);

		Assert.Equal(new[] { "hat_blue" }, DBManager.GetAllSelected()["hats"]);
		Assert.Equal(new[] { "bomb_5" }, DBManager.GetAllSelected()["items"]);
	}

	[Fact]
	public void CoinPackSuccessCreditsItsCoinsAndAFailureShowsTheError()
	{
		var coins = Add<IAPStoreCoinsListener>("successNotificationName", "Added", "failedNotificationName", "Failed", "successMessageFormat", "{0} coins added");
		DBManager.SetFunds("Coins", 5);

		// Handling the pack's success credits 1000 coins to the 5 held, giving 1005. Buying the
		// real-money pack through IAPManager here ends in the failure notification with its error
		// text.
		string log = Logged(() =>
		{
			coins.HandleSuccessfulPurchase("coins_1000");
			IAPManager.PurchaseProduct("coins_1000");
		});

		Assert.Equal(1005, DBManager.GetFunds("Coins"));
		Assert.Contains("Notification Added: : 1000 coins added", log);
		Assert.Contains("Notification Failed: ERROR", log);
	}
}
