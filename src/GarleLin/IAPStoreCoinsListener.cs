/*
 * Reacts to IAPManager purchase events while the component is enabled. On a successful purchase of
 * a consumableReal product, it reads the digits in the product description as a coin count. It
 * adds that count to DBManager's "Coins" funds and shows a DoozyUI success notification built from
 * successMessageFormat. A failed purchase shows a notification with a fixed error text.
 */
using SIS;
using UnityEngine;
using UnityEngine.Events;
using com.ootii.Messages;
using System;
using System.Text.RegularExpressions;
using EasyEditor;

namespace GarleLin
{
    public class IAPStoreCoinsListener : MonoBehaviour
    {
        [SerializeField]
        private string successNotificationName;
        [SerializeField]
        private string failedNotificationName;
        [SerializeField]
        private string successMessageTitle;
        [SerializeField]
        private string successMessageFormat;
        [SerializeField]
        private string failedMessage;

        private void OnEnable()
        {
            IAPManager.inventoryRequestFailedEvent += HandleFailedInventory;
            IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
            IAPManager.purchaseFailedEvent += HandleFailedPurchase;
        }

        private void OnDisable()
        {
            IAPManager.inventoryRequestFailedEvent -= HandleFailedInventory;
            IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
            IAPManager.purchaseFailedEvent -= HandleFailedPurchase;
        }

        private void OnDestroy()
        {
            IAPManager.inventoryRequestFailedEvent -= HandleFailedInventory;
            IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
            IAPManager.purchaseFailedEvent -= HandleFailedPurchase;
        }


        [Inspector]
        public void Convert()
        {
            // Logs this sample split by the same regex pair used for purchases: " coins" for the
            // non-digits and "1000" for the digits.
            string str = "1000 coins";

            string stringValue = Regex.Replace(str, @"\d", string.Empty);
            string intValue = Regex.Replace(str, @"\D", string.Empty);

            Debug.Log(stringValue);
            Debug.Log(intValue);
        }

        public void HandleSuccessfulPurchase(string id)
        {
            if (IAPManager.isDebug)
            {
                Debug.Log("HandleSuccessfulPurchase: " + id);
            }

            IAPObject iap = IAPManager.GetIAPObject(id);

            // Any other product type returns here, leaving coins unchanged.
            if (iap.type != IAPType.consumableReal)
            {
                return;
            }

            string text = iap.description;
            // Every non-digit is removed, so all digits in the description are joined. "1000
            // coins" gives "1000", but "2 x 500 coins" gives "2500". A description without digits
            // makes int.Parse throw a FormatException, and a number beyond int range throws an
            // OverflowException.
            string intValue = Regex.Replace(text, @"\D", string.Empty);

            int value = int.Parse(intValue);
            int current = DBManager.GetFunds("Coins");
            DBManager.SetFunds("Coins", current + value);

            // Placeholder {0} in successMessageFormat receives the credited amount.
            ShowMessage(string.Format(successMessageFormat, value.ToString()));
        }

        [Inspector]
        private void ShowSuccess()
        {
            // Shows successMessageFormat as it is, without inserting any amount.
            DoozyUI.UIManager.ShowNotification(successNotificationName, -1, false, successMessageTitle, successMessageFormat, null,
            new string[1] { "Ok" },
            new UnityAction[1] { () => { } },
            null);
        }

        private void ShowMessage(string text)
        {
            // The single "Ok" button is wired to an empty action.
            DoozyUI.UIManager.ShowNotification(successNotificationName, -1, false, successMessageTitle, text, null,
            new string[1] { "Ok" },
            new UnityAction[1] { () => { } },
            null);
        }

        private void ShowError(string text)
        {
            // Uses the failure notification name and the fixed title "ERROR".
            DoozyUI.UIManager.ShowNotification(failedNotificationName, -1, false, "ERROR", text, null,
            new string[1] { "Ok" },
            new UnityAction[1] { () => { } },
            null);
        }

        void HandleFailedInventory(string error)
        {

        }

        void HandleFailedPurchase(string error)
        {
            ShowError("There was an error processing your request. Please try again later.");
        }

    }
}
