/*
 * Plain data holders shared by every store implementation.
 */
namespace Alsanor.InAppPurchase {
	public class Product {
		public string productId;
		public string title;
		public string description;
		/// <summary>
		/// In currency units; Google values are micros divided by one million.
		/// </summary>
		public float priceAmount;
		public string currencyCode;
		public string priceText;
	} 
	public class Transaction {
		public StoreId storeId;
		public string transactionId;
		public string productId;
		public string receiptInBase64;
		public string signature;
	}
}
