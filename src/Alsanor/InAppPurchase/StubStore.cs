/*
 * Runs the AbstractStore flow with no store backend behind it. Initialize builds one product per
 * requested id with generated title, description and price, marks the query as succeeded and
 * raises the products-loaded event before returning. Purchases report success at once, and product
 * lookups build a fresh product instead of reading the loaded list.
 */
using UnityEngine;

namespace Alsanor.InAppPurchase
{
	public class StubStore : AbstractStore
	{
		public StubStore(string gameObjectName) : base(gameObjectName)
		{
			Debug.Log("StubStore - created");
		}

		protected override void initialize(StoreInitData data)
		{
			Debug.Log("StubStore - initialized");
			_products = new Product[data.productIds.Length];
			for (int i = 0; i < data.productIds.Length; ++i)
			{
				string productId = data.productIds[i];
				Product newProduct = new Product();
				newProduct.productId = productId;
				// Unlike getProductForId, no space is put between the prefix and the id, so the
				// two paths give different titles for the same id.
				newProduct.title = "Title" + productId;
				newProduct.description = "Description" + productId;
				// Price follows the index, so ids ["a","b"] get 0 and 1 with texts "$0" and "$1".
				newProduct.priceAmount = i * 1f;
				newProduct.priceText = "$" + i;

				_products[i] = newProduct;
			}
			_queryState = ProductQueryState.Success;
			_productsLoadedEvent.Invoke(_products, _queryState);
		}

		protected override void makePurchase(string productId)
		{
			Debug.Log("StubStore - makePurchase");
			// Success is reported synchronously, inside the makePurchase call.
			OnTransactionSucceeded(productId);
		}

		protected override int getInternalQueryState()
		{
			Debug.Log("StubStore - getInternalQueryState");
			return 0;
		}

		protected override void setQueryState(int internalQueryState)
		{
			Debug.Log("StubStore - setQueryState");
			// The argument is ignored; the state always becomes Success.
			_queryState = ProductQueryState.Success;
		}

		protected override Product getProductForId(string productId)
		{
			Debug.Log("StubStore - getProductForId");
			Product product = new Product();
			product.productId = productId;
			product.title = "Title " + productId;
			product.description = "Description " + productId;
			product.priceAmount = 1.0f;
			product.priceText = "$1";
			return product;
		}
	}
}
