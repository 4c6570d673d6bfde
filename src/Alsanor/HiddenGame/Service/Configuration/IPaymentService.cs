/*
 * Declares shop lookups fed by JSON config: one entry by product id or by scene item, and lists by
 * category or validity.
 */
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Service.Configuration
{
  public interface IPaymentService : IConfigHolder
  {
    // ReSharper disable once InconsistentNaming
    string[] ProductIds { get; }
    ShopEntry GetPurchase(string productId);
    ShopEntry GetHOSceneItem(PlayerItem playerItem);
    List<ShopEntry> GetHints();
    List<ShopEntry> GetEnergy();
    List<ShopEntry> GetPurchases();
    List<ShopEntry> GetValidPurchases();
  }
}
