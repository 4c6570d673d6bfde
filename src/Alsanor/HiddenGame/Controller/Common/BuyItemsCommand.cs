/*
 * Spends in-game cash on a reward item. If the player has at least CashPrice cash, the price is
 * deducted, the item's value is added to the matching counter, the player is saved and the
 * purchase is tracked. Either way, BuyItemsSuccessSignal reports the item, the price and whether
 * the purchase went through.
 */
namespace Alsanor.HiddenGame.Controller.Common
{
	using UnityEngine;

    using strange.extensions.command.impl;

	using Alsanor.HiddenGame.Model.Player.Progress;
	using Alsanor.HiddenGame.Model.Player.Setting;
	using Alsanor.HiddenGame.Service;

	/// <summary>
	/// Will remove cash from the player and add <c>Item.value</c> to the corresponding item
	/// </summary>
    class BuyItemsCommand : Command
    {
		[Inject]
		public Player Player { get; set; }

        [Inject]
        public Reward Item { get; set; }

		[Inject]
		public int CashPrice { get; set; }

		[Inject]
		public SaveCurrentPlayerSignal SaveCurrentPlayerSignal { get; set; }

        [Inject]
        public BuyItemsSuccessSignal BuyItemsSuccessSignal { get; set; }

		[Inject]
		public ITrackingService TrackingService { get; set; }

		public override void Execute()
        {
			if (Player.Cash < CashPrice)
			{
                BuyItemsSuccessSignal.Dispatch (Item, CashPrice, false);
			}
			else
			{
				Player.Cash -= CashPrice;

				// Only energy, hint and super-hint items raise a counter; any other type still
				// costs the cash.
				switch (Item.Type)
				{
					case PlayerItem.Energy:
						Player.Energy += Item.Value;
						break;
					case PlayerItem.HintToken:
						Player.RegularHintCharge += Item.Value;
						break;
					case PlayerItem.SuperHintToken:
						Player.SuperHintCharge += Item.Value;
						break;
				}

				SaveCurrentPlayerSignal.Dispatch ();
                BuyItemsSuccessSignal.Dispatch (Item, CashPrice, true);

				TrackingService.TrackInGamePurchase (Item.Type, CashPrice, Item.Value);
			}
        }
    }
}
