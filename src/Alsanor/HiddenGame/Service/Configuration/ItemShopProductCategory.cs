/*
 * Product categories in the item shop: hints, energy and cash.
 */
namespace Alsanor.HiddenGame.Service.Configuration
{
  public enum ItemShopProductCategory
  {
    Hint,
    Energy,
    Cash,
  }
}
