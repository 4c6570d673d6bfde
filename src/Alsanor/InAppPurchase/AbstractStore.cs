/*
 * Shared base for the platform stores. It holds the loaded product list and query state, forwards
 * native callbacks to the handlers the caller registers, and keeps a saved cache of validated
 * transactions. Callers must set all six handlers, then call Setup, which hands off to the
 * subclass's initialize. Products become usable only after ProductsLoaded maps the subclass's raw
 * query state. Validation results are keyed as productId:transactionId, stored in PlayerPrefs
 * joined by '|', and pruned once a transaction for that product succeeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.InAppPurchase {
	public abstract class AbstractStore : IStore {

		/// <summary>
		/// PlayerPrefs key that holds the '|'-joined validated transaction keys between runs.
		/// </summary>
		public const string VALIDATED_TRANSACTIONS_PREF_KEY = "ValidatedTransactions";

		/// <summary>
		/// Separates product ids in the ProductsLoaded string and validated keys in PlayerPrefs.
		/// </summary>
		const char IDS_DELIMITER = '|';
		/// <summary>
		/// Joins product id and transaction id into a validation key: "gems" and "42" give
		/// "gems:42".
		/// </summary>
		const char TRANSACTION_KEY_DELIMITER = ':';

		protected Product[] _products;
		protected ProductQueryState _queryState;
		protected string _gameObjectName;
		protected List<string> _validatedTransactions;

		protected ProductsLoadedEventHandler _productsLoadedEvent;
		protected ShouldFinishTransactionEventHandler _shouldFinishTransactionEvent;
		protected TransactionSucceededEventHandler _transactionSucceededEvent;
		protected TransactionDeferredEventHandler _transactionDeferredEvent;
		protected TransactionCancelledEventHandler _transactionCancelledEvent;
		protected TransactionFailedEventHandler _transactionFailedEvent;

		public AbstractStore(string gameObjectName) {
			_gameObjectName = gameObjectName;
		}
		public Product[] products {
			get {
				return _products;
			}
		}
		public ProductQueryState queryState {
			get {
				return _queryState;	
			}
		}
		/// <summary>
		/// Loaded lazily from PlayerPrefs on first access and split on '|'. Later reads reuse the
		/// same list, so any addition must be followed by persistValidatedTransactions to survive a
		/// restart.
		/// </summary>
		protected List<string> validatedTransactions {
			get {
				if (_validatedTransactions == null) {
					string[] transactions = PlayerPrefs.GetString(VALIDATED_TRANSACTIONS_PREF_KEY).Split(IDS_DELIMITER);
					_validatedTransactions = new List<string>(transactions);
				}
				return _validatedTransactions;
			}
		}
		/// <summary>
		/// Called through the platform behaviour when the native product query finishes; the id
		/// string is '|'-separated. The query state is refreshed first because Purchase and the
		/// product list depend on it. The loaded event fires in every case, with null products when
		/// the state is neither Success nor LessThanExpected.
		/// </summary>
		public void ProductsLoaded (string productsIds) {
			setQueryState(getInternalQueryState());

			switch(_queryState) {
			case ProductQueryState.Success:
			case ProductQueryState.LessThanExpected:
				setProducts(productsIds);
				break;
			default:
				_products = null;
				break;
			}
			_productsLoadedEvent(_products, _queryState);
		}
		void setProducts (string productsIdsString) {
			string[] productsIds = getProductsIds(productsIdsString);
			createProducts (productsIds);
		}
		/// <summary>
		/// Null or empty input gives an empty array, so createProducts builds a zero-length list
		/// rather than a product for an empty id.
		/// </summary>
		string[] getProductsIds(string productsIdsString) {
			string[] productsIds = new string[0];
			if (productsIdsString != null && productsIdsString.Length > 0) {
				productsIds = productsIdsString.Split(IDS_DELIMITER);
			}
			return productsIds;
		}
		/// <summary>
		/// Products keep the order the ids arrive in, and each one is fetched from the subclass by
		/// id.
		/// </summary>
		void createProducts (string[] productsIds) {
			_products = new Product[productsIds.Length];
			for (var i = 0; i < productsIds.Length; i++) {
				_products[i] = getProductForId(productsIds[i]);
			}
		}
		public ProductsLoadedEventHandler ProductsLoadedEvent {
			set {
				_productsLoadedEvent = value;
			}
		}
		public ShouldFinishTransactionEventHandler ShouldFinishTransactionEvent {
			set {
				_shouldFinishTransactionEvent = value;
			}
		}

		/// <summary>
		/// Resolves true at once for a transaction whose key is already cached, without calling the
		/// registered handler. Otherwise it asks the handler, and when the answer is true it caches
		/// and saves the key on the main thread. A transaction missing either id gets a null key,
		/// so it always goes to the handler and is never cached.
		/// </summary>
		protected virtual Promises.Promise<bool> OnShouldFinishTransaction (Transaction transaction) {
			string key = validatedTransactionKey(transaction);
			if (key != null && validatedTransactions.Contains(key)) {
				return Promises.Promise.WithAction(() => true);
			} else {
				return _shouldFinishTransactionEvent.Invoke(transaction)
				.QueueOnMainThread(result => {
					if (result && key != null) {
						validatedTransactions.Add(key);
						persistValidatedTransactions();
					}
				}, null, null);
			}


		}
		public TransactionSucceededEventHandler TransactionSucceededEvent {
			set {
				_transactionSucceededEvent = value;
			}
		}
		/// <summary>
		/// Drops every cached key for this product, whether stored as the bare id or prefixed
		/// "id:", then saves and notifies. For "gems", "gems:42" is removed but "gems2:7" is kept,
		/// because the prefix includes the delimiter.
		/// </summary>
		protected virtual void OnTransactionSucceeded (string productId) {
			string prefix = productId + TRANSACTION_KEY_DELIMITER;
			validatedTransactions.RemoveAll(id => id == productId || id.StartsWith(prefix, StringComparison.Ordinal));
			persistValidatedTransactions();
			_transactionSucceededEvent(productId);
		}
		public TransactionDeferredEventHandler TransactionDeferredEvent {
			set {
				_transactionDeferredEvent = value;
			}
		}
		protected virtual void OnTransactionDeferred (string productId) {
			_transactionDeferredEvent(productId);
		}
		public TransactionCancelledEventHandler TransactionCancelledEvent {
			set {
				_transactionCancelledEvent = value;
			}
		}
		protected virtual void OnTransactionCancelled (string productId) {
			_transactionCancelledEvent(productId);
		}
		public TransactionFailedEventHandler TransactionFailedEvent {
			set {
				_transactionFailedEvent = value;
			}
		}
		protected virtual void OnTransactionFailed (string productId, TransactionErrorCode errorCode) {
			_transactionFailedEvent(productId, errorCode);
		}

		/// <summary>
		/// All six handlers are checked here because the callbacks invoke them without null checks;
		/// initialize runs only after the check passes.
		/// </summary>
		public void Setup(StoreInitData data) {
			if ((_productsLoadedEvent == null) ||
				(_shouldFinishTransactionEvent == null) ||
				(_transactionSucceededEvent == null) ||
				(_transactionFailedEvent == null) ||
				(_transactionDeferredEvent == null) ||
				(_transactionCancelledEvent == null)) {
			    throw new System.InvalidOperationException("You have to set all event handlers before you can call Setup Method.");
			}
			initialize(data);
		}

		/// <summary>
		/// Allowed only once products have loaded with Success or LessThanExpected and the id is
		/// one of the loaded products. Anything else throws InvalidOperationException instead of
		/// reaching the platform.
		/// </summary>
		public void Purchase(string productId) {
			bool isProductIdAndQueryStateValid = (_queryState == ProductQueryState.Success ||
			                                      _queryState == ProductQueryState.LessThanExpected) &&
			    containsProductId(productId);
			if (isProductIdAndQueryStateValid) {
				makePurchase(productId);
			} else {
				throw new System.InvalidOperationException("You didn't wait for products to load, or didn't use a product id received from the store. " +
				                                           "QueryState: " + _queryState + " productId: " + productId);
			}
		}
		/// <summary>
		/// Linear scan by exact id match; with no loaded products it returns false.
		/// </summary>
		bool containsProductId(string productId) {
			if (_products != null) {
				foreach (Product product in _products) {
					if (product.productId == productId) {
						return true;
					}
				}
			}
			return false;
		}

		static string validatedTransactionKey (Transaction transaction) {
			if (string.IsNullOrEmpty(transaction.productId) || string.IsNullOrEmpty(transaction.transactionId)) {
				return null;
			}
			return transaction.productId + TRANSACTION_KEY_DELIMITER + transaction.transactionId;
		}

		/// <summary>
		/// Rewrites the whole list into PlayerPrefs on each call.
		/// </summary>
		void persistValidatedTransactions () {
			string transactionsToPersist = string.Join(IDS_DELIMITER.ToString (), validatedTransactions.ToArray());
			PlayerPrefs.SetString(VALIDATED_TRANSACTIONS_PREF_KEY, transactionsToPersist);
		}

		/// <summary>
		/// Subclass hooks. initialize starts the native product query, getInternalQueryState
		/// returns the platform's raw status, and setQueryState maps it onto ProductQueryState.
		/// getProductForId builds one Product, and makePurchase starts a payment.
		/// </summary>
		protected abstract void initialize(StoreInitData data);
		protected abstract int getInternalQueryState();
		protected abstract void setQueryState(int internalQueryState);
		protected abstract Product getProductForId(string productId);
		protected abstract void makePurchase(string productId);
	}
}
