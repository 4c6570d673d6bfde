/*
 * Plain data for one store product: its id, texts, numeric price, currency code and formatted
 * price text.
 */
namespace Alsanor.InAppPurchase
{
    public struct AppleProduct {
        public string productId;
        public string title;
        public string description;
        public float priceAmount;
        public string currencyCode;
        public string priceText;
    }
}
