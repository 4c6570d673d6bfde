/*
 * Declares a store that reports its results through delegate callbacks rather than return values.
 * Callers assign the handlers through write-only properties, call Setup with init data, and start
 * a purchase by product id. Loading products reports an array along with a ProductQueryState. Each
 * purchase outcome reaches the caller through a succeeded, deferred, cancelled or failed callback.
 */
using Promises;
using UnityEngine;

namespace Alsanor.InAppPurchase
{
    public enum ProductQueryState
    {
        InProgress, // Unknown yet
        Success, // All product information was returned
        LessThanExpected, // Some products could be returned
        PaymentIsDisabled, // All products were in pending state due to user preferences
        Failed // No product information could be returned due to an error
    }
    
    public enum TransactionErrorCode
    {
        /// <summary>
        /// The codes start at 1, so a zero value of this enum matches no named code.
        /// </summary>
        ProductNotAvailable = 1,
        PaymentNotAllowed = 2,
        ValidationError = 3,
        Unknown = 4
    }
    
    public delegate void ProductsLoadedEventHandler(Product[] products, ProductQueryState state);

    /// <summary>
    /// Returns a promise of bool, so the handler can decide asynchronously whether the transaction
    /// should be finished.
    /// </summary>
    public delegate Promise<bool> ShouldFinishTransactionEventHandler(Transaction transaction);

    public delegate void TransactionFailedEventHandler(string productId, TransactionErrorCode errorCode);

    public delegate void TransactionSucceededEventHandler(string productId);
    
    public delegate void TransactionDeferredEventHandler (string productId);
    
    public delegate void TransactionCancelledEventHandler (string productId);

    public interface IStore
    {
        ProductsLoadedEventHandler ProductsLoadedEvent { set; }
        ShouldFinishTransactionEventHandler ShouldFinishTransactionEvent { set; }
        TransactionSucceededEventHandler TransactionSucceededEvent { set; }
        TransactionDeferredEventHandler TransactionDeferredEvent { set; }
        TransactionCancelledEventHandler TransactionCancelledEvent { set; }
        TransactionFailedEventHandler TransactionFailedEvent { set; }
        void Setup(StoreInitData data);
        void Purchase(string productId);

        Product[] products { get; }
        ProductQueryState queryState { get; }
    }
}
