/*
 * Forwards each Android callback, received by method name on a GameObject kept across scene loads,
 * to the GooglePlayStore assigned by Store.GetStore. PaymentSucceeded carries purchase JSON and
 * the others a product id.
 */
using UnityEngine;

namespace Alsanor.InAppPurchase {
	public class GooglePlayStoreBehaviour : MonoBehaviour {
		public GooglePlayStore store;
		
		void Awake() {
			DontDestroyOnLoad(gameObject);
		}
		public void ProductsLoaded (string productsIds) {
			store.ProductsLoaded(productsIds);
		}
		public void PaymentSucceeded (string purchaseJson) {
			store.PaymentSucceeded(purchaseJson);
		}
		public void TransactionSucceeded (string productId) {
			store.TransactionSucceeded(productId);
		}
		public void TransactionCancelled (string productId) {
			store.TransactionCancelled(productId);
		}
		public void TransactionFailed (string productId) {
			store.TransactionFailed(productId);
		}
	}
}
