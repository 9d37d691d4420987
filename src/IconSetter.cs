/*
 * Copies an icon sprite and a price string from named PlayMaker FSM variables on ShopLink's shop
 * FSM into the UI. The price gets ShopLink's insufficient-funds colour while a named FSM bool is
 * true, and its original scene colour otherwise.
 */
using HutongGames.PlayMaker;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IconSetter : MonoBehaviour
{
    public ShopLink shopLink;
    public Image icon;
    public TextMeshProUGUI priceText;

    public string spriteFsmString;
    public string priceFsmString;
    public string reddenFsmBool;

    private Color priceColor;

    private void Awake()
    {
        // The colour the price text has in the scene, given back once funds suffice.
        priceColor = priceText.color;
    }

    private void OnEnable()
    {
        // Falls back to the first ShopLink found in the scene. If there is none, both Change
        // methods do nothing.
        if(shopLink == null)
        {
            shopLink = FindObjectOfType<ShopLink>();
        }
    }

    public void ChangeIcon()
    {
        if(shopLink != null)
        {
            Debug.Log("changing icon");
            // The "as" cast yields null when the FSM object is not a Sprite, which clears the
            // icon.
            icon.sprite = shopLink.shopFsm.FsmVariables.FindFsmObject(spriteFsmString).Value as Sprite;
        }
    }

    public void ChangePrice()
    {
        if (shopLink != null)
        {
            Debug.Log("changing price");
            priceText.text = shopLink.shopFsm.FsmVariables.FindFsmString(priceFsmString).Value;
            bool isInsuff = shopLink.shopFsm.FsmVariables.FindFsmBool(reddenFsmBool).Value;
            if(isInsuff)
            {
                priceText.color = shopLink.insuffFundsColor;
            }
            else
            {
                priceText.color = priceColor;
            }
        }
    }

}
