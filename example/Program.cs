// The host's part for one small shop scene, as the engine would load it: the scene's data and
// objects with their inspector fields set, then frames and a player's clicks. No shop logic here.
using System;
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using DoozyUI;
using GarleLin;
using HutongGames.PlayMaker;
using NodeCanvas.Framework;
using SIS;
using TMPro;
using UnityEngine;

// The catalog and the world variables, each variable with its change sender.
GameObject shop = Inactive("Shop");
// IAPManager indexes products by id and readies the group selections in Awake, which runs only
// when the shop is activated below, so all groups must be added first.
IAPManager catalog = shop.AddComponent<IAPManager>();
catalog.IAPs.Add(Group("hats", Product("hat_red", "Red Hat", IAPType.nonConsumableVirtual, "Coins", 100), Product("hat_blue", "Blue Hat", IAPType.nonConsumableVirtual, "Gems", 5)));
catalog.IAPs.Add(Group("items", Product("bomb_5", "5 Bombs", IAPType.consumableVirtual, "Coins", 50)));
// A null currency leaves no virtual price, and consumableReal equals consumable, so
// PurchaseProduct treats this pack as real money and answers unpaid.
IAPObject coinPack = Product("coins_1000", "Coin Pack", IAPType.consumableReal, null, 0);
coinPack.description = "1000 coins";
coinPack.realPrice = "$0.99";
catalog.IAPs.Add(Group("coins", coinPack));
foreach (var (name, value) in new[] { ("Coins", 120), ("Gems", 3) })
{
	// A repeated name replaces the earlier variable. Senders register in OnEnable, which runs at
	// activation, so changes made before then reach none of them.
	WorldVariableTracker.AddWorldVariable(name, value);
	shop.AddComponent<WorldVariableChangeSender>().variableName = name;
}

// The scripts.
shop.AddComponent<WorldVariableLink>();
shop.AddComponent<InventoryMaintainerManager>();
PlayMakerFSM fsm = shop.AddComponent<PlayMakerFSM>();
ShopLink shopLink = shop.AddComponent<ShopLink>();
shopLink.shopFsm = fsm;
shopLink.insuffFundsColor = new Color(1, 0, 0);
// Each script gets its own text object in its textMesh field; Show prints the texts returned here.
TextMeshProUGUI nameText = Text(shop.AddComponent<ItemPreviewName>());
TextMeshProUGUI descriptionText = Text(shop.AddComponent<ItemPreviewDescription>());
ComplexPriceText price = shop.AddComponent<ComplexPriceText>();
TextMeshProUGUI priceText = Text(price);
// Fields are set by exact name; a name with no such field makes SetValue throw on the null that
// GetField returns.
Host.Set(price, "spriteName", "currency");
Host.Set(price, "normalColor", new Color(1, 1, 1));
Host.Set(price, "insufficientColor", new Color(1, 0, 0));
ItemPriceSetter priceSetter = shop.AddComponent<ItemPriceSetter>();
Host.Set(priceSetter, "prices", new List<ComplexPriceText> { price });
ItemSelectionActionButtons buttons = shop.AddComponent<ItemSelectionActionButtons>();
// The names lose "Element" and become "selected", "select" and "purchase"; Show prints the first
// visible one, in this order.
UIElement[] buttonElements = new[] { "selectedElement", "selectElement", "purchaseElement" }.Select(field => Button(buttons, field)).ToArray();
ItemSelectAction selectAction = shop.AddComponent<ItemSelectAction>();
Host.Set(selectAction, "isSingle", true);
ItemPurchaseAction purchaseAction = shop.AddComponent<ItemPurchaseAction>();
// The event is made here, as the inspector would hold it, because AddListener on a null event
// would throw.
purchaseAction.OnPurchaseSucceeded = new ItemPurchaseAction.PurchasedSucceededEvent();
purchaseAction.OnPurchaseSucceeded.AddListener(buttons.UpdateAction);
ItemSelectedListener selectedListener = shop.AddComponent<ItemSelectedListener>();
selectedListener.OnItemSelected = new ItemSelectedListener.ItemSelectedEvent();
selectedListener.OnItemSelected.AddListener(buttons.UpdateAction);
ItemFocusListener focusListener = shop.AddComponent<ItemFocusListener>();
focusListener.OnItemFocused = new ItemFocusListener.ItemFocusedEvent();
// Listeners run in the order they are added, so the preview texts update before the price, the
// buttons and the two actions.
focusListener.OnItemFocused.AddListener(shop.GetComponent<ItemPreviewName>().UpdateText);
focusListener.OnItemFocused.AddListener(shop.GetComponent<ItemPreviewDescription>().UpdateText);
focusListener.OnItemFocused.AddListener(priceSetter.UpdateValue);
focusListener.OnItemFocused.AddListener(buttons.UpdateAction);
focusListener.OnItemFocused.AddListener(selectAction.SetProductId);
focusListener.OnItemFocused.AddListener(purchaseAction.SetProductId);
shop.AddComponent<ItemConsumableSave>();
IAPStoreCoinsListener coinsListener = shop.AddComponent<IAPStoreCoinsListener>();
Host.Set(coinsListener, "successNotificationName", "CoinsAdded");
Host.Set(coinsListener, "failedNotificationName", "PurchaseFailed");
Host.Set(coinsListener, "successMessageTitle", "Thank you");
Host.Set(coinsListener, "successMessageFormat", "{0} coins added.");
InventoryCountText bombCount = shop.AddComponent<InventoryCountText>();
Text(bombCount);
Host.Set(bombCount, "variableName", "bomb");
// Activation runs Awake and then OnEnable for each component in the order added, starting with
// IAPManager, and queues each Start for the first Host.Step.
shop.SetActive(true);

// The FSM variables the shop's actions share.
CheckInGameCurrency check = new CheckInGameCurrency
{
	itemName = new FsmString(),
	purchaseTypeStr = fsm.FsmVariables.FindFsmString("purchaseType"),
	popupMessageStr = fsm.FsmVariables.FindFsmString("popupMessage"),
	conversionFactor = new FsmInt { Value = 10 },
	shouldReddenPrice = fsm.FsmVariables.FindFsmBool("reddenPrice"),
	shopLinkObj = new FsmGameObject { Value = shop },
};
// process shares check's FsmString for the FSM's "purchaseType" and its FsmInt of 10, so both
// actions see the same values.
ProcessPurchase process = new ProcessPurchase { purchaseTypeStr = check.purchaseTypeStr, conversionFactor = check.conversionFactor };

// This first frame runs the Starts queued at activation.
Host.Step(0.02f);
foreach (string currency in new[] { "Coins", "Gems" })
{
	new SetFundsActionTask { worldVariableName = new BBParameter<string> { value = currency }, currency = new BBParameter<string> { value = currency } }.Execute();
}
Show("Shop opened");

Focus("hat_red");
CheckAndShow("hat_red");
// process keeps the FsmString made for hat_red; CheckAndShow makes a new one on each call, so a
// later check leaves this one unchanged.
process.itemId = check.itemId;
process.OnEnter();
Show("Bought hat_red");
selectAction.Select("hat_red");
Show("Selected hat_red");

Focus("hat_blue");
CheckAndShow("hat_blue");

purchaseAction.Purchase("coins_1000");
Show("Bought coins_1000");

void Focus(string productId)
{
	// The message is delivered at once to every ITEM_FOCUSED listener; with none registered,
	// nothing happens.
	MessageDispatcher.SendMessage(null, "ITEM_FOCUSED", productId, 0);
	Show("Focused " + productId);
}

void CheckAndShow(string productId)
{
	check.itemId = new FsmString { Value = productId };
	// The name is read from the preview text after the focus, so Focus must come first.
	check.itemName.Value = nameText.text;
	// The list is cleared so that the printout holds only the events sent during this check.
	fsm.SentEvents.Clear();
	check.OnEnter();
	Show("Checked " + productId + ": " + check.popupMessageStr.Value + " [" + string.Join(", ", fsm.SentEvents) + "]");
}

void Show(string step)
{
	// Null when no button element is visible, which prints nothing after "button:".
	UIElement shown = buttonElements.FirstOrDefault(e => e.isVisible);
	Console.WriteLine("> " + step);
	Console.WriteLine(">   preview: " + nameText.text + " | " + descriptionText.text + " | " + priceText.text + " | button: " + shown?.elementName);
	Console.WriteLine(">   funds: " + DBManager.GetFunds("Coins") + " Coins, " + DBManager.GetFunds("Gems") + " Gems");
	// Export writes the inventory's JSON to the log itself.
	InventoryMaintainer.Instance.Export();
}

static GameObject Inactive(string name)
{
	GameObject gameObject = new GameObject(name);
	// The object is made active, so its RectTransform is activated at once; components added after
	// this point wait for SetActive(true).
	gameObject.SetActive(false);
	return gameObject;
}

static IAPGroup Group(string name, params IAPObject[] items)
{
	return new IAPGroup { name = name, items = items.ToList() };
}

static IAPObject Product(string id, string title, IAPType type, string currency, int amount)
{
	// The default description is the title plus " for the shop."; the coin pack's description is
	// replaced above.
	IAPObject product = new IAPObject { id = id, title = title, type = type, description = title + " for the shop." };
	if (currency != null)
	{
		product.virtualPrice.Add(new IAPCurrency { name = currency, amount = amount });
	}
	return product;
}

static TextMeshProUGUI Text(Component owner)
{
	// The text lives on its own object, named after the owner's type, for example "ItemPreviewName
	// text".
	TextMeshProUGUI text = new GameObject(owner.GetType().Name + " text").AddComponent<TextMeshProUGUI>();
	Host.Set(owner, "textMesh", text);
	return text;
}

static UIElement Button(Component owner, string field)
{
	UIElement element = new GameObject(field).AddComponent<UIElement>();
	element.elementName = field.Replace("Element", "");
	Host.Set(owner, field, element);
	return element;
}
