/*
 * Renders a price into a TextMeshPro label, either as a virtual currency amount or as a plain
 * real-money string. A virtual price is the amount inside a colour tag, then a space and a sprite
 * tag. The colour is insufficientColor when the player's funds for that currency are lower than
 * the amount, otherwise normalColor. While the component is enabled it subscribes to IAPManager's
 * purchase-succeeded event and DBManager's data-updated event. Each event re-renders the stored
 * currency, so the colour follows the current funds.
 */
using UnityEngine;
using TMPro;
using SIS;

namespace GarleLin
{
    public class ComplexPriceText : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI textMesh;
        [SerializeField]
        private string spriteName;
        [SerializeField]
        private Color normalColor;
        [SerializeField]
        private Color insufficientColor;

        [HideInInspector]
        private IAPCurrency currency = null;
        [SerializeField]
        private bool isRealCurrency;

        private void OnEnable()
        {
            IAPManager.purchaseSucceededEvent += UpdateValue;
            DBManager.updatedDataEvent += UpdateValue;
        }

        private void OnDisable()
        {
            IAPManager.purchaseSucceededEvent -= UpdateValue;
            DBManager.updatedDataEvent -= UpdateValue;
        }

        private void OnDestroy()
        {
            IAPManager.purchaseSucceededEvent -= UpdateValue;
            DBManager.updatedDataEvent -= UpdateValue;
        }

        public void UpdatePriceVirtual(IAPCurrency currency)
        {
            this.currency = currency;
            UpdatePriceVirtual();
        }

        public void UpdatePriceVirtual()
        {
            if (currency == null)
            {
                return;
            }

            // With an amount of 50 and funds of 30, the result is the insufficient-coloured "50"
            // followed by a space and the sprite tag.
            textMesh.text = GetAmountString(currency) + " " + GetSpriteCode();
        }

        public void UpdatePriceReal(string price)
        {
            isRealCurrency = true;
            textMesh.text = price;
        }

        protected string GetSpriteCode()
        {
            return "<sprite name=\"" + spriteName + "\">";
        }

        protected string GetAmountString(IAPCurrency currency)
        {
            // ToHtmlStringRGB returns six hex digits with no alpha and no leading '#', which is
            // why "#" is prepended below.
            string color = IsInsufficient(currency) ? ColorUtility.ToHtmlStringRGB(insufficientColor) : ColorUtility.ToHtmlStringRGB(normalColor);
            return "<color=#" + color + ">" + currency.amount.ToString() + "</color>";
        }

        protected bool IsInsufficient(IAPCurrency currency)
        {

            Debug.Log("name: " + this.gameObject.name);
            // The comparison is strict, so funds exactly equal to the amount count as enough.
            return currency.amount > DBManager.GetFunds(currency.name);
        }

        private void UpdateValue()
        {
            // The two overloads let the same refresh be attached to events with and without a
            // string argument. The string is ignored.
            UpdateValue(null);
        }

        private void UpdateValue(string s)
        {
            UpdatePriceVirtual();
        }
    }
}
