/*
 * Receives native callbacks by method name on a GameObject that survives scene loads, and forwards
 * each string argument unchanged to the assigned AppleStore.
 */
using UnityEngine;

namespace Alsanor.InAppPurchase {
	public class AppleStoreBehaviour : MonoBehaviour {
		/// <summary>
		/// Assigned by Store.GetStore right after the component is added.
		/// </summary>
		public AppleStore store;
		
		void Awake() {
			DontDestroyOnLoad(gameObject);
		}
		public void ProductsLoaded (string productsIds) {
			store.ProductsLoaded(productsIds);
		}
		public void TransactionSucceeded (string transactionId) {
			store.TransactionSucceeded(transactionId);
		}
		public void TransactionDeferred (string productId) {
			store.TransactionDeferred(productId);
		}
		public void TransactionCancelled (string productId) {
			store.TransactionCancelled(productId);
		}
		public void TransactionFailed (string productIdAndErrorCode) {
			store.TransactionFailed(productIdAndErrorCode);
		}
	}
}
