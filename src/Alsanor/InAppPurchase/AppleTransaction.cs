/*
 * Plain data for one transaction: its ids and a Base64-encoded receipt.
 */
namespace Alsanor.InAppPurchase
{
    public struct AppleTransaction {
        public string transactionId;
        public string productId;
        public string receiptInBase64;
    }
}
