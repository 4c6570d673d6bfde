/*
 * Holds the shop configuration read from JSON, links store products to its cash entries, and
 * connects the in-app store's callbacks to the game's signals. UpdateConfig must run first: it
 * replaces _config, sets the product id list and dispatches ReinitializeStoreSignal. When the
 * store reports a product query, CheckUpdateProducts either attaches the returned products to the
 * cash entries or clears them, then dispatches a loaded or failed signal. Before a transaction is
 * finished, OnTransactionValidation checks its Google Play receipt and resolves a bool promise for
 * the store. The getters read the same _config and fail until UpdateConfig has run.
 */
namespace Alsanor.HiddenGame.Service.Configuration
{
	using System.Collections.Generic;
	using Alsanor.HiddenGame.Controller;
	using Alsanor.HiddenGame.Model.Player.Progress;
	using InAppPurchase = Alsanor.InAppPurchase;
	using JsonMapper = LitJson.JsonMapper;
	using static Alsanor.Services.SBS;
	using PaymentValidationResult = Alsanor.Services.PaymentValidation.PaymentValidationResult;
	using Promises;
	using Store = Alsanor.InAppPurchase.Store;
	using AlsanorDebug = Alsanor.Core.AlsanorDebug;

	using System.Linq;

	public class PaymentService : IConfigHolder, IPaymentService
	{
		/// <summary>
		/// Root object of the configuration JSON; UpdateConfig keeps only its shopConfiguration
		/// field.
		/// </summary>
		public class ShopConfigContainer
		{
			public ShopConfiguration shopConfiguration;
		}

		public class ShopConfiguration
		{
			public List<ShopEntry> hints;
			public List<ShopEntry> energy;
			public List<ShopEntry> cash;
			public List<ShopEntry> hoScene;

			/// <summary>
			/// Overwrites playerItem for cash and energy entries only; hints and hoScene keep
			/// whatever playerItem the JSON gave them.
			/// </summary>
			public void Setup()
			{
				foreach (ShopEntry e in cash) {
					e.playerItem = PlayerItem.Cash;
				}
				foreach (ShopEntry e in energy) {
					e.playerItem = PlayerItem.Energy;
				}
			}
		}

		/// <summary>
		/// Starts as an empty array so ProductIds is never null before UpdateConfig runs.
		/// </summary>
		string[] _productIds = new string[0];
		/// <summary>
		/// Null until UpdateConfig runs; DoUpdateProducts, FailUpdateProducts and every getter
		/// below dereference it.
		/// </summary>
		ShopConfiguration _config;

		public PaymentService()
		{
		}

		[Inject]
		public PurchaseSignal PurchaseSignal { get; set; }

		[Inject]
		public TransactionFailedSignal TransactionFailedSignal { get; set; }

		[Inject]
		public TransactionDeferredSignal TransactionDeferredSignal { get; set; }

		[Inject]
		public TransactionCancelledSignal TransactionCancelledSignal { get; set; }

		[Inject]
		public ReinitializeStoreSignal ReinitializeStoreSignal { get; set; }
		[Inject]
		public StoreProductsLoadedSignal StoreProductsLoadedSignal { get; set; }
		[Inject]
		public LoadStoreProductsFailedSignal LoadStoreProductsFailedSignal { get; set; }

		[Inject]
		public ITrackingService TrackingService { get; set; }


		public string[] ProductIds { get { return _productIds; } }

		/// <summary>
		/// Runs after injection, so the signal properties the handlers dispatch on are already set
		/// when the store calls them.
		/// </summary>
		[PostConstruct]
		public void Init()
		{
			InAppPurchase.IStore controller = Store.GetStore();
			controller.TransactionSucceededEvent = (transaction) => {
				PurchaseSignal.Dispatch(transaction);
			};
            controller.TransactionFailedEvent = (transaction, reason) => 
            { 
                TransactionFailedSignal.Dispatch(transaction, reason); 
            };
            controller.TransactionDeferredEvent = (productId) => TransactionDeferredSignal.Dispatch(productId);
            controller.TransactionCancelledEvent = (productId) => TransactionCancelledSignal.Dispatch(productId);
            controller.ProductsLoadedEvent = CheckUpdateProducts;
			// Every transaction the store wants to finish goes through OnTransactionValidation,
			// and the bool from its promise is returned to the store.
			controller.ShouldFinishTransactionEvent = OnTransactionValidation;
		}

        /// <summary>
        /// Only a PaymentValidationResult.Failure resolves to false. Success, Error and a failed
        /// validation promise all resolve to true, so the returned promise is fulfilled on every
        /// path.
        /// </summary>
        private Promise<bool> OnTransactionValidation(InAppPurchase.Transaction transaction)
		{
			AlsanorDebug.Log("PAYMENT : STARTING PURCHASE VALIDATION " + transaction.productId);
			var deferedObject = new Deferred<bool>();

            // Tracking data is built from the cash entry for this product id, which is null when
            // no cash entry has that id.
            Dictionary<string, string> trackingDict = TrackingService.GetPaymentTrackingData(GetPurchase(transaction.productId));
            var promiseValidate = Promise.WithAction(() =>
            {
                return PaymentValidation.ValidateGooglePlayReceipt(transaction.receiptInBase64, transaction.signature, trackingDict);
            });

            promiseValidate
                .QueueOnMainThread(obj =>
				{
					var result = obj;
					var processTransaction = true;
					switch (result)
					{
						case PaymentValidationResult.Success :
							AlsanorDebug.Log("PAYMENT : PURCHASE VALIDATION SUCCCESS " + transaction.productId);
							break;
						case PaymentValidationResult.Failure :
							AlsanorDebug.Log("PAYMENT : PURCHASE VALIDATION FAILURE " + transaction.productId);
							processTransaction = false;
							break;
						case PaymentValidationResult.Error :
							AlsanorDebug.Log("PAYMENT : PURCHASE VALIDATION ERROR (1) " + transaction.productId);
							break;
					}
					
					deferedObject.Fulfill(processTransaction);
				});
			// An exception during validation also fulfills true, so a transaction is never left
			// waiting on an unresolved promise.
			promiseValidate.OnFailed += error =>
				{
					AlsanorDebug.Log("PAYMENT : PURCHASE VALIDATION ERROR (2) " + transaction.productId);
					deferedObject.Fulfill(true);
				};
			return deferedObject.promise;
		}

		/// <summary>
		/// InProgress is ignored. Success and LessThanExpected both attach whatever products
		/// arrived, with null treated as an empty array, while Failed and PaymentIsDisabled clear
		/// every cash entry's product.
		/// </summary>
		void CheckUpdateProducts(InAppPurchase.Product[] products, InAppPurchase.ProductQueryState productQueryState)
		{
			switch (productQueryState) {
				case InAppPurchase.ProductQueryState.InProgress:
					// do nothing
					break;
				case InAppPurchase.ProductQueryState.Success:
					DoUpdateProducts(products ?? new InAppPurchase.Product[0]);
					break;
				case InAppPurchase.ProductQueryState.LessThanExpected:
					DoUpdateProducts(products ?? new InAppPurchase.Product[0]);
					break;
				case InAppPurchase.ProductQueryState.Failed:
					FailUpdateProducts();
					break;
				case InAppPurchase.ProductQueryState.PaymentIsDisabled:
	    			FailUpdateProducts();
    				break;
			}
		}

		void DoUpdateProducts(InAppPurchase.Product[] products)
		{
			_config.cash.ForEach(entry =>
			{
				// Entries without a matching store product get null; for example, if three ids
				// were configured and the store returned two, the third entry's product becomes
				// null.
				entry.product = products.FirstOrDefault(p => p.productId == entry.id);
			});

			StoreProductsLoadedSignal.Dispatch();
		}

		void FailUpdateProducts()
		{
			_config.cash.ForEach(entry =>
				{
					entry.product = null;
				});

			LoadStoreProductsFailedSignal.Dispatch();
		}

		public void UpdateConfig(string json)
		{
			// Replaces the whole configuration, so products attached to earlier entries are not
			// carried over.
			_config = JsonMapper.ToObject<ShopConfigContainer>(json).shopConfiguration;
			_config.Setup();

			_productIds = _config.cash.Select(entry => entry.id)
				.ToArray();
				
			// Dispatched after _productIds is replaced, so anything reading ProductIds in response
			// sees the new ids.
			ReinitializeStoreSignal.Dispatch();
		}

		#region IPaymentService implementation

		public ShopEntry GetPurchase(string productId)
		{
			// Returns null when no cash entry has this id.
			return _config.cash.Find(e => e.id == productId);
		}

		public ShopEntry GetHOSceneItem(PlayerItem playerItem)
		{
			// Returns the first hoScene entry with that playerItem, or null.
			return _config.hoScene.Find(e => e.playerItem == playerItem);
		}

		public List<ShopEntry> GetHints()
		{
			// Builds a new list each call, holding only entries whose IsValid is true.
			return _config.hints.Where(e => e.IsValid).ToList();
		}

		public List<ShopEntry> GetEnergy()
		{
			return _config.energy.Where(e => e.IsValid).ToList();
		}

		public List<ShopEntry> GetPurchases() 
		{
			// Returns the live list itself, the same one DoUpdateProducts and FailUpdateProducts
			// modify.
			return _config.cash;
		}

		public List<ShopEntry> GetValidPurchases() 
		{
			// Keeps entries that are both valid and marked available.
			return _config.cash.Where(e => e.IsValid && e.isAvailable).ToList();
		}
		#endregion
	}
}
