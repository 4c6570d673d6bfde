/*
 * iOS store backed by native functions linked into the app, each reached through a protected
 * virtual wrapper that a subclass can replace. Setup's initialize registers the callback object
 * name, marks the query InProgress and starts the product request. The native side then reports
 * results as strings through AppleStoreBehaviour. A successful transaction waits until the product
 * query has left InProgress, fetches the transaction data and asks the validation handler. Only
 * then does it finish the native transaction and raise success, or else raise a ValidationError
 * failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Promises;

namespace Alsanor.InAppPurchase {
	public class AppleStore : AbstractStore {
		
		/// <summary>
		/// Raw status codes from productsLoadedStatus; setQueryState maps 0 and 1 directly and
		/// every other value to Failed.
		/// </summary>
		private enum QueryState {
			Success = 0,
			LessThanExpected = 1,
			Error = 2
		}
		/// <summary>
		/// Error codes that follow the '|' in TransactionFailed's argument.
		/// </summary>
		private const string TRANSACTION_ERROR_NOT_AVAILABLE = "1";
		private const string TRANSACTION_ERROR_NOT_ALLOWED = "2";

		/// <summary>
		/// Passed with every payment; set from StoreInitData in initialize and may be null.
		/// </summary>
		protected string _appUserName;
		
		
		[DllImport ("__Internal")]
		public static extern void setGameObjectName (string gameObjectName);
		[DllImport ("__Internal")]
		public static extern bool canMakePayments ();
		[DllImport ("__Internal")]
		public static extern void getProducts (string[] productIds, int count);
		[DllImport ("__Internal")]
		public static extern void addPayment (string productId, int quantity, string appUserName);
		[DllImport ("__Internal")]
		public static extern void finishTransaction (string transactionId);
		[DllImport ("__Internal")]
		public static extern int productsLoadedStatus ();
		[DllImport ("__Internal")]
		public static extern AppleProduct productForId (string productId);
		[DllImport ("__Internal")]
		public static extern AppleTransaction transactionDataForId (string transactionId);
		
		/// <summary>
		/// When the device cannot make payments the state starts as PaymentIsDisabled, which
		/// Purchase rejects; otherwise the field keeps its default until initialize.
		/// </summary>
		public AppleStore (string gameObjectName) :base(gameObjectName) {
			if (!canMakePaymentsNative()) {
				_queryState = ProductQueryState.PaymentIsDisabled;
			}
		}
		/// <summary>
		/// The waiting step polls once a second while the query is InProgress. Any error in it is
		/// turned into true, so the rest runs after the wait in either case. A validation error
		/// counts as a rejection, and the native transaction is finished only when validation
		/// returns true.
		/// </summary>
		public void TransactionSucceeded (string transactionId) {
			//Wait for ProductsLoaded to parse products and set querystate
			Promise.WithAction(()=>{
				while(_queryState == ProductQueryState.InProgress) {
					Thread.Sleep(1000);
				}
				return true;
			}).Rescue(error => true).QueueOnMainThread(_notImportant => {

				Transaction transaction = transactionDataForIdNative(transactionId);
				//use result of _shouldFinishTransactionEvent to decide how to proceed
				OnShouldFinishTransaction(transaction).Rescue(error => false).QueueOnMainThread(result => {
					if(result) {
						finishTransactionNative(transactionId);
						OnTransactionSucceeded(transaction.productId);
					} else {
						OnTransactionFailed(transaction.productId, TransactionErrorCode.ValidationError);
					}
				}, null, null);
			}, null, null);
		}
		public void TransactionDeferred (string productId) {
			OnTransactionDeferred(productId);
		}
		public void TransactionCancelled (string productId) {
			OnTransactionCancelled(productId);
		}
		/// <summary>
		/// Expects "productId|code": "coins|2" reports PaymentNotAllowed for "coins", "coins|1"
		/// reports ProductNotAvailable, and any other code gives Unknown.
		/// </summary>
		public void TransactionFailed (string productIdAndErrorCode) {
			string[] productAndCode = productIdAndErrorCode.Split('|');
			
			TransactionErrorCode code;
			if(productAndCode[1].Equals(TRANSACTION_ERROR_NOT_AVAILABLE)) {
				code = TransactionErrorCode.ProductNotAvailable;
			}
			else if(productAndCode[1].Equals(TRANSACTION_ERROR_NOT_ALLOWED)) {
				code = TransactionErrorCode.PaymentNotAllowed;
			}
			else {
				code = TransactionErrorCode.Unknown;
			}
			OnTransactionFailed(productAndCode[0], code);
		}
		
		/// <summary>
		/// Setting InProgress and clearing products before the native request makes
		/// TransactionSucceeded wait and Purchase refuse until ProductsLoaded arrives.
		/// </summary>
		protected override void initialize (StoreInitData data) {
			setGameObjectNameNative (_gameObjectName);
			_queryState = ProductQueryState.InProgress;
			_appUserName = data.appUserName;
			_products = null;
			getProductsNative(data.productIds, data.productIds.Length);
		}
		/// <summary>
		/// Always requests a quantity of one.
		/// </summary>
		protected override void makePurchase (string productId) {
			addPaymentNative(productId, 1, _appUserName);
		}
		protected override int getInternalQueryState() {
			return productsLoadedStatusNative();
		}
		protected override void setQueryState (int internalQueryState) {
			QueryState queryState = (QueryState)internalQueryState;
			
			if (queryState == QueryState.LessThanExpected) {
				_queryState = ProductQueryState.LessThanExpected;
			}
			else if(queryState == QueryState.Success) {
				_queryState = ProductQueryState.Success;
			} else {
				_queryState = ProductQueryState.Failed;
			}
		}
		protected override Product getProductForId(string productId) {
			return productForIdNative(productId);
		}


		protected virtual void setGameObjectNameNative(string gameObjectName) {
			setGameObjectName(gameObjectName);
		}
		protected virtual bool canMakePaymentsNative() {
			return canMakePayments();
		}
		protected virtual void getProductsNative(string[] productIds, int count) {
			getProducts(productIds, count);
		}
		protected virtual void addPaymentNative(string productId, int quantity, string appUserName) {
			addPayment (productId, quantity, appUserName);
		}
		protected virtual void finishTransactionNative(string transactionId) {
			finishTransaction(transactionId);
		}
		protected virtual int productsLoadedStatusNative() {
			return productsLoadedStatus();
		}
		protected virtual Product productForIdNative(string productId) {
			AppleProduct appleProduct = productForId(productId);
			return new Product {
				productId = appleProduct.productId,
				title = appleProduct.title,
				description = appleProduct.description,
				priceAmount = appleProduct.priceAmount,
				priceText = appleProduct.priceText,
				currencyCode = appleProduct.currencyCode
			};
		}
		/// <summary>
		/// Only the product id, transaction id and receipt come from native data; signature stays
		/// unset on iOS.
		/// </summary>
		protected virtual Transaction transactionDataForIdNative(string transactionId) {

			Transaction tmpTransaction = new Transaction();
			AppleTransaction appleTransaction = transactionDataForId (transactionId);
			tmpTransaction.productId = appleTransaction.productId;
			tmpTransaction.transactionId = appleTransaction.transactionId;
			tmpTransaction.receiptInBase64 = appleTransaction.receiptInBase64;
			tmpTransaction.storeId = StoreId.AppleStore;
			return tmpTransaction;
		}

	}
}
