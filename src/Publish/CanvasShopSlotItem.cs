/*
 * Shows one shop pack's price on its label, using store metadata looked up by packName once in
 * Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Services;
using System.Globalization;

namespace Publish
{
    public class CanvasShopSlotItem : MonoBehaviour
    {
        [SerializeField]
        private string packName;
        [SerializeField]
        private Text textPrice;

        private void Awake()
        {
            ShowLocalizeText();
        }

        private void ShowLocalizeText()
        {
            ProductMetadata item = InappPurchaseManager.GetProductMetadata(packName);

            if (item != null)
            {
                decimal price = item.localizedPrice;
                String currency = item.isoCurrencyCode;

                // For example, currency "USD" and price 1234.5 give "USD 1,234.5" inside a color
                // tag. The invariant culture keeps the same separators on every device locale.
                // When the metadata is null, the label keeps its current text.
                string priceString = string.Format(CultureInfo.InvariantCulture, "<color=#FFD827FF>{0} {1:#,0.##}</color>", currency, price);
                textPrice.text = priceString;
            }
        }

        public void BuyIapPackage()
        {
            
        }
    }
}
