using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.InAppPurchase {
	/// <summary>
	/// Passed to Setup. Google Play uses productIds and publicKey, iOS uses productIds and
	/// appUserName.
	/// </summary>
	public class StoreInitData {
		/// <summary>
		/// List of ProdudctIDs that you want to be queried by store
		/// </summary>
		public string[] productIds { get; set; }
		/// <summary>
		/// Your app's public key for verifying the signature of a transaction
		/// can badly be left null for iOS
		/// </summary>
		public string publicKey { get; set; }
		/// <summary>
		/// Only has to be set if you use transferable pruchases on iOS
		/// </summary>
		public string appUserName { get; set; }
	}
}
