/*
 * Credits a bought product. It looks the product up in the payment service and, if found, adds its
 * amount plus gifted cash to the player, saves, and dispatches TransactionSucceededSignal with the
 * product id. An unknown id only logs an error, with no credit and no success signal.
 */
namespace Alsanor.HiddenGame.Controller.Common
{
	using System;
	using strange.extensions.command.impl;

	using Alsanor.HiddenGame.Model.Player.Progress;
	using Alsanor.HiddenGame.Service.Configuration;

	class PurchaseCommand : Command
	{
		[Inject]
		public Player Player { get; set; }

        [Inject]
        public string ProductId { get; set; }

		[Inject]
		public IPaymentService PaymentService { get; set; }

		[Inject]
		public SaveCurrentPlayerSignal SaveCurrentPlayerSignal { get; set; }

        [Inject]
        public TransactionSucceededSignal TransactionSucceededSignal { get; set; }

		public override void Execute()
        {
            ShopEntry purchase = PaymentService.GetPurchase(ProductId);

            if (purchase != null)
            {
				AlsanorDebug.Log ("Bought " + ProductId);
	            Player.Cash += purchase.amount + purchase.gifted;
				SaveCurrentPlayerSignal.Dispatch ();

				TransactionSucceededSignal.Dispatch (ProductId);
            }
            else
            {
                AlsanorDebug.LogError(new Exception("Couldn't buy product. No product with the id " + ProductId + " available."));
            }
        }
	}
}
