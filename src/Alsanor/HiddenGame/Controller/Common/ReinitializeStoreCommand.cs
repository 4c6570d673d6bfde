/*
 * Re-runs store setup with the payment service's current product ids and the Google store public
 * key constant.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.InAppPurchase;

namespace Alsanor.HiddenGame.Controller.Common
{
	public class ReinitializeStoreCommand : Command {

		[Inject]
		public IPaymentService PaymentService { get; set; }

		#region implemented abstract members of Command

		public override void Execute ()
		{
			StoreInitData storeInitData = new StoreInitData ();
			storeInitData.productIds = PaymentService.ProductIds;
			storeInitData.publicKey = SbsConstants.GOOGLE_STORE_PUBLIC_KEY;
			InAppPurchase.Store.GetStore ().Setup (storeInitData);
		}

		#endregion
	}
}
