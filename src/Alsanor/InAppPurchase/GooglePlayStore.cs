/*
 * Android store that calls static methods on a Java bridge class and receives results as strings
 * through GooglePlayStoreBehaviour. Product data and purchases arrive as JSON, parsed with
 * SimpleJSON. A purchase is validated first, and on approval it is consumed on the native side.
 * The success event is raised only later, when TransactionSucceeded is called with the product id.
 */
using UnityEngine;
using SimpleJSON;

namespace Alsanor.InAppPurchase {
	public class GooglePlayStore : AbstractStore {

		/// <summary>
		/// Raw states from GetProductQueryState; setQueryState keeps Success, LessThanExpected and
		/// PaymentIsDisabled and maps the rest, including InProgress, to Failed.
		/// </summary>
		private enum QueryState {
			NotInitialized = -1,
			InProgress = 0,
			Success = 1,
			LessThanExpected = 2,
			PaymentIsDisabled = 3,
			Failed = 4
		}
		private const string TRANSACTION_ERROR_NOT_AVAILABLE = "1";
		private const string TRANSACTION_ERROR_NOT_ALLOWED = "2";

		protected AndroidJavaClass androidNative = new AndroidJavaClass("com.alsanor.androidstore.UnityBridge");

		public GooglePlayStore (string gameObjectName) : base(gameObjectName) {
		}
		/// <summary>
		/// Does not raise the success event itself. A rejected or failing validation raises a
		/// ValidationError failure instead of consuming the purchase.
		/// </summary>
		public void PaymentSucceeded (string purchaseJson) {
			Transaction transaction = getTransaction(purchaseJson);
			//use result of _shouldFinishTransactionEvent to decide how to proceed
			OnShouldFinishTransaction(transaction).Rescue(error => false).QueueOnMainThread(result => {
				if(result) {
					androidNative.CallStatic("ConsumePurchase", transaction.productId);
				} else {
					OnTransactionFailed(transaction.productId, TransactionErrorCode.ValidationError);
				}
			}, null, null);
		}
		public void TransactionSucceeded (string productId) {
			OnTransactionSucceeded(productId);
		}
		/// <summary>
		/// orderId serves as the transaction id, and the whole purchase JSON is kept as the
		/// receipt. The signature is read from the bridge's last purchase, so this must run for the
		/// purchase that was just reported.
		/// </summary>
		Transaction getTransaction(string purchaseJson) {
			Transaction tmpTransaction = new Transaction();
			JSONNode json = JSON.Parse(purchaseJson);
			tmpTransaction.productId = (string)json["productId"];
			tmpTransaction.transactionId = (string)json["orderId"];
			tmpTransaction.receiptInBase64 = purchaseJson;  //Use purchaseJson since it contains all data
			tmpTransaction.signature = androidNative.CallStatic<string>("GetLastPurchaseSignature");
			tmpTransaction.storeId = StoreId.GooglePlayStore;
			return tmpTransaction;
		}
		public void TransactionCancelled (string productId) {
			OnTransactionCancelled(productId);
		}
		/// <summary>
		/// The Android callback carries no error code, so every failure is reported as Unknown.
		/// </summary>
		public void TransactionFailed (string productId) {
			OnTransactionFailed(productId, TransactionErrorCode.Unknown);
		}

		protected override void initialize (StoreInitData data) {
			androidNative.CallStatic("Initialize", data.productIds, _gameObjectName, data.publicKey);
		}
		protected override void makePurchase (string productId) {
			androidNative.CallStatic("MakePurchase", productId);
		}
		protected override int getInternalQueryState() {
			return androidNative.CallStatic<int>("GetProductQueryState");
		}
		protected override void setQueryState (int internalQueryState) {
			QueryState queryState = (QueryState)internalQueryState;
			
			if (queryState == QueryState.LessThanExpected) {
				_queryState = ProductQueryState.LessThanExpected;
			}
			else if (queryState == QueryState.Success) {
				_queryState = ProductQueryState.Success;
			} else if(queryState == QueryState.PaymentIsDisabled) {
				_queryState = ProductQueryState.PaymentIsDisabled;
			} else {
				_queryState = ProductQueryState.Failed;
			}
		}
		protected override Product getProductForId(string productId) {
			string productJsonString = androidNative.CallStatic<string>("GetProductData",productId);
			return productFromJsonString(productJsonString);
		}
		/// <summary>
		/// price_amount_micros is divided by one million: 1990000 becomes 1.99.
		/// </summary>
		Product productFromJsonString(string jsonData) {
			JSONNode productNode = JSON.Parse(jsonData);
			return new Product {
				productId = productNode["productId"],
				title = productNode["title"],
				description = productNode["description"],
				priceText = productNode["price"],
				priceAmount = (productNode["price_amount_micros"].AsFloat / 1000000),
				currencyCode = productNode["price_currency_code"]
			};
		}
	}
}
