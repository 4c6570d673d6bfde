/*
 * Covers buying in three steps of widening reach. First, items are paid with in-game cash through
 * the buy signal. Second, the purchase is refused and a popup chain opens when cash runs short.
 * Third, real-money cash packs go through the store's billing bridge and the SBS purchase
 * validation. Each test starts a fresh game at the main menu and watches outcomes through signal
 * listeners and the player model, while SavedCash reads the player back from storage so a test can
 * wait until a purchase is saved.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.Common;
using Alsanor.InAppPurchase;
using UnityEngine;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// The item shop: items bought for cash, the out-of-item popup and the shop scene, and cash
	/// bought for real money through the store's billing stand-in and the SBS validation.
	/// </summary>
	public class ShopTests
	{
		private static int SavedCash(Game game)
		{
			return game.Get<IStorageService>().LoadPlayer().Cash;
		}

		[Fact]
		public void BuyingHintsSuperHintsAndEnergyForCashSpendsTheCashAndSavesTheItems()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var payment = game.Get<IPaymentService>();
				var player = game.Player;
				player.Cash = 1000;
				var results = new List<bool>();
				game.Get<BuyItemsSuccessSignal>().AddListener((item, price, success) => results.Add(success));

				// Each entry of the hints and energy tabs, bought as the shop dispatches it.
				foreach (ShopEntry entry in payment.GetHints().Concat(payment.GetEnergy()))
				{
					// Takes a snapshot of the counters before each purchase, so each assertion
					// checks only this entry's change. The price leaves cash, and amount plus
					// gifted lands on the one counter that matches the entry's item. For example,
					// an energy entry priced 10 with amount 5 and gifted 1 takes cash from 1000 to
					// 990 and adds 6 to energy, leaving both hint counters unchanged.
					int cash = player.Cash, energy = player.Energy, hints = player.RegularHintCharge, superHints = player.SuperHintCharge;
					int value = entry.amount + entry.gifted;
					game.Get<BuyItemsSignal>().Dispatch(new Reward { Type = entry.playerItem, Value = value }, entry.price);

					Assert.Equal(cash - entry.price, player.Cash);
					Assert.Equal(energy + (entry.playerItem == PlayerItem.Energy ? value : 0), player.Energy);
					Assert.Equal(hints + (entry.playerItem == PlayerItem.HintToken ? value : 0), player.RegularHintCharge);
					Assert.Equal(superHints + (entry.playerItem == PlayerItem.SuperHintToken ? value : 0), player.SuperHintCharge);
				}
				// This also fixes the tabs' contents and order: exactly one hint entry, one super
				// hint entry and one energy entry.
				Assert.Equal(new[] { PlayerItem.HintToken, PlayerItem.SuperHintToken, PlayerItem.Energy },
					payment.GetHints().Concat(payment.GetEnergy()).Select(e => e.playerItem).ToArray());
				Assert.All(results, Assert.True);
				// Cash changes in memory at once, but the save completes over frames, so frames
				// run until storage agrees.
				Assert.True(game.RunUntil(() => SavedCash(game) == player.Cash));
			}
		}

		[Fact]
		public void TooLittleCashIsRefusedAndTheOutOfCashPopupOpensTheCashShop()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var player = game.Player;
				player.Cash = 5;
				int hints = player.RegularHintCharge;
				bool? bought = null;
				game.Get<BuyItemsSuccessSignal>().AddListener((item, price, success) => bought = success);

				// Price 10 against cash 5: the success signal must fire with false rather than not
				// at all, since Assert.False fails on a null bought.
				game.Get<BuyItemsSignal>().Dispatch(new Reward { Type = PlayerItem.HintToken, Value = 3 }, 10);

				Assert.False(bought);
				Assert.Equal(5, player.Cash);
				Assert.Equal(hints, player.RegularHintCharge);

				// Out of cash: the item popup scene, then the one-time purchase warning, then the
				// shop scene on its cash tab, teased.
				var popupSetups = new List<PlayerItem>();
				game.Get<SetupPlayerItemPopupViewSignal>().AddListener((item, type, amount, skippable) => popupSetups.Add(item));
				ItemShopProductCategory? shopCategory = null;
				game.Get<SetupItemShopSignal>().AddListener((category, tease) => shopCategory = category);
				PopupConfig? warning = null;
				game.Get<ShowGenericPopupSignal>().AddListener((show, config) =>
				{
					if (show)
					{
						warning = config;
					}
				});

				game.Get<ShowOutOfItemSignal>().Dispatch(PlayerItem.Cash);

				Assert.True(game.RunUntil(() => warning != null && popupSetups.Count > 0));
				Assert.Equal(PlayerItem.Cash, popupSetups[0]);
				Assert.Equal(GenericPopUpId.IapWarning, warning.Value.id);
				Assert.Null(shopCategory);
				// The warning was captured but not answered, so the shop has not opened yet;
				// calling its first button callback is what moves on to the shop's cash tab.
				warning.Value.buttonCallbacks[0]();

				Assert.True(game.RunUntil(() => shopCategory != null));
				Assert.Equal(ItemShopProductCategory.Cash, shopCategory);
				Assert.True(game.Get<GameSettings>().HasSeenIAPWarning);
				Assert.Contains(game.Get<UIFlowModel>().MainViewStack, v => v.View == MainView.ItemShopScene);
			}
		}

		[Fact]
		public void CashForRealMoneyIsGrantedOnlyOncePaidAndValidated()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				IStore store = Store.GetStore();
				Assert.True(game.RunUntil(() => store.queryState == ProductQueryState.Success));
				var player = game.Player;
				int cash = player.Cash;
				var failures = new List<TransactionErrorCode>();
				game.Get<TransactionFailedSignal>().AddListener((product, error) => failures.Add(error));
				var successes = new List<string>();
				game.Get<TransactionSucceededSignal>().AddListener(successes.Add);

				// The finally block resets the static billing flag so that later tests in the same
				// process get the non-paying bridge again.
				try
				{
					// The billing stand-in does not pay.
					store.Purchase("cash_small");
					Assert.True(game.RunUntil(() => failures.Count == 1));
					Assert.Equal(cash, player.Cash);

					// Paid, but the server's validation answers Failure.
					AndroidStoreBridge.PayPurchases = true;
					store.Purchase("cash_small");
					Assert.True(game.RunUntil(() => failures.Count == 2));
					Assert.Equal(TransactionErrorCode.ValidationError, failures[1]);
					Assert.Equal(cash, player.Cash);

					// Paid and validated: the cash is granted.
					game.Host.Sbs.PayPurchases = true;
					store.Purchase("cash_small");
					Assert.True(game.RunUntil(() => successes.Count == 1));
					Assert.Equal("cash_small", successes[0]);
					// cash_small grants 100 cash, and the failure count staying at 2 shows that
					// the validated purchase raised no further failure.
					Assert.Equal(cash + 100, player.Cash);
					Assert.Equal(2, failures.Count);
				}
				finally
				{
					AndroidStoreBridge.PayPurchases = false;
				}
			}
		}
	}
}
